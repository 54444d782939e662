// Stand-in for NGUI's UILabel and UIFont: a label holds its text and font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
}

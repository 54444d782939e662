// Stand-in for NGUI's UIRoot and UICamera: the root of the UI with its virtual screen height, and the
// camera the UI's events come from (popups are parented under it).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }
}

public class UICamera : MonoBehaviour
{
}

// Stand-in for NGUI's UISprite and UIAtlas: a sprite holds the atlas and the name of the sprite it shows.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

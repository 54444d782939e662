// Stand-in for NGUI's UIRect and UIWidget: a rectangle with left/right anchors (offsets in pixels),
// and a widget's size, draw depth and colour. Nothing is drawn; the values are held.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // One side's anchor; absolute is its offset in pixels.
    [Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;
}

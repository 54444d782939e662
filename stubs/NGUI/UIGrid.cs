// Stand-in for NGUI's UIGrid: Reposition lays the active children out in cells, in child order,
// along rows (Horizontal) or columns (Vertical), starting a new line after maxPerLine (0: one line).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int along = 0;
        int line = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, 0f - cellHeight * line, z)
                : new Vector3(cellWidth * line, 0f - cellHeight * along, z);
            along++;
            if (maxPerLine > 0 && along >= maxPerLine)
            {
                along = 0;
                line++;
            }
        }
    }
}

// Stand-in for NGUI's UICenterOnChild: the centred object is the active child nearest to the centre of
// the list's panel (its parent; itself when it has none).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject
    {
        get
        {
            Vector3 centre = transform.parent != null ? transform.parent.position : transform.position;
            GameObject nearest = null;
            float best = float.MaxValue;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                float distance = (child.position - centre).sqrMagnitude;
                if (child.gameObject.activeSelf && distance < best)
                {
                    best = distance;
                    nearest = child.gameObject;
                }
            }
            return nearest;
        }
    }
}

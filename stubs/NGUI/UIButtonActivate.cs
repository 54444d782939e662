// Stand-in for NGUI's UIButtonActivate: a click sets its target active (or, with state false, inactive),
// as a menu's buttons open one screen and close another.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick()
    {
        if (target != null)
        {
            target.SetActive(state);
        }
    }
}

// Stand-in for NGUI's UIButtonActivate: a click shows (state true) or hides its target object.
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

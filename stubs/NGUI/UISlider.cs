// Stand-in for NGUI's UISlider: a bar's value, kept within 0..1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    [SerializeField]
    private float _value = 1f;

    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}

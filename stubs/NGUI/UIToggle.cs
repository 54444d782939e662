// Stand-in for NGUI's UIToggle: an on/off value; a click flips it. Toggles sharing a non-zero group
// act as radio buttons: turning one on turns the others off, and clicking the one that is on keeps it on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> Enabled = new List<UIToggle>();

    public int group;

    [SerializeField]
    private bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (value && group != 0)
            {
                foreach (UIToggle other in Enabled)
                {
                    if (other != this && other != null && other.group == group)
                    {
                        other._value = false;
                    }
                }
            }
            _value = value;
        }
    }

    void OnEnable()
    {
        Enabled.Add(this);
    }

    void OnDisable()
    {
        Enabled.Remove(this);
    }

    void OnClick()
    {
        if (!enabled || (group != 0 && _value))
        {
            return;
        }
        value = !_value;
    }
}

// Stand-in for the on-screen touch joystick: while it is enabled and held, it sends
// OnJoystick(Vector2 delta) every frame to its target (its own GameObject when no target is set).
// The start program and the tests move it with Press and Release, as a thumb would.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    /// <summary>
    /// Receives OnJoystick; null means this joystick's own GameObject.
    /// </summary>
    public GameObject target;

    private bool _disabled;
    private bool _pressed;
    private Vector2 _delta;

    public bool IsPressed
    {
        get { return _pressed; }
    }

    /// <summary>
    /// Holds the stick pushed by delta (x right, y up), at most the stick's radius (length 1).
    /// Ignored while disabled.
    /// </summary>
    public void Press(Vector2 delta)
    {
        if (_disabled) return;

        _pressed = true;
        _delta = delta.magnitude > 1f ? delta.normalized : delta;
    }

    /// <summary>
    /// Lets go: the stick centres and sends one zero delta.
    /// </summary>
    public void Release()
    {
        if (!_pressed) return;

        _pressed = false;
        _delta = Vector2.zero;
        Send(_delta);
    }

    /// <summary>
    /// Lets go and ignores touches until Renable.
    /// </summary>
    public void Disable()
    {
        Release();
        _disabled = true;
    }

    public void Renable()
    {
        _disabled = false;
    }

    private void Update()
    {
        if (_pressed) Send(_delta);
    }

    private void Send(Vector2 delta)
    {
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage("OnJoystick", delta, SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Holds the last vector passed to OnJoystick in the public Delta field.
 */
using UnityEngine;

public class JoystickProxy : MonoBehaviour
{
    public Vector2 Delta;

    protected void OnJoystick(Vector2 delta)
    {
        Delta = delta;
    }
}

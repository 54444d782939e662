/*
 * Update rounds the keyboard axes to whole steps (0.6 to 1, 0.4 to 0) and feeds them to
 * Controller.SetDirection.
 */
using UnityEngine;

public class KeyboardProxy : MonoBehaviour
{
    public CharacterLocomotion Controller;

    protected void Update()
    {
        if (Controller != null)
        {
            Controller.SetDirection(Mathf.Round(Input.GetAxis("Horizontal")), 0, Mathf.Round(Input.GetAxis("Vertical")));
        }
    }
}

/*
 * Shows the Frame sprite while the watched button is disabled and hides it once the button is
 * enabled, checked after every Update.
 */
using UnityEngine;

public class SpecialMoveFrameActivate : MonoBehaviour
{
	public UIButton Button;

	public UISprite Frame;

	private void Start()
	{
	}

	private void LateUpdate()
	{
		if (!(Button != null))
		{
			return;
		}
		if (Button.isEnabled)
		{
			if (Frame != null)
			{
				Frame.enabled = false;
			}
		}
		else if (Frame != null)
		{
			Frame.enabled = true;
		}
	}
}

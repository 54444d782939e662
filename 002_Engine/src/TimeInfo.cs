/*
 * Mirrors MenuManager's match-time string into TimeLabel, writing the label only on frames when
 * the text has changed.
 */
using UnityEngine;

public class TimeInfo : MonoBehaviour
{
	public UILabel TimeLabel;

	private void Start()
	{
		if (TimeLabel != null)
		{
			TimeLabel.text = MenuManager.Instance.GetMatchTimeString();
		}
	}

	private void LateUpdate()
	{
		if (!(TimeLabel != null) || !(TimeLabel.text != MenuManager.Instance.GetMatchTimeString()))
		{
			return;
		}
		TimeLabel.text = MenuManager.Instance.GetMatchTimeString();
	}
}

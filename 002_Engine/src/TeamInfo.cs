/*
 * Keeps TeamLabel showing MenuManager's team name. It is set on Start and copied again in
 * LateUpdate only when the text differs, so renames show up.
 */
using UnityEngine;

public class TeamInfo : MonoBehaviour
{
	public UILabel TeamLabel;

	private void Start()
	{
		if (TeamLabel != null && MenuManager.Instance != null)
		{
			TeamLabel.text = MenuManager.Instance.TeamName;
		}
	}

	private void LateUpdate()
	{
		if (!(MenuManager.Instance != null) || !(TeamLabel != null) || !(TeamLabel.text != MenuManager.Instance.TeamName))
		{
			return;
		}
		TeamLabel.text = MenuManager.Instance.TeamName;
	}
}

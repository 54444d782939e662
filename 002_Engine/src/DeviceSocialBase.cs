/*
 * The sign-in, achievement and leaderboard service of a platform (Google Play games on Android,
 * Game Center on iOS). Managers find it in the scene and call it without knowing the platform.
 * Every call does nothing here and a platform subclass overrides the ones it supports, so with no
 * platform behind it the player stays signed out and nothing is reported. Connected is kept by the
 * subclass.
 */
using UnityEngine;

public class DeviceSocialBase : MonoBehaviour
{
	public bool Connected { get; set; }

	public virtual void Connect()
	{
	}

	public virtual void Disconnect()
	{
	}

	public virtual void ShowAchivments()
	{
	}

	public virtual void ShowLeaderBoards()
	{
	}

	public virtual void SubmitScoreByName(string name, int score)
	{
	}

	public virtual void SubmitScoreById(string id, int score)
	{
	}

	public virtual void ReportAchievementAsComplete(string id)
	{
	}

	public virtual void IncrementAchievement(string id, int count)
	{
	}
}

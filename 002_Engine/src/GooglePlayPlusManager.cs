/*
 * Bridges the game's social calls to Google Play Games. Start opens the connection, and Update
 * copies the connection state into Connected every frame. Once a saved user flag shows the player
 * authorized earlier, Update reconnects one time. Connect and Disconnect record the player's
 * choice in that flag before acting, and every achievement, leaderboard and score call checks the
 * same flag rather than Connected. All public overrides use the UserManager that Update locates,
 * so Update must have found it before they are called.
 */
using UnityEngine;

public class GooglePlayPlusManager : DeviceSocialBase
{
	private UserManager _userManager;
	private bool _initCheckComplete;

	void Start()
	{
		GooglePlayConnection.instance.start();
	}

    void Update()
    {
        if (_userManager == null)
        {
            _userManager = FindObjectOfType<UserManager>();
        }

        Connected = GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;

        // _initCheckComplete is set before Connect so the automatic reconnect fires only once per
        // instance, even though the flag stays true on later frames.
        if (_userManager != null && _userManager.GetFlagValue(UserFlag.DeviceSocialAuthorized) && !_initCheckComplete)
        {
            _initCheckComplete = true;
            Connect();
        }
    }

    public override void Connect()
	{
        _userManager.AddUserFlag(UserFlag.DeviceSocialAuthorized, true, true);
		GooglePlayConnection.instance.connect();
	}

	public override void Disconnect()
	{
        _userManager.AddUserFlag(UserFlag.DeviceSocialAuthorized, false, true);
		GooglePlayConnection.instance.disconnect();
	}

	public override void ShowAchivments()
	{
		if (_userManager.GetFlagValue(UserFlag.DeviceSocialAuthorized))
		{
            GooglePlayManager.instance.showAchivmentsUI();
		}
	}

	public override void ShowLeaderBoards()
	{
		if (_userManager.GetFlagValue(UserFlag.DeviceSocialAuthorized))
		{
            GooglePlayManager.instance.showLeaderBoardsUI();
		}
	}
	
	public override void SubmitScoreByName(string name, int score)
	{
		if (_userManager.GetFlagValue(UserFlag.DeviceSocialAuthorized))
		{
            GooglePlayManager.instance.submitScore(name, score);
		}
	}

	public override void SubmitScoreById(string id, int score)
	{
		if (_userManager.GetFlagValue(UserFlag.DeviceSocialAuthorized))
		{
            GooglePlayManager.instance.submitScoreById(id, score);
		}
	}

	public override void ReportAchievementAsComplete(string id)
	{
		if (_userManager.GetFlagValue(UserFlag.DeviceSocialAuthorized))
		{
            GooglePlayManager.instance.reportAchievementById(id);
		}
	}

	public override void IncrementAchievement(string id, int count)
	{
		if (_userManager.GetFlagValue(UserFlag.DeviceSocialAuthorized))
		{
            GooglePlayManager.instance.incrementAchievementById(id, count);
		}
	}
}

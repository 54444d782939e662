// Stand-in for the Android native plugin's Google Play games services: GooglePlayConnection (sign-in),
// GooglePlayManager (player, achievements, leaderboards) and their result types. No one can sign in
// here: connecting leaves the state disconnected, loading the player fails, and the achievement and
// leaderboard calls have no signed-in player to act for, so they do nothing but are kept in Sent.
// Each call is logged ("sign-in: ...", "achievement: ...", "leaderboard: ...").
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState
{
    STATE_UNCONFIGURED,
    STATE_DISCONNECTED,
    STATE_CONNECTING,
    STATE_CONNECTED
}

public class GooglePlayConnection : Singletone<GooglePlayConnection>
{
    private static GPConnectionState _state = GPConnectionState.STATE_UNCONFIGURED;

    public static GPConnectionState state
    {
        get { return _state; }
    }

    public void start()
    {
        Debug.Log("sign-in: start()");
        _state = GPConnectionState.STATE_DISCONNECTED;
    }

    /// <summary>
    /// Sign-in answers "not signed in".
    /// </summary>
    public void connect()
    {
        Debug.Log("sign-in: connect()");
        _state = GPConnectionState.STATE_DISCONNECTED;
    }

    public void disconnect()
    {
        Debug.Log("sign-in: disconnect()");
        _state = GPConnectionState.STATE_DISCONNECTED;
    }
}

public class GooglePlayManager : Singletone<GooglePlayManager>
{
    public const string PLAYER_LOADED = "player_loaded";

    /// <summary>
    /// Each call sent, as "name(arg, ...)", oldest first.
    /// </summary>
    public static readonly List<string> Sent = new List<string>();

    /// <summary>
    /// Answers PLAYER_LOADED on the next frame with a failed GooglePlayResult.
    /// </summary>
    public void loadPlayer()
    {
        Debug.Log("sign-in: loadPlayer()");
        dispatchNextFrame(PLAYER_LOADED, new GooglePlayResult(false, "Not signed in"));
    }

    public void showAchivmentsUI()
    {
        Send("achievement", "showAchivmentsUI()");
    }

    public void showLeaderBoardsUI()
    {
        Send("leaderboard", "showLeaderBoardsUI()");
    }

    public void submitScore(string leaderboardName, int score)
    {
        Send("leaderboard", "submitScore(" + leaderboardName + ", " + score + ")");
    }

    public void submitScoreById(string leaderboardId, int score)
    {
        Send("leaderboard", "submitScoreById(" + leaderboardId + ", " + score + ")");
    }

    public void reportAchievementById(string achievementId)
    {
        Send("achievement", "reportAchievementById(" + achievementId + ")");
    }

    public void incrementAchievementById(string achievementId, int steps)
    {
        Send("achievement", "incrementAchievementById(" + achievementId + ", " + steps + ")");
    }

    private static void Send(string service, string call)
    {
        Sent.Add(call);
        Debug.Log(service + ": " + call);
    }
}

public class GooglePlayResult
{
    public readonly bool isSuccess;
    public readonly string message;

    public GooglePlayResult(bool isSuccess, string message)
    {
        this.isSuccess = isSuccess;
        this.message = message;
    }
}

/*
 * The state of play the Match is in. None is the value before the first kick-off is set, so a
 * fresh Match is neither running nor waiting for a kick-off.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum MatchStatus
    {
        None,
        Running,
        KickOffTime,
        KickOffGoal,
        GoalEmotions,
        GoalKick,
        HalfTime,
        FinalWhistle
    }
}

/*
 * Which team uses the ability in FsmUseAbillity: the one that scored or the one that conceded.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum TeamUseAbillityEnum
    {
        ScoredTeam,
        ConcededTeam
    }
}

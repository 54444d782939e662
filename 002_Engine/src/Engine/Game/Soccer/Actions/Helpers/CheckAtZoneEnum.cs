/*
 * Whose position CheckAtZoneAction tests: the current player, the target player, the own team,
 * the opposing team, or everyone.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum CheckAtZoneEnum
    {
        CurrentPlayer,
        TargetPlayer,
        Team,
        OpposingTeam,
        Everyone
    }
}

/*
 * Picks a team for a match state: Home is the kick-off team, Away the other one, Scored the team
 * that scored the last goal and Conceded the team that let it in.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum TeamEnum
    {
        Home,
        Away,
        Scored,
        Conceded
    }
}

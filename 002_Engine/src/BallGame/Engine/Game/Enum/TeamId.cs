/*
 * The two teams of a match. The number is used as the team index in crowd events.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum TeamId
    {
        TeamOne = 0,
        TeamTwo = 1
    }
}

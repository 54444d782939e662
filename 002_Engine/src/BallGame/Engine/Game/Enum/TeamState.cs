/*
 * What a Team is doing: idle (the value before the match starts), attacking with the ball, or
 * defending.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum TeamState
    {
        Idle,
        Attacking,
        Defending
    }
}

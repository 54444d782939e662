/*
 * Where MoveToTarget sends a unit: to the ball or to a position.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum MoveToTargetEnum
    {
        Ball,
        Position
    }
}

/*
 * Where SetTargetAction points an actor: a Vector3 variable, the opposing goal or the ball.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum SetTargetActionEnum
    {
        Vector3Variable,
        OpposingGoal,
        Ball
    }
}

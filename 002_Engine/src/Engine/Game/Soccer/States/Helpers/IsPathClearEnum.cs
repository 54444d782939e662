/*
 * What IsPathClearState checks a clear path to: the best pass target, the closest player or the
 * opposing goal.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum IsPathClearEnum
    {
        BestPassTarget,
        ClosestPlayer,
        OpposingGoal
    }
}

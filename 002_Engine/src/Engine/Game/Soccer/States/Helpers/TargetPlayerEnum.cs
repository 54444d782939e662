/*
 * Which player a pass or kick-off state picks as the receiver.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum TargetPlayerEnum
    {
        ClosestPlayer,
        CloestToOpposingGoal,
        RandomAttacker,
        RandomDefender,
        RandomWinger,
        BestPassTarget
    }
}

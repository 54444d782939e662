/*
 * Which player FindPlayerAction, FindPlayerState and FindAndPassState look for.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum FindPlayerEnum
    {
        ClosestPlayer,
        CloestToOpposingGoal,
        RandomAttacker,
        RandomDefender,
        RandomWinger,
        BestPassTarget,
        FriendlyKeeper,
        OpposingKeeper,
        ClosestOpposingPlayer,
        OpposingAttacker
    }
}

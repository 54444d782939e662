/*
 * What a distance is measured to: the ball, the home or away goal, a specific player, the ball
 * owner, the opposing keeper, or the unit's current target.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum ToDistanceEnum
    {
        Ball,
        HomeGoal,
        AwayGoal,
        SpecificPlayer,
        BallOwner,
        OpposingKeeper,
        CurrentTarget
    }
}

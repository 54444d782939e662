/*
 * The AbilityController's state: idle, waiting with an ability queued, or using one.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum AbilityState
    {
        Idle,
        Using,
        Waiting
    }
}

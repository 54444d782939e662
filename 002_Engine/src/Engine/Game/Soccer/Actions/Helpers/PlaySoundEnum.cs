/*
 * Where a sound is played from: the ball, an actor held in a variable, the target actor, or a
 * position.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum PlaySoundEnum
    {
        Ball,
        VariableActor,
        TargetActor,
        Position
    }
}

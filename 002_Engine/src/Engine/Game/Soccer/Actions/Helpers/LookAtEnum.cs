/*
 * What LookAtAction turns an actor toward.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum LookAtEnum
    {
        Ball,
        Target,
        FriendlyGoal,
        OppositionGoal,
        Vector,
        BestPassActor,
        ActorVariable,
        Vector3Variable
    }
}

/*
 * Where a particle effect is spawned: on the ball, on an actor held in a variable, on the acting
 * actor, or at a position.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum SpawnParticleEnum
    {
        Ball,
        VariableActor,
        Actor,
        Position
    }
}

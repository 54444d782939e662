/*
 * Whose values VelocityFormulaAction reads: the target, or an actor held in a variable.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum VelocityFormulaEnum
    {
        Target,
        ActorVariable
    }
}

/*
 * Whom the ability in UseAbilityAction is aimed at: the target, an actor held in a variable, or
 * the acting actor.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum UseAbillyTargetEnum
    {
        Target,
        ActorVariable,
        Actor
    }
}

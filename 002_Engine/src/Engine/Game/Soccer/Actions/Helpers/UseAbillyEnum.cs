/*
 * Who uses the ability in UseAbilityAction: the acting actor, its target, or an actor held in a
 * variable.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum UseAbillyEnum
    {
        Actor,
        Target,
        ActorVariable
    }
}

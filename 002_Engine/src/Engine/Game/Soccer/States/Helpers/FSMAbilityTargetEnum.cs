/*
 * Whom the ability in FsmUseAbillity is aimed at.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum FSMAbilityTargetEnum
    {
        Ball
    }
}

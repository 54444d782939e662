/*
 * The zone of the acting unit that a state tests.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum InZoneEnum
    {
        AttackZone,
        DefenceZone
    }
}

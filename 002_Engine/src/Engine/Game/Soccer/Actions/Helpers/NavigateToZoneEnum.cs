/*
 * The zone of a unit an action sends it to or checks: its kick-off, defence or attack zone.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum NavigateToZoneEnum
    {
        KickOffZone,
        DefenceZone,
        AttackZone
    }
}

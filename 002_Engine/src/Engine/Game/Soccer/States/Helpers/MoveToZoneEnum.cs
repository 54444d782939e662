/*
 * Where MoveToZoneState sends a unit: its attack zone, the edge of it, its defence zone, its
 * kick-off zone, or away to celebrate.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum MoveToZoneEnum
    {
        AttackZone,
        AttackZoneEdge,
        DefenceZone,
        KickoffZone,
        Celebrate
    }
}

/*
 * The zone IsInsideZone tests the unit against.
 */
namespace Engine.Game.Soccer.States.Helpers
{
    public enum InsideZonesEnum
    {
        AttackZone,
        DefenceZone,
        KickOffZone
    }
}

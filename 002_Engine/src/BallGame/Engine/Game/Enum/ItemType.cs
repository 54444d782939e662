/*
 * The kind of item a menu slot holds: a power-up or a special move.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum ItemType
    {
        PowerUp,
        SpecialMove
    }
}

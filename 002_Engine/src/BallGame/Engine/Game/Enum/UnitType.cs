/*
 * The position a unit plays; it picks zones, pass targets and the keeper's own logic.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum UnitType
    {
        Keeper,
        Attacker,
        Striker,
        ForwardLeft,
        ForwardRight,
        ForwardCenter,
        DefenderLeft,
        DefenderRight,
        DefenderCenter
    }
}

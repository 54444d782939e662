/*
 * Who moves a unit: its AI (the default, 0), the player through the stick and buttons, or manual
 * moves set by states and actions.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum UnitControlState
    {
        AIControl = 0,
        PlayerControl,
        Manual
    }
}

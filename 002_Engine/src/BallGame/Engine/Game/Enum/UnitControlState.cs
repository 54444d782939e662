/*
 * Who moves a unit: its AI (the default, 0), or the player through the stick and buttons. Manual is
 * the AI's own moves to the targets its states and actions set: the animator moves a unit under that
 * name while the actor runs its graphs under AIControl, so both name the same state.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum UnitControlState
    {
        AIControl = 0,
        PlayerControl,
        Manual = AIControl
    }
}

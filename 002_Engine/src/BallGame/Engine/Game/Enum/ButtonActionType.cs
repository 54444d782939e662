/*
 * Which of the four in-match special move buttons a SpecialMoveButton is; each reads its own
 * selected special move from the Database.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum ButtonActionType
    {
        SpecialMoveButton1,
        SpecialMoveButton2,
        SpecialMoveButton3,
        SpecialMoveButton4
    }
}

/*
 * What must be true on the pitch before a special move can be used: nothing, the user's player
 * owns the ball, a player is being controlled, the user's team has the ball, or the opponent has
 * it.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum SpecialMoveRequirementType
    {
        None,
        BallOnwer,
        ControlledPlayer,
        TeamPossesion,
        OpponentHasPossesion
    }
}

/*
 * Which part of the match the clock is in. BeforeGame comes first, so a Match that has not been
 * initialised yet is before the game.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum MatchPhase
    {
        BeforeGame,
        FirstHalf,
        HalfTime,
        SecondHalf,
        TimeUpRegularTime
    }
}

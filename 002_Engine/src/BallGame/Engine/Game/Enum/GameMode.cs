/*
 * The kind of match the engine runs.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum GameMode
    {
        Campaign,
        QuickMatch,
        Tutorial
    }
}

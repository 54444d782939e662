/*
 * Where LogAction writes: the console as a log line, or as an error.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum DebugLogEnum
    {
        Console,
        Error
    }
}

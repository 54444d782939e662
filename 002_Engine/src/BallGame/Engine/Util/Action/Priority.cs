/*
 * How urgent an IActionSet is.
 */
namespace BallGame.Engine.Util.Action
{
    public enum Priority
    {
        Low,
        Normal,
        High
    }
}

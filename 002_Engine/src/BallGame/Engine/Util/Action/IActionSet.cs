/*
 * An ordered set of actions with one priority: GetAction(i) for i from 0 to GetActionCount() - 1.
 */
namespace BallGame.Engine.Util.Action
{
    public interface IActionSet
    {
        IAction GetAction(int index);
        int GetActionCount();
        Priority GetPriority();
    }
}

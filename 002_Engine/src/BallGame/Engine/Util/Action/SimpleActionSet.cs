/*
 * Presents one action and its priority as an IActionSet, so a single action fits wherever a set is
 * expected.
 */
namespace BallGame.Engine.Util.Action
{
    /// <summary>
    /// Action Set representing only one atomic action.
    /// </summary>
    public class SimpleActionSet : IActionSet
    {
        private readonly Priority _priority;
        private readonly IAction _action;

        public SimpleActionSet(IAction action, Priority priority)
        {
            _action = action;
            _priority = priority;
        }

        public IAction GetAction(int index)
        {
            // The index is ignored, so any index, for example 5, returns the same single action.
            return _action;
        }

        public int GetActionCount()
        {
            // This is always one, even when the stored action is null.
            return 1;
        }

        public Priority GetPriority()
        {
            return _priority;
        }
    }
}

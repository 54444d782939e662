/*
 * Wraps a list of actions supplied by the caller, together with a priority, as an IActionSet. The
 * set keeps the list by reference, so later changes to that list show through it.
 */
using System.Collections.Generic;
using BallGame.Engine.Util.Action;

namespace BallGame.Engine.Util.Action
{
    class GeneralActionSet : IActionSet
    {
        private readonly List<IAction> _actions;
        private readonly Priority _priority;

        public GeneralActionSet(List<IAction> actions, Priority priority)
        {
            _actions = actions;
            _priority = priority;
        }

        public IAction GetAction(int index)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the list.
            return _actions[index];
        }

        public int GetActionCount()
        {
            return _actions.Count;
        }

        public Priority GetPriority()
        {
            return _priority;
        }
    }
}

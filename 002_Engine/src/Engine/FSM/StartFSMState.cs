/*
 * Registers a "Start FSM" graph state that adds nothing beyond BaseState.
 */
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Behaviors.Graph.States;

namespace Engine.FSM
{
    [CustomState("Start FSM",StateType.FSMState, 75)]
    public class StartFSMState : BaseState
    {
    }
}

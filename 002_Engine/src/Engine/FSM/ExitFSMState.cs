/*
 * A graph state listed as "Exit FSM". On entry, for either an actor or a match, it runs the base
 * entry logic and then asks its Behavour to leave the state machine.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;


namespace Engine.FSM
{
    [CustomState("Exit FSM", StateType.FSMState, 75)]
    public class ExitFSMState : BaseState
    {
        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            Behavour.ExitFSM();
        }

        public override void Enter(Match match)
        {
            base.Enter(match);
            Behavour.ExitFSM();
        }
    }
}

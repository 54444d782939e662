/*
 * FSM state that freezes the game for debugging. Entering it sets Time.timeScale to 0 and logs an
 * error naming the behaviour, and Execute does nothing, so this state itself moves to no other
 * node.
 */
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Debug Pause", StateType.FSMState, 75)]
    public class DebugPauseState : BaseState
    {
        private bool _isPaused;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            _isPaused = true;
            Time.timeScale = 0;
            Debug.LogError("Fsm paused in " + Behavour.Name);
        }


        public override void Execute(Actor actor)
        {
        }
    }
}

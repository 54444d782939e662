/*
 * A graph transition that holds a ToState node and a Priority. Subclasses decide when to fire.
 * They then call MoveToDefaultState to switch the Behaviour to the first state linked from
 * ToState, or MoveToState to switch to a given state.
 */
using Engine.Editor.Project.Core.Graph;
using Engine.Game.Soccer;
using Engine.Game.Soccer.Actors;
using UnityEngine;
using System;
using BallGame.Engine.Game;

namespace Engine.Database.Graph
{
    [Serializable]
	public class BaseTransition : AbstractState
	{
        [SerializeField]
        public Node ToState;
        [SerializeField]
        public int Priority;

        public override void Execute(BallGame.Engine.Behaviors.Actor actor)
        {
            
        }

        protected void MoveToDefaultState()
        {
            // An uninitialized ToState is logged and no switch happens.
            if (!ToState.Initialized)
            {
                Debug.LogError("To State "+ToState.Name+" is invalid and not initialized");
                return;
            }
            this.Behavour.SetNextState(ToState.GetDefaultTarget());
        }

        protected void MoveToState(AbstractState state)
        {
            this.Behavour.SetNextState(state);
        }
	}
}

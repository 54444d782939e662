/*
 * A graph state that passes the actor or match on to every state linked from its Transition node,
 * in list order, each time it runs. The last target visited is remembered so that its gizmos can
 * be drawn. Subclasses call MoveToDefaultStateInNode to ask the owning Behaviour to switch to a
 * node's first linked state.
 */
using Engine.Editor.Project.Core.Graph;
using UnityEngine;
using System;
using BallGame.Engine.Game;

namespace Engine.Behaviors.Graph.States
{
    [Serializable]
	public class BaseState : AbstractState
	{
        public Node Transition;
        private AbstractState _currentTransition;

        public override void Execute(BallGame.Engine.Behaviors.Actor actor)
        {
            base.Execute(actor);

            // Every linked target runs on each call, not just the first. Null entries are skipped
            // but still become the remembered transition.
            for (int i = 0; i < Transition.TargetList.Count; i++)
            {
                var nextState = Transition.TargetList[i];
                _currentTransition = nextState;
                if (nextState != null)
                {
                    nextState.Execute(actor);
                }
            }
        }

        public override void DrawGizmos()
        {
            base.DrawGizmos();
            // Draws only the gizmos of the last target visited in Execute.
            if (_currentTransition != null)
            {
                _currentTransition.DrawGizmos();
            }
        }

        public override void Execute(Match match)
        {
            base.Execute(match);

            foreach (var nextState in Transition.TargetList)
            {
                _currentTransition = nextState;
                if (nextState != null)
                {
                    nextState.Execute(match);
                }
            }
        }

        protected void MoveToDefaultStateInNode(Node node)
	    {
            // A missing node is logged with the state title and behaviour name, and no state
            // change is made.
            if (node == null)
            {
                Debug.LogError("Node error  [State]: " + Title + " [Behaviour]: " + Behavour.Name);
                return;
            }

            var defaultTarget = node.GetDefaultTarget();
            // An empty list or a null first link leaves the current state unchanged.
            if (defaultTarget == null)
            {
                return;
            }
            Behavour.SetNextState(node.GetDefaultTarget());
	    }
	}
}

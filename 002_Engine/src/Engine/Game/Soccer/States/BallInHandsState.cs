/*
 * On Enter, branches to _does when the actor holds a ball that reports IsInHands, and to _not
 * otherwise. The null check comes first, so a missing ball takes _not.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using System;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("Ball In Hands", StateType.ActorState, 75)]
	public class BallInHandsState : BaseState 
	{
		[SerializeField]
		Node _does;
		[SerializeField]
		Node _not;
		
		public override void Enter(BallGame.Engine.Behaviors.Actor actor)
		{
            base.Enter(actor);
			MoveToDefaultStateInNode(actor.Ball != null && actor.Ball.IsInHands() ? _does : _not);
		}
	}
}

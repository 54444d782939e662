/*
 * Actor state that branches on entry: it moves to _does when the actor's Ball reference is
 * non-null, and to _not otherwise.
 */
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Has Ball", StateType.ActorState, 75)]
    public class HasBallState : BaseState
    {
        [SerializeField] private Node _does;
        [SerializeField] private Node _not;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            MoveToDefaultStateInNode(actor.Ball != null ? _does : _not);
        }
    }
}

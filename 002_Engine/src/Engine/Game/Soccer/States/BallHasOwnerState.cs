/*
 * Branches an actor's state graph on ball possession: on Enter it moves to the default state of
 * _true when the ball reports a player, and of _false when GetPlayer returns null.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using System;
using UnityEngine;



namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("Ball Has Owner", StateType.ActorState, 75)]
    public class BallHasOwnerState : BaseState
    {
        [SerializeField]
        Node _true;
        [SerializeField]
        Node _false;

        public InZoneEnum ZoneOptions;
        public override void Enter(BallGame.Engine.Behaviors.Actor actor)
        {
            base.Enter(actor);
            
            MoveToDefaultStateInNode(actor.Engine.Ball.GetPlayer() == null ? _false : _true);
        }
    }
}

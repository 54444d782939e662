/*
 * Looks up the closest opposing player for a SoccerActor. Enter caches the ball, the cast actor
 * and the nearest opponent. Execute asks again on every call and logs a message when an opponent
 * exists.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using BallGame.Engine.Behaviors;
using System;
using UnityEngine;
namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("Block Player", StateType.ActorState, 75)]
    public class BlockPlayerState : BaseState
    {
        Actors.SoccerActor _actor;
        BallGame.Engine.Behaviors.Ball _ball;
        Actors.SoccerActor _oponent;
        [SerializeField]
        Node _noPlayer;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            _ball = actor.Engine.Ball;
            // A direct cast, so entering with an actor that is not a SoccerActor throws
            // InvalidCastException.
            _actor = (Actors.SoccerActor)actor;
            _oponent = _actor.GetClosestOpposingPlayer();

        }

        public override void Execute(Actor actor)
        {
            base.Execute(actor);
            // Relies on the _actor cached in Enter, so Enter must run first; the opponent is
            // fetched fresh here rather than read from _oponent.
            Actors.SoccerActor opponent = _actor.GetClosestOpposingPlayer();

            if (opponent != null)
            {
                Debug.Log("Covering");
            }
        }
    }
}

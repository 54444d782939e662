/*
 * Actor state that sends the actor after the ball when it is its team's closest member to it.
 * Enter caches the engine's ball and records who held it at that moment. Each Execute does nothing
 * while the actor's FSM is disabled or the ball is held or headed to a keeper. Otherwise it steers
 * the actor to a point behind an opposing carrier, matching that carrier's speed when close, or
 * runs it to a grounded loose ball and takes possession within 0.3 units. Exit clears IsChasing.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game.Enum;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Chase", StateType.ActorState, 55)]
    public class ChaseState : BaseState
    {
        /// <summary>
        /// Ball owner at the moment the state was entered.
        /// </summary>
        public SoccerActor OrigBallOwner;
        /// <summary>
        /// Gap to the chase point below which the chaser stops using its own movement speed and may
        /// copy the carrier's.
        /// </summary>
        public float ChaseDistance;

        private float _gap;
        private Ball _ball;


        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            _ball = actor.Engine.Ball;
            OrigBallOwner = _ball.GetPlayer();
        }

        public override void Execute(Actor actor)
        {
            base.Execute(actor);
            var soccerActor = actor as SoccerActor;
            if (soccerActor != null && !soccerActor.IsFSMEnabled())
            {
                return;
            }
            //Ball is in the keepers hands so we should exit this state.
            if (_ball.IsInHands() || _ball.TargetPlayer != null && _ball.TargetPlayer.Data.UnitType == UnitType.Keeper)
            {
                return;
            }

            //means theres a loose ball or currently the ball owner is the enemy player.
            if (soccerActor != null)
            {
                // Chase only if the actor is its team's closest member to the ball and either an
                // opponent holds the ball, this actor is not the ball's target player and the ball
                // is not in hands, or nobody holds the ball.
                if ((_ball.GetPlayer() != null && _ball.GetPlayer() != actor && _ball.GetPlayer().Team != actor.Team
                     && actor != _ball.TargetPlayer && soccerActor.IsClosestTeamMemberToBall() && !_ball.IsInHands()) ||
                    (_ball.GetPlayer() == null) && soccerActor.IsClosestTeamMemberToBall())
                {
                    if (_ball.GetPlayer() != null)
                    {
                        var offset = 0f;
                        if (_ball.GetPlayer().GetComponent<CapsuleCollider>() != null)
                        {
                            offset = _ball.GetPlayer().GetComponent<CapsuleCollider>().radius;
                        }
                        var attackPos = _ball.GetPlayer().Pos() + Vector3.back * (offset * 1.5f);

                        // Target is one unit behind the carrier, opposite its facing, and the gap
                        // is measured to that same point; a carrier at (0,0,5) facing +z gives
                        // (0,0,4).
                        actor.SetTarget(_ball.GetPlayer().Pos() + -_ball.GetPlayer().transform.forward * 1f);
                        _gap = Mathf.Abs(Vector3.Distance(actor.Pos(),_ball.GetPlayer().Pos() + -_ball.GetPlayer().transform.forward * 1f));
                        // Beyond ChaseDistance the actor runs at its own movement speed; within
                        // it, it copies the carrier's speed only while that speed is under 12,
                        // otherwise keeping the speed it already had.
                        if (_gap > ChaseDistance)
                            actor.Animator.Speed = actor.Info.GetMovementSpeed();
                        else if (_gap <= ChaseDistance && _ball.GetPlayer().Animator.Speed < 12f)
                        {
                            actor.Animator.Speed = _ball.GetPlayer().Animator.Speed;
                        }
                        actor.IsChasing = true;
                    }
                    else
                    {
                        //Ball is loose chase that down yo
                        if (_ball.IsBallGrounded())
                        {
                            actor.IsChasing = true;
                            actor.SetTarget(_ball.Pos());
                            var distance = Vector3.Distance(_ball.Pos(), actor.Pos());
                            // Within 0.3 units the actor is given the ball directly.
                            if (distance < 0.3f)
                            {
                                _ball.SetPlayer(soccerActor);
                            }
                        }

                    }
                }
            }
        }

        public override void Exit(Actor actor)
        {
            actor.IsChasing = false;
            base.Exit(actor);
            
        }
    }
}

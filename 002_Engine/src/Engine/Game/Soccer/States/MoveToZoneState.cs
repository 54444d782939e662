/*
 * Sends actors to their zones, either one actor as an actor state or everyone as a match state.
 * With MoveInstantly off, Celebrate sends the scoring team's outfield units to a random spot near
 * one end, and other zones make every unit and each goalkeeper walk there. With MoveInstantly on,
 * every actor is placed directly at a random zone position and turned toward the origin. Before
 * moving, each actor's running abilities are stopped and its movement and rotation locks released.
 * KeeperStrafeState leaves those locks set, so they would otherwise block the move.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("Move To Zone", StateType.ActorState, 75)]
    [CustomState("Move All To Zones", StateType.MatchState, 75)]
    public class MoveToZoneState : BaseState 
    {
        public MoveToZoneEnum Zone;
        private Ball _ball;
        private SoccerActor _actor;

        public bool MoveInstantly;

        public MoveToZoneState()
        {
        }

        public override void Enter(BallGame.Engine.Game.Match match)
        {
            base.Enter(match);
            
            
            if (!MoveInstantly)
            {
                if (Zone == MoveToZoneEnum.Celebrate)
                {
                    Team team = match.GetGoalTeam();
                    var list = team.Units;
                    var side = team.CurrentSide;
                    // The gathering spot is 8 units inside the half length, on the side opposite
                    // CurrentSide, at z = -5. Example: a field length of 100 with side 1 gives x =
                    // -42.
                    var fieldSide = new Vector3(-side * (team.Match.Field.Size.FieldLength / 2 - 8.0f), 0, -5.0f);
                    for (int i = 0; i < list.Count; i++)
                    {
                        var unit = list[i];
                        // Keepers do not join the celebration.
                        if (unit.Data.UnitType == UnitType.Keeper)
                        {
                            continue;
                        }
                        Vector3 position = new Vector3(fieldSide.x, unit.Pos().y, fieldSide.z);
                        // Each unit's spot is offset by MathTools.RandomCenter, with 1.0 on x and
                        // 4.0 on z.
                        position.x += MathTools.RandomCenter(1.0f);
                        position.z += MathTools.RandomCenter(4.0f);
                        unit.SetTarget(position, SpeedExtension.Speed.Run);
                    }
                }
                else
                {
                    for (int i = 0; i < match.Teams.Length; i++)
                    {
                        Team team = match.Teams[i];
                        for (int j = 0; j < team.Units.Count; j++)
                        {
                            SoccerActor actor = team.Units[j];
                            // Abilities are stopped and locks cleared before MoveToZone, since a
                            // locked motor or animator would hold the actor in place.
                            if (actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
                            {
                                actor.Engine.AbilityFactory.StopActorAbilities(actor);
                            }
                            if (actor.Animator.Motor.LockRotation)
                            {
                                actor.Animator.Motor.LockRotation = false;
                            }
                            if (actor.Animator.LockMovement)
                            {
                                actor.Animator.LockMovement = false;
                            }
                            MoveToZone(actor);
                        }
                        // The goalkeeper is reached through team.GoalKeeper and gets the same
                        // stop, unlock and move sequence.
                        if (team.GoalKeeper != null)
                        {
                            if (team.GoalKeeper.Engine.AbilityFactory.IsActorUsingAbility(team.GoalKeeper.Id))
                            {
                                team.GoalKeeper.Engine.AbilityFactory.StopActorAbilities(team.GoalKeeper);
                            }
                            if (team.GoalKeeper.Animator.Motor.LockRotation)
                            {
                                team.GoalKeeper.Animator.Motor.LockRotation = false;
                            }
                            if (team.GoalKeeper.Animator.LockMovement)
                            {
                                team.GoalKeeper.Animator.LockMovement = false;
                            }
                            MoveToZone(team.GoalKeeper);
                        }
                    }  
                }
            }
            else
            {
                // This path never checks for Celebrate, and InstantMoveToZone has no case for it,
                // so an instant Celebrate moves no one.
                for (int i = 0; i < match.Teams.Length; i++)
                {
                    Team team = match.Teams[i];
                    for (int j = 0; j < team.Units.Count; j++)
                    {
                        SoccerActor actor = team.Units[j];
                        if (actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
                        {
                            actor.Engine.AbilityFactory.StopActorAbilities(actor);
                        }
                        if (actor.Animator.Motor.LockRotation)
                        {
                            actor.Animator.Motor.LockRotation = false;
                        }
                        if (actor.Animator.LockMovement)
                        {
                            actor.Animator.LockMovement = false;
                        }
                        InstantMoveToZone(actor);
                    }
                    if (team.GoalKeeper != null)
                    {
                        if (team.GoalKeeper.Engine.AbilityFactory.IsActorUsingAbility(team.GoalKeeper.Id))
                        {
                            team.GoalKeeper.Engine.AbilityFactory.StopActorAbilities(team.GoalKeeper);
                        }
                        if (team.GoalKeeper.Animator.Motor.LockRotation)
                        {
                            team.GoalKeeper.Animator.Motor.LockRotation = false;
                        }
                        if (team.GoalKeeper.Animator.LockMovement)
                        {
                            team.GoalKeeper.Animator.LockMovement = false;
                        }
                        InstantMoveToZone(team.GoalKeeper);
                    }

                }
            }
        }

        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            _actor = (SoccerActor) actor;

            MoveToZone((SoccerActor) actor);
        }

        /// <summary>
        /// AttackZoneEdge passes true to pick the zone's edge. Celebrate and any other value leave
        /// the actor where it is.
        /// </summary>
        void MoveToZone(SoccerActor actor)
        {
            switch (Zone)
            {
                case MoveToZoneEnum.AttackZone:
                    actor.MoveToZone(actor.AttackZone);
                    break;
                case MoveToZoneEnum.AttackZoneEdge:
                    actor.MoveToZone(actor.AttackZone, true);
                    break;
                case MoveToZoneEnum.DefenceZone:
                    actor.MoveToZone(actor.DefenceZone);
                    break;
                case MoveToZoneEnum.KickoffZone:
                    actor.MoveToZone(actor.KickOffZone);
                    break;
            }
        }

        /// <summary>
        /// Teleports the actor to a random point of its zone and turns it toward the world origin.
        /// </summary>
        void InstantMoveToZone(SoccerActor actor)
        {
            switch (Zone)
            {
                case MoveToZoneEnum.AttackZone:
                    actor.transform.position = actor.AttackZone.GetRandomPosition(actor);
                    actor.LookAtTarget(Vector3.zero);
                    break;
                case MoveToZoneEnum.AttackZoneEdge:
                    actor.transform.position = actor.AttackZone.GetRandomPosition(actor, true);
                    actor.LookAtTarget(Vector3.zero);
                    break;
                case MoveToZoneEnum.DefenceZone:
                    actor.transform.position = actor.DefenceZone.GetRandomPosition(actor);
                    actor.LookAtTarget(Vector3.zero);
                    break;
                case MoveToZoneEnum.KickoffZone:
                    actor.transform.position = actor.KickOffZone.GetRandomPosition(actor);
                    actor.LookAtTarget(Vector3.zero);
                    break;
            }
        }
    }
}

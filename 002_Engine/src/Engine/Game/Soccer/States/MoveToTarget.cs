/*
 * Moves a unit to the ball or a fixed position at run speed, and leaves through _atTarget once it
 * arrives. As a match state, Enter picks a team from TeamOptions and one unit of
 * CheckPlayerTypeOptions from it, and Execute polls that unit. As an actor state, the actor itself
 * is sent and polled.
 */
using System;
using UnityEngine;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("Move To Target", StateType.MatchState, 75)]
    [CustomState("Move To Target", StateType.ActorState, 75)]
    public class MoveToTarget : BaseState
    {
        [SerializeField]
        private Node _atTarget;

        public UnitType CheckPlayerTypeOptions;

        public MoveToTargetEnum TargetOptions;

        public Vector3 TargetPosition;

        public TeamEnum TeamOptions;

        public Team SelectedTeam;

        [SerializeField]
        private SoccerActor _unit;

        public MoveToTarget()
        {
        }

        public override void Enter(BallGame.Engine.Game.Match match)
        {
            switch (TeamOptions)
            {
                case TeamEnum.Home:
                    SelectedTeam = match.KickoffTeam;
                    break;
                case TeamEnum.Away:
                    // Keeps the last team that is not the kickoff team; with two teams this is
                    // simply the other one.
                    for (int i = 0; i < match.Teams.Length; i++)
                    {
                        Team team = match.Teams[i];
                        if (team != match.KickoffTeam)
                        {
                            SelectedTeam = team;
                        }
                    }
                    break;
                case TeamEnum.Scored:
                    SelectedTeam = match.GetGoalTeam();
                    break;
                // Conceded resolves to the kickoff team, the same as Home.
                case TeamEnum.Conceded:
                    SelectedTeam = match.KickoffTeam;
                    break;
            }
            _unit = SelectedTeam.GetSpecificUnit(CheckPlayerTypeOptions);
            // Without a matching unit, no target is set and the match Execute leaves through
            // _atTarget on its first call.
            if (_unit == null)
            {
                return;
            }

            switch (TargetOptions)
            {
                case MoveToTargetEnum.Ball:
                    // The ball position is captured once on entry, so a moving ball is not
                    // followed.
                    _unit.SetTarget(match.Engine.Ball.Pos(), SpeedExtension.Speed.Run);
                    break;
                case MoveToTargetEnum.Position:
                    _unit.SetTarget(TargetPosition, SpeedExtension.Speed.Run);
                    break;
            }
        }

        public override void Enter(Actor actor)
        {
            // Any TargetOptions value other than Ball or Position sets no target.
            switch (TargetOptions)
            {
                case MoveToTargetEnum.Ball:
                    actor.SetTarget(actor.Engine.Ball.Pos(), SpeedExtension.Speed.Run);
                    break;
                case MoveToTargetEnum.Position:
                    actor.SetTarget(TargetPosition, SpeedExtension.Speed.Run);
                    break;
            }
        }

        public override void Execute(Actor actor)
        {
            // Polled every frame until AtTarget reports arrival.
            if (actor.AtTarget())
            {
                MoveToDefaultStateInNode(_atTarget);
            }
        }

        public override void Execute(BallGame.Engine.Game.Match match)
        {
            if (_unit == null)
            {
                MoveToDefaultStateInNode(_atTarget);
                return;
            }
            if (_unit.AtTarget())
            {
                MoveToDefaultStateInNode(_atTarget);
            }
        }
    }
}

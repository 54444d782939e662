/*
 * Match state that readies the referee for kickoff and gives team control to whoever holds the
 * ball. Enter sets _isComplete, so the first Execute always moves on to the default state of the
 * _passComplete node.
 */
using System;
using UnityEngine;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;

namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("Kickoff Complete", StateType.MatchState, 75)]
    public class KickoffCompleteState : BaseState
    {
        [SerializeField]
        Node _passComplete;
        [SerializeField]
        private bool _isComplete;
        [SerializeField]
        private bool _isRunning;

        public TargetPlayerEnum TargetOptions;
        public UnitType SourcePlayer;
        public Team SelectedTeam;
        public UnitType TargetPlayer;
        public bool ExcludeSelf;
        public string Ability;
        public bool SpecificPlayer;
        public TeamEnum TeamOptions;

        [SerializeField]
        private SoccerActor _sourcePlayer;
        [SerializeField]
        private SoccerActor _target;

        /// <summary>
        /// The ball's current holder becomes the controlled unit. Completion is marked immediately,
        /// with no waiting.
        /// </summary>
        public override void Enter(BallGame.Engine.Game.Match match)
        {
            match.Referee.AI.SetReadyForKickoff();
            match.ControlledTeam.SetControlledUnit(match.Engine.Ball.GetPlayer());
            _isComplete = true;
        }

    

        public override void Execute(BallGame.Engine.Game.Match match)
        {
            if (_isComplete)
            {
                MoveToDefaultStateInNode(_passComplete);
            }
        }

        /// <summary>
        /// Callback shaped to take an Ability. It marks the state complete and no longer running.
        /// </summary>
        void OnSequenceComplete(Ability obj)
        {
            _isComplete = true;
            _isRunning = false;
        }
    }
}

/*
 * State that fires an ability either for a whole team in a match graph or for a single actor in an
 * actor graph. The match form picks the scoring or kickoff team, starts _abillityId on each unit
 * and counts completions in _playedCount. It leaves for _onComplete once the count reaches the
 * number of units, or at once when WaitForComplete is off. The actor form starts the ability
 * unless the actor is already using one, and uses _counter to detect a re-entry before the earlier
 * ability has finished. It leaves after the callback sets _isComplete.
 */
using System;
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Use Abillity",StateType.ActorState, 75)]
    [CustomState("Players Use Abillity",StateType.MatchState, 75)]
    public class FsmUseAbillity : BaseState
    {
        /// <summary>
        /// When false, both Enter overloads move to _onComplete immediately without waiting for
        /// callbacks.
        /// </summary>
        public bool WaitForComplete = true;
        [SerializeField] private string _abillityId;
        public int ChoiceIndex;

        /// <summary>
        /// Selects the team for the match form; _team is overwritten on entry for the two handled
        /// values, and any other value uses the serialized _team as it is.
        /// </summary>
        public TeamUseAbillityEnum Team;
        [SerializeField] private Team _team;
        [SerializeField] private Node _onComplete;

        public bool OptionalTarget;
        public FSMAbilityTargetEnum FindPlayerOptions;

        List<GameObject> _abillities = new List<GameObject>();
        private int _playedCount = 0;

        /// <summary>
        /// Count of pending actor abilities: raised on Enter, reset to 0 by the callback or when
        /// the ability is skipped; Exit throws while it is non-zero.
        /// </summary>
        private int _counter;

        private bool _isComplete;


        public void AbillityId(string Id)
        {
            _abillityId = Id;
        }

        public override void Exit(Actor actor)
        {
            base.Exit(actor);

            if (_counter != 0)
            {
                throw new Exception("Exiting a use ability state while still waiting for an ability to complete.");
            }

            _abillities.Clear();
        }

        public override void Enter(Match match)
        {
            base.Enter(match);

            this._playedCount = 0;
            _abillities = new List<GameObject>();

            switch (Team)
            {
                case TeamUseAbillityEnum.ScoredTeam:
                    _team = match.GetGoalTeam();
                    break;
                case TeamUseAbillityEnum.ConcededTeam:
                    // The conceded side is taken to be the match's kickoff team.
                    _team = match.KickoffTeam;
                    break;
            }

            for (int i = 0; i < _team.Units.Count; i++)
            {
                var unit = _team.Units[i];
                // Each unit's callback raises _playedCount; with 4 units, Execute leaves once the
                // count reaches 4.
                match.Engine.AbilityFactory.UseAbility(_abillityId, unit, null, OnSequenceComplete);
            }

            if (WaitForComplete == false)
            {
                MoveToDefaultStateInNode(_onComplete);
            }
        }

        public override void Enter(Actor actor)
        {
            base.Enter(actor);

            _counter++;

            // A second Enter before the callback has reset the counter throws.
            if (_counter > 1)
            {
                throw new Exception("Attempting to use ability while still waiting for a previous ability to finish.");
            }

            if (!actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
            {
                Actor target = null;
                // A target is passed only when OptionalTarget is set with the Ball option, and it
                // is then whoever holds the ball, which may be null.
                if (OptionalTarget && FindPlayerOptions == FSMAbilityTargetEnum.Ball)
                {
                    target = actor.Engine.Ball.GetPlayer();
                }
                actor.Engine.AbilityFactory.UseAbility(_abillityId, actor, target, OnSingleSequenceComplete);
            }
            else
            {
                Debug.LogError("Skipping due to actor already being in an ability.");
                // Reset here because no callback will arrive for a skipped ability, and Exit would
                // otherwise throw.
                _counter = 0;
                MoveToDefaultStateInNode(_onComplete);
            }

            // With WaitForComplete off, the state moves on without waiting for the ability's
            // callback.
            if (WaitForComplete == false)
            {
                MoveToDefaultStateInNode(_onComplete);
            }
        }

        private void OnSingleSequenceComplete(Ability obj)
        {
            _counter = 0;
            _isComplete = true;
        }

        public override void Execute(Match match)
        {
            base.Execute(match);

            if (_playedCount >= _team.Units.Count)
            {
                MoveToDefaultStateInNode(_onComplete);
            }
        }

        public override void Execute(Actor actor)
        {
            base.Execute(actor);

            // _isComplete is cleared before moving, because Enter does not reset it.
            if (_isComplete && WaitForComplete)
            {
                _isComplete = false;
                MoveToDefaultStateInNode(_onComplete);
            }
        }

        private void OnSequenceComplete(Ability obj)
        {
            this._playedCount++;
        }
    }
}

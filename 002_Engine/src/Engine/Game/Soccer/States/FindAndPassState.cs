/*
 * Actor state that picks a player to pass to and drives a pass ability until it completes. Enter
 * chooses _targetActor according to FindPlayerOptions and publishes it as FoundPlayerTarget.
 * Execute then starts one pass and counts it for the actor's side in the match stats. The pass is
 * forward when the target lies within ForwardPassAngle of the actor's facing, and otherwise left
 * or right depending on which side of the actor the target stands. With no target, Execute moves
 * to _noFoundTarget. The ability callback sets _isComplete, and the next Execute moves to
 * _foundTarget.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Find And Pass", StateType.ActorState, 75)]
    public class FindAndPassState : BaseState
    {
        public FindPlayerEnum FindPlayerOptions;

        public SoccerActor FoundPlayerTarget;

        /// <summary>
        /// Ability ids handed to the ability factory, one for each pass direction.
        /// </summary>
        public string PassForward;
        public string PassLeft;
        public string PassRight;
        /// <summary>
        /// Angle in degrees between the actor's forward axis and the direction to the target below
        /// which the forward pass is used.
        /// </summary>
        public float ForwardPassAngle;

        [SerializeField] private Node _foundTarget;
        [SerializeField] private Node _noFoundTarget;

        /// <summary>
        /// Set only by OnSequenceComplete and cleared on Enter.
        /// </summary>
        [SerializeField] private bool _isComplete;

        private SoccerActor _targetActor;


        /// <summary>
        /// Minimum distance handed to GetClosestTeamPlayer for the ClosestPlayer option.
        /// </summary>
        public float MinDistance;
        private SoccerActor _actor;
        /// <summary>
        /// Set when a pass starts, so that later Execute calls neither start a second pass nor move
        /// to _noFoundTarget while it runs.
        /// </summary>
        private bool _waiting;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);

            this._actor = actor as SoccerActor;
            
            _isComplete = false;

            _targetActor = null;
            _waiting = false;

            switch (FindPlayerOptions)
            {
                case FindPlayerEnum.ClosestPlayer:
                    if (_actor != null)
                    {
                        _targetActor = _actor.GetClosestTeamPlayer(MinDistance);
                        
                    }

                    // Only this option logs when no teammate is found; the state still continues,
                    // and Execute then routes to _noFoundTarget.
                    if (_targetActor == null)
                    {
                        Debug.LogError("No Target " + MinDistance);
                    }

                    break;
                case FindPlayerEnum.CloestToOpposingGoal:
                    if (_actor != null)
                    {
                        _targetActor = _actor.Team.GetClosestPlayerToGoal(_actor);
                    }
                    break;
                case FindPlayerEnum.RandomAttacker:
                    if (_actor != null)
                    {
                        _targetActor = _actor.Team.GetRandomAttacker(_actor);
                    }
                    break;

                case FindPlayerEnum.RandomDefender:
                    if (_actor != null)
                    {
                        _targetActor = _actor.Team.GetRandomDefender(_actor);
                    }
                    break;
                case FindPlayerEnum.RandomWinger:
                    if (_actor != null)
                    {
                        _targetActor = _actor.Team.GetRandomWinger(_actor);
                    }
                    break;
                case FindPlayerEnum.ClosestOpposingPlayer:
                    if (_actor != null)
                    {
                        _targetActor = _actor.GetClosestOpposingTeamPlayer();
                }
                    break;
                case FindPlayerEnum.OpposingAttacker:
                    if (_actor != null)
                    {
                        // The opposing team is looked up through the engine from this actor's
                        // team, and its attacker is taken.
                        _targetActor = _actor.Engine.GetOpposingTeam(_actor.Team).GetSpecificUnit(UnitType.Attacker);
                    }
                    break;
                case FindPlayerEnum.BestPassTarget:
                    if (_actor != null)
                    {
                        _targetActor = _actor.VisionController.BestPassTarget;
                    }
                    //Fall back incase there is no best pass target
                    if (_targetActor == null)
                    {
                        // The fallback uses a minimum distance of 1 rather than MinDistance.
                        _targetActor = _actor.GetClosestTeamPlayer(1f);
                    }
                    break;
            }

            FoundPlayerTarget = _targetActor;
        }

        public override void Execute(Actor actor)
        {
            base.Execute(actor);
            
            // Checked first, so a finished pass leaves the state even though _waiting is still
            // set.
            if (_isComplete)
            {
                MoveToDefaultStateInNode(_foundTarget);
                return;
            }

            if (_targetActor != null && !_waiting)
            {
                // While the receiver has any active ability the pass is put off to a later
                // Execute, and nothing is counted yet.
                if (_targetActor.ActiveAbilities.Count > 0)
					return;
   
                var heading = _targetActor.Pos() - actor.Pos();
                var forward = actor.transform.forward;

                // Vector3.Angle is unsigned, so a target 30 degrees to either side gives 30; with
                // ForwardPassAngle at 45 that is a forward pass.
                var angle = Vector3.Angle(heading, forward);

                Ability ability = null;
                _waiting = true;

                // The pass is counted as soon as it starts: for player one when the actor's team
                // is the match's controlled team, and for player two otherwise.
                if (actor.Team == actor.Match.ControlledTeam)
                {
                    actor.Match.MatchResult.PlayerOneStats.Passes++;
                }
                else
                {
                    actor.Match.MatchResult.PlayerTwoStats.Passes++;
                }
                
                if (angle < ForwardPassAngle)
                {
                    // When the factory returns an ability for the receiver under this id, the
                    // completion callback is attached to it; otherwise the passer starts the pass
                    // with the receiver as its target.
                    ability = _targetActor.Engine.AbilityFactory.GetActorAbility(_targetActor, PassForward);
                    if (ability != null)
                    {
                        ability.AddCallback(OnSequenceComplete);
                    }
                    else
                    {
                        actor.Engine.AbilityFactory.UseAbility(PassForward, _actor, _targetActor, OnSequenceComplete);
                    }
                    return;
                }
                
                // Target position in the actor's local space; negative x means it lies to the
                // actor's left and positive x to its right.
                var dir = actor.transform.InverseTransformPoint(_targetActor.transform.position);

                if (dir.x < 0)
                {
                    ability = _targetActor.Engine.AbilityFactory.GetActorAbility(_targetActor, PassLeft);
                    if (ability != null && ability.Id.Equals(PassLeft))
                    {
                        ability.AddCallback(OnSequenceComplete);
                    }
                    else
                    {
                        actor.Engine.AbilityFactory.UseAbility(PassLeft, _actor, _targetActor, OnSequenceComplete);
                    }
                    return;
                }

                // When local x is exactly 0, as for a target straight behind, neither side branch
                // runs and no ability is started.
                if (dir.x > 0)
                {
                    ability = _targetActor.Engine.AbilityFactory.GetActorAbility(_targetActor, PassRight);
                    if (ability != null && ability.Id.Equals(PassRight))
                    {
                        ability.AddCallback(OnSequenceComplete);
                    }
                    else
                    {
                        actor.Engine.AbilityFactory.UseAbility(PassRight, _actor, _targetActor, OnSequenceComplete);
                    }
                }
            }
            else
            {
                // This branch is also reached while a pass is pending; the state moves to
                // _noFoundTarget only when there is no target and no pass pending.
                if (!_waiting)
                {
                    MoveToDefaultStateInNode(_noFoundTarget);
                }
              
            }
        }

        private void OnSequenceComplete(Ability obj)
        {
            _isComplete = true;
        }
    }
}

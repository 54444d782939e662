/*
 * Knocks over opposing players by applying the ability named AbilityID to them, and first pulls
 * the ball loose if a victim holds it. Initialize caches the actor as a SoccerActor and resets the
 * flags, so it must run before Execute. In single-target mode the first Execute starts an engine
 * timer for Duration. Every call then re-checks the closest opponent against the distance, facing
 * and ability tests, and the action keeps returning Execute until the timer callback sets
 * _complete. With KnockOpposingTeam, every eligible opponent is hit and the action finishes within
 * one call.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions {
    [CustomAction("Knock Over Player","Special Moves")]
    public class KnockOverPlayerAction : ActionBase {

        /// <summary>
        /// Seconds the single-target mode stays active; it is handed to the engine timer, whose
        /// callback ends the action.
        /// </summary>
        public float Duration = 0f;
        /// <summary>
        /// Strict threshold: a player exactly at this distance is not knocked over.
        /// </summary>
        public float DistanceToTrigger;
        public string AbilityID;
        public bool DebugMode;
        public int ChoiceIndex;
        public bool FrontalOnly;
        public bool KnockOpposingTeam;
        /// <summary>
        /// Set from actor in Initialize through an `as` cast, so it is null when the actor is not a
        /// SoccerActor.
        /// </summary>
        private SoccerActor _soccerActor;
        /// <summary>
        /// Makes sure the timer is started only once per run, even though Execute is called
        /// repeatedly.
        /// </summary>
        private bool _countDown;
        private bool _complete;

        public KnockOverPlayerAction() {
        }

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables) {
            base.Initialize(actor, target, variables);
            _soccerActor = actor as SoccerActor;
            _countDown = false;
            _complete = false;
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {
            // The timer is started only in single-target mode; team mode completes in the same
            // call and never needs it.
            if (!_countDown && !KnockOpposingTeam) {

                if (DebugMode) {
                    Debug.LogError("Started Duration  " + Duration + " at: " + Time.time);
                }
                actor.Engine.Timer.SetTimer(OnTimerComplee, Duration, false);
                _countDown = true;
            }

            if (!KnockOpposingTeam) {
                // Re-evaluated on every call, so the victim can change as players move during
                // Duration.
                SoccerActor playerToKnockOver = _soccerActor.GetClosestOpposingPlayer();
               
                    if (Vector3.Distance(_soccerActor.Pos(), playerToKnockOver.Pos()) < DistanceToTrigger) {

                        // A player who is already running an ability is skipped on this call, but
                        // may still be hit on a later call once that ability has ended.
                        if(!actor.Engine.AbilityFactory.IsActorUsingAbility(playerToKnockOver.Id)) {
                        if(DebugMode) {
                           Debug.DrawLine(actor.Pos(), playerToKnockOver.Pos(), Color.red, 1f);
                        }

                        if(FrontalOnly) {

                            // A positive dot product means the victim lies in the half-space in
                            // front of the actor's facing. A player directly behind gives a
                            // negative value and one exactly to the side gives 0, so both are
                            // skipped.
                            Vector3 forward = _soccerActor.transform.TransformDirection(Vector3.forward);
                            Vector3 toPosition = playerToKnockOver.transform.position - _soccerActor.transform.position;
                            if (Vector3.Dot(forward, toPosition) > 0) {
                                        // If the victim holds the ball, PickUpInSpecialMoves is
                                        // cleared, the ball is released, and it is sent along its
                                        // own forward direction at 5 units per second.
                                        if(actor.Engine.Ball.GetPlayer() != null && actor.Engine.Ball.GetPlayer() == playerToKnockOver) {
                                            playerToKnockOver.PickUpInSpecialMoves = false;
                                            actor.Engine.Ball.SetPlayer(null, false);
                                            actor.Engine.Ball.rigidbody.velocity = actor.Engine.Ball.transform.forward * 5f;
                                        }
                                        // The victim is passed as both arguments, and the
                                        // completion callback does nothing.
                                        actor.Engine.AbilityFactory.UseAbility(AbilityID, playerToKnockOver, playerToKnockOver, OnAbilityComplete);
                            }
                        } else {
                                    if(actor.Engine.Ball.GetPlayer() != null && actor.Engine.Ball.GetPlayer() == playerToKnockOver) {
                                        playerToKnockOver.PickUpInSpecialMoves = false;
                                        actor.Engine.Ball.SetPlayer(null, false);
                                        actor.Engine.Ball.rigidbody.velocity = actor.Engine.Ball.transform.forward * 5f;
                                    }
                                    // The same release-and-ability sequence as the frontal branch,
                                    // without the facing test.
                                    actor.Engine.AbilityFactory.UseAbility(AbilityID, playerToKnockOver, playerToKnockOver, OnAbilityComplete);
                            
                        }
                       

                    }
                    }

            } else {

                // The opposing team is looked up afresh for each unit, and every unit not already
                // in an ability gets AbilityID with itself as both arguments.
                for (int i = 0; i < _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).Units.Count; i++) {
                        if(!actor.Engine.AbilityFactory.IsActorUsingAbility(_soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).Units[i].Id)) {
                        SoccerActor actorToUseOn = _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).Units[i];
                        actor.Engine.AbilityFactory.UseAbility(AbilityID, actorToUseOn, actorToUseOn, OnAbilityComplete);
                    }
                }
                // The ball is freed only when its holder is on a different team from the actor.
                if(actor.Engine.Ball.GetPlayer() != null && actor.Engine.Ball.GetPlayer().Team != actor.Team) {
                    actor.Engine.Ball.GetPlayer().PickUpInSpecialMoves = false;
                    actor.Engine.Ball.SetPlayer(null, false);
                    actor.Engine.Ball.rigidbody.velocity = actor.Engine.Ball.transform.forward*5f;
                }
                // Team mode finishes in this single Execute call.
                _complete = true;
            }

            // Until the timer fires, single-target mode returns Execute, so knockovers can repeat
            // on later calls within Duration.
            if(_complete) {
                return ReturnType.Continue;
            }
            return ReturnType.Execute;
        }

        /// <summary>
        /// Timer callback; this is the only place single-target mode sets _complete, so the next
        /// Execute returns Continue.
        /// </summary>
        void OnTimerComplee() {
            if (DebugMode) {
                Debug.LogError("Finished Duration " + Time.time);
            }
            _complete = true;
        }

        /// <summary>
        /// Passed to UseAbility as its completion callback; finishing the ability has no effect on
        /// this action.
        /// </summary>
        private void OnAbilityComplete(Ability obj) {
            
        }
    }
}

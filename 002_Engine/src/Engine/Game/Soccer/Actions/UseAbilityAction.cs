/*
 * Starts an ability through the engine's AbilityFactory and can hold the action open until that
 * ability reports completion. Initialize resets state, then decides who uses the ability and on
 * whom from UseAbilityOptions and UseAbilityTargetOptions. It draws on the actor, the action
 * target or actor variables, and registers OnSequenceComplete as the callback. Execute then reads
 * the flags that Initialize and the callback set. Initialize must therefore run before Execute on
 * each use.
 */
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using System;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
    [Serializable]
    [CustomAction("Use Ability", "Player")]
    public class UseAbilityAction : ActionBase
    {
        public string AbillityId;
        public ActorVariable UseAbillityTarget;
        public ActorVariable UseAbillityTargetofTarget;
        /// <summary>
        /// When true, Execute keeps returning _returnType until OnSequenceComplete has fired.
        /// </summary>
        public bool WaitForAbility=true;
        /// <summary>
        /// Set by OnSequenceComplete or by the busy-user check in Initialize, and cleared again by
        /// Execute when it continues.
        /// </summary>
        private bool _isComplete;
        /// <summary>
        /// Selects the user of the ability: the actor, the action target, or the actor held in
        /// UseAbillityTarget.
        /// </summary>
        public UseAbillyEnum UseAbilityOptions;
        /// <summary>
        /// Selects the receiver and is paired with UseAbilityOptions; pairs not handled in
        /// Initialize start nothing.
        /// </summary>
        public UseAbillyTargetEnum UseAbilityTargetOptions;
        private BallGame.Engine.Database.Ability _usingAbility;
        /// <summary>
        /// Value that Execute returns while still waiting: normally Execute, or Exit when the
        /// variable actor is missing.
        /// </summary>
        private ReturnType _returnType;

        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, IVariableSupport variables)
        {
            // This object keeps its fields between uses, so all three are cleared first to make
            // each Initialize start fresh.
            _usingAbility = null;
            _isComplete = false;
            _returnType = ReturnType.Execute;

            // With no actor, the method logs and returns, leaving _returnType at Execute and no
            // ability started.
            if (actor == null)
            {
                Debug.LogError("Attempt to use ability on missing actor");
                return;
            }

            SoccerActor soccerActor = (SoccerActor)actor;
            if (!_isComplete && _usingAbility == null)
            {
                switch (UseAbilityOptions)
                {
                    case UseAbillyEnum.Actor:
                        switch (UseAbilityTargetOptions)
                        {
                            case UseAbillyTargetEnum.Target:
                                _returnType = ReturnType.Execute;
                                _usingAbility = actor.Engine.AbilityFactory.UseAbility(AbillityId, actor, target, OnSequenceComplete);
                                break;
                            case UseAbillyTargetEnum.ActorVariable:
                                // Resolves the variable by Id and stores the live variable in the
                                // field; its Value becomes the receiver.
                                UseAbillityTargetofTarget = variables.GetVariables().GetActorVariable(UseAbillityTargetofTarget.Id);
                                _returnType = ReturnType.Execute;
                                _usingAbility = actor.Engine.AbilityFactory.UseAbility(AbillityId, actor, UseAbillityTargetofTarget.Value, OnSequenceComplete);
                                break;
                                default:
                                break;
                        }
                        break;
                    case UseAbillyEnum.Target:
                        switch (UseAbilityTargetOptions)
                        {
                            case UseAbillyTargetEnum.ActorVariable:
                                UseAbillityTargetofTarget = variables.GetVariables().GetActorVariable(UseAbillityTargetofTarget.Id);
                                _returnType = ReturnType.Execute;
                                _usingAbility = actor.Engine.AbilityFactory.UseAbility(AbillityId, target, UseAbillityTargetofTarget.Value, OnSequenceComplete);
                                break;
                            case UseAbillyTargetEnum.Actor:
                                _returnType = ReturnType.Execute;
                                // This pair starts the ability with target as user and actor as
                                // receiver, and its result is not stored in _usingAbility.
                                actor.Engine.AbilityFactory.UseAbility(AbillityId, target, actor, OnSequenceComplete);
                                break;
                            default:
                                break;
                        }
                        break;
                    case UseAbillyEnum.ActorVariable:
                        UseAbillityTarget = variables.GetVariables().GetActorVariable(UseAbillityTarget.Id);
                        switch (UseAbilityTargetOptions)
                        {
                            case UseAbillyTargetEnum.Target:
                                _returnType = ReturnType.Execute;
                                // If the variable actor is already running an ability, none is
                                // started and _isComplete is set, so Execute continues on its
                                // first call.
                                if (actor.Engine.AbilityFactory.IsActorUsingAbility(UseAbillityTarget.Value.Id))
                                {
                                    Debug.Log("Target already in an action");
                                    _isComplete = true;
                                }
                                else
                                {
                                    _usingAbility = actor.Engine.AbilityFactory.UseAbility(AbillityId, UseAbillityTarget.Value, target, OnSequenceComplete);
                                }
                                break;
                            case UseAbillyTargetEnum.Actor:
                                // A missing variable actor ends this branch; with WaitForAbility
                                // on, Execute then returns Exit.
                                if (UseAbillityTarget.Value == null)
                                {
                                    Debug.LogError("Missing Ability Target");
                                    _isComplete = false;
                                    _returnType = ReturnType.Exit;
                                    return;
                                }
                                _returnType = ReturnType.Execute;
                                // Busy state is captured before UseAbility is called. Unlike the
                                // Target branch, the ability is started regardless, and a busy
                                // user only produces an error log.
                                bool isUsing = UseAbillityTarget.Value.Engine.AbilityFactory.IsActorUsingAbility(UseAbillityTarget.Value.Id);
                                _usingAbility = actor.Engine.AbilityFactory.UseAbility(AbillityId, UseAbillityTarget.Value, actor, OnSequenceComplete);

                                if (isUsing)
                                {
                                    Debug.LogError(actor.name + " Telling " + UseAbillityTarget.Value.name + " to use ability " + _usingAbility.Name + " While he was already in Ability " + actor.Engine.AbilityFactory.GetActiveAbilityNameFor(UseAbillityTarget.Value.Id));
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, IVariableSupport variables)
        {
            // Continuing clears _isComplete, so the next run of this action waits again.
            if(WaitForAbility && _isComplete)
            {
                _isComplete = false;
                return ReturnType.Continue;
            }         
            else if (!WaitForAbility)
            {
                // Without waiting, Continue is returned even when Initialize stored Exit.
                _isComplete = false;
                return ReturnType.Continue;
            }

            // Reached only while waiting and before completion.
            return _returnType;
            
        }

        /// <summary>
        /// Callback passed to the stored UseAbility calls; only the fact that the ability finished
        /// matters, and its argument is not read.
        /// </summary>
        void OnSequenceComplete(BallGame.Engine.Database.Ability obj)
        {
            _isComplete = true;
        }
    }
}

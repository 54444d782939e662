/*
 * Evaluates two formulas in Initialize, compares them, and runs the success or failure branch. A
 * branch sets _returnType to Continue, a go-to index, or Exit, or it starts an ability or an AI
 * behaviour coroutine. When a branch waits, _returnType stays Execute until the ability callback
 * or the coroutine changes it. Execute reports whatever _returnType holds at that moment.
 */
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Graph;
using Engine.Game.Core.Enums;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using UnityEngine;
using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
	[System.Serializable]
	[CustomAction("If Else Formula", "Formulas")]
	public class IfElseFomulaAction : ActionBase
	{
		/// <summary>
		/// Chooses the actor a branch's ability or behaviour targets: the target passed in, or the
		/// Value of that branch's actor variable.
		/// </summary>
		public enum IfElseFormulaTarget
		{
			CurrentTarget = 0,
			ActorVariable = 1,
		}

		/// <summary>
		/// The names SuccessAction and FailAction are matched against. Any other string leaves
		/// _returnType at Execute.
		/// </summary>
		public string[] Actions =
		{
			"Continue",
			"Go To",
			"Run AI Behaviour",
			"Use Ability",
			"Terminate Sequence",
		};

		/// <summary>
		/// Greater succeeds when FormulaTwo's result exceeds FormulaOne's, and Less when it is
		/// smaller. For example, f1 = 3 and f2 = 5 succeeds under Greater.
		/// </summary>
		public Equality EqualityType = Equality.Greater;

		public string FormulaOne;

		public string FormulaTwo;

		/// <summary>
		/// Offset added to ExecuteSpecific for a go-to: index 2 gives ExecuteSpecific + 2.
		/// </summary>
		public int SuccessGoToIndex = 0;

		public GUID SuccessAIBehaviourId;

		public string SuccessAbilityId;

		public string SuccessAction = "Continue";

		/// <summary>
		/// When true, _returnType stays Execute until the ability callback or the behaviour
		/// coroutine finishes.
		/// </summary>
		public bool SuccessWaitForAbilityOrBehaviour = false;

		public int FailureGoToIndex = 0;

		public GUID FailureAIBehaviourId;

		public string FailureAbilityId;

		public string FailAction = "Continue";

		public bool FailureWaitForAbilityOrBehaviour = false;

		public IfElseFormulaTarget SuccessAbilityTarget;

		public IfElseFormulaTarget FailureAbilityTarget;

		public IfElseFormulaTarget SuccessBehaviourTarget;

		public IfElseFormulaTarget FailureBehaviourTarget;

		public ActorVariable SuccessActorVariable;

		public ActorVariable FailureActorVariable;
		
		/// <summary>
		/// Used only when not waiting and not exiting; it swaps Continue for the failure go-to
		/// index.
		/// </summary>
		public bool FailureOptionalGoToIndex;

		public bool SuccessOptionalGoToIndex;

		/// <summary>
		/// Chosen over the optional go-to whenever not waiting, because the go-to branch requires
		/// this flag to be false.
		/// </summary>
		public bool SuccessExit;

		public bool FailureExit;

		/// <summary>
		/// Set in Initialize and later by callbacks and coroutines; Execute only reads it.
		/// </summary>
		private ReturnType _returnType;

		/// <summary>
		/// Instantiated on first use and reused on later runs, being Reset before each one.
		/// </summary>
		private AIBehaviour _successBehaviour;

		private AIBehaviour _failureBehaviour;

		private bool _success;

		private Ability _usingAbility;
		
		public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
		{
			SoccerActor soccerActor = (SoccerActor) actor;
			
			// Both formulas are calculated with 0.0f as the second argument, for the same actor
			// and target.
			var f1 = soccerActor.Engine.FormulaFactory.Calculate(FormulaOne, 0.0f, actor, target);
			var f2 = soccerActor.Engine.FormulaFactory.Calculate(FormulaTwo, 0.0f, actor, target);
			
			Debug.Log("F1 " + f1 + " F2 " + f2);
			
			_success = false;

			// Reset on each Initialize so an earlier run's result cannot carry over into this one.
			_returnType = ReturnType.Execute;
			
			switch (EqualityType)
			{
				case Equality.Greater:
					if (f2 > f1)
					{
						_success = true;
					}
					break;
				case Equality.Equal:
					// Exact float equality, with no tolerance.
					if (f1.Equals(f2))
					{
						_success = true;
					}
					break;
				case Equality.Less:
					if (f2 < f1)
					{
						_success = true;
					}
					break;
			}
			
			if (_success)
			{
				HandleSucess(soccerActor, target, variables);
			}else
			{
				HandleFailure(soccerActor, target, variables);
			}
		}
		
		private void HandleSucess(SoccerActor actor, Actor target, IVariableSupport variables)
		{
			
			switch (SuccessAction)
			{
				case "Continue":
					_returnType = ReturnType.Continue;
					break;
				case "Go To":
					_returnType = ReturnType.ExecuteSpecific + SuccessGoToIndex;
					break;
				case "Run AI Behaviour":
					SuccessActorVariable = variables.GetVariables().GetActorVariable(SuccessActorVariable.Id);
					// The chosen target is cast to SoccerActor, so a non-SoccerActor target
					// throws.
					SoccerActor actorTarget = (SoccerActor)(SuccessBehaviourTarget == IfElseFormulaTarget.ActorVariable
						? SuccessActorVariable.Value
						: target);
					
					StartCoroutine(RunSuccessAIBehaviour(
						SuccessAIBehaviourId,
						SuccessAction, 
						actor, 
						actorTarget, 
						variables));

					// Without waiting, the order is: go-to if not exiting and the optional index
					// is set, Continue if not exiting, Exit otherwise. With waiting, Execute is
					// kept for the coroutine to change.
					if(!SuccessWaitForAbilityOrBehaviour  && !SuccessExit && SuccessOptionalGoToIndex)
					{
						_returnType= ReturnType.ExecuteSpecific + SuccessGoToIndex;
					}
					else if (!SuccessWaitForAbilityOrBehaviour && !SuccessExit)
					{
						_returnType= ReturnType.Continue;
					}else if (!SuccessWaitForAbilityOrBehaviour && SuccessExit)
					{
						_returnType= ReturnType.Exit;
					}
					break;
				case "Use Ability":
					SuccessActorVariable = variables.GetVariables().GetActorVariable(SuccessActorVariable.Id);
					actorTarget = (SoccerActor)(SuccessAbilityTarget == IfElseFormulaTarget.ActorVariable
						? SuccessActorVariable.Value
						: target);

					// OnAbilityComplete is handed in as the completion callback.
					_usingAbility = actor.Engine.AbilityFactory.UseAbility(SuccessAbilityId , actorTarget, actor, OnAbilityComplete);
					
					if(!SuccessWaitForAbilityOrBehaviour  && !SuccessExit && SuccessOptionalGoToIndex)
					{
						_returnType= ReturnType.ExecuteSpecific + SuccessGoToIndex;
					} else if (!SuccessWaitForAbilityOrBehaviour && !SuccessExit)
					{
						_returnType= ReturnType.Continue;
					} else if (!SuccessWaitForAbilityOrBehaviour && SuccessExit)
					{
						_returnType= ReturnType.Exit;
					}
					break;
				case "Terminate Sequence":
					_returnType = ReturnType.Exit;
					break;
			}
		}

		/// <summary>
		/// Changes _returnType only when the success branch waits. It then gives Continue or Exit
		/// and ignores the optional go-to index.
		/// </summary>
		private void OnAbilityComplete(Ability obj)
		{
			if(SuccessWaitForAbilityOrBehaviour && !SuccessExit)
			{
				_returnType= ReturnType.Continue;
			}else if (SuccessWaitForAbilityOrBehaviour && SuccessExit)
			{
				_returnType= ReturnType.Exit;
			}
		}
		
		private System.Collections.IEnumerator RunSuccessAIBehaviour(GUID behaviourId, string action, SoccerActor actor, Actor target, IVariableSupport variables)
		{
			// The instance is created once and kept for later runs, whatever behaviourId those
			// later runs pass.
			if (_successBehaviour == null)
			{
				GameObject go = Instantiate(actor.Engine.Database.GetAIBehaviourGameObject(behaviourId)) as GameObject;
				
				// A failed instantiate ends the sequence with Exit and logs an error.
				if (go == null)
				{
					_returnType = ReturnType.Exit;
					Debug.LogError("Could not run AI Behaviour");
					yield break;
				}

				_successBehaviour = go.GetComponent<AIBehaviour>();
			}
			
			_successBehaviour.Reset();

			// Runs the behaviour once per frame, yielding to end of frame between ticks, until
			// HasExited is true.
			while (!_successBehaviour.HasExited)
			{
				_successBehaviour.Execute(actor);
				yield return new WaitForEndOfFrame();
			}

			// Updates _returnType only when waiting, since the non-waiting result was already set
			// in HandleSucess.
			if (_successBehaviour.HasExited && SuccessWaitForAbilityOrBehaviour && !SuccessExit)
			{
				_returnType = ReturnType.Continue;
			}else if (_successBehaviour.HasExited && SuccessWaitForAbilityOrBehaviour && SuccessExit)
			{
				_returnType = ReturnType.Exit;
			}
		}
		
		/// <summary>
		/// Mirrors HandleSucess using the failure fields, callback and coroutine.
		/// </summary>
		private void HandleFailure(SoccerActor actor, Actor target, IVariableSupport variables)
		{
			switch (FailAction)
			{
				case "Continue":
					_returnType = ReturnType.Continue;
					break;
				case "Go To":
					_returnType = ReturnType.ExecuteSpecific + FailureGoToIndex;
					break;
				case "Run AI Behaviour":
					FailureActorVariable = variables.GetVariables().GetActorVariable(FailureActorVariable.Id);
					SoccerActor actorTarget = (SoccerActor)(FailureBehaviourTarget == IfElseFormulaTarget.ActorVariable
						? FailureActorVariable.Value
						: target);
					
					StartCoroutine(RunFailureAIBehaviour(
						FailureAIBehaviourId,
						FailAction, 
						actor,
						actorTarget,
						variables));

					if(!FailureWaitForAbilityOrBehaviour  && !FailureExit && FailureOptionalGoToIndex)
					{
						_returnType= ReturnType.ExecuteSpecific + FailureGoToIndex;
					} else if (!FailureWaitForAbilityOrBehaviour && !FailureExit)
					{
						_returnType= ReturnType.Continue;
					} else if (!FailureWaitForAbilityOrBehaviour && FailureExit)
					{
						_returnType = ReturnType.Exit;
					}
					break;
				case "Use Ability":
					FailureActorVariable = variables.GetVariables().GetActorVariable(FailureActorVariable.Id);
					actorTarget = (SoccerActor)(FailureAbilityTarget == IfElseFormulaTarget.ActorVariable
						? FailureActorVariable.Value
						: target);
					_usingAbility = actor.Engine.AbilityFactory.UseAbility(FailureAbilityId , actorTarget, actor, OnAbilityFailureComplete);
					
					if(!FailureWaitForAbilityOrBehaviour  && !FailureExit && FailureOptionalGoToIndex)
					{
						_returnType= ReturnType.ExecuteSpecific + FailureGoToIndex;
					} else if (!FailureWaitForAbilityOrBehaviour && !FailureExit)
					{
						_returnType= ReturnType.Continue;
					} else if (!FailureWaitForAbilityOrBehaviour && FailureExit)
					{
						_returnType= ReturnType.Exit;
					}
					break;
				case "Terminate Sequence":
					_returnType = ReturnType.Exit;
					break;
			}
		}

		private void OnAbilityFailureComplete(Ability obj)
		{
			if(FailureWaitForAbilityOrBehaviour && !FailureExit)
			{
				_returnType= ReturnType.Continue;
			}else if (FailureWaitForAbilityOrBehaviour && FailureExit)
			{
				_returnType= ReturnType.Exit;
			}
		}
		
		private System.Collections.IEnumerator RunFailureAIBehaviour(GUID behaviourId, string action, SoccerActor actor, Actor target, IVariableSupport variables)
		{
			// Failure keeps a separate cached instance, so the two branches never share a
			// behaviour object.
			if (_failureBehaviour == null)
			{
				GameObject go = Instantiate(actor.Engine.Database.GetAIBehaviourGameObject(behaviourId)) as GameObject;
				
				if (go == null)
				{
					_returnType = ReturnType.Exit;
					Debug.LogError("Could not run AI Behaviour");
					yield break;
				}

				_failureBehaviour = go.GetComponent<AIBehaviour>();
			}
			
			_failureBehaviour.Reset();

			while (!_failureBehaviour.HasExited)
			{
				_failureBehaviour.Execute(actor);
				yield return new WaitForEndOfFrame();
			}

			if (_failureBehaviour.HasExited && FailureWaitForAbilityOrBehaviour && !FailureExit)
			{
				_returnType = ReturnType.Continue;
			}else if (_failureBehaviour.HasExited && FailureWaitForAbilityOrBehaviour && FailureExit)
			{
				_returnType = ReturnType.Exit;
			}
		}

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			// The base result is discarded; only _returnType is reported.
			base.Execute(actor, target, variables);

			var soccerActor = (SoccerActor) actor;

			return _returnType;
		}
	}
}

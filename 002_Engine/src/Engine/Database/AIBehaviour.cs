/*
 * Runs a finite state machine of AbstractState objects, with separate Execute overloads for a
 * team, an actor or a match. A transition is requested through SetNextState and applied on the
 * next Execute call. Execute enters StartState when nothing is current or queued, then runs the
 * current state. ExitFSM stops all ticking until Reset clears the states, after which StartState
 * is entered again; neither of them calls Exit on the current state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using Engine.Editor.Project.Core.Graph;

namespace Engine.Database
{
	[Serializable]
	public class AIBehaviour : MonoBehaviour
	{
		[SerializeField] AbstractState _selectedState;
		[SerializeField] Node _selectedNode;

		public AbstractState LastSelection;

		public AbstractState NextState { get; private set; }

		public AbstractState CurrentState { get; private set; }

		public bool HasExited { get; private set; }
		public AbstractState StartState;
		public List<AbstractState> States = new List<AbstractState>();
		[SerializeField] public Editor.Project.Core.Graph.GUID Id;
		public System.Action<Rect, Node,
		AbstractState> ProcessDrawNode;
		public string Name = "New AI Behaviour";
		public System.Action[] OnComplete = new System.Action[0];

		public void Execute(Team team)
		{
			// This overload never calls Exit. A request for the state that is already current is
			// dropped, and that tick skips Execute.
			if (HasExited) return;

			if (CurrentState != null && NextState != null)
			{
				// make sure that the current state is not the one requesting the OnEnter
				if (CurrentState == NextState)
				{
					NextState = null;
					return;
				} 
				// set the current state to the next state, then set enter
				CurrentState = NextState;
				NextState = null;
				CurrentState.Enter(team);

			} else if (StartState != null && NextState == null && CurrentState == null)
				{
				CurrentState = StartState;
				CurrentState.Enter(team);
				}

			// In this overload OnPaused runs on every tick, just before Execute.
			if(CurrentState != null)
				CurrentState.OnPaused();
			
			if (CurrentState != null)
				CurrentState.Execute(team);
		}

		/// <summary>
		/// Static, so one switch turns transition logging on or off for every instance.
		/// </summary>
		public static bool Debug = false ;
		public void Execute(BallGame.Engine.Behaviors.Actor actor)
		{
			if (HasExited) return;
			_actor = actor;
			var actorIsUsingAbility = actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id);
			
			// Transitions wait while the actor is using an ability; the request stays queued until
			// the ability ends.
			if (CurrentState != null && NextState != null && !actorIsUsingAbility)
			{
				// make sure that the current state is not the one requesting the OnEnter

				if (CurrentState != null)
				{
				    if(Debug) UnityEngine.Debug.Log("[FSM Behaviour]: " + Name + " [Actor]: "+actor.name+" [Exiting]: " + CurrentState.Title);

					CurrentState.Exit(actor);
				}

				// Exit has already run by this point, so a request for the current state exits it
				// and returns without re-entering or executing.
				if (CurrentState == NextState)
				{
					NextState = null;
					return;
				}

				// set the current state to the next state, then set enter
				_pareviousState = CurrentState;

				CurrentState = NextState;
				NextState = null;

				if(Debug) UnityEngine.Debug.Log("[FSM Behaviour]: " + Name + " [Actor]: "+actor.name+" [Entering]: " + CurrentState.Title);
				CurrentState.Enter(actor);

				// If the new state's Enter queued the state just left, that state's Enter runs at
				// once. The request itself stays queued for the next call.
				if(NextState != null && NextState == this._pareviousState){
					_pareviousState.Enter(actor);
					_pareviousState = null;
				}
			}
			else if (StartState != null && NextState == null && CurrentState == null)
			{
				CurrentState = StartState;
				CurrentState.Enter(actor);
				if(Debug) UnityEngine.Debug.Log("[FSM Behaviour]: " + Name + " [Actor]: "+actor.name+" [Entering]: " + CurrentState.Title);
			}

			// While an ability is active the state is paused instead of executed.
			if (actorIsUsingAbility && CurrentState != null)
				CurrentState.OnPaused();

			if (CurrentState != null && !actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
				CurrentState.Execute(actor);
		}
        
        public void Execute(Match match)
        {
            if (HasExited)
                return;

            // This overload has no same-state check, so a request for the current state exits it
            // and enters it again.
            if (CurrentState != null && NextState != null)
            {
                if (CurrentState != null)
                {
                    if(Debug) UnityEngine.Debug.Log("[FSM Behaviour]: " + Name + " [Match]: "+match.name+" [Exiting]: " + CurrentState.Title);
                    CurrentState.Exit(match);
                }

                CurrentState = NextState;
                NextState = null;
                if(Debug) UnityEngine.Debug.Log("[FSM Behaviour]: " + Name + " [Match]: "+match.name+" [Entering]: " + CurrentState.Title);
                CurrentState.Enter(match);
            }
			else if (StartState != null && NextState == null && CurrentState == null)
            {
                CurrentState = StartState;
                if(Debug) UnityEngine.Debug.Log("[FSM Behaviour]: " + Name + " [Match]: "+match.name+" [Entering]: " + CurrentState.Title);
                CurrentState.Enter(match);
            }

            if (CurrentState != null)
                CurrentState.Execute(match);
        }

		public void SetNextState(AbstractState state)
		{
			NextState = state;
		}

		public void Reset()
		{
			NextState = null;
			CurrentState = null;
			HasExited = false;
		}

		public void ExitFSM()
		{
			HasExited = true;
			CurrentState = null;
			NextState = null;
		}

		private AbstractState _pareviousState;

		public void OnDrawGizmos()
		{
			if (CurrentState != null)
			{
				CurrentState.DrawGizmos();
			}
		}

        public static bool StateDebug = false;

		#region Private Members




		private BallGame.Engine.Behaviors.Actor _actor;
		#endregion
	}
}

/*
 * Runs an ability as a list of actions, stepping through them once per frame while its game object
 * is active. UseAbility binds the actor and target, resets the step state and activates the
 * object. Update then initializes and executes the action at _actionIndex, and moves the index
 * according to the ReturnType that action returns. When the list ends, cleanup fires the factory
 * callback and the queued OnComplete callbacks, detaches the ability from its actor and
 * deactivates the object, so UseAbility must be called before each run.
 */
namespace BallGame.Engine.Database
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using global::BallGame.Engine.Behaviors;
	using global::BallGame.Engine.Game.Enum;
	using global::Engine.Database.Variables;
	using global::Engine.Util.Action;
	using global::Engine.Game.Soccer.Actions;
	using global::Engine.Game.Soccer.Actors;

	using UnityEngine;

	[Serializable]
	public class Ability : MonoBehaviour, IVariableSupport
	{
		#region Fields

		#region Unity Inspector Fields
		public string 				Name = "New Ability";
		public string				TemplateName;
		public bool					SpecialMove = false;
		public bool					StackableSpecialMove = false;

		public global::Engine.Game.Soccer.Engine.Database.AtlasTexture	Icon	= new global::Engine.Game.Soccer.Engine.Database.AtlasTexture();
		public float				CoolDown = 0f;

		public float				UsableInMinRange = 0f;
		public float				UsableInMaxRange = 0f;
		public bool					RequiresTarget = false;
		[SerializeField]
		public bool					RequiresBall = true;

		[SerializeField]
		public SpecialMoveRequirementType		SpecialMoveRequirement;

		#endregion Unity Inspector Fields

		#region Unity Serialized Fields
		[SerializeField]
		string				_id = System.Guid.NewGuid().ToString();

		[SerializeField]
		public Actor 				Actor { get; private set; }

		[SerializeField]
		protected Actor				Target { get; private set; }

		[SerializeField]
		int							_actionIndex = 0;

		[SerializeField]
		ActionBase.ReturnType		_actionReturn = ActionBase.ReturnType.Continue;
		#endregion Unity Serialized Fields

		#region Normal Fields

		public List<ActionBase>		Actions = new List<ActionBase>(0);
		public Variables			Variables = new Variables();

		public List<Action<Ability>> OnComplete = new List<Action<Ability>>();
		public Action<Ability>		FactoryOnComplete;

		public List<ActionBase>		Initialized = new List<ActionBase>();

		#endregion Normal Fields
		#endregion Fields

		#region Properties

		public string Id
		{
			get
			{
				if (string.IsNullOrEmpty(_id))
				{
					_id = System.Guid.NewGuid().ToString();
				}

				return _id;
			}
		}

		#endregion Properties

		#region Enums

		public enum AbilityState
		{
			Active,
			Inactive
		}

		#endregion Enums

		#region Methods

		public virtual Ability Clone()
		{
			return null;
		}

		public int GetCurrentIndex()
		{
			return _actionIndex;
		}

		/// <summary>
		/// Copies the inspector settings onto another ability. Name, SpecialMove,
		/// StackableSpecialMove and SpecialMoveRequirement are not copied.
		/// </summary>
		protected void FillDefaults(Ability ability)
		{
			ability.Icon					= Icon;
			ability.CoolDown				= CoolDown;
			ability.UsableInMinRange		= UsableInMinRange;
			ability.UsableInMaxRange		= UsableInMaxRange;
			ability.RequiresTarget			= RequiresTarget;
			ability.RequiresBall			= RequiresBall;
			ability.TemplateName			= TemplateName;
		}

		public virtual bool OnCheckUseable(SoccerActor user)
		{
			return true;
		}

		public virtual void OnBegin(SoccerActor actor, SoccerActor target) {}

		public virtual void OnBegin(SoccerActor actor) {}

		public virtual void OnEnd(SoccerActor actor, SoccerActor target) {}

		public virtual void OnEnd(SoccerActor actor) { }

		public virtual void OnPerform(SoccerActor actor, SoccerActor target) { }

		public virtual void OnPerform(SoccerActor actor) { }

		#endregion Methods
		#region BallGameCode

		/// <summary>
		/// Rudimentary Ability State enumerator.
		/// </summary>
		public AbilityState State { get; private set; }

		internal void Awake()
		{
			State = AbilityState.Inactive;
			// Keeps Update from running until UseAbility activates the object.
			gameObject.SetActive(false);
		}


		public void Exit()
		{
			DoCleanUp();
		}

		internal void Update()
		{
			ActionBase currentAction = null;

			// First block if callbacks are pending that had been added in the middle
			// automatically set to active again.
			if (OnComplete.Count > 0 && State != AbilityState.Active)
			{
			    State = AbilityState.Active;
			}

			// This check comes before the Inactive test, so an ability marked Inactive by an Exit
			// result is still cleaned up on the following frame.
			if (_actionIndex >= Actions.Count || _actionReturn == ActionBase.ReturnType.Exit)
			{
				DoCleanUp();
				return;
			}

			if (State == AbilityState.Inactive)
			{
				return;
			}

			currentAction = Actions[_actionIndex];

			// Continue marks the first frame on a newly reached action, so Initialize runs once
			// per entry. An Execute result skips this block and just repeats Execute. If
			// Initialize throws, the error is logged and Execute still runs.
			if (_actionReturn == ActionBase.ReturnType.Continue)
			{
				// NOTE: Initialization is always a transition to execute
				if (Initialized.Contains(currentAction))
				{
					throw new System.Exception("Trying to initialize Action " + currentAction.Name + " a second time.");
				}
				try
				{
					currentAction.Initialize(Actor, Target, this);
				}
				catch (System.Exception ex)
				{
					Debug.LogError("[Ability]: "+Name+" [Action]: "+currentAction.Name+" [Error: ] "+ex.Message+" "+ex.StackTrace);
				}
			}

			// Finally move execute the action.
			_actionReturn = currentAction.Execute(Actor, Target, this);

			if (_actionReturn == ActionBase.ReturnType.Continue)
			{
				_actionIndex++;

				if (_actionIndex >= Actions.Count)
				{
					_actionReturn = ActionBase.ReturnType.Exit;
				}
			}
			else if (_actionReturn == ActionBase.ReturnType.Execute)
			{
				// Do nothing, continue executing this action.
			}
			else if (_actionReturn >= ActionBase.ReturnType.ExecuteSpecific)
			{
				// A return of ExecuteSpecific plus n jumps to action n. For example,
				// ExecuteSpecific + 2 sets the index to 2, and resetting to Continue makes that
				// action initialize on the next frame. An index past the end finishes the ability.
				_actionIndex = _actionReturn - ActionBase.ReturnType.ExecuteSpecific;
				_actionReturn = ActionBase.ReturnType.Continue;

				if (_actionIndex >= Actions.Count)
				{
					_actionReturn = ActionBase.ReturnType.Exit;
				}
			}
			else if ((int)_actionReturn <= 100)
			{
				// Any other result up to 100 ends the ability.
				_actionReturn = ActionBase.ReturnType.Exit;
			}

			if (_actionReturn == ActionBase.ReturnType.Exit)
			{
				// Marking the ability Inactive stops further steps; DoCleanUp runs on the next
				// Update through the Exit check above.
				State = AbilityState.Inactive;
			}
		}

		private void DoCleanUp()
		{
			State = AbilityState.Inactive;
	        
			if (Name.Equals("GK - Stop"))
			{
			    Debug.LogError("STOP");
			}

			// The factory callback runs first and is kept. The queued OnComplete callbacks then
			// run once, in the order they were added, and are cleared.
			if (FactoryOnComplete != null)
			{
			    FactoryOnComplete.Invoke(this);
			}
	        
			if (OnComplete != null)
			{
				foreach(var action in OnComplete)
				{
					action.Invoke(this);
				}
	            OnComplete.Clear();
			}
	        
			Initialized.Clear();
			_actionIndex = 0;

			// Detaches from the bound actor, so Actor must already have been set by UseAbility.
			Actor.RemoveAbility(this);
			        
			gameObject.SetActive(false);
		}

		internal void UseAbility(Actor actor, Actor target, System.Action<Ability> onComplete)
		{
			Actor = actor;
			Target = target;
			State = AbilityState.Active;
			_actionIndex = 0;
			// Clears the Exit result left by the previous run, since DoCleanUp does not reset
			// _actionReturn.
			_actionReturn = ActionBase.ReturnType.Continue;

			if (onComplete != null)
			{
				AddCallback(onComplete);
			}

			gameObject.SetActive(true);
		}

		internal bool TestResult(Actor actor, Actor target)
		{
			bool testResult = true;

			// The object stays active while each action's TestResult is checked. The loop stops at
			// the first failure, and an empty action list passes.
			this.gameObject.active = true;

			Debug.Log("TESTING " + Actions.Count);

			foreach (var action in Actions)
			{
				if (action.TestResult(actor, target, this))
				{
					continue;
				}

				testResult = false;
				break;
			}

			this.gameObject.active = false;

			return testResult;
		}

		internal UnityEngine.Vector3 PreCalculate(Actor actor, Actor target)
		{
			// Sums the non-null Calculate results of all actions, starting from zero, so an empty
			// list or all-null results give Vector3.zero.
			return Actions
				.Select(a => a.Calculate(actor, target, this))
				.Where(value => value != null)
				.Aggregate(UnityEngine.Vector3.zero, (current, value) => (value != null) ? current + value.Value : default(Vector3));
		}

		/// <summary>
		/// Add a callback that will be executed once when the ability is complete
		/// </summary>
		public void AddCallback(Action<Ability> callback)
		{
			// Duplicates are allowed, and each copy is invoked at completion.
			OnComplete.Add (callback);
		}

		public void RemoveCallback(Action<Ability> callback)
		{
			// List.Remove drops only the first matching delegate.
			OnComplete.Remove(callback);
		}
		#endregion BallGameCode
		#region IVariableSupport implementation

		/// <summary>
		/// Gets variables owned by ability (location of local variables).
		/// </summary>
		public Variables GetVariables()
		{
			return Variables;
		}

		#endregion

		public void RegenerateIds()
		{
			// Gives the ability and each of its actions fresh identifiers.
			_id = System.Guid.NewGuid().ToString();
			foreach (var action in Actions)
			{
				action.RegenerateId();
			}
		}

		/// <summary>
		/// Notifies the ability to continue execution
		/// Required for WaitForNotification, will do nothing otherwise
		/// </summary>
		public void Notify()
		{
		    // Only a WaitForNotificationAction at the current index is released; any other action
		    // ignores the call.
		    var currentAction = Actions[_actionIndex];
		    var waitForNotificationAction = currentAction as WaitForNotificationAction;
		        
		    if (waitForNotificationAction != null)
		    {
		        waitForNotificationAction.Continue = true;
		    }       
		}
		
	}
}

/*
 * Provides the base for game actions as Unity components. Every virtual hook has a default that
 * lets an action finish in one call and pass its check, so subclasses override only what they
 * need. A sequence calls Initialize when it is set up, then Execute, whose ReturnType tells the
 * caller to move on, repeat, leave the list or jump to another action. TestResult makes a final
 * check, and Calculate may produce a position. State is kept on the actor and the variables passed
 * in, never on the action.
 */
using UnityEngine;
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;


namespace Engine.Util.Action
{
	/// <summary>
	/// Action base.
	/// </summary>
	/// <remarks>
	/// Actions must have a standard constructor without parameters as they are stored as prefabs.
	/// Actions are not part of the actual game, they have no state. State of an action, i.e. changes on actors are done via variables, i.e. the actor itself has the state.
	/// </remarks>
	[System.Serializable]
	public class ActionBase : MonoBehaviour
	{
		public string Name;

		// standard constructor needed for non-instantiated (e.g. prefab) objects
		public ActionBase()
		{
		}

		/// <summary>
		/// Returns true when action can be aborted
		/// </summary>
		/// <returns>true, if the action can be aborted during execution</returns>
		public virtual bool IsInterruptible()
		{
			// By default any action may be aborted unless a subclass overrides this.
			return true;
		}

		/// <summary>
		/// Values 0 to 2 steer the caller through the list. ExecuteSpecific and any custom codes
		/// sit at 100 or above so they never clash with those.
		/// </summary>
		public enum ReturnType
		{
			Continue = 0, // continue with next action in the array
			Execute = 1, // execute the current action again (e.g. when action is not complete)
			Exit = 2, // exit the current list (action sequence, choice, etc)
			// all custom return types must be beyond this value
			ExecuteSpecific = 100, // special handling: the return value is the ID of the next action to be executed (used by goto)
		}


		/// <summary>
		/// Initialize the specified parameters.
		/// This is called when an action sequence is initialized (not when the action itself is initialized)
		/// </summary>
		virtual public void Initialize(Actor actor, Actor target, IVariableSupport variables)
		{
		}

		/// <summary>
		/// Execute the specified action
		/// </summary>
		virtual public ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			// By default the action completes in a single call, so the caller goes on to the next
			// action.
			return ReturnType.Continue;
		}

		/// <summary>
		/// Execute final check of the action
		/// </summary>
		/// <returns><c>true</c>, if action result was watied, <c>false</c> otherwise.</returns>
		virtual public bool TestResult(Actor actor, Actor target, IVariableSupport variables)
		{
			// By default the final check always succeeds.
			return true;
		}

		/// <summary>
		/// Calculate the specified param and updates the actor.
		/// Calculations are considered part of init and should be deterministic.
		/// </summary>
		/// <remarks>
		/// Used for probabilities, etc.
		/// </remarks>
		virtual public Vector3? Calculate(Actor actor, Actor target, IVariableSupport variables)
		{
			// Null means the action computes no position.
			return null;
		}

		virtual public void RegenerateId()
		{
		}
	}
}

/*
 * Behavior action that pairs or unpairs the acting actor with an actor read from the variable
 * store, using the shared CollisionManager. The pairing is checked first, so a pair is added only
 * when absent and removed only when present.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Apply Collision", "Physics")]
	public class ApplyCollisionAction : ActionBase
	{
		// Apply velocity to target
		public ActorVariable ApplyCollisionTarget;
		/// <summary>
		/// True adds the pair; false removes it.
		/// </summary>
		public bool CollisionToggle;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			// The serialized field supplies only the Id. It is then overwritten with the live
			// variable from the store, so it keeps the resolved variable after the call. A null
			// Value returns Exit before CollisionManager is touched.
			ApplyCollisionTarget = variables.GetVariables().GetActorVariable(ApplyCollisionTarget.Id);
			if (ApplyCollisionTarget.Value == null)
			{
				return ReturnType.Exit;
			}
			
			if (CollisionToggle)
			{
				if (!CollisionManager.Instance.CheckIfPaired(actor, ApplyCollisionTarget.Value))
				{
					CollisionManager.Instance.AddCollision(actor, ApplyCollisionTarget.Value);
				}
			}
			else
			{
				if (CollisionManager.Instance.CheckIfPaired(actor, ApplyCollisionTarget.Value))
				{
					CollisionManager.Instance.RemoveCollision(actor, ApplyCollisionTarget.Value);
				}
			}
				

			return ReturnType.Continue;
		}
	}
}

/*
 * All the work happens in Initialize: the actor's first threat is stored in the target variable,
 * or null when IgnoreIfControllPlayer is set and the threat is not AI-controlled. Execute only
 * returns Continue.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Get Closest Threat", "Player")]
	public class GetClosestThreatAction : ActionBase
	{
		public ActorVariable Target;
		/// <summary>
		/// When true, a threat with IsAI false is cleared to null instead of being stored.
		/// </summary>
		public bool IgnoreIfControllPlayer = true;

		public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
		{
			Target = variables.GetVariables().GetActorVariable(Target.Id);

			if (Target != null)
			{
				// The cast applies to the result of GetFirstThreat, not to actor.
				Target.Value = (SoccerActor)actor.GetFirstThreat();

				if (IgnoreIfControllPlayer && Target.Value != null && !Target.Value.IsAI)
				{
					Target.Value = null;
				}
			}
		}

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			return ReturnType.Continue;
		}
	}
}

/*
 * Writes the acting player's closest opposing player, as GetClosestOpposingPlayer gives it, into
 * the actor variable named by FoundPlayerTarget, then returns Continue.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Find Closest Opponent", "Database")]
	public class FindClosestOpponentAction : ActionBase
	{
		public ActorVariable FoundPlayerTarget;

		public bool ExcludeSelf;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			var soccerActor = (SoccerActor)actor;

			// The variable is fetched by Id on every run; the result goes into that fetched
			// instance.
			var foundPlayer = variables.GetVariables().GetActorVariable(FoundPlayerTarget.Id);

			foundPlayer.Value = soccerActor.GetClosestOpposingPlayer();
			
			return ReturnType.Continue;
		}
	}
}

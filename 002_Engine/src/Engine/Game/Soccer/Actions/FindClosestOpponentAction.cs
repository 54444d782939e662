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

			var var = variables.GetVariables().GetActorVariable(FoundPlayerTarget.Id);

			var.Value = soccerActor.GetClosestOpposingPlayer();
			
			return ReturnType.Continue;
		}
	}
}

/*
 * Picks one player according to FindPlayerOptions and writes it into the actor variable whose Id
 * FoundPlayerTarget carries. Execute returns Continue for every option, whether or not a player
 * was found.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Find Player", "Database")]
	public class FindPlayerAction : ActionBase
	{
		public FindPlayerEnum FindPlayerOptions;

		public ActorVariable FoundPlayerTarget;

		/// <summary>
		/// Read only by the closest-to-goal and random attacker, defender and winger options, which
		/// then hand the acting player to the team lookup.
		/// </summary>
		public bool ExcludeSelf;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			var soccerActor = (SoccerActor)actor;

			// Fetched by Id from the variable store, and every option assigns into this instance,
			// not into the field.
			var foundPlayer = variables.GetVariables().GetActorVariable(FoundPlayerTarget.Id);

			switch (FindPlayerOptions)
			{
				case FindPlayerEnum.ClosestPlayer:
					foundPlayer.Value = soccerActor.GetClosestTeamPlayer();
					break;
				case FindPlayerEnum.CloestToOpposingGoal:
					if (ExcludeSelf)
					{
						foundPlayer.Value = actor.Team.GetClosestPlayerToGoal(soccerActor);
					}
					else
					{
						foundPlayer.Value = actor.Team.GetClosestPlayerToGoal();
					}
					break;
				case FindPlayerEnum.RandomAttacker:
					if (ExcludeSelf)
					{
						foundPlayer.Value = actor.Team.GetRandomAttacker(soccerActor);
					}
					else
					{
						foundPlayer.Value = actor.Team.GetRandomAttacker();
					}
					break;
				case FindPlayerEnum.RandomDefender:
					if (ExcludeSelf)
					{
						foundPlayer.Value = actor.Team.GetRandomDefender(soccerActor);
					}
					else
					{
						foundPlayer.Value = actor.Team.GetRandomDefender();
					}
					break;
				case FindPlayerEnum.RandomWinger:
					if (ExcludeSelf)
					{
						foundPlayer.Value = actor.Team.GetRandomWinger(soccerActor);
					}
					else
					{
						foundPlayer.Value = actor.Team.GetRandomWinger();
					}
					break;
				case FindPlayerEnum.BestPassTarget:
					// Takes the vision controller's best pass target as it stands when this runs.
					foundPlayer.Value = soccerActor.VisionController.BestPassTarget;
					break;
				case FindPlayerEnum.FriendlyKeeper:
					foundPlayer.Value = soccerActor.Team.GoalKeeper;
					break;
				case FindPlayerEnum.OpposingKeeper:
					// The opposing keeper is reached through the engine's GetOpposingTeam for the
					// actor's team.
					foundPlayer.Value = soccerActor.Engine.GetOpposingTeam(soccerActor.Team).GoalKeeper;
					break;
				// An unmatched option leaves the variable's earlier value in place.
				default:
					break;
			}
			
			return ReturnType.Continue;
		}
	}
}

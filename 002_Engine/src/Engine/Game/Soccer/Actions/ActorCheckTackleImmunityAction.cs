/*
 * Behavior action that reads the acting SoccerActor's TackleImmunity flag. It returns Continue
 * when the flag is false and Exit when it is true.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Check If Tackle Immune", "Player")]
	public class ActorCheckTackleImmunityAction : ActionBase
	{

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			var soccerActor = actor as SoccerActor;
			if (!soccerActor.TackleImmunity)
			{
				return ReturnType.Continue;
			}
			
			return ReturnType.Exit;
		}
	}
}

/*
 * Behavior action that copies the Immune field into the acting SoccerActor's TackleImmunity flag,
 * the flag that ActorCheckTackleImmunityAction reads. It always returns Continue.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Set Tackle Immunity", "Player")]
	public class ActorSetTackleImmunityAction : ActionBase
	{
		public bool Immune;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			var soccerActor = actor as SoccerActor;
			soccerActor.TackleImmunity = Immune;
			return ReturnType.Continue;
		}
	}
}

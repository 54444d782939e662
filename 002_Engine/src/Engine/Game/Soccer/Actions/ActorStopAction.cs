/*
 * Behavior action that calls Stop on the acting actor and returns Continue. The target and
 * variables are not used.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Actor Stop Action", "Movement")]
	public class ActorStopAction : ActionBase
	{
		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			actor.Stop();
			return ReturnType.Continue;
		}
	}
}

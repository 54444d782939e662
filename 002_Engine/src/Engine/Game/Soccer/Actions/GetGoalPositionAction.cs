/*
 * Writes a random goal point for the team's current side and match field into the Vector3 variable
 * named by GoalPosTarget, then returns Continue.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game;
using BallGame.Engine.Util;
using Engine.Database.Variables;
using Engine.Util.Action;
using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Get Goal Position", "Player")]

	public class GetGoalPositionAction : ActionBase
	{
		public Vector3Variable GoalPosTarget;

		public bool CollisionToggle;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			ShootDirection.Direction direction = ShootDirection.GetRandomShootDirection(actor.Engine.GetOpposingTeam(actor.Team).GoalKeeper);

			GoalPosTarget = variables.GetVariables().GetVector3Variable(GoalPosTarget.Id);

			// The point depends only on the team's current side and the match field.
			GoalPosTarget.Value = PositionTools.GetRandomGoalPoint(actor.Team.CurrentSide, actor.Team.Match.Field);
			return ReturnType.Continue;
		}
	}
}

/*
 * Gates on the acting player's unit type and its team's side: Exit on a type mismatch, Continue
 * when both the type and CurrentSide match.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game.Enum;
using Engine.Database.Variables;
using Engine.Util.Action;
using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Check Player Type", "Checks")]
	public class CheckPlayerTypeAction : ActionBase
	{
		public UnitType CheckPlayerTypeOptions;

		public int CurrentSide;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			if (actor.Data.UnitType != CheckPlayerTypeOptions)
			{
				return ReturnType.Exit;
			}

			else if(actor.Data.UnitType == CheckPlayerTypeOptions && actor.Team.CurrentSide == CurrentSide)
			{
				return ReturnType.Continue;
			}

			// Reached only when the type matches but the team's current side differs.
			return ReturnType.Execute;
		}
	}
}

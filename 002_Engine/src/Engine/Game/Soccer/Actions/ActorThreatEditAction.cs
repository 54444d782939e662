/*
 * Behavior action that edits the acting actor's threat through its Info. ClearThreat resets the
 * threat; otherwise SetThreatValue is written. A null actor is logged and returns Exit without any
 * threat being touched.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Actor Threat Edit", "Player")]
	public class ActorThreatEditAction : ActionBase
	{
		/// <summary>
		/// When true, SetThreatValue is ignored.
		/// </summary>
		public bool ClearThreat;
		public float SetThreatValue;
		
		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			if (actor == null)
			{
				Debug.LogError("No Player To Reset Threat");		
				return ReturnType.Exit;
			}

			if (ClearThreat)
			{
				actor.Info.ResetThreat();
			}
			else
			{
				actor.Info.SetThreat(SetThreatValue);
			}

			return ReturnType.Continue;
		}
	}
}

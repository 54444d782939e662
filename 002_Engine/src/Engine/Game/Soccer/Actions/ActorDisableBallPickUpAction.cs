/*
 * Adds the acting SoccerActor to the IgnoreList of the ball's trigger zone, or removes it,
 * depending on Ignore. The trigger zone is found under the object tagged SoccerBall. When Ignore
 * is true and the actor holds the ball, the ball's owner is cleared and the ball is pushed forward
 * before the actor is added. Every path returns Continue.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Components.Triggers;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Actor Disable Ball Pickup", "Player")]
	public class ActorDisableBallPickUpAction : ActionBase
	{
		/// <summary>
		/// True adds the actor to the ignore list and drops any ball it holds. False removes the
		/// actor from the list.
		/// </summary>
		public bool Ignore;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			var ball = GameObject.FindWithTag("SoccerBall");
			// The trigger zone is searched for among the ball's children. Without a tagged ball it
			// stays null, and both branches log instead of editing the list.
			var ballTrigger = ball != null ? ball.GetComponentInChildren<BallTriggerZone>() : null;
			
			if (Ignore)
			{
				if (actor.Ball != null)
				{
					actor.Engine.Ball.SetPlayer(null, false);
					// After release the ball moves at 5 units along the ball's own forward axis,
					// not the actor's.
					actor.Engine.Ball.rigidbody.velocity = actor.Engine.Ball.transform.forward * 5f;
					
					Debug.LogError("Removed Ball Owner");
					Debug.LogError(ballTrigger);
					Debug.LogError(ball);
				}
				if (ball != null && ballTrigger != null)
				{
					ballTrigger.IgnoreList.Add((SoccerActor)actor);
					
					Debug.LogError("Adding to ignore list");
				}
				else
				{
					Debug.LogError("Could not find ball or ball trigger zone");
				}
			}
			else if (ball != null && ballTrigger != null)
			{
				ballTrigger.IgnoreList.Remove(actor as SoccerActor);
			}
			else
			{
				Debug.LogError("Could not find ball or ball trigger zone");
			}
			
			return ReturnType.Continue;
		}
	}
}

/*
 * Behavior action that fires the engine's ball with constant velocity at a point, but only when
 * ApplyVelocityOption is Ball and the acting SoccerActor holds the ball. Without UseTarget, the
 * point is the target actor's predicted position after a given time. With UseTarget, the point is
 * a Vector3 read from the variable store. Speed is the ball's distance to that point divided by
 * the time, so the ball covers it in that time. Any other option does nothing, and every path
 * returns Continue.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
	[CustomAction("Apply Velocity", "Physics")]
	public class ApplyVelocityAction : ActionBase
	{
		// Apply velocity to target
		public ApplyVelocityEnum ApplyVelocityOption;
		/// <summary>
		/// Only its Id is used; the live variable is looked up from the store at run time.
		/// </summary>
		public ActorVariable ApplyVelocityTarget;

		public FloatVariable Time;
		
		public Vector3Variable CalculatedPosition;
		/// <summary>
		/// When true, CustomTime is used instead of the Time variable, in both modes.
		/// </summary>
		public bool UseCustomTime;
		public float CustomTime;
		public bool UseTarget;
		public float DistanceAhead;

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
		{
			if (ApplyVelocityOption == ApplyVelocityEnum.Ball)
			{
				if (UseTarget == false)
				{
					// Getting target actor, and finding their predicted future position to fire the ball at
					ActorVariable applyVelocityTarget = variables.GetVariables().GetActorVariable(ApplyVelocityTarget.Id);

					if (applyVelocityTarget != null && applyVelocityTarget.Value != null)
					{
						if ((actor as SoccerActor).GetBall() != null)
						{
							Ball ball = actor.Engine.Ball;

							
							// Calculate the position
							Vector3 calculatedPosition = Vector3.zero;
							ball.TargetPlayer = applyVelocityTarget.Value;
							
							if (UseCustomTime)
							{
								calculatedPosition = applyVelocityTarget.Value.CalcFuturePos(CustomTime, true);
								// Example: a predicted point 12 units from the ball with a
								// CustomTime of 0.6 gives a speed of 12 / 0.6 = 20 per second.
								ball.ApplyConstantVelocityToTarget(calculatedPosition, Vector3.Distance(ball.Pos(), calculatedPosition) / CustomTime);
							}
							else
							{
								// Time is resolved from the store by Id and written back into the
								// field, as ApplyCollisionAction does with its actor variable.
								Time = variables.GetVariables().GetFloatVariable(Time.Id);
								calculatedPosition = applyVelocityTarget.Value.CalcFuturePos(Time.Value, true);
								ball.ApplyConstantVelocityToTarget(calculatedPosition, Vector3.Distance(ball.Pos(), calculatedPosition) / Time.Value);
							}
							
							
						}
					}
				}
				else if (UseTarget == true)
				{
					if ((actor as SoccerActor).GetBall() != null)
					{
						Ball ball = actor.Engine.Ball;
						Time = variables.GetVariables().GetFloatVariable(Time.Id);
						CalculatedPosition = variables.GetVariables().GetVector3Variable(CalculatedPosition.Id);
						
						// Draws the aim line in red for 15 seconds in the editor's Scene view.
						Debug.DrawLine(actor.Pos(), CalculatedPosition.Value, Color.red, 15f);
						
						var calculatedPosition = CalculatedPosition.Value;
						
						// TargetPlayer is set only for a teammate. An opposing target leaves the
						// ball's TargetPlayer as it was.
						if (target.Team == actor.Team)
						{
							ball.TargetPlayer = target;
						}
							
						// The Time variable is resolved above even when UseCustomTime is set; only
						// its value goes unused here.
						ball.ApplyConstantVelocityToTarget(calculatedPosition, Vector3.Distance(ball.Pos(), calculatedPosition) / (UseCustomTime ? CustomTime : Time.Value));
					}
				}

			}
			return ReturnType.Continue;
		}
	}
}

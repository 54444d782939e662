/*
 * Gives the acting actor a run-speed move target. The target is a Vector3 variable from the
 * variable set, the opposing team's TargetGoalTransform position, or the ball's current position,
 * chosen by SetTargetOptions. It returns Continue right after, without waiting for arrival.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Util.Action;
using UnityEngine;
using BallGame.Engine.Game.Enum;
namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Actor Set Target Action", "Movement")]
    public class SetTargetAction : ActionBase
    {
        public Vector3Variable Vector3Variable;

        public SetTargetActionEnum SetTargetOptions;

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            switch (SetTargetOptions)
            {
                case SetTargetActionEnum.Vector3Variable:
                    // Looks up the live variable by the stored Id and replaces the serialized
                    // field with it before reading Value.
                    Vector3Variable = variables.GetVariables().GetVector3Variable(Vector3Variable.Id);
                    actor.SetTarget(Vector3Variable.Value, SpeedExtension.Speed.Run);
                    break;
                case SetTargetActionEnum.OpposingGoal:
                    // Uses the opposing team's TargetGoalTransform position, read at this moment.
                    actor.SetTarget(actor.Engine.GetOpposingTeam(actor.Team).TargetGoalTransform.position, SpeedExtension.Speed.Run);                        
                    break;
                case SetTargetActionEnum.Ball:
                    // The ball position is read once, so later ball movement does not update the
                    // target.
                    actor.SetTarget(actor.Engine.Ball.Pos(), SpeedExtension.Speed.Run);
                    break;
                default:
                    break;
            }
            return ReturnType.Continue;
        }
    }
}

/*
 * Turns the actor toward a point chosen by LookAtOption in a single call, and always returns
 * Continue. Most options copy the actor's own y into the target point, so the look point sits
 * level with the actor. The fixed Vector option uses LookAtPosition unchanged. The Vector3Variable
 * option rotates the transform directly instead of going through LookAtTarget.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions {

    [System.Serializable]
    [CustomAction("Look At","Player")]
    public class LookAtAction : ActionBase {

        public LookAtEnum LookAtOption;
        public Vector3 LookAtPosition;
        public UnityEngine.Event LookAtComplete;

        public ActorVariable LookAtVariable;
        public Vector3Variable PositionVariable;

        public LookAtAction() {
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {
            // A direct cast, so a non-SoccerActor actor throws InvalidCastException even for
            // options that never use soccerActor.
            SoccerActor soccerActor = ((SoccerActor)actor);
            switch (LookAtOption) {
                case LookAtEnum.Ball:
                    Vector3 ballPosition = actor.Engine.Ball.Pos();
                    // Levels the point; for example, a ball at (3, 2, 5) and an actor at y 0 give
                    // a look point of (3, 0, 5).
                    ballPosition.y = actor.Pos().y;
                    actor.LookAtTarget(ballPosition);
                    
                    break;
                case LookAtEnum.Target:
                    Vector3 targetPosition = target.Pos();
                    targetPosition.y = actor.Pos().y;

                    actor.LookAtTarget(targetPosition);
                    break;
                case LookAtEnum.FriendlyGoal:
                    // Reads the TargetGoalTransform of the actor's own team.
                    Vector3 friendlyGoal = actor.Team.TargetGoalTransform.position;
                    friendlyGoal.y = actor.Pos().y;
                    
                    actor.LookAtTarget(friendlyGoal);
                    break;
                case LookAtEnum.OppositionGoal:

                    // Reads the opposing team's TargetGoalTransform and draws a yellow debug line
                    // to it that lasts 15 seconds.
                    Vector3 oppositionGoal = actor.Engine.GetOpposingTeam(actor.Team).TargetGoalTransform.position;
                    oppositionGoal.y = actor.Pos().y;
                    
                    actor.LookAtTarget(oppositionGoal);

                    Debug.DrawLine(actor.Pos(), oppositionGoal, Color.yellow, 15f);
                    break;
                case LookAtEnum.Vector:
                    // The only option whose point is used without copying the actor's height.
                    actor.LookAtTarget(LookAtPosition);
                    break;
                case LookAtEnum.BestPassActor:
                    // Uses the pass target the actor's VisionController currently reports as best.
                    Vector3 pos = soccerActor.VisionController.BestPassTarget.Pos();
                    pos.y = actor.Pos().y;
                    actor.LookAtTarget(pos);
                    break;
                case LookAtEnum.ActorVariable:
                    // The field is replaced by the store's variable with the same Id; a null Value
                    // leaves the actor's facing unchanged.
                    LookAtVariable = variables.GetVariables().GetActorVariable(LookAtVariable.Id);

                    if (LookAtVariable.Value != null) {

                        Vector3 actorVariablePos = LookAtVariable.Value.Pos();
                        actorVariablePos.y = actor.Pos().y;
                        actor.LookAtTarget(actorVariablePos);
                    }


                    break;
                case LookAtEnum.Vector3Variable:

                    PositionVariable = variables.GetVariables().GetVector3Variable(PositionVariable.Id);
                    Vector3 pVarPos = PositionVariable.Value;
                    pVarPos.y = actor.Pos().y;

                    // Calls Transform.LookAt on the levelled point, bypassing the actor's
                    // LookAtTarget.
                    actor.transform.LookAt(pVarPos);
                    return ReturnType.Continue;
            }
            return ReturnType.Continue;
        }
    }
}

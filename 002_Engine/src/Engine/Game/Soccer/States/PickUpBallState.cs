/*
 * Actor state that steers a player to a loose ball and takes it once within ChaseBallRange. It
 * leaves through _onComplete as soon as anyone holds the ball. Enter unlocks rotation and movement
 * so the actor can run.
 */
using Engine.Behaviors.Graph.States;
using UnityEngine;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Pick Up Ball", StateType.ActorState, 75)]
  public class PickUpBallState : BaseState {
    [SerializeField] private Node _onComplete;

    public float ChaseBallRange;

    public override void Enter(BallGame.Engine.Behaviors.Actor actor) {
      base.Enter(actor);
      actor.Animator.Motor.LockRotation = false;
      actor.Animator.LockMovement = false;
    }


    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);
      var soccerActor = actor as Actors.SoccerActor;

      // A soccer actor whose FSM is disabled does nothing here; other actors skip this check.
      if (soccerActor != null && !soccerActor.IsFSMEnabled()) {
        return;
      }

      if(actor.Engine.Ball.GetPlayer() == null) {
        actor.SetTarget(actor.Engine.Ball.Pos());
      }

      // The distance test is strict: with ChaseBallRange 2, an actor 1.9 away takes the ball, and
      // one 2.0 away keeps chasing.
      if(actor.Engine.Ball.GetPlayer() == null && Vector3.Distance(actor.Pos(), actor.Engine.Ball.Pos()) < ChaseBallRange) {
        actor.Engine.Ball.SetPlayer( (Actors.SoccerActor)actor );
      }

      // Leaves when the ball has any holder, not only this actor, so a player beaten to the ball
      // also stops.
      if(actor.Engine.Ball.GetPlayer() != null) {
        soccerActor.Stop();
        MoveToDefaultStateInNode(_onComplete);
      }
    }

    public override void Exit(BallGame.Engine.Behaviors.Actor actor) {
      base.Exit(actor);
    }
  }
}

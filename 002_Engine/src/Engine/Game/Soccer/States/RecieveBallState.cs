/*
 * Actor state that waits for a passed ball to reach the player and takes it when it comes close to
 * the feet. It then restores the move target the actor had on entry. Enter saves the last ball
 * owner, the current MoveToPosition and the ball. Execute runs each tick until possession or a
 * lost pass ends it.
 */
using Engine.Behaviors.Graph.States;
using UnityEngine;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.States.Helpers;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Recieve Ball", StateType.ActorState, 75)]
  public class RecieveBallState : BaseState {
    [SerializeField] private Node _onComplete;

    private SoccerActor _lastBallOwner;

    public InZoneEnum ZoneOptions;

    private bool _complete;

    private BallGame.Engine.Behaviors.Ball _ball;

    private Vector3? _lastTarget;

    public override void Enter(BallGame.Engine.Behaviors.Actor actor) {
      base.Enter(actor);

      _lastBallOwner = actor.Engine.Ball.GetLastPlayer();

      _lastTarget = actor.MoveToPosition;

      _complete = false;
      _ball = actor.Engine.Ball;
    }

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      var t = _ball.GetInterceptTime(_ball.FuturePassPos );

      var matchActor = actor as SoccerActor;

      if (matchActor != null) {
        var dist = Vector3.Distance( _ball.Pos(), matchActor.FeetTriggerZone.transform.position );

        // When the ball is within 1.5 units of the feet trigger, the actor stops moving and takes
        // possession.
        if (dist < 1.5f) {
          actor.SetTarget(null);

          _ball.SetPlayer(matchActor);
        }
      }

      // The pass counts as over when someone else or no one holds the ball and the ball no longer
      // has a TargetPlayer.
      if(_ball.GetPlayer() != matchActor && _ball.TargetPlayer == null) {
        _complete = true;
      }

      if(_ball.GetPlayer() == matchActor) {
        _complete = true;
      }


      if(_complete) {
        if (matchActor != null) {
          // ReceiveBall(false) is called on both outcomes, and then the target saved in Enter is
          // restored.
          matchActor.ReceiveBall(false);

          matchActor.SetTarget(_lastTarget);
        }

        MoveToDefaultStateInNode(_onComplete);
      }
    }
  }
}

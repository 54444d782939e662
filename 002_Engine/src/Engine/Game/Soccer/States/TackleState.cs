/*
 * Actor state that plays a tackle ability and can steal the ball during it. Enter uses a
 * side-specific hard tackle when the closest opponent holds the ball within MinDistance. Otherwise
 * it plays TackleAnimation with the actor itself as target. OnSequenceComplete marks the tackle
 * done. Execute leaves either at once or after that callback, depending on WaitForAbility, and on
 * every tick checks the right foot against the ball.
 */
using Engine.Behaviors.Graph.States;
using UnityEngine;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Database;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Tackle", StateType.ActorState, 75)]
  public class TackleState : BaseState {
    public string HardTacklLeft;
    public string HardTacklRight;
    public string TackleAnimation;
    public float MinDistance;

    [SerializeField] private Node _onComplete;

    [SerializeField] private Actors.SoccerActor _soccerActor;

    [SerializeField] private bool _tackleComplete;

    public bool WaitForAbility;

    public override void Enter(BallGame.Engine.Behaviors.Actor actor) {
      base.Enter(actor);

      _soccerActor = actor as Actors.SoccerActor;

      _tackleComplete = false;

      var closestActor = _soccerActor.GetClosestOpposingTeamPlayer();
      var dist = Vector3.Distance(actor.Pos(), closestActor.Pos());

      if (closestActor != null && closestActor.GetBall() != null && dist < MinDistance) {
        // InverseTransformPoint puts the opponent in the actor's local space. A negative x means
        // the opponent is on the actor's left and picks HardTacklLeft; zero or positive picks the
        // right.
        var transpoint = actor.transform.InverseTransformPoint( closestActor.transform.position );

        if(transpoint.x < 0) {
          actor.Engine.AbilityFactory.UseAbility(HardTacklLeft, _soccerActor, closestActor, OnSequenceComplete);
        }
        else {
          actor.Engine.AbilityFactory.UseAbility(HardTacklRight, _soccerActor, closestActor, OnSequenceComplete);
        }
      }
      else {
        actor.Engine.AbilityFactory.UseAbility(TackleAnimation, _soccerActor, _soccerActor, OnSequenceComplete);
      }
    }

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      if (!WaitForAbility) {
        MoveToDefaultStateInNode(_onComplete);
      }
      else if(WaitForAbility && _tackleComplete) {
        MoveToDefaultStateInNode(_onComplete);
      }

      var anim = actor.transform.GetComponent<Animator>();
      // The animator's right-foot IK goal serves as the contact point. When it is within 0.5 units
      // of a ball that someone holds, this actor takes possession; a loose ball is not taken here.
      var pos = anim.GetIKPosition( AvatarIKGoal.RightFoot );

      if (Mathf.Abs(Vector3.Distance(pos, actor.Engine.Ball.Pos())) < 0.5f) {
        if (actor.Engine.Ball.GetPlayer() != null) {
          actor.Engine.Ball.SetPlayer((Actors.SoccerActor)actor);
        }
      }
    }

    private void OnSequenceComplete(BallGame.Engine.Database.Ability obj) {
      _tackleComplete = true;
    }
  }
}

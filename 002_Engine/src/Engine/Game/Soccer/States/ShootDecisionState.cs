/*
 * Actor state that decides on the same tick whether the actor may shoot. It leaves through
 * _onComplete only when the actor is a soccer actor holding the ball and its team's CanShoot
 * agrees. In every other case it leaves through _failure, including for actors that are not soccer
 * actors.
 */
using Engine.Behaviors.Graph.States;
using Database = Engine.Database;
using UnityEngine;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.Actors;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Shoot Decision", StateType.ActorState, 75)]
  public class ShootDecisionState : BaseState {
    [SerializeField] private Node    _onComplete;
    [SerializeField] private Node    _failure;

    [SerializeField] private SoccerActor _soccerActor;
    [SerializeField] private bool    _canShoot;

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      _soccerActor = actor as SoccerActor;

      if (_soccerActor != null && _soccerActor.GetBall() != null) {
        if(_soccerActor.Team.CanShoot( actor )) {
          _canShoot = true;
        }
        else {
          _canShoot = false;
        }
      }
      else {
        _canShoot = false;
      }

      MoveToDefaultStateInNode(_canShoot ? _onComplete : _failure);
    }
  }
}

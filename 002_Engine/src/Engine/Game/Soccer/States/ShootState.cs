/*
 * Actor state that fires a shot ability at the opposing goalkeeper. Enter first has that keeper
 * compute its best save point. It then picks IdleAbility when the actor is almost still and
 * RunAbility otherwise. OnSequenceComplete marks the shot done. Execute leaves at once unless
 * WaitForAbility is set.
 */
using Engine.Behaviors.Graph.States;
using Database = Engine.Database;
using UnityEngine;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Shoot", StateType.ActorState, 75)]
  public class ShootState : BaseState {
    [SerializeField] private Node _onComplete;

    private Actors.SoccerActor _soccerActor;

    private bool _shotComplete;

    public bool WaitForAbility;

    public string IdleAbility;
    public string RunAbility;

    public override void Enter(BallGame.Engine.Behaviors.Actor actor) {
      base.Enter(actor);

      _soccerActor = actor as Actors.SoccerActor;

      _shotComplete = false;

      actor.Engine.GetOpposingTeam( actor.Team ).GoalKeeper.CalculateBestSavePoint();

      // A speed below 0.1 counts as standing: 0.05 picks IdleAbility, while 0.1 or more picks
      // RunAbility.
      if (_soccerActor != null && _soccerActor.Animator.Speed < 0.1f) {
        _soccerActor.Engine.AbilityFactory.UseAbility(IdleAbility, _soccerActor, _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).GoalKeeper, OnSequenceComplete);
      }
      else if (_soccerActor != null) {
        _soccerActor.Engine.AbilityFactory.UseAbility(RunAbility, _soccerActor, _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).GoalKeeper, OnSequenceComplete);
      }
    }

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      var usingAbility = actor.Engine.AbilityFactory.IsActorUsingAbility( actor.Id );

      if (!WaitForAbility) {
        MoveToDefaultStateInNode(_onComplete);
      }
      else if (WaitForAbility == true) {
        // Also leaves when the factory reports no ability running for this actor, so the state
        // does not wait on a callback for an ability that is not running.
        if (_shotComplete || !usingAbility) {
          MoveToDefaultStateInNode(_onComplete);
        }
      }
    }

    private void OnSequenceComplete(BallGame.Engine.Database.Ability obj) {
      _shotComplete = true;
    }
  }
}

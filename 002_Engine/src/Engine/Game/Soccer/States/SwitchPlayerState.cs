/*
 * Actor state that hands human control to the player picked by this actor's team query
 * FindClosestPlayerToBall. It leaves through _onComplete only if this actor is no longer the
 * controlled unit; otherwise it repeats the hand-over on the next tick.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Switch Player", StateType.FSMState, 75)]
  public class SwitchPlayerState : BaseState {
    [UnityEngine.SerializeField] private Node _onComplete;

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      var matchActor = actor as Actors.SoccerActor;

      matchActor.Engine.GetPlayerControlledTeam().SetControlledUnit(matchActor.Team.FindClosestPlayerToBall(matchActor));

      if(matchActor != matchActor.Engine.GetPlayerControlledTeam().CurrentlyControlledUnit) {
        MoveToDefaultStateInNode(_onComplete);
      }
    }
  }
}

/*
 * Actor state that branches on the same tick. It takes _yes when the actor is a soccer actor whose
 * team has a BallPlayer, and _no otherwise, including for actors that are not soccer actors.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.Actors;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Team Has Possesion", StateType.ActorState, 75)]
  public class TeamHasBallState : BaseState {
    [UnityEngine.SerializeField] private Node _yes;
    [UnityEngine.SerializeField] private Node _no;

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      var matchActor = actor as SoccerActor;

      if(matchActor != null && matchActor.Team.BallPlayer != null) {
        MoveToDefaultStateInNode(_yes);
      }
      else {
        MoveToDefaultStateInNode(_no);
      }
    }
  }
}

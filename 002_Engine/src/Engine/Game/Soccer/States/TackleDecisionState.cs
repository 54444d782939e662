/*
 * Actor state that chooses, on the same tick, between tackling and not tackling based on the ball
 * holder's threat.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.Actors;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Tackle Decision", StateType.ActorState, 75)]
  public class TackleDecisionState : BaseState {
    [UnityEngine.SerializeField] private Node _canTackle;
    [UnityEngine.SerializeField] private Node _cannotTackle;

    [UnityEngine.SerializeField] private SoccerActor _ballOwner;

    public float TackleThreatThreshold;

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      if(actor.Engine.Ball.GetPlayer() != null ) {
        _ballOwner = actor.Engine.Ball.GetPlayer();

        // The comparison is strictly greater: with TackleThreatThreshold 40, a holder at threat 55
        // leads to _canTackle, while one at 40 leads to _cannotTackle. A loose ball always leads
        // to _cannotTackle.
        if(_ballOwner.Info.CurrentThreat > TackleThreatThreshold) {
          MoveToDefaultStateInNode(_canTackle);
        }
        else {
          MoveToDefaultStateInNode(_cannotTackle);
        }
      }
      else {
        MoveToDefaultStateInNode(_cannotTackle);
      }
    }
  }
}

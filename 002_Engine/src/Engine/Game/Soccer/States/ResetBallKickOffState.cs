/*
 * Match state that resets the ball for kickoff on every tick. It clears the holder, makes the ball
 * kinematic so physics leaves it in place, puts it at a fixed point above the origin and clears
 * the goal and net flags. It moves on only once the last kicker is no longer using an ability;
 * that kicker is read before possession is cleared.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Reset Ball", StateType.MatchState, 75)]
  public class ResetBallKickOffState : BaseState {
    [UnityEngine.SerializeField] private Node _onComplete;

    public override void Execute(BallGame.Engine.Game.Match match) {
      base.Execute( match );

      var lastKicker = match.Engine.Ball.GetLastPlayer();

      match.Engine.Ball.SetPlayer( null );

      if(!match.Engine.Ball.rigidbody.isKinematic) {
        match.Engine.Ball.rigidbody.isKinematic = true;
      }

      match.Engine.Ball.transform.position = new UnityEngine.Vector3(0, 0.1536942f, 0);
      match.Engine.Ball.IsInGoal = false;
      match.Engine.Ball.NetHit = false;

      if (lastKicker != null && match.Engine.AbilityFactory.IsActorUsingAbility( lastKicker.Id ) ) {
        return;
      }

      MoveToDefaultStateInNode(_onComplete);
    }
  }
}

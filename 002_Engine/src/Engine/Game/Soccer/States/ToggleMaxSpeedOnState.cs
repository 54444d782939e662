/*
 * Match state that, on Enter, sets MaxSpeedToggle on every unit and on the goalkeeper of TeamOne
 * and TeamTwo, then leaves through _onComplete at once. It does not call base.Enter, and teams
 * without a goalkeeper skip that step.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Max Speed On", StateType.MatchState, 75)]
  public class ToggleMaxSpeedOnState : BaseState {

    [UnityEngine.SerializeField] private Node _onComplete;

    public override void Enter(BallGame.Engine.Game.Match match) {
      UpdateTeam( match.TeamOne );
      UpdateTeam( match.TeamTwo );

      MoveToDefaultStateInNode( _onComplete );
    }

    private void UpdateTeam(BallGame.Engine.Behaviors.Team team) {
      for (int i = 0; i < team.Units.Count; i++) {
        team.Units[i].MaxSpeedToggle = true;
      }

      if(team.GoalKeeper != null) {
        team.GoalKeeper.MaxSpeedToggle = true;
      }
    }
  }
}

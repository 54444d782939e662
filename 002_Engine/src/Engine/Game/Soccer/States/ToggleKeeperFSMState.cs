/*
 * Match state that, on Enter, flips only the goalkeepers' FSMs. It flips the kickoff team's keeper
 * when ToggleHomeTeam is set and every other team's keeper when ToggleAwayTeam is set, skipping
 * teams without one. It then leaves through _onCompleteNode in the same call.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Toggle Keeper FSM", StateType.MatchState, 75)]
  public class ToggleKeeperFSMState : BaseState {
    [UnityEngine.SerializeField] private Node _onCompleteNode;

    public bool ToggleHomeTeam;
    public bool ToggleAwayTeam;

    public override void Enter(BallGame.Engine.Game.Match match) {
      base.Enter(match);

      for (int i = 0; i < match.Teams.Length; i++) {
        var t = match.Teams[i];

        if (ToggleHomeTeam && t == match.KickoffTeam && t.GoalKeeper != null) {
          t.GoalKeeper.FSMEnabled( !t.GoalKeeper.IsFSMEnabled() );
        }
        else if (ToggleAwayTeam && t != match.KickoffTeam && t.GoalKeeper != null) {
          t.GoalKeeper.FSMEnabled( !t.GoalKeeper.IsFSMEnabled() );
        }
      }

      MoveToDefaultStateInNode( _onCompleteNode );
    }
  }
}

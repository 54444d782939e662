/*
 * Match state that, on Enter, flips the FSM on or off for every unit of the selected teams and
 * then leaves through _onCompleteNode. The home side is the kickoff team, and the away side is any
 * other team.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Toggle FSM", StateType.MatchState, 75)]
  public class ToggleFSMState : BaseState {
    [UnityEngine.SerializeField] private Node _onCompleteNode;

    public bool ToggleHomeTeam;
    public bool ToggleAwayTeam;

    public override void Enter(BallGame.Engine.Game.Match match) {
      base.Enter(match);

      for (int i = 0; i < match.Teams.Length; i++) {
        var t = match.Teams[i];

        for (int u = 0; u < t.Units.Count; u++) {
          SoccerActor actor = t.Units[u];

          if (ToggleHomeTeam && t == match.KickoffTeam) {
            actor.FSMEnabled( !actor.IsFSMEnabled() );
          }
          else if (ToggleAwayTeam && t != match.KickoffTeam) {
            actor.FSMEnabled( !actor.IsFSMEnabled() );
          }
        }

        // Because && binds tighter than ||, this reads as (home selected and kickoff team) or
        // (away selected and other team). The keeper of a selected team is set to enabled rather
        // than flipped.
        if(t.GoalKeeper != null && (ToggleHomeTeam && t == match.KickoffTeam || ToggleAwayTeam && t != match.KickoffTeam)) {
          t.GoalKeeper.FSMEnabled( true );
        }
      }

      MoveToDefaultStateInNode( _onCompleteNode );
    }
  }
}

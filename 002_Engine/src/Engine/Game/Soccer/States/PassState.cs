/*
 * Match-level state that makes one team's player pass the ball through an ability and then waits
 * for it to finish. Enter resolves the team from TeamOptions and the passer from SourcePlayer. The
 * receiver comes from a TargetOptions rule or, with SpecificPlayer, from TargetPlayer or a random
 * teammate. Enter then hands the ball to the passer and starts Ability with OnSequenceComplete as
 * the callback. Execute only watches _isComplete, which that callback or a missing passer sets,
 * and then leaves through _passComplete.
 */
using Engine.Behaviors.Graph.States;
using Engine.Database.Helpers;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;

namespace Engine.Game.Soccer.States {
  [System.Serializable]
  [CustomState("Pass", StateType.MatchState, 75)]
  public class PassState : BaseState {
    public TargetPlayerEnum TargetOptions;

    public BallGame.Engine.Game.Enum.UnitType SourcePlayer;
    public BallGame.Engine.Game.Enum.UnitType TargetPlayer;

    public bool ExcludeSelf;
    public bool PickRandom;
    public bool SpecificPlayer;

    public TeamEnum TeamOptions;
    public BallGame.Engine.Behaviors.Team SelectedTeam;

    public string Ability;

    [UnityEngine.SerializeField] private Node _passComplete;

    [UnityEngine.SerializeField] private bool _isComplete;
    [UnityEngine.SerializeField] private bool _isRunning;

    [UnityEngine.SerializeField] private SoccerActor _sourcePlayer;
    [UnityEngine.SerializeField] private SoccerActor _target;

    /// <summary>
    /// The flag is cleared first, so a re-entered pass waits for its own ability callback instead
    /// of leaving at once.
    /// </summary>
    public override void Enter(BallGame.Engine.Game.Match match) {
      _isComplete = false;
      // Home and Conceded both resolve to KickoffTeam. Away takes the first team in match.Teams
      // that is not the kickoff team, and leaves SelectedTeam unchanged if there is none.
      switch(TeamOptions) {
        case TeamEnum.Home:
          SelectedTeam = match.KickoffTeam;
          break;
        case TeamEnum.Away:
          for (var i = 0; i < match.Teams.Length; i++) {
            var t = match.Teams[i];

            if (t != match.KickoffTeam) {
              SelectedTeam = t;
              break;
            }
          }
          break;
        case TeamEnum.Scored:
          SelectedTeam = match.GetGoalTeam();
          break;
        case TeamEnum.Conceded:
          SelectedTeam = match.KickoffTeam;
          break;
      }

      _sourcePlayer = SelectedTeam.GetSpecificUnit( SourcePlayer );

      // Rule-based targets are used only when SpecificPlayer is off and a passer exists. A null
      // passer falls to the else branch, which marks the pass complete so that Execute moves on
      // next tick without any ability.
      if (!SpecificPlayer && _sourcePlayer != null) {
        switch (TargetOptions) {
          case TargetPlayerEnum.ClosestPlayer:
            _target = _sourcePlayer.GetClosestTeamPlayer();
            break;
          case TargetPlayerEnum.CloestToOpposingGoal:
            _target = ExcludeSelf ? _sourcePlayer.Team.GetClosestPlayerToGoal(_sourcePlayer) : _sourcePlayer.Team.GetClosestPlayerToGoal();
            break;
          case TargetPlayerEnum.RandomAttacker:
            _target = ExcludeSelf ? _sourcePlayer.Team.GetRandomAttacker(_sourcePlayer) : _sourcePlayer.Team.GetRandomAttacker();
            break;
          case TargetPlayerEnum.RandomDefender:
            _target = ExcludeSelf ? _sourcePlayer.Team.GetRandomDefender(_sourcePlayer) : _sourcePlayer.Team.GetRandomDefender();
            break;
          case TargetPlayerEnum.RandomWinger:
            _target = ExcludeSelf ? _sourcePlayer.Team.GetRandomWinger(_sourcePlayer) : _sourcePlayer.Team.GetRandomWinger();
            break;
          case TargetPlayerEnum.BestPassTarget:
            _target = _sourcePlayer.VisionController.BestPassTarget;
            break;
        }
      }
      else {
        if (_sourcePlayer != null) {
          if (PickRandom) {
            _target = _sourcePlayer.Team.GetRandomUnitExcluding(_sourcePlayer);
          }
          else {
            _target = _sourcePlayer.Team.GetSpecificUnit( TargetPlayer );
          }
        }
        else {
          _isComplete = true;
          return;
        }
      }

      // A kinematic Rigidbody ignores forces, so kinematic mode is turned off to let physics move
      // the ball during the pass.
      if(_sourcePlayer.Engine.Ball.rigidbody.isKinematic) {
        _sourcePlayer.Engine.Ball.rigidbody.isKinematic = false;
      }

      // Possession is set before UseAbility, so the ability starts with the passer holding the
      // ball.
      _sourcePlayer.Engine.Ball.SetPlayer( _sourcePlayer );

      match.Engine.AbilityFactory.UseAbility(Ability, _sourcePlayer, _target, OnSequenceComplete);
      _isRunning = true;

      // The referee is told it is ready for kickoff as soon as the pass ability starts, not when
      // it ends.
      match.Referee.AI.SetReadyForKickoff();
    }

    public override void Execute(BallGame.Engine.Game.Match match) {
      if(_isComplete) {
        MoveToDefaultStateInNode( _passComplete );
      }
    }

    /// <summary>
    /// Ability callback that ends the pass for Execute and records on the match system that a first
    /// pass has happened.
    /// </summary>
    private void OnSequenceComplete(BallGame.Engine.Database.Ability obj) {
      _isComplete = true;
      _isRunning = false;

      _sourcePlayer.Engine.MatchSystem.FirstPassCompleted = true;
    }
  }
}

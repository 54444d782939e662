/*
 * Routes an actor's behaviour graph to one of two nodes, depending on whether a chosen player
 * stands inside the attack or defence zone. It can also require that player's threat to be below a
 * limit. Execute picks the player to test: the actor itself, or the team unit of type
 * OtherPlayerOptions. It then checks the zone chosen by ZoneOptions and leaves through _insideZone
 * or _notInsideZone on the same tick. DrawGizmos reuses the actor and player saved by the last
 * Execute.
 */
using Engine.Behaviors.Graph.States;
using Engine.Database.Helpers;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using UnityEngine;

namespace Engine.Game.Soccer.States {
  [System.Serializable]
  [CustomState("Player In Zone", StateType.ActorState, 75)]
  public class OtherPlayerInZoneState : BaseState {
    [SerializeField] private Node _insideZone;
    [SerializeField] private Node _notInsideZone;

    public BallGame.Engine.Game.Enum.UnitType OtherPlayerOptions;
    public InZoneEnum ZoneOptions;

    /// <summary>
    /// When true, OtherPlayerOptions is ignored and the actor tests its own position and zone.
    /// </summary>
    public bool Self = true;

    public bool CheckThreat;
    /// <summary>
    /// Exclusive upper bound on the tested player's CurrentThreat, read only when CheckThreat is
    /// set.
    /// </summary>
    public float MaxThreat = 50;

    private SoccerActor _otherPlayer;
    private SoccerActor _actor;

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      if(!Self) {
        _otherPlayer = actor.Team.GetSpecificUnit( OtherPlayerOptions );
      }
      else {
        _otherPlayer = (SoccerActor)actor;
      }

      _actor = actor as SoccerActor;

      switch(ZoneOptions) {
        case InZoneEnum.AttackZone:
          // When the actor is itself of the unit type it was told to look for, a random teammate
          // other than the actor is tested instead of _otherPlayer.
          if (_actor != null && _actor.Data.UnitType == OtherPlayerOptions && Self == false) {
            var randTeammate = _actor.Team.GetRandomUnitExcluding(_actor);

            if(EvalThreat(randTeammate) && randTeammate.AttackZone.IsInside(randTeammate.Pos())) {
              MoveToDefaultStateInNode(_insideZone);
              return;
            }
            MoveToDefaultStateInNode(_notInsideZone);
          }
          else {
            if(_otherPlayer != null && EvalThreat(_otherPlayer) && _otherPlayer.AttackZone.IsInside(_otherPlayer.Pos())) {
              MoveToDefaultStateInNode(_insideZone);
            } else {
              MoveToDefaultStateInNode(_notInsideZone);
            }
          }
          break;
        case InZoneEnum.DefenceZone:
          if (_actor != null && _actor.Data.UnitType == OtherPlayerOptions && Self == false) {
            var randTeammate = _actor.Team.GetRandomUnitExcluding(_actor);

            if(EvalThreat(randTeammate) && randTeammate.DefenceZone.IsInside(randTeammate.Pos())) {
              MoveToDefaultStateInNode(_insideZone);
              return;
            }
            MoveToDefaultStateInNode(_notInsideZone);
          }
          else {
            if(_otherPlayer != null && EvalThreat(_otherPlayer) && _otherPlayer.DefenceZone.IsInside(_otherPlayer.Pos())) {
              MoveToDefaultStateInNode(_insideZone);
            } else {
              MoveToDefaultStateInNode(_notInsideZone);
            }
          }
          break;
      }
    }

    /// <summary>
    /// True when threat is not checked; otherwise only when CurrentThreat is strictly below
    /// MaxThreat. For example, with MaxThreat 50 a threat of 30 passes, while 50 or 60 fails.
    /// </summary>
    private bool EvalThreat(SoccerActor actor) {
      if(CheckThreat && actor.Info.CurrentThreat < MaxThreat) {
        return true;
      }

      return !CheckThreat;
    }

    public override void DrawGizmos() {
      base.DrawGizmos();

      if (_actor != null && DebugMode) {
        // Draws the actor's selected zone as a flat cube, green when _otherPlayer's position is
        // inside it and red otherwise.
        ZoneEntry zone = ZoneOptions == InZoneEnum.AttackZone ? _actor.AttackZone : _actor.DefenceZone;

        var isInside = zone.IsInside( _otherPlayer.Pos() );

        Gizmos.color = isInside ? Color.green : Color.red;
        Gizmos.DrawCube( zone.Center, new Vector3( zone.Length, 0.1f, zone.Depth ) );
      }
    }
  }
}

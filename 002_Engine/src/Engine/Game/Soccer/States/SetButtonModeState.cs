/*
 * Two player states that, on Enter, write their Mode to the engine-wide setting for action button
 * one or action button two. Neither overrides Execute.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Set Action 1 State", StateType.PlayerState, 75)]
  public class SetButtonOneModeState : BaseState {
    public ActionButtonMode Mode;

    public override void Enter(BallGame.Engine.Behaviors.Actor actor) {
      base.Enter(actor);

      actor.Engine.ActionOneMode = Mode;
    }
  }

  [System.Serializable]
  [CustomState("Set Action 2 State", StateType.PlayerState, 75)]
  public class SetButtonTwoModeState : BaseState {
    public ActionButtonMode Mode;

    public override void Enter(BallGame.Engine.Behaviors.Actor actor) {
      base.Enter(actor);

      actor.Engine.ActionTwoMode = Mode;
    }
  }

}

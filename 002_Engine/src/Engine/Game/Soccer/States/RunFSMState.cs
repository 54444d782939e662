/*
 * Actor state that starts a sub-FSM from FSMFactory using SelectedFSMID. With WaitToComplete,
 * Enter registers OnFSMComplete, and Execute ticks the started FSM every frame until that callback
 * leaves through _onComplete. Without it, Execute leaves on the first tick and does not tick the
 * FSM here.
 */
using Engine.Behaviors.Graph.States;
using Engine.Database;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Editor.Project.Core.Graph;

namespace Engine.Game.Soccer.States {

  [System.Serializable]
  [CustomState("Run FSM", StateType.FSMState, 75)]
  public class RunFSMState : BaseState {
    [UnityEngine.SerializeField] private Node _onComplete;

    private AIBehaviour _selectedFSM;

    public GUID SelectedFSMID;
    public bool WaitToComplete = true;

    public int ChoiceIndex;

    private bool _running;

    public override void Enter(BallGame.Engine.Behaviors.Actor actor) {
      base.Enter(actor);

      _running = false;

      if(WaitToComplete) {
        _selectedFSM = actor.Engine.FSMFactory.UseFsm(SelectedFSMID, actor, OnFSMComplete);
      } 
      else {
        _selectedFSM = actor.Engine.FSMFactory.UseFsm(SelectedFSMID, actor);
      }

      // _running is set only after UseFsm returns, so Execute never ticks an FSM that has not been
      // obtained yet.
      _running = true;
    }

    public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
      base.Execute(actor);

      if (!WaitToComplete) {
        MoveToDefaultStateInNode(_onComplete);
      }
      else if (_running && _selectedFSM != null) {
        _selectedFSM.Execute(actor);
      }
    }

    public void OnFSMComplete() {
      MoveToDefaultStateInNode(_onComplete);
    }


  }
}

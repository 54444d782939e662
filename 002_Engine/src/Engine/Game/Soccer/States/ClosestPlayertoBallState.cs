/*
 * Actor state that branches once on entry: it moves to the _true node when the team's
 * ClosestPlayerToBall is this actor, and to the _false node otherwise.
 */
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Closest To Ball", StateType.ActorState, 75)]
    public class ClosestPlayertoBallState : BaseState
    {
        [UnityEngine.SerializeField] private Node _true;
        [UnityEngine.SerializeField] private Node _false;

        public InZoneEnum ZoneOptions;

        public sealed override void Enter(Actor actor)
        {
            base.Enter(actor);
            MoveToDefaultStateInNode(actor.Team.ClosestPlayerToBall == actor ? _true : _false);
        }
    }
}

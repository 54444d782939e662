/*
 * Actor state that asks the actor's VisionController whether the line to a chosen point is clear,
 * then branches to _wayClear or _notClear. The check runs in Execute rather than Enter, so it is
 * repeated on every Execute until a move happens. The option selects the point: the best pass
 * target, the closest teammate, or the opposing team's goal.
 */
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Is Path Clear",StateType.ActorState, 75)]
    public class IsPathClearState : BaseState
    {
        [UnityEngine.SerializeField] private Node _wayClear;
        [UnityEngine.SerializeField] private Node _notClear;

        public IsPathClearEnum IsPathClearOptions;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);
        }

        public override void Execute(Actor actor)
        {
            base.Execute(actor);
            // A direct cast, so an actor that is not a SoccerActor throws here.
            var typedActor = (SoccerActor) actor;

            switch (IsPathClearOptions)
            {
                case IsPathClearEnum.BestPassTarget:
					// With no best pass target no move is made, and the check is tried again on
					// the next Execute.
					if (typedActor.VisionController.BestPassTarget != null)
					{
	                    if (typedActor.VisionController.IsPathClear(typedActor.VisionController.BestPassTarget.Pos()))
	                    {
	                        MoveToDefaultStateInNode(_wayClear);
	                    }
	                    else
	                    {
	                        MoveToDefaultStateInNode(_notClear);
	                    }
					}
                    break;
                case IsPathClearEnum.ClosestPlayer:
					// GetClosestTeamPlayer is called twice, once for the null check and once for
					// the position; with no teammate the state stays where it is, as in the case
					// above.
					if (typedActor.GetClosestTeamPlayer() != null)
					{
	                    if (typedActor.VisionController.IsPathClear(typedActor.GetClosestTeamPlayer().Pos()))
	                    {
	                        MoveToDefaultStateInNode(_wayClear);
	                    }
	                    else
	                    {
	                        MoveToDefaultStateInNode(_notClear);
	                    }
					}	
                    break;
                case IsPathClearEnum.OpposingGoal:
                    // The point checked is the opposing team's TargetGoalTransform position.
                    if (typedActor.VisionController.IsPathClear(actor.Engine.GetOpposingTeam(actor.Team).TargetGoalTransform.position))
                    {
                        MoveToDefaultStateInNode(_wayClear);
                    }
                    else
                    {
                        MoveToDefaultStateInNode(_notClear);
                    }
                    break;
            }
        }
    }
}

/*
 * Actor state that chooses a player on entry and branches at once. FindPlayerOptions selects the
 * query, and the result is stored in FoundPlayerTarget. The graph then moves to _foundTarget if a
 * player was found, or to _noFoundTarget if not. ExcludeSelf switches to the team queries that
 * take this actor as an argument.
 */
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    public class FindPlayerState : BaseState
    {
        public FindPlayerEnum FindPlayerOptions;

        public SoccerActor FoundPlayerTarget;

        [SerializeField] private Node _foundTarget;
        [SerializeField] private Node _noFoundTarget;
        public bool ExcludeSelf;
        public override void Enter(Actor actor)
        {
            base.Enter(actor);

            var typedActor = actor as SoccerActor;
            SoccerActor targetActor = null;

            // An actor that is not a SoccerActor throws here instead of branching.
            if (typedActor == null)
            {
                throw new System.Exception("Invalid Actor Type!");
            }

            // Options without a case here, such as ClosestOpposingPlayer, leave the target null
            // and route to _noFoundTarget.
            switch (FindPlayerOptions)
            {
                case FindPlayerEnum.ClosestPlayer:
                    targetActor = typedActor.GetClosestTeamPlayer();
		            break;
                case FindPlayerEnum.CloestToOpposingGoal:
                    targetActor = ExcludeSelf ? typedActor.Team.GetClosestPlayerToGoal(typedActor) : actor.Team.GetClosestPlayerToGoal();
                    break;
                case FindPlayerEnum.RandomAttacker:
                    targetActor = ExcludeSelf ? typedActor.Team.GetRandomAttacker(typedActor) : typedActor.Team.GetRandomAttacker();
                    break;

                case FindPlayerEnum.RandomDefender:
                    targetActor = ExcludeSelf ? typedActor.Team.GetRandomDefender(typedActor) : typedActor.Team.GetRandomDefender();
                    break;
                case FindPlayerEnum.RandomWinger:
                    targetActor = ExcludeSelf ? typedActor.Team.GetRandomWinger(typedActor) : typedActor.Team.GetRandomWinger();
                    break;
                case FindPlayerEnum.BestPassTarget:
                    // ExcludeSelf has no effect on the ClosestPlayer and BestPassTarget options.
                    targetActor = typedActor.VisionController.BestPassTarget;
                    break;
            }

            FoundPlayerTarget = targetActor;
            MoveToDefaultStateInNode(targetActor != null ? _foundTarget : _noFoundTarget);
        }
    }
}

/*
 * Actor state that, on each Execute, works out a target point from DistanceOptions. It moves to
 * _inRange when the actor is strictly closer than Distance to that point, and to _notInRange
 * otherwise.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game.Enum;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using UnityEngine;


namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Is In Range", StateType.ActorState, 75)]
    public class InRangeState : BaseState
    {
        public float Distance;
        public ToDistanceEnum DistanceOptions;
        public UnitType PlayerOptions;
        /// <summary>
        /// Public and kept between runs, so a case that does not set it reuses the last point.
        /// </summary>
        public Vector3 Target;

        [SerializeField] private Node _inRange;
        [SerializeField] private Node _notInRange;

        [SerializeField] private SoccerActor _soccerActor;

        public override void Execute(Actor actor)
        {
            base.Execute(actor);

            _soccerActor = actor as SoccerActor;


            switch (DistanceOptions)
            {
                case ToDistanceEnum.Ball:
                    Target = actor.Engine.Ball.Pos();
                    break;
                // HomeGoal reads the TargetGoalTransform of the actor's own team, and AwayGoal
                // reads that of the opposing team.
                case ToDistanceEnum.HomeGoal:
                    Target = actor.Team.TargetGoalTransform.position;
                    break;
                case ToDistanceEnum.AwayGoal:
                    Target = actor.Engine.GetOpposingTeam(actor.Team).TargetGoalTransform.position;
                    break;
                case ToDistanceEnum.SpecificPlayer:
                    Target = actor.Team.GetSpecificUnit(PlayerOptions).Pos();
                    break;
                case ToDistanceEnum.BallOwner:
                    // With nobody on the ball, Target keeps its previous value, such as the last
                    // owner's position or the serialized default.
                    if (actor.Engine.Ball.GetPlayer() != null)
                        Target = actor.Engine.Ball.GetPlayer().Pos();
                    break;

                case ToDistanceEnum.OpposingKeeper:
                    Target = actor.Engine.GetOpposingTeam(actor.Team).GoalKeeper.Pos();
                    break;
            }

            // The comparison is strict, so at exactly Distance the actor counts as out of range.
            MoveToDefaultStateInNode(Vector3.Distance(actor.Pos(), Target) < Distance ? _inRange : _notInRange);
        }
    }
}

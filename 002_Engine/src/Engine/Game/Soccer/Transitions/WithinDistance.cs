/*
 * Transition that measures the straight-line distance from the actor to a chosen target (ball, a
 * goal, a teammate, the ball holder, the opposing keeper or the actor's own move target) and moves
 * to the default state based on that distance. Keepers skip the check entirely while the ball is
 * held, aimed at a player or carrying shoot data.
 */
namespace Engine.Game.Soccer.Transitions {
    using global::Engine.Database.Graph;
    using global::Engine.Editor.Project.Core.Attribute;
    using global::Engine.Game.Soccer.Engine.Enum;
    using global::Engine.Game.Soccer.States.Helpers;
    using UnityEngine;
    
    
    [System.SerializableAttribute()]
    [CustomState("Within Distance", StateType.ActorTransition, 75)]
    public class WithinDistance : BaseTransition {
        
        public float Distance;
        
        public ToDistanceEnum DistanceOptions;
        
        public BallGame.Engine.Game.Enum.UnitType PlayerOptions;
        
        public Vector3 Target;
        
        /// <summary>
        /// When true, this fires only below Distance; when false, only at Distance or beyond.
        /// </summary>
        public bool IsWithinDistance = true;
        
        /// <summary>
        /// Holds the last measured distance, kept between calls.
        /// </summary>
        private float _currentDistance;
        
        public WithinDistance() {
        }
        
        public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
            this.Enter(actor);

            if (actor.Data.UnitType == BallGame.Engine.Game.Enum.UnitType.Keeper)
            {
                // If any one of these is set, a keeper returns before any target is chosen.
                if (actor.Engine.Ball.GetPlayer() != null || actor.Engine.Ball.TargetPlayer != null || actor.Engine.Ball.ShootData() != null)
                {
                    return;
                }
            }

            switch (DistanceOptions)
            {
                case ToDistanceEnum.Ball:
                    Target = actor.Engine.Ball.Pos();
                    break;
                case ToDistanceEnum.HomeGoal:

                    // HomeGoal reads the actor's own team's TargetGoalTransform, and AwayGoal
                    // reads the same field on the opposing team.
                    Target = actor.Team.TargetGoalTransform.position;
                    break;
                case ToDistanceEnum.AwayGoal:
                    Target = actor.Engine.GetOpposingTeam(actor.Team).TargetGoalTransform.position;
                    break;
                case ToDistanceEnum.SpecificPlayer:
                    Target = actor.Team.GetSpecificUnit(PlayerOptions).Pos();
                    break;
                // With no holder, Target keeps the value from the previous call or the inspector.
                case ToDistanceEnum.BallOwner:
                    if (actor.Engine.Ball.GetPlayer() != null)
                    {
                        Target = actor.Engine.Ball.GetPlayer().Pos();
                    }
                    break;
                case ToDistanceEnum.OpposingKeeper:
                    Target = actor.Engine.GetOpposingTeam(actor.Team).GoalKeeper.Pos();
                    break;
                case ToDistanceEnum.CurrentTarget:
                    // With no move target, the transition moves to the default state and returns
                    // without measuring.
                    if (actor.MoveToPosition.HasValue)
                    {
                        this.Target = actor.MoveToPosition.Value;
                    }
                    else
                    {
                        this.MoveToDefaultState();
                        return;
                    }
                    break;
            }

            this._currentDistance = Vector3.Distance(Target, actor.Pos());

            // The comparison is strictly less: with Distance 4, an actor 4 units away does not
            // fire and one 3.9 units away does.
            if (this._currentDistance < Distance && IsWithinDistance)
            {
                this.MoveToDefaultState();
            }
            else if (!IsWithinDistance && this._currentDistance >= Distance)
            {
                this.MoveToDefaultState();
            }
        }
    }
}

/*
 * Transition that moves to the default state whenever the actor's data unit type equals the
 * configured PlayerType, after the base transition's own Execute has run.
 */
namespace Engine.Game.Soccer.Transitions {
    using global::Engine.Database.Graph;
    using BallGame.Engine.Game.Enum;
    using global::Engine.Game.Soccer.Actors;
    using BallGame.Engine.Behaviors;
    using global::Engine.Editor.Project.Core.Attribute;
    using global::Engine.Game.Soccer.Engine.Enum;
    using UnityEngine;
    
    
    [System.SerializableAttribute()]
    [CustomState("Is Player Type", StateType.ActorTransition, 75)]
    public class IsUnitTypeTransition : BaseTransition {
        
        public UnitType PlayerType;
        
        public IsUnitTypeTransition() {
        }
        
        public override void Execute(Actor actor) {
            base.Execute(actor);

            // Only an exact enum match fires; any other unit type leaves the graph where it is on
            // every call.
            if (actor.Data.UnitType == PlayerType)
            {
                this.MoveToDefaultState();
            }
        }
    }
}

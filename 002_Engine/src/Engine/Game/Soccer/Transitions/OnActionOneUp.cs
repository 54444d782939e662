/*
 * Player transition labelled "Action 1 Up": fires while action button 1 is not held (SoccerEngine.ActionOnePressed).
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
    [CustomState("Action 1 Up", StateType.PlayerTransition, 75)]
    public class OnActionOneUp : BaseTransition {
        
        public OnActionOneUp() {
        }
        
        public override void Execute(Actor actor) {
            base.Execute(actor);
            if (!actor.Engine.ActionOnePressed)
            {
                this.MoveToDefaultState();
            }
        }
    }
}

/*
 * Player transition labelled "Action 2 Up": fires while action button 2 is not held (SoccerEngine.ActionTwoPressed).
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
    [CustomState("Action 2 Up", StateType.PlayerTransition, 75)]
    public class OnActionTwoUp : BaseTransition {
        
        public OnActionTwoUp() {
        }
        
        public override void Execute(Actor actor) {
            base.Execute(actor);
            if (!actor.Engine.ActionTwoPressed)
            {
                this.MoveToDefaultState();
            }
        }
    }
}

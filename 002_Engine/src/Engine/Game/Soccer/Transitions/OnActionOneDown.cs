/*
 * Player transition labelled "Action 1 Down": fires once for each press of action button 1 that GameManager
 * consumes (SoccerEngine.ActionOneConsume), and clears it.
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
    [CustomState("Action 1 Down", StateType.PlayerTransition, 75)]
    public class OnActionOneDown : BaseTransition {
        
        public OnActionOneDown() {
        }
        
        public override void Execute(Actor actor) {
            base.Execute(actor);
            if (actor.Engine.ActionOneConsume)
            {
                actor.Engine.ActionOneConsume = false;
                this.MoveToDefaultState();
            }
        }
    }
}

/*
 * Player transition labelled "Action 2 Down": fires once for each press of action button 2 that GameManager
 * consumes (SoccerEngine.ActionTwoConsume), and clears it.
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
    [CustomState("Action 2 Down", StateType.PlayerTransition, 75)]
    public class OnActionTwoDown : BaseTransition {
        
        public OnActionTwoDown() {
        }
        
        public override void Execute(Actor actor) {
            base.Execute(actor);
            if (actor.Engine.ActionTwoConsume)
            {
                actor.Engine.ActionTwoConsume = false;
                this.MoveToDefaultState();
            }
        }
    }
}

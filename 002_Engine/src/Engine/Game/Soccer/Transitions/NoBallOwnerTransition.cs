/*
 * Transition that moves the actor's graph to its default state whenever the ball reports no
 * holding player, whichever actor or team is asking.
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
    [CustomState("No Ball Owner", StateType.ActorTransition, 75)]
    public class NoBallOwnerTransition : BaseTransition {
        
        public UnitType PlayerType;
        
        public NoBallOwnerTransition() {
        }
        
        public override void Execute(Actor actor) {
            base.Execute(actor);
            // This is checked on every Execute after the base call; as soon as a player holds the
            // ball, the transition stops firing.
            if (actor.Engine.Ball.GetPlayer() == null)
            {
                this.MoveToDefaultState();
            }
        }
    }
}

/*
 * Transition that moves to the default state while the ball is held by a player on the same team
 * as the acting SoccerActor; a free ball keeps the graph in place.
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
    [CustomState("Team Has Ball", StateType.ActorTransition, 75)]
    public class TeamHasBallTransition : BaseTransition {
        
        public TeamHasBallTransition() {
        }
        
        public override void Execute(Actor actor) {
            base.Execute(actor);
            global::Engine.Game.Soccer.Actors.SoccerActor soccerActor = actor as global::Engine.Game.Soccer.Actors.SoccerActor;
            // The null checks come first so Team is only read from a real holder and a SoccerActor;
            // the comparison is against the actor's Team as a SoccerActor.
            if (soccerActor != null && actor.Engine.Ball.GetPlayer() != null && actor.Engine.Ball.GetPlayer().Team == soccerActor.Team)
            {
                this.MoveToDefaultState();
            }
        }
    }
}

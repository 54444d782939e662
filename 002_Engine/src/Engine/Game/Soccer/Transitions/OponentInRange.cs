/*
 * Transition that moves to the default state when a SoccerActor's closest opposing player is
 * nearer than MaxDistance; actors of other types return early without moving, after the
 * base Execute has run.
 */
namespace Engine.Game.Soccer.Transitions {
    using global::Engine.Database.Graph;
    using global::Engine.Editor.Project.Core.Attribute;
    using global::Engine.Game.Soccer.Engine.Enum;
    
    
    [System.SerializableAttribute()]
    [CustomState("Oponent In Range", StateType.ActorTransition, 75)]
    public class OponentInRange : BaseTransition {
        
        public float MaxDistance = 4f;
        
        public OponentInRange() {
        }
        
        public override void Execute(BallGame.Engine.Behaviors.Actor actor) {
            base.Execute(actor);

            var soccerActor = actor as global::Engine.Game.Soccer.Actors.SoccerActor;

            if(soccerActor == null) {
                return;
            }

            var oponent = soccerActor.GetClosestOpposingPlayer();

            // A null result or one out of range keeps the graph in its current state.
            if (oponent != null && UnityEngine.Vector3.Distance(oponent.Pos(), actor.Pos()) < MaxDistance) {
                MoveToDefaultState();
            }
        }
    }
}

/*
 * Moves the actor's graph to its default state when the actor is under threat, judged either by
 * its own threat check or by a threat level above a threshold; nothing happens while the actor is
 * using an ability or is not a SoccerActor.
 */
namespace Engine.Game.Soccer.Transitions {
    using global::Engine.Database.Graph;
    using BallGame.Engine.Behaviors;
    using global::Engine.Editor.Project.Core.Attribute;
    using global::Engine.Game.Soccer.Engine.Enum;
    
    
    [System.SerializableAttribute()]
    [CustomState("Is Threatened", StateType.ActorTransition, 75)]
    public class IsThreatened : BaseTransition {
        
        public bool UseThreshold;
        
        public float ThreatThreshold;
        
        public IsThreatened() {
        }
        
        public override void Execute(Actor actor) {
            global::Engine.Game.Soccer.Actors.SoccerActor soccerActor = actor as global::Engine.Game.Soccer.Actors.SoccerActor;

            if (soccerActor != null) {
                if(soccerActor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
                    return;

                var threat = soccerActor.GetFirstThreat();
                if (!UseThreshold) {
                    if (soccerActor.IsThreatened()) {
                        // While threatened, this fires unless the first threat is itself using an
                        // ability; having no first threat also fires.
                        if (threat != null && !soccerActor.Engine.AbilityFactory.IsActorUsingAbility(threat.Id)) {
                            this.MoveToDefaultState();
                        }

                        if (threat == null) {
                            this.MoveToDefaultState();
                        }
                    }
                }else
                {
                    // The comparison is strictly greater: with ThreatThreshold 0.5, a
                    // CurrentThreat of 0.5 stays put and 0.6 moves.
                    if(soccerActor.Info.CurrentThreat > ThreatThreshold) {
                        this.MoveToDefaultState();
                    }
                }
            }
        }
    }
}

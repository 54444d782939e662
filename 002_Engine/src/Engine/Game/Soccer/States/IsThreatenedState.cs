/*
 * Actor state that decides on entry whether a SoccerActor is under threat. A threat in front of
 * the actor routes to _isThreatened at once. Otherwise, without UseThreshold, the actor's own
 * IsThreatened test, or a threat while the actor is nearly still, decides the branch. With
 * UseThreshold, Info.CurrentThreat is compared against ThreatThreshold instead.
 */
using System;
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Is Threatened", StateType.ActorState, 75)]
    public class IsThreatenedState : BaseState
    {
        [SerializeField] private Node _isThreatened;
        [SerializeField] private Node _notThreatened;
        
        public bool UseThreshold;
        public float ThreatThreshold;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            
            var typedActor = actor as SoccerActor;
			
            // Actors that are not SoccerActors make no move.
            if (typedActor != null)
            {
                Actor threat = typedActor.GetFirstThreat();
                if (threat != null)
                {
                    var playerForwardDir = typedActor.transform.TransformDirection(Vector3.forward);
                    var difference = threat.transform.position - typedActor.transform.position;
                    // A positive dot product means the threat lies ahead of the actor; forward
                    // (0,0,1) with a threat offset of (2,0,1) gives 1.
                    if (Vector3.Dot(playerForwardDir, difference) > 0)
                    {
						Debug.Log("Threatning Player Infront");
                        MoveToDefaultStateInNode(_isThreatened);
                        return;
                    }
                }

                if (!UseThreshold)
                {
                    // Reached only when there is no threat or it is not ahead; an animator speed
                    // under 0.1 counts as standing still.
                    if (typedActor.IsThreatened() || threat != null && typedActor.Animator.Speed < 0.1f)
                    {
                        // When a threat exists but is itself using an ability, neither branch runs
                        // and no move is made.
                        if (threat != null && !typedActor.Engine.AbilityFactory.IsActorUsingAbility(threat.Id))
                        {
                            MoveToDefaultStateInNode(_isThreatened);
                        }
                        else if(threat == null)
                        {
                            MoveToDefaultStateInNode(_notThreatened);
                        }
                    }
                    else
                    {
                        MoveToDefaultStateInNode(_notThreatened);
                    }
                }
                else
                {
                    // The comparison is strict, so a CurrentThreat equal to ThreatThreshold counts
                    // as not threatened.
                    if (typedActor != null && typedActor.Info.CurrentThreat > ThreatThreshold)
                    {
                        MoveToDefaultStateInNode(_isThreatened);
                    }
                    else
                    {
                        MoveToDefaultStateInNode(_notThreatened);
                    }
                }
            }
        }
    }
}

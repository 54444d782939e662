/*
 * Carries one shot: the shooter, the target point and a local-space flag fixed at construction,
 * plus ids, a goalkeeper and animation events filled in afterwards.
 */
using Engine.Database.Events;
using Engine.Game.Soccer.Actors;
using UnityEngine;
using AnimationEvent = Engine.Database.Events.AnimationEvent;

namespace BallGame.Engine.Behaviors.Data
{
    public class ShootData
    {
        public ShootData(Vector3 target, SoccerActor entity, bool localSpace = false)
        {
            Shooter = entity;
            ShootTarget = target;
            LocalSpace = localSpace;
        }

        public SoccerActor Shooter { get; private set; }
        /// <summary>
        /// Settable, so the aim point can change after construction.
        /// </summary>
        public Vector3 ShootTarget { get; set; }
        public bool LocalSpace { get; private set; }
        public string Id;
        public string KeeperAbilityId;

        public GoalKeeperActor GoalKeeper;        
        public AnimationEventDescriptor Descriptor;
        public AnimationEvent AnimationEvent;
        public AnimationEvent AnimationEndEvent;
    }
}

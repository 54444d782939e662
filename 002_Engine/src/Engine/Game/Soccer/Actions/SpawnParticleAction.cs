/*
 * Spawns a particle prefab at a point chosen in the inspector, as a game action that always
 * finishes in a single step. Execute picks the anchor from SpawnParticleTargetOptions: the ball,
 * an actor held in a variable, the action's target actor, or a fixed world position. For actor
 * anchors, AttatchMentPlace can instead select a foot or hand IK goal. Every spawn goes through
 * the one _particleEntry with ParticleLifeTime, and the returned Transform can be unparented
 * afterwards. When ParticleEffect is unset nothing is spawned, and the action still returns
 * Continue.
 */
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Util.Action;
using UnityEngine;

using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Spawn Particle", "Particle Effects")]
    public class SpawnParticleAction : ActionBase
    {
        /// <summary>
        /// Prefab to instantiate; when null, Execute skips all spawning.
        /// </summary>
        public GameObject ParticleEffect;
        public SpawnParticleEnum SpawnParticleTargetOptions;
        public float ParticleLifeTime;
        /// <summary>
        /// Read differently per anchor. For the ball, true spawns at its current position and false
        /// passes its Transform. For a variable actor, true spawns at its transform position. For
        /// the action's target, true passes its Transform. When false for either actor anchor,
        /// AttatchMentPlace picks a limb instead.
        /// </summary>
        public bool AttatchToBasePos;
        /// <summary>
        /// When set, the spawned particle's parent is cleared after spawning, so it stops following
        /// whatever Transform it was given.
        /// </summary>
        public bool Disconnect;
        /// <summary>
        /// Limb used for actor anchors when AttatchToBasePos is false; a value outside the four
        /// handled limbs spawns nothing.
        /// </summary>
        public SpawnParticleAttachmentEnum AttatchMentPlace;
        public Vector3 SpawnPos;
        /// <summary>
        /// Only its Id is read from the inspector value; Execute replaces this field with the live
        /// variable looked up by that Id.
        /// </summary>
        public Database.Variables.ActorVariable SpawnParticleTarget;
        /// <summary>
        /// Spawner held per action instance and reused by every Execute call.
        /// </summary>
        BallGame.Engine.Database.ParticleEntry _particleEntry = new BallGame.Engine.Database.ParticleEntry();

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            Actors.SoccerActor soccerActor = actor as Actors.SoccerActor;
            if (ParticleEffect != null)
            {
                // Stays null for any branch that spawns nothing, which also keeps the Disconnect
                // step from running.
                Transform particleRef = null;
                switch (SpawnParticleTargetOptions)
                {
                    case SpawnParticleEnum.Ball:
                        if (!AttatchToBasePos)
                        {
                            // Passes the ball's Transform itself, whereas the other branch passes
                            // only a snapshot of its position.
                            particleRef = _particleEntry.Spawn(ParticleEffect, actor.Engine.Ball.transform, ParticleLifeTime);
                        }
                        else
                        {
                            particleRef = _particleEntry.Spawn(ParticleEffect, actor.Engine.Ball.transform.position, ParticleLifeTime);
                        }
                        break;
                    case SpawnParticleEnum.VariableActor:

                        // The lookup result overwrites the serialized field, so later runs read
                        // the Id from the resolved variable.
                        SpawnParticleTarget = variables.GetVariables().GetActorVariable(SpawnParticleTarget.Id);
                        // If the variable holds no actor, nothing is spawned for this anchor.
                        if (SpawnParticleTarget.Value != null)
                        {
                            if (AttatchToBasePos)
                            {
                                particleRef = _particleEntry.Spawn(ParticleEffect, SpawnParticleTarget.Value.transform.position, ParticleLifeTime);
                            }
                            else
                            {
                                switch (AttatchMentPlace)
                                {
                                    case SpawnParticleAttachmentEnum.LeftFoot:
                                        // The IK goal position is read once at spawn time and
                                        // passed as a Vector3, so the effect appears where the
                                        // foot is now and is given no Transform to follow.
                                        Vector3 iKLeft = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                                        particleRef = _particleEntry.Spawn(ParticleEffect,iKLeft, ParticleLifeTime);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightFoot:
                                        Vector3 iKRight = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition(AvatarIKGoal.RightFoot);
                                        particleRef = _particleEntry.Spawn(ParticleEffect,  iKRight, ParticleLifeTime);
                                        break;
                                    case SpawnParticleAttachmentEnum.LeftHand:
                                        Vector3 hKLeft = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition(AvatarIKGoal.LeftHand);
                                        particleRef = _particleEntry.Spawn(ParticleEffect,  hKLeft, ParticleLifeTime);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightHand:
                                        Vector3 hKRight = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition(AvatarIKGoal.RightHand);
                                        particleRef = _particleEntry.Spawn(ParticleEffect, hKRight, ParticleLifeTime);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    case SpawnParticleEnum.Actor:
                        // Uses the action's target parameter rather than the actor; with no
                        // target, nothing spawns.
                        if (target != null)
                        {
                            if (AttatchToBasePos)
                            {
                                particleRef = _particleEntry.Spawn(ParticleEffect, target.transform, ParticleLifeTime);
                            }
                            else
                            {
                                switch (AttatchMentPlace)
                                {
                                    case SpawnParticleAttachmentEnum.LeftFoot:
                                        Vector3 iKLeftFoot = target.Animator.Animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                                        particleRef = _particleEntry.Spawn(ParticleEffect, iKLeftFoot, ParticleLifeTime);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightFoot:
                                        Vector3 iKRightFoot = target.Animator.Animator.GetIKPosition(AvatarIKGoal.RightFoot);
                                        particleRef = _particleEntry.Spawn(ParticleEffect, iKRightFoot, ParticleLifeTime);
                                        break;
                                    case SpawnParticleAttachmentEnum.LeftHand:
                                        Vector3 iKLeftHand = target.Animator.Animator.GetIKPosition(AvatarIKGoal.LeftHand);
                                        particleRef = _particleEntry.Spawn(ParticleEffect, iKLeftHand, ParticleLifeTime);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightHand:
                                        Vector3 iKRightHand = target.Animator.Animator.GetIKPosition(AvatarIKGoal.RightHand);
                                        particleRef = _particleEntry.Spawn(ParticleEffect, iKRightHand, ParticleLifeTime);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    case SpawnParticleEnum.Position:
                        // SpawnPos is used as given, with no actor or ball involved.
                        particleRef = _particleEntry.Spawn(ParticleEffect, SpawnPos, ParticleLifeTime);
                        break;
                    default:
                        break;
                }

                if (Disconnect && particleRef != null)
                {
                    // Unity keeps the world position by default when the parent is cleared, so the
                    // effect stays where it is but no longer moves with its former parent.
                    particleRef.transform.parent = null;
                }
            }
            // Always Continue, whether or not a particle was spawned.
            return ReturnType.Continue;
        }
    }
}

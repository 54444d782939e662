/*
 * Base component for game units. On Initialize it gathers its components and player info, and
 * Unity's Update, LateUpdate and FixedUpdate messages are routed to virtual hooks. It also tracks
 * a movement target and the actors threatening it. A coroutine started in Initialize measures
 * Velocity each frame from the position recorded at the start of Update. The ThreatenedBy list
 * holds the threat state; GetFirstThreat and IsThreatenedBy skip any threatener the engine's
 * AbilityFactory reports as using an ability. Engine must be set before Initialize, because
 * PlayerInfo reads it, and Data must be set before Radius is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BallGame.Engine.Behaviors.Data;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using UnityEngine;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Locomotion;

namespace BallGame.Engine.Behaviors
{
    public class Actor : Targetable
    {
        /// <summary>
        /// Destination of the current move. Null means there is no target, which AtTarget reports
        /// as arrived and Stop restores.
        /// </summary>
        public Vector3? MoveToPosition;
        /// <summary>
        /// If this object uses collsion
        /// </summary>
        public bool UsingCollision;

        public bool Idle;
        /// <summary>
        /// IsThreatened recomputes this from the ThreatenedBy count, so a value set by
        /// ToggleThreatened lasts only until the next IsThreatened call.
        /// </summary>
        private bool _isThreatened;
        public bool MaxSpeedToggle;
        public Vector3 MoveDirection;
        public Transform Trans;
        public PlayerInfo Info;
        public Database.Unit Data;
        public String Id;
        protected bool CurrentActionIsRunToAction;

        /// <summary>
        /// a reference to the ball
        /// </summary>
        public Ball Ball;

        internal Match Match;
        public bool IsChasing;
        private Vector3 _newpos;

        public UnitControlState ControlState;

        public float LastThreatenedTime;

        /// <summary>
        /// A collection of actors which are attacking this actor
        /// </summary>
        public List<Actor> ThreatenedBy = new List<Actor>();


        /// <summary>
        /// A collection of all ability entities that this current unit uses
        /// </summary>
        public List<Database.Ability> ActiveAbilities = new List<Database.Ability>();

        /// <summary>
        /// Position sampled at the start of each Update; CalcVelocity measures displacement against
        /// it.
        /// </summary>
        private Vector3 _previousPosition = Vector3.zero;

        private readonly WaitForEndOfFrame _wait = new WaitForEndOfFrame();


        public CharacterController CharacterController { get; private set; }
        public PlayerController PlayerController { get; private set; }
        internal MecanimAnimatorBase Animator { get; private set; }

        public override float Radius
        {
            get
            {
                return Data.ThreatRadius;
            }
        }

        internal Team Team { get; set; }
        internal SoccerEngine Engine { get; set; }
        internal Vector3 Velocity { get; private set; }

        public bool IsAI
        {
            get
            {
                return ControlState == UnitControlState.AIControl;
            }
        }

        /// <summary>
        /// Idle means an animator speed below 0.1. PlayerInfo uses this to choose between gaining
        /// threat per tick and filling it at once.
        /// </summary>
        public bool IsIdle
        {
            get { return Animator.Speed < 0.1f; }
        }

        public override void Initialize()
        {
            base.Initialize();
            Id = Guid.NewGuid().ToString();
            CharacterController = GetComponent<CharacterController>();
            Animator = GetComponent<MecanimAnimatorBase>();
            PlayerController = GetComponent<PlayerController>();
            
            if (Animator == null)
            {
                Debug.LogError("Missing mecanim animator");
            }
            
            Trans = transform;
            Info = new PlayerInfo(this);
            // PlayerInfo.Initialize reads Engine.FormulaFactory, so Engine must already be
            // assigned at this point.
            Info.Initialize(Data);
            _previousPosition = Trans.position;
            // Started once here; calling Initialize again would start a second velocity loop.
            StartCoroutine(CalcVelocity());
        }

        protected virtual void UpdateAIBehaviour()
        {
            
        }

        /// <summary>
        /// Waits for the end of the frame, then divides the displacement since the Update sample by
        /// deltaTime. For example, 0.1 units moved with a deltaTime of 0.02 gives a speed of 5.
        /// </summary>
        private IEnumerator CalcVelocity()
        {
            while(true)
            {
                yield return _wait;
                Velocity = (Trans.position - _previousPosition) / Time.deltaTime;
            }
        }


        public void Update()
        {
            // Sampled before DoUpdate so that movement made by subclasses this frame falls inside
            // the velocity measurement.
            _previousPosition = Trans.position;
            DoUpdate();
        }

        protected virtual void DoUpdate()
        {
        }

        public void LateUpdate()
        {
            DoLateUpdate();
        }

        protected virtual void DoLateUpdate()
        {
        }

        public void FixedUpdate()
        {
            DoFixedUpdate();
        }

        /// <summary>
        /// Overrides must call base, or UpdateAIBehaviour stops running on each physics step.
        /// </summary>
        protected virtual void DoFixedUpdate()
        {
            UpdateAIBehaviour();
        }


        /// <summary>
        /// Calculates an estimated position in the future
        /// </summary>
        /// <param name="value"> The veleocity over the time period [Second or Frame]</param>
        /// <param name="inSeconds"> true if calculate in seconds, false for frames</param>
        /// <returns> est vector</returns>
        public Vector3 CalcFuturePos(float value, bool inSeconds)
        {
            // The estimate starts one unit ahead along the facing direction and adds the rigidbody
            // velocity scaled by the horizon. For example, velocity (4,0,0), deltaTime 0.02 and 10
            // frames add 0.8 units.
            Vector3 estimatedPosition = Pos() + transform.forward;
            Vector3 velocity = rigidbody.velocity;
            if (!inSeconds) //value in Frames
            {
                velocity *= Time.deltaTime; //speed per frame
                velocity *= value; //travelled over t frames
                estimatedPosition += velocity;
            }
            else //value in seconds
            {
                velocity *= value; //travelled over t seconds
                estimatedPosition += velocity;
            }
            return estimatedPosition;
        }

        public Vector3 FuturePosition(float lookAheadTime)
        {
            // Adds linear travel (velocity times t) plus 0.5 times staticFriction times t squared
            // along the velocity direction. With t = 2 and friction 0.5, the extra distance is 1
            // unit.
            Vector3 lookAheadPos = rigidbody.velocity*lookAheadTime;

            //calculate distance using rough displacement formula to take friction into account
            //v = u + at
            //s =ut + 0.5at^2 rearranged: s=0.5 *t *(v+u)
            //set u = 0;
            float distance = 0.5f*collider.material.staticFriction*lookAheadTime*lookAheadTime;
            var ahead = distance*rigidbody.velocity.normalized;
            return Pos() + lookAheadPos+ahead;
        }

        public void Stop()
        {
            MoveToPosition = null;
        }

        public void LookAtUnit(SoccerActor target)
        {
            LookAtTarget(target.transform.position);
        }

        public void LookAtTarget(Vector3 target)
        {
            Vector3 direction = target - Pos();
            direction.y = Pos().y;
            CharacterTransform.rotation = Quaternion.LookRotation(direction);
        }
        
        public void RunTo(Vector3? position, SpeedExtension.Speed speed)
        {
            // While this flag is set, RunTo requests are dropped and only a direct SetTarget call
            // changes the destination.
            if (CurrentActionIsRunToAction)
            {
                return;
            }
            
            SetTarget(position, speed);
        }

        public virtual void SetTarget(Vector3? position, SpeedExtension.Speed speed = SpeedExtension.Speed.Run, bool debug = false)
        {
            // Run, Walk and Sprint map to animator speeds of 5.5, 4.5 and 12. Any other value
            // keeps the current animator speed.
            if (speed == SpeedExtension.Speed.Run)
            {
                Animator.Speed = 5.5f;
            }
            else if (speed == SpeedExtension.Speed.Walk)
            {
                Animator.Speed = 4.5f;
            }
            else if(speed == SpeedExtension.Speed.Sprint)
            {
                Animator.Speed = 12.0f;
            }

            MoveToPosition = position;
            // Hook for subclasses, called after the new target has been stored.
            TargetPositionChanged();
        }

        public virtual void SetSpeedAndDirection(float speed, Vector3 direction)
        {
            Animator.Speed = speed;
            MoveDirection = direction;
        }

        protected virtual void TargetPositionChanged()
        {
        }

        public float DistanceTo(Targetable target)
        {
            return DistanceTo(target.transform.position);
        }

        public float DistanceTo(Vector3 targetPosition)
        {
            return Vector3.Distance(transform.position, targetPosition);
        }

        public float AngleTo(Actor target)
        {
            return AngleTo(target.Pos());
        }

        public float AngleTo(Vector3 target)
        {
            // Unsigned angle in degrees, from 0 to 180, between the facing direction and the
            // direction to the target.
            return Vector3.Angle(transform.forward, target - transform.position);
        }
        
        public bool AtTarget()
        {
            return !MoveToPosition.HasValue;
        }
        
        public void ToggleThreatened(bool state)
        {
            _isThreatened = state;
        }

        public bool IsThreatened()
        {
            _isThreatened = (ThreatenedBy.Count > 0);
            return _isThreatened;
        }

        public Actor GetFirstThreat()
        {
            // Returns the first threatener, in insertion order, that is not using an ability.
            // Returns null when the list is empty or none qualifies.
            for (int i = 0; i < ThreatenedBy.Count; i++)
            {
                Actor actor = ThreatenedBy[i];
                if (!Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
                {
                    return actor;
                }
            }

            return null;
        }

        public void AddThreat(Actor otherUnit)
        {
            // The Contains check keeps each actor in the list only once.
            if(!ThreatenedBy.Contains(otherUnit))
            {
                ThreatenedBy.Add(otherUnit);
            }
        }

        public void RemoveThreat(Actor otherUnit)
        {
            if(ThreatenedBy.Contains(otherUnit))
            {
                ThreatenedBy.Remove(otherUnit);
            }
        }

        public bool IsThreatenedBy(Actor otherUnit)
        {
            return ThreatenedBy.Contains(otherUnit) && !Engine.AbilityFactory.IsActorUsingAbility(otherUnit.Id);
        }

        public void CleanInactiveAbilitites()
        {
            // Drops abilities whose GameObject has been deactivated.
            ActiveAbilities.RemoveAll(a => !a.gameObject.activeSelf);
        }

        public void RemoveAbility(Database.Ability ability)
        {
            // Matches by Id, so every entry with the same Id is removed, not only this instance.
            ActiveAbilities.RemoveAll(a => a.Id.Equals(ability.Id));
        }
    }
}

/*
 * Abstract base for animator components. It stores movement input, speed and an optional target,
 * and exposes virtual hooks for subclasses to implement state changes, one-shot animations,
 * abilities and movement.
 */
using System.Collections;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using UnityEngine;

namespace BallGame.Engine.Behaviors
{
    public abstract class AnimatorBase : Behaviour
    {
        protected AnimatorBase()
        {
        }

        protected float Horizontal;
        protected float Vertical;
        public float Speed;
        
        public float StopDistance = 0.5f;
        public SoccerActor Owner { get; internal set; }
        public AnimationStates CurrentState { get; internal set; }
        public Vector3? Target { get; protected set; }
        public float DistanceLeft { get; protected set; }
        
        /// <summary>
        /// Only x and z are kept, as Horizontal and Vertical; y is ignored.
        /// </summary>
        public void SetDirection(float x, float y, float z)
        {
            Horizontal = x;
            Vertical = z;
        }
        
        public void SetSpeed(float speed)
        {
            Speed = speed;
        }

        /// <summary>
        /// Clearing the target zeroes the direction but keeps Speed; Stop also zeroes Speed.
        /// </summary>
        public void SetTarget(Vector3? target)
        {
            Target = target;
            if (!Target.HasValue)
            {
                SetDirection(0.0f, 0.0f, 0.0f);
            }
        }

        public void Stop()
        {
            SetDirection(0.0f, 0.0f, 0.0f);
            SetSpeed(0.0f);
            Target = null;
        }

        /// <summary>
        /// CurrentState is recorded before the subclass hook runs, so the hook already sees the new
        /// state.
        /// </summary>
        internal void ChangeState(AnimationStates state, int priority, float blendDuration)
        {
            CurrentState = state;
            DoSetState(state, priority, blendDuration);
        }
        
        protected virtual void DoSetState(AnimationStates state, int priority, float blendDuration)
        {
            
        }

        public virtual void PlayOnce(string animationName)
        {
            
        }

        public void PlayAbility(Database.Ability ability)
        {
            // Starts the coroutine supplied by DoPlayAbility. The base version returns no
            // coroutine, so subclasses override it.
            StartCoroutine(DoPlayAbility(ability));
        }

        protected virtual IEnumerator DoPlayAbility(Database.Ability ability)
        {
            return null;
        }

        public virtual void Move(Vector3 move, bool walk, Vector3 lookPos)
        {
            
        }
    }
}

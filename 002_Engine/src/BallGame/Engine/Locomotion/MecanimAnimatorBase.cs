/*
 * Shared base for the Mecanim actor animators. Start caches the Animator, SoccerActor, Motor,
 * Rigidbody and Transform, and Unity's FixedUpdate, Update and LateUpdate are forwarded to virtual
 * Do* hooks for subclasses. It holds the movement state the subclasses read and write. It also
 * pulses bool parameters to trigger animations, and keeps one-shot callbacks keyed by event name,
 * which OnAction fires and removes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Components.Motor;
using UnityEngine;

namespace BallGame.Engine.Locomotion
{
    [RequireComponent(typeof(Animator))]
    public class MecanimAnimatorBase : MonoBehaviour
    {
        #region properties

        public Rigidbody Rigidbody;
        public SoccerActor SoccerActor { get; private set; }
        public Animator Animator { get; private set; }
        public Motor Motor { get; private set; }

        #endregion

     

        #region fields

        /// <summary>
        /// Speed value passed to the animator's Speed parameter; subclasses read it and set it to 0
        /// when stopping.
        /// </summary>
        public float Speed;

        public bool LockMovement;

        public bool IsMovementOn;

        public float DistanceLeft;
     
        /// <summary>
        /// One pending callback per event name; registering a name again replaces the earlier
        /// callback.
        /// </summary>
        private readonly Dictionary<string, Action> _actions = new Dictionary<string, Action>();

        public Transform Transform;
        /// <summary>
        /// Bool parameter last pulsed by Play; a Toggle event clears it in the animator.
        /// </summary>
        private string _currentParameter;

        #endregion

        #region methods
      
        public void Start()
        {
            Animator = GetComponent<Animator>();
            SoccerActor = GetComponent<SoccerActor>();
            Motor = GetComponent<Motor>();
            Rigidbody = GetComponent<Rigidbody>();
            Transform = transform;
        }
        /// <summary>
        /// Until a SoccerActor is found the hook is skipped and the lookup retried every physics
        /// step; the step that finds it still returns without running DoFixedUpdate.
        /// </summary>
        public void FixedUpdate()
        {
            if (SoccerActor == null)
            {
                SoccerActor = GetComponent<SoccerActor>();
                return;
            }
            DoFixedUpdate();
        }

        protected virtual void DoFixedUpdate()
        {
        }

        public void Update()
        {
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

        public virtual void Play(string animationName, int loopCount, float yieldTime = 0.1f)
        {
            _currentParameter = animationName;
            // The parameter is recorded as current before the coroutine pulses it.
            StartCoroutine(PlayAnimationLoop(animationName, loopCount, yieldTime));
          
        }

        public virtual void PlayState(string stateName, int layer, string eventName, Action action)
        {
            RegisterEvent(eventName,action);
            Animator.Play(stateName, layer);
        }
        /// <summary>
        /// Unlike the single-event overload, this clears every pending callback first, then pairs
        /// names and actions by index, so action needs at least as many entries as eventName.
        /// </summary>
        public virtual void PlayState(string stateName, int layer, string[] eventName, Action[] action)
        {
            _actions.Clear();
            for (var i = 0; i < eventName.Length; i++)
            {
                RegisterEvent(eventName[i], action[i]);
            }
            Animator.Play(stateName, layer);
        }
        /// <summary>
        /// Keeps the bool true for yieldTime seconds of scaled time (0.1 s by default), then clears
        /// it, so a transition can fire once.
        /// </summary>
        private IEnumerator PlayAnimationLoop(string animationName,int loopCount,float yieldTime = 0.1f)
        {
           
            Animator.SetBool(animationName, true);
            yield return new WaitForSeconds(yieldTime);
            Animator.SetBool(animationName, false);
        }

  
        public void RegisterEvent(string eventName, Action onEventAction)
        {
          
            _actions[eventName] = onEventAction;
        }

        /// <summary>
        /// Unknown names are ignored. The entry is removed before the callback runs, so a callback
        /// that registers the same event again keeps that new registration.
        /// </summary>
        public void OnAction(string eventName)
        {
            if (!_actions.ContainsKey(eventName))
                return;
            // A Toggle event also clears the bool from the last Play, ending its pulse early.
            if(eventName.Equals("Toggle") && !string.IsNullOrEmpty(_currentParameter))
                Animator.SetBool(_currentParameter,false);
            Action onEvent = _actions[eventName];
            _actions.Remove(eventName);
            onEvent();
        }

        public void RemoveEvent(string eventName)
        {
            _actions.Remove(eventName);
        }

        #endregion
    }
}

/*
 * Runs the actor toward the ball or a target and starts a Mecanim state once the predicted
 * intercept time fits the state's action event. When that event fires, the action can take the
 * ball, knock it away, or apply an ability to the target. Initialize resolves the event group,
 * descriptor, action event and optional end event from the database by Id, can store their
 * combined time in a float variable, and resets all run state. Each Execute re-aims the run and
 * recomputes the intercept time. The animation callbacks only set flags and _returnType, which
 * later Execute calls read to decide between Execute, Continue and Exit.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using AnimationEvent = Engine.Database.Events.AnimationEvent;
using UnityEngine;

namespace Engine.Game.Soccer.Actions {
	[CustomAction("Move Sync","Mecanim Animation")]
	public class MecanimAnimationMoveSyncAction : ActionBase {

		/// <summary>
		/// Chooses whether the run aims at the ball's current position and velocity or at the
		/// target's predicted position.
		/// </summary>
		public enum MoveSyncTarget
		{
			Ball,
			Target
		}
		public string AnimName;
		/// <summary>
		/// When true, motor rotation is locked at the moment the state starts; most return paths
		/// below unlock it again.
		/// </summary>
		public bool RotationOff = true;
		public bool WaitForAnimationComplete = true;
		private bool _startChecking;
		private AnimationEventGroup _group;
		private AnimationEventDescriptor _desc;
		private AnimationEvent _animEvent;
		public string AnimationEventGroupId;
		public string AnimationEventDescriptorId;
		public string AnimationEventId;
		public string AnimationEndEventId;
		public MoveSyncTarget Target;
		public FloatVariable StoreTimeToComplete;

		public bool TakeBall;

		public bool KnockAwayBall;

		public bool UseAbilityOnTarget;

		public string TargetAbilityId;

		public bool WaitForTargetAbility;
		/// <summary>
		/// Stays true until the state has been played, so the state cannot be started twice in one
		/// run.
		/// </summary>
		bool _start = true;
	    private AnimationEvent _animEndEvent;

		private bool _intercepted;
		private bool _ballTaken;
		private bool _ballKnocked;
		private bool _targetAbilityUsed;
		private ReturnType _returnType;

		private int _counter;
		private Actor _actor;
		private bool _abilityInProgress;
		private bool _eventTriggered;
		private bool _endEventTriggered;
		private float _startTime;
		/// <summary>
		/// Time.time deadline set when the state starts; while _start is true it is ignored.
		/// </summary>
		private float _failSafeTime;
		private Vector3 _forwardDirectionOnEvent;
		private Vector3 _positionOnEvent;

		public MecanimAnimationMoveSyncAction() {
		}

		public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
		{
		    // Both actor and target are required before any database lookup is made.
		    if (actor==null)
		    {
		        throw new Exception("Invalid Actor can not be null in Move Sync Action");
		    }
			if (target==null)
			{
			    throw new Exception("Move Sync Requires a Target.");
			}

			// The lookups are chained: the descriptor is found within the group, and both events
			// within the descriptor.
			_group = actor.Engine.Database.GetMecanimAnimationEventSet(AnimationEventGroupId);
			_desc = actor.Engine.Database.GetMecanimAnimationDescriptor(_group,AnimationEventDescriptorId);
			_animEvent = actor.Engine.Database.GetMecanimAnimationEvent(_desc,AnimationEventId);
		    _animEndEvent = actor.Engine.Database.GetMecanimAnimationEvent(_desc, AnimationEndEventId);
            
            //If Variable Not Null. Set Time To Complete
		    if (_animEndEvent!=null && _animEvent!=null && StoreTimeToComplete != null && !string.IsNullOrEmpty(StoreTimeToComplete.Id) && variables.GetVariables().GetFloatVariable(StoreTimeToComplete.Id)!=null)
			{
				// Stores the sum of the end event's and action event's CurrentTime; for example,
				// 0.4 and 1.1 give 1.5. This is written only when both events resolved and the
				// variable exists in the store.
				variables.GetVariables().GetFloatVariable(StoreTimeToComplete.Id).Value = _animEndEvent.CurrentTime +  _animEvent.CurrentTime;
			}

			// Resetting the deadline to 0 together with _start = true keeps the failsafe check
			// inactive until the state is played.
			_failSafeTime = 0;
			_start = true;
			_endEventTriggered = false;
			_eventTriggered = false;
			_intercepted = false;
			_ballTaken = false;
			_ballKnocked = false;
			_targetAbilityUsed = false;
			_abilityInProgress = false;
			_actor = actor;
			_startTime = 0;
			// Execute is returned by default until OnEndAction, OnAbilityComplete or the failsafe
			// changes it.
			_returnType = ReturnType.Execute;
		}

	    private void OnEndAction()
	    {
	        // End-event callback: it lets the wait-for-completion branch return Continue, and it
	        // also sets the default result to Continue.
	        _endEventTriggered = true;
	        _returnType = ReturnType.Continue;
	    }

		private void OnActionEvent()
		{


			// Records the actor's position and facing at the moment of the action event.
			_positionOnEvent = _actor.transform.position;
			
			_forwardDirectionOnEvent = _actor.transform.forward;

		    // Enables the take-ball, knock-away and ability steps, and the early return when not
		    // waiting, from the next Execute on.
		    _eventTriggered = true;
		}

		public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {

			// Once started, passing the deadline unlocks rotation and sets the final result to
			// Continue, but the rest of the method still runs on this call.
			if (Time.time > _failSafeTime && !_start) {
				Debug.LogError("FailSafe Time exceeded "+actor.name + " " + actor.Team.name);
				Debug.LogError("_eventTriggered " + _eventTriggered + " _group:  " + _group.Id + " _desc:  " +  _desc.Id + " _animEvent:  " + _animEvent.Id + " _animEndEvent:  " + (_animEndEvent != null ? _animEndEvent.Id : "none"));
				actor.Animator.Motor.LockRotation = false;
				_returnType = ReturnType.Continue;
			}

		    if (_animEvent == null)
		    {
                Debug.LogError("Run Sync action failed due to missing event");
		        actor.Animator.Motor.LockRotation = false;
				_counter = 0;
		        return ReturnType.Exit;

            }
		    // Exits whenever the match is not Running, even partway through the animation.
		    if (actor.Match.MatchStatus != MatchStatus.Running)
		    {
		        return ReturnType.Exit;
		    }
			
			// Run Towards Ball
			Vector3 targetPosition = new Vector3();
			Vector3 targetVelocity = new Vector3();
		   
            switch (Target)
            {
                case MoveSyncTarget.Ball:
                    
                    // Ball mode aims at where the ball is now; SetTarget is repeated every call,
                    // so the run follows the ball.
                    targetPosition = actor.Engine.Ball.Pos();
                    targetVelocity = actor.Engine.Ball.Velocity;
					actor.SetTarget(targetPosition, SpeedExtension.Speed.Run, false);
					break;
                case MoveSyncTarget.Target:
                    // Predicts the target's position at the action event's CurrentTime, so the run
                    // heads to where the target should be when the event lands.
                    targetPosition = target.CalcFuturePos(_animEvent.CurrentTime, true);
                    targetVelocity = target.Velocity;
					actor.SetTarget(targetPosition, SpeedExtension.Speed.Run, false);
					break;
            }

			// Determine and Track How Long by the individual event calculations
			float interceptTime = MathTools.GetInterceptTime(actor.Pos(), targetPosition, targetVelocity);

			//Attempt to take player
			SoccerActor targetActor = target as SoccerActor;

            // Runs once after the action event, and only when the target is a SoccerActor without
            // TackleImmunity. It takes the ball from whoever currently holds it.
            if (targetActor!= null && TakeBall && !_ballTaken && _eventTriggered && !targetActor.TackleImmunity)
			{
				
				
                                
                // The ball is first released to null and then given to the actor, with
                // TargetPlayer set to the actor.
                if (actor.Engine.Ball.GetPlayer() != null)
                {
					_ballTaken = true;
					actor.Engine.Ball.TargetPlayer = actor;
					actor.Engine.Ball.SetPlayer(null,false);
					actor.Engine.Ball.SetPlayer((SoccerActor)actor, false);
				}
					
			} else if (KnockAwayBall && !_ballKnocked && _eventTriggered)
			{
				_ballKnocked = true;
				actor.Engine.Ball.SetPlayer(null, false);
				actor.Engine.Ball.SetNextPickupTime(0.65f);
                actor.Engine.Ball.TargetPlayer = actor;

				// The destination lies 6 units along x against the team's CurrentSide, at height
				// 0.05 and at the target's z. For example, actor x 10 with CurrentSide 1 gives x
				// 4.
				Vector3 destination = new Vector3(actor.Pos().x + (6) * - actor.Team.CurrentSide, 0.05f, target.Pos().z);


				// Detaching the ball from its parent stops it following a player's transform while
				// the velocity is applied.
				actor.Engine.Ball.transform.parent = null;
				
                actor.Engine.Ball.ApplyConstantVelocityToTarget(destination, 10);
			}

			// Runs once after the action event; the flag is set before the checks, so a refused
			// attempt is not retried.
			if (UseAbilityOnTarget && !_targetAbilityUsed && _eventTriggered)
			{
				_targetAbilityUsed = true;
			    if (target==null)
			    {
			        Debug.LogError("Exiting At Sequence " + this.Name+" due to missing required target");
                    actor.Animator.Motor.LockRotation = false;
                    _counter = 0;
					return ReturnType.Exit;
				}

				// If the target is already in an ability or is immune, the action unlocks rotation
				// and ends with Continue at once.
				if (!target.Engine.AbilityFactory.IsActorUsingAbility(target.Id) && !targetActor.TackleImmunity)
				{
					actor.Engine.AbilityFactory.UseAbility(TargetAbilityId, target, actor, OnAbilityComplete);
				} else 
				{
					actor.Animator.Motor.LockRotation = false;
					return ReturnType.Continue;
				}
			}

            //If it's not told to wait for animation to complete return
			if (!WaitForAnimationComplete && _eventTriggered)
            {
                actor.Animator.Motor.LockRotation = false;
                return ReturnType.Continue;
            }

			//If it's told to wait for animation to complete return on anim completed event
			if (WaitForAnimationComplete && _endEventTriggered) {

		        actor.Animator.Motor.LockRotation = false;
				_counter = 0;
		        return ReturnType.Continue;
			}

		    // The state starts when the intercept time is at most the event time plus 0.2 seconds;
		    // an event at 0.8 seconds starts once the intercept time is 1.0 or less. An infinite
		    // intercept time starts it immediately. _intercepted limits this block to one pass per
		    // run.
		    if ((interceptTime <= _animEvent.CurrentTime+0.2f && !_intercepted) || (!_intercepted && float.IsInfinity(interceptTime)))
			{
				_intercepted = true;

				actor.LookAtTarget(targetPosition);
								
				if (RotationOff)
				{
					actor.Animator.Motor.LockRotation = true;
				}
                
			    if (_start && _startTime.Equals(0))
			    {
			        // Event names and callbacks are paired by position: with an end event, end
			        // goes to OnEndAction and action goes to OnActionEvent.
			        _actor.Animator.PlayState(_desc.State, _desc.Layer, _animEndEvent != null ? new string[] {_animEndEvent.EventName,_animEvent.EventName} : new string[] {_animEvent.EventName},
			        _animEndEvent != null ? new Action[] {OnEndAction, OnActionEvent} : new Action[] {OnActionEvent});
			        _start = false;
			        _startTime = Time.time;
			        // The deadline is the end event's time, or else the action event's time, plus
			        // one second after start; for example, starting at 10.0 with an end event at
			        // 1.5 gives 12.5.
			        _failSafeTime = Time.time + (_animEndEvent != null ? _animEndEvent.CurrentTime : _animEvent.CurrentTime) +1;
			    }
			    else
			    {
			        // Reaching the intercept block when a start has already been recorded in this
			        // run makes the action Exit.
			        Debug.LogError("animation already started");
			        return ReturnType.Exit;
			    }
			}

			if(UseAbilityOnTarget && !WaitForAnimationComplete  &&_targetAbilityUsed && _abilityInProgress) {
				actor.Animator.Motor.LockRotation = false;
				_counter = 0;
				return ReturnType.Continue;
			}
			// Otherwise returns the shared result: Execute until a callback or the failsafe
			// switches it to Continue.
			return _returnType;
			
		}

		/// <summary>
		/// When the action waits for the animation, only the counter is reset. Otherwise rotation
		/// is unlocked and the next return becomes Continue.
		/// </summary>
		private void OnAbilityComplete(Ability obj)
		{
		    _counter = 0;

			if (WaitForAnimationComplete)
			{
							
				return;
			}
			
			if (_actor != null)
			{
				_actor.Animator.Motor.LockRotation = false;
			}
			Debug.Log("ability complete");
		    _returnType = ReturnType.Continue;

		}
	}

}

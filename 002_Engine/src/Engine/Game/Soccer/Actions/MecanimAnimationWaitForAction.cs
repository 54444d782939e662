/*
 * Plays the animation named AnimName in Initialize and holds the action until a database-defined
 * animation event fires. The descriptor's FlexibleSpeed and FlexibleRotation flags are copied
 * straight into the animator's movement and rotation locks for the duration. The event callback
 * clears both locks and switches the shared result to Continue, which Execute simply returns.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions {

	/// <summary>
	/// 
	/// Datastore Action.
	/// - will wait for animation to complete if wait is set to true
	/// - allows for optional motor to be disabled during animation
	/// </summary>
    [System.Serializable]
	[CustomAction("Play And Wait For","Mecanim Animation")]
	public class MecanimAnimationWaitForAction : ActionBase {

	    /// <summary>
	    /// This is the animation that is played; the database lookups only supply the lock flags
	    /// and the event name to wait for.
	    /// </summary>
	    public string AnimName;
		public int LoopCount;

	    private AnimationEventGroup _group;
	    private AnimationEventDescriptor _desc;
	    private AnimationEvent _animEvent;
        public string AnimationEventGroupId;
        public string AnimationEventDescriptorId;
        public string AnimationEventId;
        public bool Debug;
		bool _start = true;
	    private ReturnType _returnType;
	    private Actor _actor;

        public MecanimAnimationWaitForAction() {
        }

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            _group = actor.Engine.Database.GetMecanimAnimationEventSet(AnimationEventGroupId);
            _desc = actor.Engine.Database.GetMecanimAnimationDescriptor(_group,AnimationEventDescriptorId);
            _animEvent = actor.Engine.Database.GetMecanimAnimationEvent(_desc,AnimationEventId);
	        _returnType = ReturnType.Execute;
	        _actor = actor;

	        _start = true;
			
			// The flags map directly onto the locks: FlexibleSpeed sets LockMovement and
			// FlexibleRotation sets LockRotation.
			ToggleMovement(actor, _desc.Animation.FlexibleSpeed, _desc.Animation.FlexibleRotation);

			_actor.Animator.RegisterEvent(_animEvent.EventName,OnAnimationEvent);
            
            // Playback starts here, before the first Execute call.
            actor.Animator.Play(AnimName, LoopCount, 0.3f);
        }
		
        private void ToggleMovement(Actor actor, bool move, bool rotate)
		{
			actor.Animator.LockMovement = move;
			actor.Animator.Motor.LockRotation = rotate;
		}

	    private void OnAnimationEvent()
	    {
	        // Both locks are cleared once the awaited event fires.
	        ToggleMovement(_actor, false, false);
	        _returnType = ReturnType.Continue;
	    }

	    public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {

	        if (_start)
	        {
                _start = false;
	        }

            // Execute until OnAnimationEvent runs, then Continue.
            return _returnType;
        }
	}
}

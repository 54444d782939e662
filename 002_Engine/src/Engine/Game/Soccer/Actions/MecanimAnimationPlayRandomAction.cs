/*
 * Plays one Mecanim animation picked at random from a configured list, and waits for its event
 * before continuing. Initialize draws an entry, resolves its group, descriptor and event from the
 * database, and registers OnEndEvent for that event name. Execute starts the animation on its
 * first call, returns Execute until the event sets _animationCompleted, then returns Continue and
 * clears the resolved references. An empty list makes Initialize do nothing and Execute return
 * Exit.
 */
using System;
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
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
    [System.Serializable]
    [CustomAction("Play Random","Mecanim Animation")]
    public class MecanimAnimationPlayRandomAction : ActionBase {

        /// <summary>
        /// Holds the three database Ids (group, descriptor, event) that identify one candidate
        /// animation.
        /// </summary>
        [Serializable]
        public class MecanimAnimaitonData
        {
            public string AnimationGroupId;
            public string AnimationDescriptorId;
            public string AnimationEventId;

            public MecanimAnimaitonData(string groupId, string descriptorId,string eventId)
            {
                AnimationGroupId = groupId;
                AnimationDescriptorId = descriptorId;
                AnimationEventId = eventId;
            }
        }

        public List<MecanimAnimationPlayRandomAction.MecanimAnimaitonData> Animations = new List<MecanimAnimationPlayRandomAction.MecanimAnimaitonData>(); 
        bool _start = true;

	    private AnimationEventGroup _group;
	    private AnimationEventDescriptor _desc;
	    private AnimationEvent _animEvent;
        private MecanimAnimationPlayRandomAction.MecanimAnimaitonData _current;
	    private bool _animationCompleted;
        private Actor _actor;

        public MecanimAnimationPlayRandomAction() {
        }

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            
            if (Animations.Count == 0)
            {
                return;
            }
           _actor = actor;
            // The int overload of Random.Range excludes its maximum, so Count 3 yields index 0, 1
            // or 2.
            _current = Animations[UnityEngine.Random.Range(0,Animations.Count)];

            _group = actor.Engine.Database.GetMecanimAnimationEventSet(_current.AnimationGroupId);
            _desc = actor.Engine.Database.GetMecanimAnimationDescriptor(_group,_current.AnimationDescriptorId);
            _animEvent = actor.Engine.Database.GetMecanimAnimationEvent(_desc,_current.AnimationEventId);
            _start = true;
            _animationCompleted = false;
            
            // The registered event marks completion; without it Execute would keep returning
            // Execute.
            _actor.Animator.RegisterEvent(_animEvent.EventName,OnEndEvent);
        }

	    private void OnEndEvent()
	    {
	        _animationCompleted = true;
	    }

	    public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {
            if (Animations.Count == 0)
            {
                return ReturnType.Exit;
            }
            // Play is issued only on the first Execute after Initialize.
            if (_start)
            {
                actor.Animator.Play(_desc.Animation.ParameterName, 1, 0.1f);
	            _start = false;
	        }
			if (_animationCompleted)
			{
				// Clearing the resolved references means a later run relies on Initialize to pick
				// and resolve a new entry, since _desc is null until then.
				_start = true;
			    _current = null;

                _group=null;
                _desc=null;
                _animEvent=null;

				return ReturnType.Continue;
			}
            return ReturnType.Execute;

		}
	}

}

/*
 * Times a goalkeeper save against the ball's flight. While the ball's intercept time is longer
 * than the time of the animation's action event, Execute keeps the keeper standing still. Once the
 * intercept time drops to that event time, Execute plays the save animation and waits until the
 * hand point is within 0.3 units of the ball, then fixes the ball in the right hand. Initialize
 * resolves the animation data, resets the per-run flags and registers animator callbacks that set
 * the flags GetWantedState reads. TestResult and Calculate reuse UpdateInfo to predict where the
 * catch point lies.
 */
using BallGame.Engine.Behaviors;
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using Engine.Util;
using UnityEngine;
using AnimationEvent = Engine.Database.Events.AnimationEvent;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Save Sync", "GK - Mecanim Animation")]
    public class MecanimKeeperAnimationMoveSyncAction : ActionBase
    {
        /// <summary>
        /// Receives the end event's CurrentTime minus the action event's CurrentTime, written by
        /// Initialize only when both events resolve and the variable exists in the supplied
        /// variable set.
        /// </summary>
        public FloatVariable StoreTimeToComplete;

        /// <summary>
        /// When true, Execute locks motor rotation in both the waiting branch and the intercept
        /// branch.
        /// </summary>
        public bool RotationOff = true;

        /// <summary>
        /// Resolved by UpdateInfo from the id strings below and refreshed on every Initialize,
        /// TestResult and Calculate call.
        /// </summary>
        private AnimationEventGroup _group;
        private AnimationEventDescriptor _desc;
        private AnimationEvent _animEvent;
        private AnimationEvent _animEndEvent;
        public string AnimName;
        /// <summary>
        /// True: the run ends on the animator end event. False: it ends once the ball is held or
        /// the target ability has been used.
        /// </summary>
        public bool WaitForAnimationComplete = true;

        public string AnimationEventGroupId;
        public string AnimationEventDescriptorId;
        public string AnimationEventId;
        public string AnimationEndEventId;
        public bool TakeBall = false;
        public bool UseAbilityOnTarget;
        public string TargetAbilityId;
        public bool WaitForTargetAbility;

        /// <summary>
        /// Becomes true the first frame the intercept time fits inside the action event time and
        /// stays true for the run, so the save animation starts only once.
        /// </summary>
        private bool _intercepted;
        private bool _targetAbilityUsed;
        private int _counter = 0;

        private SoccerActor _storedActor;
        /// <summary>
        /// Set after the ball is attached to the keeper's hand; stops the distance check and lets
        /// GetWantedState finish when not waiting for the animation.
        /// </summary>
        private bool _saved;
        private Ball _ball;
        private Actor _actor;
        /// <summary>
        /// Set by OnActionEvent and OnEndAction when the animator fires the named events; reset in
        /// Initialize.
        /// </summary>
        private bool _actionEventTriggered = false;
        private bool _endEventTriggered = false;

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            // A null actor logs an error and returns before any flag is reset or callback
            // registered.
            if(actor == null)
            {
                Debug.LogError("Invalid Actor can not be null in Move Sync Action");
                return;
            }

            _counter++;
            UpdateInfo(actor);

            // Each check guards the dereference on the next line. Example: end event at 1.2 and
            // action event at 0.5 stores 0.7.
            if (_animEndEvent != null && _animEvent != null && StoreTimeToComplete != null && !string.IsNullOrEmpty(StoreTimeToComplete.Id) && variables.GetVariables().GetFloatVariable(StoreTimeToComplete.Id) != null)
            {
                variables.GetVariables().GetFloatVariable(StoreTimeToComplete.Id).Value = _animEndEvent.CurrentTime - _animEvent.CurrentTime;
            }

            _actor = actor;
            _saved = false;
            _intercepted = false;
            _targetAbilityUsed = false;
            // Direct cast, so a non-SoccerActor actor throws here; the stored actor supplies
            // RightBallHandBone for the catch.
            _storedActor = (SoccerActor) actor;
            _actionEventTriggered = false;
            _endEventTriggered = false;

            // Faces the ball position as it is at start; _ball was just set by UpdateInfo.
            actor.LookAtTarget(_ball.Pos());

            if (_animEvent != null)
            {
                // The callbacks are keyed by the event names from the database entry, so they fire
                // only if the animation raises events with those names.
                _actor.Animator.RegisterEvent(_animEvent.EventName, OnActionEvent);
            }

            if (_animEndEvent != null)
            {
                _actor.Animator.RegisterEvent(_animEndEvent.EventName, OnEndAction);
            }

        }

        /// <summary>
        /// Releases the movement and rotation locks set during the save, and marks the end for
        /// GetWantedState.
        /// </summary>
        private void OnEndAction()
        {
            _actor.Animator.LockMovement = false;
            _actor.Animator.Motor.LockRotation = false;
            _endEventTriggered = true;
        }

        private void OnActionEvent()
        {
            _actionEventTriggered = true;
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            // Without the action event there is no catch time to compare against, so the sequence
            // exits.
            if (_animEvent == null)
            {
                Debug.LogError("Run Sync action failed due to missing event");
                return ReturnType.Exit;
            }
            Ball ball = actor.Engine.Ball;
            // Example: the ball needs 0.4 to reach the shot target and the action event is at 0.5,
            // so the animation starts now and its catch frame lines up with the ball's arrival.
            float timeTillIntercept = ball.GetInterceptTime(ball.ShootData().ShootTarget);

            if (timeTillIntercept <= _animEvent.CurrentTime && _intercepted == false)
            {
                _intercepted = true;

                if (RotationOff)
                {
                    actor.Animator.Motor.LockRotation = true;
                }

                // Movement and rotation locks come from the descriptor's FlexibleSpeed and
                // FlexibleRotation flags.
                actor.Animator.LockMovement = _desc.Animation.FlexibleSpeed;
                actor.Animator.Motor.LockRotation = _desc.Animation.FlexibleRotation;
                actor.Animator.Animator.SetFloat("Speed", 0);
                actor.Animator.Play(_desc.Animation.ParameterName, 1, 0.1f);


            }
            else if(_intercepted == false)
            {
                if (RotationOff)
                {
                    actor.Animator.Motor.LockRotation = true;
                }
                // Before the intercept window, the target is cleared and the Speed parameter is
                // zeroed on every frame, so the keeper holds position.
                actor.SetTarget(null, SpeedExtension.Speed.None);
                actor.Animator.Animator.SetFloat("Speed", 0);
            }

            // Catch phase: runs every frame after the animation starts, until the ball is taken.
            if(_intercepted && _saved == false)
            {
                // Hand point is the actor position plus the event's AnimationPointVector, added as
                // a world offset without applying the actor's rotation.
                Vector3 pos = actor.Pos()+_animEvent.AnimationPointVector;
                float distance = Vector3.Distance(pos, actor.Engine.Ball.Pos());

                // Example: a distance of 0.5 keeps returning Execute, while 0.25 proceeds to the
                // catch.
                if (distance > .3f)
                {
                    return ReturnType.Execute;
                }

                // Zeroing velocity and making the body kinematic with no gravity stops physics
                // from moving the ball away from the hand bone it was placed on.
                _ball.rigidbody.velocity = Vector3.zero;
                _ball.transform.position = _storedActor.RightBallHandBone.transform.position;
                _ball.rigidbody.isKinematic = true;
                _ball.rigidbody.useGravity = false;
                _saved = true;
                _ball.SetPlayer(_storedActor, true);
            }

            // The ability fires once, and only after the animator has raised the action event.
            if (UseAbilityOnTarget && !_targetAbilityUsed && _actionEventTriggered)
            {
                // This ability needs a target, so a null target ends the sequence.
                if (target == null)
                {
                    Debug.LogError("Exiting At Sequence " + Name + " due to missing required target");
                    return ReturnType.Exit;
                }
                _targetAbilityUsed = true;
                actor.Engine.AbilityFactory.UseAbility(TargetAbilityId, target, actor, OnAbilityComplete);
            }

            return GetWantedState();
        }

        /// <summary>
        /// True only for Keeper units whose predicted catch point (position, plus one unit forward,
        /// plus the event offset) has a larger x than the goal line position. Example: goal line x
        /// 50, point x 50.4 gives true. Other unit types always give false.
        /// </summary>
        public override bool TestResult(Actor actor, Actor target, IVariableSupport variables)
        {
            UpdateInfo(actor);
            Vector3 pos = actor.Pos() + actor.transform.forward + _animEvent.AnimationPointVector;

            if(actor.Data.UnitType == UnitType.Keeper)
            {
                int side = actor.Team.CurrentSide;
                Field.Field field = actor.Match.Field;
                Vector3 goalLinePosition = PositionTools.GetGoalLine(actor.Team, field, side);
                Bounds bounds = side == -1 ? field.RightGoal.collider.bounds : field.LeftGoal.collider.bounds;
                float goalExtents = bounds.extents.z / 2;

                // Draws a red line from the catch point to the goal line for 25 seconds in the
                // editor scene view.
                Debug.DrawLine(pos, goalLinePosition, Color.red, 25);
                if (pos.x > goalLinePosition.x)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// World point where the action event's hand offset falls from the actor's current
        /// position, without applying the actor's rotation.
        /// </summary>
        public override Vector3? Calculate(Actor actor, Actor target, IVariableSupport variables)
        {
            UpdateInfo(actor);
            return actor.Pos() + _animEvent.AnimationPointVector;
        }

        private void OnAbilityComplete(Ability obj)
        {
            _counter = 0;
        }

        /// <summary>
        /// Returns Continue in three cases: the end event fired while waiting for it; the ball is
        /// held and waiting is off; or the target ability was used and waiting is off. Otherwise it
        /// returns Execute.
        /// </summary>
        private ReturnType GetWantedState()
        {
            if (WaitForAnimationComplete == true && _endEventTriggered == true)
            {
                _counter = 0;
                return ReturnType.Continue;
            }
            else if (_saved == true && WaitForAnimationComplete == false)
            {
                _counter = 0;
                return ReturnType.Continue;
            }
            else if (UseAbilityOnTarget && !WaitForAnimationComplete && _targetAbilityUsed)
            {
                _counter = 0;
                return ReturnType.Continue;
            }
            
            return ReturnType.Execute;
        }


        /// <summary>
        /// Chained database lookups: group by id, then descriptor within that group, then both
        /// events within that descriptor, so a wrong group id affects every later lookup.
        /// </summary>
        private void UpdateInfo(Actor actor)
        {
            _ball = actor.Engine.Ball;
            _group = actor.Engine.Database.GetMecanimAnimationEventSet(AnimationEventGroupId);
            _desc = actor.Engine.Database.GetMecanimAnimationDescriptor(_group, AnimationEventDescriptorId);
            _animEvent = actor.Engine.Database.GetMecanimAnimationEvent(_desc, AnimationEventId);
            _animEndEvent = actor.Engine.Database.GetMecanimAnimationEvent(_desc, AnimationEndEventId);
        }
    }
}

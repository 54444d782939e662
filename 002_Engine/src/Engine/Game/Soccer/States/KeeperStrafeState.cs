/*
 * Drives a goalkeeper with its own small state machine, stepped once per frame. Execute first
 * recomputes the strafe target between the ball and the rear interpose point. UpdateState then
 * reacts to the actor's idle flag, and Execute dispatches to the handler for the current
 * sub-state. Strafe slides the keeper sideways until a shot target with an id appears (Saving) or
 * a loose ball comes near (PickingUp). Save starts the save animation inside the intercept window
 * and may attach the ball to the keeper's hand. OnSaveEnd, run when the animation's end event
 * fires, clears the shot and returns to RunBack.
 */
using System;
using UnityEngine;
using BallGame.Engine.Behaviors;
using Engine.Editor.Project.Core.Attribute;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using Engine.Behaviors.Graph.States;
using Engine.Database.Events;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using AnimationEvent = Engine.Database.Events.AnimationEvent;

namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("GK - Strafe & Save", StateType.ActorState, 75)]
    public class KeeperStrafeState : BaseState
    {
        /// <summary>
        /// Serializable holder for three string ids, so Unity can store and show it with the state.
        /// </summary>
        [Serializable]
        public class AnimationEntry
        {
            public string AnimationId;
            public string ActionEventId;
            public string EndEventId;
        }

        /// <summary>
        /// Sub-states of the keeper. Only one handler runs per Execute, chosen by _state.
        /// </summary>
        enum State
        {
            Stopped,
            Idle,
            RunBack,
            Strafe,
            Saving,
            PickingUp,
            RunHomeAndDance,
            Dance
        }

        /// <summary>
        /// Save compares this against the floored hand-to-ball distance, so with 1.0 any distance
        /// under 2.0 counts as in reach. For example, 1.9 floors to 1 and passes.
        /// </summary>
        float CatchRange = 1.0f;
        
        /// <summary>
        /// Animator parameter and state hashes are computed once and shared by every instance, so
        /// no string lookups happen per frame.
        /// </summary>
        static readonly int BallInHands = Animator.StringToHash("Ball In Hands");
        static readonly int SideWays = Animator.StringToHash("Sideways");
        /// <summary>
        /// A full state path. Playing it cuts off whatever action animation is running.
        /// </summary>
        static readonly int Nothing = Animator.StringToHash("Actions.Nothing");
        static readonly int Speed = Animator.StringToHash("Speed");

        /// <summary>
        /// Starting value only. Enter always replaces it with Strafe or RunBack.
        /// </summary>
        State _state = State.Idle;
        Ball _ball;
        SoccerActor _typed;
        /// <summary>
        /// Keeper-to-target distance. UpdateStrafeTarget refreshes it at the start of every
        /// Execute, so handlers read this frame's value.
        /// </summary>
        float _distanceLeft;
        /// <summary>
        /// Both target fields hold the interpose point at height 0.01. _targetPosition feeds
        /// navigation and the sideways test, and _targetTransformPosition is the point Strafe
        /// slides toward.
        /// </summary>
        Vector3 _targetPosition;
        Vector3 _targetTransformPosition;
        GoalKeeperActor _actor;
        /// <summary>
        /// _intercepted is set once the save animation has started, and _saved once the ball is
        /// attached. Strafe resets both when it enters Saving, so each shot is handled once.
        /// </summary>
        bool _intercepted;
        bool _saved;

        Vector3 _distanceFromBall;
        /// <summary>
        /// Absolute Time.time after which Save gives up on the current shot target.
        /// </summary>
        float _failSafeTime;
        [SerializeField]
        private Node _pass;

        /// <summary>
        /// Places the target 2.5 units from the rear interpose point toward the ball. Example: with
        /// rear at (-20,0,0) and ball at (-10,0,0), the target is (-17.5,0.01,0).
        /// </summary>
        void UpdateStrafeTarget(Actor actor)
        {
            Vector3 targetPosition = actor.transform.position;
            Vector3 rear = PositionTools.GetRearInterposeTarget(actor, actor.Match.Field, actor.Team.CurrentSide);
            Vector3 interposed = rear + (_ball.Pos() - rear).normalized*2.5f;
            targetPosition.x = interposed.x;
            targetPosition.z = interposed.z;
            targetPosition.y = 0.01f;
            interposed.y = 0.01f;
            interposed.z = targetPosition.z;
            _targetPosition = targetPosition;
            _targetTransformPosition = interposed;
            _distanceLeft = Vector3.Distance(targetPosition, actor.Pos());
        }

        /// <summary>
        /// Turns the keeper toward the ball on the horizontal plane only. The zero check keeps
        /// LookRotation from getting a zero vector when the ball is directly above.
        /// Quaternion.Slerp clamps t to 1, so at 60 fps (90/60 = 1.5) the turn completes in one
        /// frame.
        /// </summary>
        void LookAtBall(Actor actor)
        {
            Vector3 direction = _ball.Pos();
            direction.y = actor.Trans.position.y;
            direction = direction - actor.Trans.position;

            if (direction != Vector3.zero) {
                Quaternion lookRotation = Quaternion.LookRotation(direction);
                actor.Trans.rotation = Quaternion.Slerp(actor.Trans.rotation, lookRotation, (90) * Time.deltaTime);
            }
        }
        
        /// <summary>
        /// Sets Sideways from the sign of cross.y between facing and target direction. Above 0.3
        /// gives -1, below -0.3 gives 1, and a dead zone of ±0.3 or closeness within 0.15 gives 0,
        /// which stops jitter around the target.
        /// </summary>
        void Strafe(Actor actor)
        {
            actor.Animator.Animator.SetBool(BallInHands, false);
            actor.SetTarget(null, SpeedExtension.Speed.Run);

            Quaternion rotation = actor.Trans.rotation;
            Vector3 forward = rotation * Vector3.forward;
            Vector3 toOther = (_targetPosition - actor.Animator.Animator.rootPosition).normalized;
            Vector3 cross = Vector3.Cross(forward, toOther);
            int direction = 0;
            if ((_actor.Pos() - _targetTransformPosition).magnitude < 0.15f)
            {
                direction = 0;
            }
            else if (cross.y > 0.3f)
            {
                direction = -1;
            }
            else if (cross.y < -0.3f)
            {
                direction = 1;
            }
            LookAtBall(actor);
            ToggleMovement(actor, false, true);
            
            // Moves only a fraction of the way each frame, for example t = 0.025 at 60 fps, so the
            // slide eases in.
            Vector3 point = Vector3.Slerp(actor.Pos(), _targetTransformPosition, 1.5f * Time.deltaTime);

            // Clamps x at -19.4 for side -1 and at 20.0 for side 1, and zeroes the blend at the
            // limit. A side of 0 is not clamped.
            if (actor.Team.CurrentSide < 0)
            {
                if (point.x <= 19.4f * actor.Team.CurrentSide)
                {
                    point.x = 19.4f * actor.Team.CurrentSide;
                    direction = 0;
                }
            }
            else if (actor.Team.CurrentSide > 0)
            {
                if (point.x >= 20.0f * actor.Team.CurrentSide)
                {
                    point.x = 20.0f * actor.Team.CurrentSide;
                    direction = 0;
                }
            }
            actor.Trans.position = point;
            actor.Animator.Animator.SetFloat(SideWays, direction, 0.15f, Time.deltaTime);
            // Checked after moving but before the shot test, so a loose nearby ball takes priority
            // over a save.
            if (CheckForPickupRouting())
            {
                return;
            }

            if (_actor.NextShotTarget != null && !string.IsNullOrEmpty(_actor.NextShotTarget.Id))
            {
                ToggleMovement(_actor, false, false);

                AnimationEvent animationEvent = _actor.NextShotTarget.AnimationEndEvent;
                _saved = false;
                _intercepted = false;
                // Removes any registration for the end event before a new save can register
                // OnSaveEnd again.
                actor.Animator.RemoveEvent(animationEvent.EventName);
                _actor.ToggleIsInAbility(false);

                LookAtBall(actor);
                _actor.Stop();
                actor.Animator.Animator.SetFloat(SideWays, 0.0f);
                _actor.Animator.Animator.Play(Nothing);
                // Example: an event time of 0.6 gives Save 1.6 seconds before it drops the shot
                // target.
                _failSafeTime = Time.time + animationEvent.CurrentTime + 1;
                _state = State.Saving;
            }
        }

        /// <summary>
        /// Applies only when the ball has no owner and no shoot data. Within 3.75 it switches to
        /// PickingUp with a speed override. PickUp only gives up beyond 4.75, which leaves a band
        /// where the state does not flip back and forth.
        /// </summary>
        bool CheckForPickupRouting()
        {
            if (_ball.GetPlayer() == null && _ball.ShootData() == null)
            {
                _distanceFromBall = _actor.Pos() - _ball.Pos();
                if (_distanceFromBall.magnitude < 3.75f)
                {
                    _state = State.PickingUp;
                    _actor.Data.SpeedOverride = true;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// The first flag sets Animator.LockMovement and the second sets Motor.LockRotation.
        /// </summary>
        void ToggleMovement(Actor actor, bool move, bool rotate)
        {
            actor.Animator.LockMovement = move;
            actor.Animator.Motor.LockRotation = rotate;
        }
        
        /// <summary>
        /// Holds position. It strafes when the target is between 0.35 and 1.0 away and runs back
        /// when it is beyond 2.0. Between 1.0 and 2.0, or at 0.35 or less, it stays idle; for
        /// example, 1.5 stays idle.
        /// </summary>
        void Idle(Actor actor)
        {
            ToggleMovement(actor, true, true);
            actor.Animator.Animator.SetFloat(SideWays, 0.0f);
            actor.SetTarget(null, SpeedExtension.Speed.None);
            LookAtBall(actor);
            
            if (CheckForPickupRouting())
            {
                return;
            }
            
            if (_distanceLeft < 1.0f && _distanceLeft > 0.35f)
            {
                _state = State.Strafe;
            }
            else if (_distanceLeft > 2.0f)
            {
                _state = State.RunBack;
            }
        }

        /// <summary>
        /// Navigates with root motion at run speed until within 0.25 of the target, then goes Idle.
        /// </summary>
        void RunBack(Actor actor)
        {
            actor.Animator.Animator.applyRootMotion = true;
            actor.Animator.Animator.SetFloat(SideWays, 0.0f);
            _actor.Animator.Animator.SetBool(BallInHands, false);
            ToggleMovement(actor, false, false);
            actor.SetTarget(_targetPosition, SpeedExtension.Speed.Run);
            if (_distanceLeft < 0.25f)
            {
                _state = State.Idle;
            }
        }
        
        /// <summary>
        /// Heads for the defence zone centre. Within 0.15 it faces the world origin and switches to
        /// Dance. The next UpdateStrafeTarget overwrites _distanceLeft again.
        /// </summary>
        void RunHomeDance(Actor actor)
        {
            Vector3 home = _actor.DefenceZone.Center;
            _distanceLeft = Vector3.Distance(home, actor.Pos());
            if (_distanceLeft < 0.15f)
            {
                actor.transform.LookAt(Vector3.zero);
                _state = State.Dance;
            }
            else
            {
                actor.Animator.Animator.applyRootMotion = true;
                actor.Animator.Animator.SetFloat(SideWays, 0.0f);
                _actor.Animator.Animator.SetBool(BallInHands, false);
                ToggleMovement(actor, false, false);
                actor.SetTarget(home, SpeedExtension.Speed.Run);
            }
        }

        void Save(Actor actor)
        {
            // Fail-safe for a shot target that never resolves: clearing it sends the keeper to
            // RunBack just below.
            if (Time.time > _failSafeTime)
            {
                _actor.NextShotTarget = null;
            }
            ToggleMovement(actor, true, true);
            if (_actor.NextShotTarget == null || string.IsNullOrEmpty(_actor.NextShotTarget.Id))
            {
                _state = State.RunBack;
                return;
            }

            float timeTillIntercept = _ball.GetInterceptTime(_actor.NextShotTarget.ShootTarget);
            AnimationEvent animationStartEvent = _actor.NextShotTarget.AnimationEvent;
            AnimationEvent animationEndEvent = _actor.NextShotTarget.AnimationEndEvent;
            AnimationEventDescriptor descriptor = _actor.NextShotTarget.Descriptor;
            // Starts the save only once, and only while the intercept is still ahead and sooner
            // than the start event's time plus 0.1 seconds. OnSaveEnd is tied to the end event.
            if (timeTillIntercept < (animationStartEvent.CurrentTime+0.1f) && timeTillIntercept > 0.0f && !_intercepted)
            {
                _actor.ToggleIsInAbility(true);
                _intercepted = true;
                actor.Animator.PlayState(descriptor.State, descriptor.Layer, animationEndEvent.EventName, OnSaveEnd);
            }

            // With MissNextShot set, the animation still plays but the ball is never caught.
            if (!_saved && _intercepted && !_actor.MissNextShot)
            {
                Vector3 rHandPos = _actor.RightBallHandBone.transform.position;
                Vector3 lHandPos = _actor.LeftBallHandBone.transform.position;
                float distanceLeftHand = Vector3.Distance(lHandPos, actor.Engine.Ball.Pos());
                float distanceRightHand = Vector3.Distance(rHandPos, actor.Engine.Ball.Pos());

                if (Mathf.Floor(distanceRightHand) <= CatchRange || Mathf.Floor(distanceLeftHand) <= CatchRange)
                {
                    // Pins the ball to the right hand and takes it out of physics before handing
                    // ownership to the keeper.
                    _actor.Animator.Animator.SetBool(BallInHands, true);
                    _ball.rigidbody.velocity = Vector3.zero;
                    _ball.transform.position = _actor.RightBallHandBone.transform.position;
                    _ball.rigidbody.isKinematic = true;
                    _ball.rigidbody.useGravity = false;

                    _saved = true;
                    _ball.SetPlayer(_actor, true);
                }
            }
        }

        /// <summary>
        /// Runs at the ball. Within 2.0 with CanPickup it takes the ball. Beyond 4.75, or when
        /// someone else owns it, it returns to RunBack. Both exits clear the speed override that
        /// CheckForPickupRouting set.
        /// </summary>
        void PickUp(Actor actor)
        {
            actor.Animator.Animator.applyRootMotion = true;
            actor.Animator.Animator.SetFloat(SideWays, 0.0f);
            _actor.Animator.Animator.SetBool(BallInHands, false);
            ToggleMovement(actor, false, false);
            _actor.SetTarget(_ball.Pos(), SpeedExtension.Speed.Run);
            _distanceFromBall = _ball.Pos() - actor.Pos();
            if (_distanceFromBall.magnitude < 2.0f && _ball.CanPickup)
            {
                if (_actor.Data.SpeedOverride)
                {
                    _actor.Data.SpeedOverride = false;
                }
                _ball.SetPlayer((SoccerActor) actor, false);
            }
            else if (_distanceFromBall.magnitude > 4.75f || _ball.GetPlayer() != null)
            {
                _state = State.RunBack;
                if (_actor.Data.SpeedOverride)
                {
                    _actor.Data.SpeedOverride = false;
                }
            }
        }

        /// <summary>
        /// Callback for the save animation's end event. It clears the ball's target and shoot data
        /// so the shot is over, then resets the keeper's save point and ability flag.
        /// </summary>
        void OnSaveEnd()
        {
            _ball.TargetPlayer = null;
            _ball.SetShootData(null);
            _state = State.RunBack;
            _actor.ClearBestSavePoint();
            _actor.ToggleIsInAbility(false);
        }

        /// <summary>
        /// The cast throws if the actor is not a GoalKeeperActor. Re-entering while PickingUp
        /// resumes at RunBack; any other prior state restarts at Strafe.
        /// </summary>
        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            _ball = actor.Engine.Ball;
            _actor = (GoalKeeperActor) actor;
            if (actor.Team.CurrentSide == -1)
            {
                PositionTools.GetLeftStrafePoint(actor.Team.CurrentSide, actor.Match.Field);
                PositionTools.GetRightStrafePoint(actor.Team.CurrentSide, actor.Match.Field);
            }
            else
            {
                PositionTools.GetLeftStrafePoint(actor.Team.CurrentSide, actor.Match.Field);
                PositionTools.GetRightStrafePoint(actor.Team.CurrentSide, actor.Match.Field);
            }
            _typed = (SoccerActor) actor;
            _typed.Animator.Motor.LockRotation = true;
            if (_state == State.PickingUp)
            {
                _state = State.RunBack;
            }
            else
            {
                _state = State.Strafe;
            }
        }

        /// <summary>
        /// Order matters: the target is refreshed first so handlers see current distances, and
        /// UpdateState can override _state before the dispatch.
        /// </summary>
        public override void Execute(Actor actor)
        {
            base.Execute(actor);
            UpdateStrafeTarget(actor);
            UpdateState(actor);
            switch (_state)
            {
                case State.RunBack:
                    RunBack(actor);
                    break;
                case State.Strafe:
                    Strafe(actor);
                    break;
                case State.Idle:
                    Idle(actor);
                    break;
                case State.Saving:
                    Save(actor);
                    break;
                case State.PickingUp:
                    PickUp(actor);
                    break;
                case State.RunHomeAndDance:
                    RunHomeDance(actor);
                    break;
                case State.Dance:
                    Dance(actor);
                    break;
            }
        }

        /// <summary>
        /// Sets the Dance bool and faces the origin only on the first frame it is false. Later
        /// frames just keep both locks on.
        /// </summary>
        void Dance(Actor actor)
        {
            actor.Animator.Animator.applyRootMotion = true;
            ToggleMovement(actor, true, true);
            
            if (!actor.Animator.Animator.GetBool("Dance"))
            {
                actor.transform.LookAt(Vector3.zero);
                actor.Animator.Animator.SetBool("Dance", true);
            }
        }

        /// <summary>
        /// Leaving idle cancels home or dance and unlocks movement. While idle, any state other
        /// than Dance is forced to RunHomeAndDance, or to Idle at half time; at half time this
        /// repeats every frame.
        /// </summary>
        void UpdateState(Actor actor)
        {
            if (!actor.Idle && (_state == State.RunHomeAndDance || _state == State.Dance))
            {
                ToggleMovement(actor, true, true);
                _state = State.RunBack;
            }
            
            if (actor.Idle && _state != State.Dance)
            {
                _state = State.RunHomeAndDance;
                if (actor.Match.MatchStatus == MatchStatus.HalfTime)
                {
                    _state = State.Idle;
                }
            }
        }

        /// <summary>
        /// Resets the animator parameters, cancels any action animation and clears the move target,
        /// so the next state starts from rest.
        /// </summary>
        public override void Exit(Actor actor)
        {
            base.Exit(actor);
            _actor.ToggleIsInAbility(false);
            _actor.Animator.Animator.SetBool(BallInHands, false);
            _actor.Animator.Animator.SetFloat(SideWays, 0.0f);
            _actor.Animator.Animator.SetFloat(Speed, 0.0f);
            _actor.Animator.Animator.Play(Nothing);
            _actor.SetTarget(null, SpeedExtension.Speed.None);
        }

        /// <summary>
        /// Uses _typed, which only Enter assigns, so a pause before Enter would have no actor to
        /// reset.
        /// </summary>
        public override void OnPaused()
        {
            base.OnPaused();
            _typed.Animator.Animator.SetFloat(SideWays, 0.0f);
        }
    }
}

/*
 * Drives a field player's Mecanim locomotion. Each physics step sets the animator's damped Speed
 * parameter from the actor's control state and its remaining distance to the move target. Each
 * animator move turns root motion into Rigidbody velocity, clamps the position into a fixed box
 * and steers the Motor. The shared movement state (Speed, IsMovementOn, LockMovement,
 * DistanceLeft) lives in MecanimAnimatorBase, and the base FixedUpdate calls DoFixedUpdate only
 * after a SoccerActor component has been found.
 */
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Components.Motor;
using UnityEngine;

namespace BallGame.Engine.Locomotion
{
    [RequireComponent(typeof(Animator))]
    public class MecanimAnimator : MecanimAnimatorBase
    {

        #region animator hashes
        /// <summary>
        /// Hash of the animator's Speed float, computed once so each SetFloat call skips the string
        /// lookup.
        /// </summary>
        private static readonly int SpeedHash = Animator.StringToHash("Speed");
        #endregion
        #region members.

        /// <summary>
        /// When true, DoFixedUpdate damps Speed toward 0 whatever the control state; OnAnimatorMove
        /// never reads it, so Motor steering goes on.
        /// </summary>
        public bool  Pause;               


        // speed damp time.
        public float SpeedDampTime = 0.1f;

        #endregion
      

        #region messages

        /// <summary>
        /// Because this method exists, Unity does not apply root motion itself; this method moves
        /// the body through physics and steers the Motor instead.
        /// </summary>
        protected void OnAnimatorMove()
        {
            if (SoccerActor == null)
            {
                return;
            }
            // The frame's root-motion displacement divided by the frame time gives a velocity, for
            // example 0.05 over 0.02 s gives 2.5 per second.
            Rigidbody.velocity = Animator.deltaPosition / Time.deltaTime;

            // Clamps the position into ±19.5 on x and ±10.9 on z, checking each axis on its own
            // and writing the transform once, only if an axis was out, so (21, 0, 3) becomes
            // (19.5, 0, 3).
            var pos = Transform.position;
            var set = false;
            if (Transform.position.x > 19.5f)
            {
                set = true;
                pos.x = 19.5f;
            }
            else if (Transform.position.x < -19.5f)
            {
                set = true;
                pos.x = -19.5f;
            }
            if (Transform.position.z > 10.9f)
            {
                set = true;
                pos.z = 10.9f;
            }
            else if(Transform.position.z < -10.9f)
            {
                set = true;
                pos.z = -10.9f;
            }
            if (set)
            {
                Transform.position = pos;
            }

            // Player-controlled actors follow their input direction. Manual actors with a target
            // head to it when movement is on and unlocked. Manual actors without a target chase
            // the ball, or are sent to their own position while they hold it.
            if (SoccerActor.ControlState == UnitControlState.PlayerControl)
            {
                Motor.MoveInout(SoccerActor.MoveDirection.x,SoccerActor.MoveDirection.z);
            }
            else if (SoccerActor.MoveToPosition != null && SoccerActor.ControlState == UnitControlState.Manual)
            {
                if (IsMovementOn && !LockMovement)
                {
                    Motor.Move((Vector3)SoccerActor.MoveToPosition);
                }
            }
            else if (SoccerActor.ControlState == UnitControlState.Manual)
            {
                if (SoccerActor.GetBall() == null)
                {
                    var ballpos = SoccerActor.Engine.BallPos();
                    // Putting the ball target at the actor's own height keeps the move horizontal.
                    ballpos.y = SoccerActor.Pos().y;
                    Motor.Move(ballpos);
                }
                else
                {
                    Motor.Move(SoccerActor.Pos());
                }
            }
        }

        /// <summary>
        /// Pause overrides everything else; under player control the stored Speed goes straight
        /// through to the animator.
        /// </summary>
        protected override void DoFixedUpdate()
        {
            if (SoccerActor == null)
            {
                return;
            }

            if (Pause)
            {
                Animator.SetFloat(SpeedHash, 0, SpeedDampTime, Time.fixedDeltaTime);
            }
            else
            {
                if (SoccerActor.ControlState == UnitControlState.PlayerControl)
                {
                    Animator.SetFloat(SpeedHash, Speed, SpeedDampTime, Time.fixedDeltaTime);
                }
                else
                {
                    var moveTo = SoccerActor.MoveToPosition;
                    if (moveTo!= null)
                    {
                        // A non-null target switches IsMovementOn on, and nothing in this class
                        // switches it off.
                        IsMovementOn = true;
                    }
                    if (moveTo != null && SoccerActor.ControlState == UnitControlState.Manual)
                    {
                        var myPos = SoccerActor.Pos();
                        var distance = BallGame.Engine.Util.MathTools.DistanceWithoutY(myPos, (Vector3) moveTo);
                        // The arrival radius is 0.2, widened to 0.3 while the actor holds the
                        // ball.
                        var threshold = 0.2f;
                        if (SoccerActor.GetBall() != null)
                        {
                            threshold = 0.3f;
                        }
                        // DistanceLeft is written only in this manual-with-target branch, so in
                        // other branches it keeps its last value.
                        DistanceLeft = distance;
                        // && binds tighter than ||, so the actor stops on arrival, or when its FSM
                        // is disabled outside both kick-off statuses; at distance 0.5 with the FSM
                        // disabled during KickOffTime it keeps moving.
                        if (distance <= threshold || 
                            !SoccerActor.IsFSMEnabled() && 
                            SoccerActor.Match.MatchStatus != MatchStatus.KickOffTime &&
                            SoccerActor.Match.MatchStatus != MatchStatus.KickOffGoal )
                        {
                            // Zeroing the stored Speed means later steps start from 0 until
                            // something sets it again.
                            Speed = 0;
                            Animator.SetFloat(SpeedHash,0,SpeedDampTime,Time.fixedDeltaTime);
                            SoccerActor.Stop();                            
                        }
                        else if (IsMovementOn && !LockMovement)
                        {
                            
                            Animator.SetFloat(SpeedHash, Speed, SpeedDampTime, Time.fixedDeltaTime);
                            

                        }
                        else
                        {
                            // Called without damping, this drops Speed to 0 at once when movement
                            // is off or locked, unlike the other branches.
                            Animator.SetFloat(SpeedHash, 0);                            
                        }
                    }
                    else if (SoccerActor.ControlState == UnitControlState.Manual)
                    {
                        // Manual actors with no target damp to 0; any other control state leaves
                        // the parameter untouched.
                        Animator.SetFloat(SpeedHash, 0, SpeedDampTime, Time.fixedDeltaTime);
                    }
                }
            }
        }
        #endregion
    }
}

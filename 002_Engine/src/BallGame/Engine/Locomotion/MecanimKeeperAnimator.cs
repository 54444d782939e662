/*
 * Drives a goalkeeper's Mecanim locomotion. Root motion becomes Rigidbody velocity with no
 * position clamp. Each physics step, unless the ball is in hands, steers the Motor toward the
 * actor's move target and sets the damped Speed from the actor's movement speed, or stops the
 * keeper on arrival, or damps Speed to 0 when there is no target.
 */
using BallGame.Engine.Game.Enum;
using UnityEngine;

namespace BallGame.Engine.Locomotion
{
    [RequireComponent(typeof(Animator))]
    public class MecanimKeeperAnimator : MecanimAnimatorBase
    {

        #region animator hashes
        private static readonly int SpeedHash = Animator.StringToHash("Speed");
        #endregion

     
        public float SpeedDampTime = 0.1f;

        #region methods

        private void OnAnimatorMove()
        {
            if (SoccerActor == null)
            {
                return;
            }

            // Frame displacement over frame time gives the velocity, as for field players, but no
            // bounds are applied.
            Rigidbody.velocity = Animator.deltaPosition / Time.deltaTime;
        }

        protected override void DoFixedUpdate()
        {
            if (SoccerActor == null)
            {
                return;
            }
            // While the ball is in hands the whole step is skipped, so the animator keeps its last
            // Speed.
            if (SoccerActor.Engine.Ball.IsInHands())
            {
                return;
            }
            var moveTo = SoccerActor.MoveToPosition;
            if (moveTo != null)
            {
                IsMovementOn = true;
            }
            if (moveTo != null)
            {
                var myPos = SoccerActor.Pos();
                var diff = myPos - (Vector3)moveTo;
                // Squared distance avoids a square root, so the thresholds are squared too: a 0.15
                // radius becomes 0.0225, and 0.3 with the ball becomes 0.09. Height counts here.
                var distance = diff.sqrMagnitude;

                var threshold = 0.15f * 0.15f;
                if (SoccerActor.GetBall() != null)
                {
                    threshold = 0.3f * 0.3f;
                }
                // Same stop rule as for field players, but with strict < on the squared distance.
                if (distance < threshold || 
                    !SoccerActor.IsFSMEnabled() &&
                    SoccerActor.Match.MatchStatus != MatchStatus.KickOffTime &&
                    SoccerActor.Match.MatchStatus != MatchStatus.KickOffGoal)
                {
                    Speed = 0;
                    Motor.Stop();
                    Animator.SetFloat(SpeedHash, 0, SpeedDampTime, Time.fixedDeltaTime);
                    SoccerActor.Stop();
                }
                else if (IsMovementOn && !LockMovement)
                {
                    // Speed is refreshed from the actor's info here, and the Motor is steered in
                    // this step rather than in OnAnimatorMove.
                    Speed = SoccerActor.Info.GetMovementSpeed();
                    Motor.Move((Vector3)moveTo);
                    Animator.SetFloat(SpeedHash, Speed, SpeedDampTime, Time.fixedDeltaTime);
                }
            }
            else if (SoccerActor.Match.MatchStatus != MatchStatus.Running && SoccerActor.AtTarget())
            {
                 // Outside running play, a keeper already at its target gets a zero move.
                 Motor.Move(Vector3.zero);
                 Animator.SetFloat(SpeedHash, 0, SpeedDampTime, Time.fixedDeltaTime);
            }
            else
            {
                Animator.SetFloat(SpeedHash, 0, SpeedDampTime, Time.fixedDeltaTime);
            }

        }
        #endregion
    }
}

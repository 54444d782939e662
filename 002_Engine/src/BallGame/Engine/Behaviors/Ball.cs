/*
 * Drives the ball: it tracks who holds or carries it, keeps it beside that player each frame,
 * launches it toward targets and answers prediction queries. Each frame, Update disables the
 * collider while a player holds the ball, counts down the flight and pickup timers and refreshes
 * the grounded flag. Then, only when pickup is allowed, it samples Velocity and snaps the ball to
 * its holder. SetPlayer changes ownership, notifies the match and may hand control to the new
 * holder. Trigger and collision callbacks set the goal and net flags and play sounds through
 * SoundFXController.
 */
using System.Collections;
using System.Collections.Generic;
using BallGame.Engine.Behaviors.Data;
using BallGame.Engine.Controllers;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using UnityEngine;

namespace BallGame.Engine.Behaviors
{
    public class Ball : MonoBehaviour
    {
        /// <summary>
        /// Last target passed to ApplyConstantVelocityToTarget or ApplyForce.
        /// </summary>
        public Vector3 FuturePassPos;
        public float ActionTime;
        public Actor TargetPlayer;
        /// <summary>
        /// Time.time of the most recent change from airborne to grounded.
        /// </summary>
        public float LastGroundedTime;

        public GameEngine Engine;
        /// <summary>
        /// Set on the first net trigger, so the net stop and sound happen once; this class does not
        /// clear it.
        /// </summary>
        public bool NetHit;



        Transform _transform;
        ShootData _shootData;
        bool _inHands;
        private Vector3 _newpos;
        /// <summary>
        /// When set, Update places the ball in front of this actor, taking precedence over _player
        /// positioning. SetPlayer clears it.
        /// </summary>
        SoccerActor _attachTo;
        SoccerActor _player;
        /// <summary>
        /// Most recent non-null holder. It survives SetPlayer(null), so the last toucher is still
        /// known after the ball is freed.
        /// </summary>
        SoccerActor _lastPlayer;

        /// <summary>
        /// Seconds left before the ball can be picked up; Update counts it down and derives
        /// CanPickup from it.
        /// </summary>
        float _nextPickupTime;
        /// <summary>
        /// Seconds left in the current launch; once it reaches zero, Update clears TargetPlayer on
        /// every frame.
        /// </summary>
        float _velocityCompleteTime;
        

        public bool IsInGoal { get; set; }
        public Vector3 Velocity { get; private set; }
        public Vector3 PreviousPosition { get; private set; }
        public bool BallGrounded { get; set; }

        Rigidbody _rb;
        public bool CanPickup { get; set; }

        public void Awake()
        {
            _transform = transform;
            _rb = rigidbody;
            PreviousPosition = Pos();
            // The namespace is fully qualified because the name Engine here also refers to this
            // class's field.
            Engine = global::BallGame.Engine.Game.GameEngine.Instance;
        }

        public void OnTriggerEnter(Collider other)
        {
            // A ball carried in hands never counts as in the goal. Otherwise the ball is stopped
            // and given a downward impulse of 2.
            if (other.tag == "Goal Trigger" && !IsInHands())
            {
                IsInGoal = true;

                rigidbody.velocity = Vector3.zero;
                rigidbody.AddForce(-Vector3.up * 2f, ForceMode.Impulse);
            }
            else if (other.tag == "NetTrigger")
            {
                if (!IsInHands())
                {
                    if (!NetHit)
                    {
                        NetHit = true;
                        rigidbody.velocity = Vector3.zero;

                        //ball hit net sound
                        if (SoundFXController.Initialized)
                        {
                            SoundFXController.BallNet.Play(Pos(), 1f, AudioGroup.Effects);
                        }
                    }
                }
            }
        }

        public void OnTriggerExit(Collider other)
        {
            if (other.tag == "Goal Trigger")
            {
            }
        }

        protected void OnCollisionEnter(Collision collision)
        {
            //return if no sound controller
            if (!SoundFXController.Initialized) return;

            switch (collision.collider.gameObject.tag)
            {
                case "Goal Post":
                    SoundFXController.BallPost.Play(AudioGroup.Effects);
                    break;

                case "Board":
                    SoundFXController.BallBoard.Play(AudioGroup.Effects);
                    break;

                case "Field":
                    // The grass sound plays only when the ball lands from the air after the
                    // match's first pass. Before that, or without a match, it is skipped.
                    if (!BallGrounded)
                    {
                        //check if match is null, or passing hasnt started
                        if (SoccerEngine.Instance == null || 
                            SoccerEngine.Instance.MatchController == null || 
                            SoccerEngine.Instance.MatchController.Match == null ||
                            !SoccerEngine.Instance.MatchController.Match.FirstPassCompleted)
                        {
                            break;
                        }
                        //ball hit grass
                        SoundFXController.BallLawn.Play(Pos(), 0.5f, AudioGroup.Effects);
                    }
                    break;

            }
        }

        public void Update()
        {
            // The collider stays off while a player holds the ball, so it has no contacts while
            // pinned to them.
            if (_player != null)
            {
                _rb.collider.enabled = false;
            }
            else
            {
                _rb.collider.enabled = true;
            }

            if (_velocityCompleteTime > 0)
            {
                _velocityCompleteTime -= Time.deltaTime;

            }
            else
            {
                // Runs every frame once the timer is spent, repeatedly clearing TargetPlayer.
                OnVelocityComplete();
            }

            // Pickup stays blocked while the delay from SetNextPickupTime counts down; at zero,
            // CanPickup is restored.
            if(_nextPickupTime > 0)
            {
                CanPickup = false;
                _nextPickupTime -= Time.deltaTime;
            }else
            {
                _nextPickupTime = 0;
                CanPickup = true;
            }

            // Grounded uses a 0.3 height threshold in both directions. LastGroundedTime is stamped
            // only on the change from air to ground.
            if(!BallGrounded)
            {
                if(Pos().y < 0.3f)
                {
                    BallGrounded = true;
                    LastGroundedTime = Time.time;
                }
            }

            if (BallGrounded)
            {
                if (Pos().y > 0.3f)
                {
                    BallGrounded = false;
                }
            }


            // While pickup is blocked, Velocity and PreviousPosition are not refreshed and the
            // ball is not snapped to a holder, so physics moves it freely.
            if (!CanPickup)
            {
                return;
            }


            _newpos = _transform.position;
            Vector3 distancetraveled = _newpos - PreviousPosition;
            // Velocity is measured from transform movement rather than read from the rigidbody, so
            // it also covers frames where the position is set directly.
            Velocity = distancetraveled / Time.deltaTime;
            PreviousPosition = _newpos;
            _newpos = transform.position;

            if (!CanPickup)
            {
                return;
            }
            
            if (_attachTo != null)
            {
                Vector3 pos = _attachTo.transform.position;
                // Attached: the ball sits 1.5 units ahead of the actor at height 0.15 and spins
                // around the actor's right axis by ten degrees per unit of its speed each frame.
                Vector3 newPos = pos + _attachTo.transform.forward*1.5f;
                newPos.y = 0.15f;
                transform.position = newPos;
                rigidbody.angularVelocity = Vector3.zero;
                _transform.Rotate(_attachTo.transform.right, _attachTo.Velocity.magnitude*10);
            }
            else if (_player != null && !IsInHands())
            {
                // Dribbling: forward divided by 1.5 puts the ball about 0.67 units ahead at height
                // 0.15. It rolls by speed times 360 degrees per second, so a speed of 2 gives 720.
                transform.position =  (_player.Pos() + _player.transform.forward / 1.5f);
                transform.position = new Vector3(_transform.position.x, 0.15f, _transform.position.z);
                transform.RotateAround(_transform.position, _player.Trans.right, _player.rigidbody.velocity.magnitude*360 * Time.deltaTime);
            }
            else if (_player != null && IsInHands())
            {
                // Held in hands: the ball follows the right ball hand bone.
                _transform.position = _player.RightBallHandBone.transform.position;
            }
        }



        public Vector3 Pos()
        {
            return _transform.position;
        }

        public void AttachToPlayer(SoccerActor entity)
        {
            _attachTo = entity;
        }

        public void SetShootData(ShootData shootData)
        {
            _shootData = shootData;
        }

        public ShootData ShootData()
        {
            return _shootData;
        }

        public void SetLastPlayer(SoccerActor soccerActor)
        {
            _lastPlayer = soccerActor;
        }

        public void SetPlayer(SoccerActor player, bool inHands = false)
        {
            // Order of steps: reset the previous toucher's threat, release the current holder,
            // hand the ball to the new holder, then notify the match.
            if (_lastPlayer != null)
            {
                _lastPlayer.Info.ResetThreat();
            }

            if (_player != null)
            {
                _player.SetBall(null, false);
                _inHands = false;
            }

            if (player != null)
            {

                TargetPlayer = null;
                player.SetBall(this, inHands);
                player.IsChasing = false;
            }


            _attachTo = null;
            _player = player;
            _inHands = inHands;

            // Needs SoccerEngine.Instance, its MatchController and its Match to exist. It is also
            // called with null when the ball becomes free.
            SoccerEngine.Instance.MatchController.Match.BallOwnerChanged(_player);

            // If the new holder is on the player-controlled team, it becomes the controlled unit
            // while the match is running, and the ball turns to the holder's rotation.
            if (player != null && player.Engine.GetPlayerControlledTeam() != null && player.Team == player.Engine.GetPlayerControlledTeam())
            {
                if (player.Engine.GetPlayerControlledTeam() != null && player.Engine.MatchSystem.MatchStatus == MatchStatus.Running)
                {
                    player.Engine.GetPlayerControlledTeam().SetControlledUnit(player, false);
                }

                transform.rotation = player.transform.rotation;
            }

            if (player != null)
            {
                _lastPlayer = player;
            }
        }

        public SoccerActor GetPlayer()
        {
            return _player;
        }

        public bool IsInHands()
        {
            return _inHands;
        }

        public SoccerActor GetLastPlayer()
        {
            return _lastPlayer;
        }

        /// <summary>
        /// Coroutine that callers run with StartCoroutine. After the delay it adds a shot to the
        /// controlled team's stats, or otherwise to the opponent's.
        /// </summary>
        public IEnumerator AddShotStat(SoccerActor actor, float time)
        {
            yield return new WaitForSeconds(time);

            if (actor.Team == actor.Match.ControlledTeam)
            {
                actor.Match.MatchResult.PlayerOneStats.Shots++;
            }
            else
            {
                actor.Match.MatchResult.PlayerTwoStats.Shots++;
            }
        }

        /// <summary>
        /// Waits until the ball is in the goal or someone holds it, then counts the shot like the
        /// timed overload.
        /// </summary>
        public IEnumerator AddShotStat(SoccerActor actor)
        {

            while (!IsInGoal && _player == null)
            {
                yield return new WaitForEndOfFrame();
            }
            

            if (actor.Team == actor.Match.ControlledTeam)
            {
                actor.Match.MatchResult.PlayerOneStats.Shots++;
            }
            else
            {
                actor.Match.MatchResult.PlayerTwoStats.Shots++;
            }
        }


        

        /// <summary>
        /// Sets the rigidbody velocity directly, replacing the current one. Flight time is distance
        /// over power, so 20 units at power 10 gives 2 seconds, which also becomes the TargetPlayer
        /// timer.
        /// </summary>
        public void ApplyConstantVelocityToTarget(Vector3 position, float power)
        {
            FuturePassPos = position;
            if (_player != null)
            {
                _player.Match.TogglePassLandIndicator(true, _player, 1f);
                // The pass landing indicator is shown and the holder loses the ball before the
                // launch.
                _player.LoseBall();
            }
            float distance = Vector3.Distance(Pos(), position);
            float time = distance / power;
            Vector3 velocity = MathTools.CalculateVelocityOverTime(Pos(), position, time);
            rigidbody.isKinematic = false;
            rigidbody.useGravity = true;
            transform.LookAt(position);

            // A zero velocity, such as when the target is at the ball's position, leaves the
            // timers unchanged; physics and gravity are still switched on above.
            if (velocity != Vector3.zero)
            {
                if (_nextPickupTime > 0)
                {
                    CanPickup = false;
                }
                _velocityCompleteTime = time;
                rigidbody.velocity = velocity;
            }
        }

        /// <summary>
        /// Same setup as ApplyConstantVelocityToTarget, but the velocity is added as a
        /// VelocityChange, so it combines with the velocity the ball already has.
        /// </summary>
        public void ApplyForce(Vector3 direction, float power)
        {
            FuturePassPos = direction;


            if (_player != null)
            {
                _player.Match.TogglePassLandIndicator(true, _player, 1f);
                _player.LoseBall();
            }

            float distance = Vector3.Distance(Pos(), direction);
            float time = distance / power;
            Vector3 velocity = MathTools.CalculateVelocityOverTime(Pos(), direction, time);
            rigidbody.isKinematic = false;
            rigidbody.useGravity = true;
            transform.LookAt(direction);

            if (velocity != Vector3.zero)
            {
                if (_nextPickupTime > 0)
                {
                    CanPickup = false;
                }
                _velocityCompleteTime = time;
                rigidbody.AddForce(velocity, ForceMode.VelocityChange);
            }


        }

        void OnVelocityComplete()
        {
            TargetPlayer = null;
        }

        /// <summary>
        /// Linear extrapolation from the transform-measured Velocity, with the horizon given in
        /// frames (scaled by deltaTime) or in seconds.
        /// </summary>
        public Vector3 CalcFuturePos(float value, bool inSeconds)
        {
            Vector3 estimatedPosition = Pos();
            Vector3 velocity = Velocity;
            if (!inSeconds) //value in Frames
            {
                velocity *= Time.deltaTime; //speed per frame
                velocity *= value; //traveled over t frames
                estimatedPosition += velocity;
            }
            else //value in seconds
            {
                velocity *= value; //traveled over t seconds
                estimatedPosition += velocity;
            }
            return estimatedPosition;
        }

        /// <summary>
        /// Distance divided by the rigidbody velocity component toward playPos. For example, 10
        /// units at 5 toward the point gives 2 seconds; a negative result means the ball is moving
        /// away.
        /// </summary>
        public float GetInterceptTime(Vector3 playPos)
        {
            Vector3 vecBetween = playPos-Pos();
            float distance = vecBetween.magnitude;
            Vector3 unitVecBetween = vecBetween/distance;
            
            float velToPlayer = Vector3.Dot(rigidbody.velocity, unitVecBetween);

            return distance/velToPlayer;
        }

        /// <summary>
        /// Same as GetInterceptTime but uses the transform-measured Velocity instead of the
        /// rigidbody's.
        /// </summary>
        public float GetKinematicInterceptTime(Vector3 playPos)
        {
            Vector3 vecBetween = playPos - Pos();
            float distance = vecBetween.magnitude;
            Vector3 unitVecBetween = vecBetween / distance;
            float velToPlayer = Vector3.Dot(Velocity, unitVecBetween);
            return distance / velToPlayer;
        }

        public bool IsBallGrounded()
        {
            return BallGrounded;
        }



        /// <summary>
        /// Solves d = a*t + 0.5*μ*t² for t, where a is force over mass and μ is static friction,
        /// giving t = (sqrt(a² + 2*d*μ) − a)/μ. For a = 2, d = 6 and μ = 1 this gives (4 − 2)/1 =
        /// 2. Returns −1 when the value under the root is not positive.
        /// </summary>
        public float TimeToCoverDistance(Vector3 a, Vector3 b, float force)
        {
            float newtons = force/rigidbody.mass;


            float dist = Vector3.Distance(a, b);//distance to travel

            float firstpart = (newtons*newtons) + 2*dist*collider.material.staticFriction;

            if (firstpart <=0)
            {
                return -1;
            }

            float sqrtValue = Mathf.Sqrt(firstpart);


            return (sqrtValue - newtons)/collider.material.staticFriction;
        }

        /// <summary>
        /// Same friction-adjusted extrapolation as Actor.FuturePosition, using the rigidbody
        /// velocity.
        /// </summary>
        public Vector3 FuturePosition(float lookAheadTime)
        {

            Vector3 lookAheadPos = rigidbody.velocity*lookAheadTime;

            //calculate distance using rough displacement formula to take friction into account
            //v = u + at
            //s =ut + 0.5at^2 rearranged: s=0.5 *t *(v+u)
            //set u = 0;
            float distance = 0.5f*collider.material.staticFriction*lookAheadTime*lookAheadTime;
            Vector3 ahead = distance*rigidbody.velocity.normalized;
            return Pos() + lookAheadPos+ahead;
        }

        /// <summary>
        /// Blocks pickup immediately for delay seconds; Update re-enables it once the countdown
        /// reaches zero.
        /// </summary>
        public void SetNextPickupTime(float delay)
        {
            CanPickup = false;
            _nextPickupTime = delay;
        }
    }
}

    /*
     * Follows a Target each frame in the same way as CharacterLocomotion, but keeps the distance
     * in a local variable and adds one step: near the target, the body snaps to face the target
     * itself rather than the stick heading. After SetDirection or Stop, Horizontal and Vertical
     * decide whether the character turns and moves forward through its CharacterController at
     * Speed.
     */
    using System;
    using BallGame.Engine.Behaviors;
    using Engine.Game.Soccer.Actors;
    using UnityEngine;
    using Engine.Game.Soccer.Engine.Enum;

	public class CharacterNavigator : AnimatorBase 
    {

		/// <summary>
		/// 15 is a minimum value for a good turn animation
		/// </summary>
		public float RotationDegreePerSecond = 15f;
        public float DirectionSpeed = 1.5f;

        private float _direction;
	    private float _charAngle;
	    private Quaternion? _targetRotation;
	    private bool _doTurn;
        private bool _isTurning;
        private float _turnAngle;
	    private CharacterController _controller;

		protected void Start()
		{
			_controller = GetComponent<CharacterController>();
		}

		protected void Update()
		{
            if(!Owner) return;
            
			if (Target.HasValue)
			{
				var distanceLeft = Vector3.Distance(Target.Value, transform.position);
				
				var toTarget = (Target.Value - transform.position).normalized;

                if (distanceLeft > StopDistance)
                {
                    SetDirection(toTarget.x, 0, toTarget.z);
                }
                else
                {
                    Stop();
                }

				StickToWorldspace(transform, Camera.mainCamera.transform, out _direction, out _charAngle, false);

                if (!Horizontal.Equals(0f) || !Vertical.Equals(0f))
                {
                    // Guards LookRotation, which cannot build a rotation from a zero vector, as
                    // happens when standing exactly on the target.
                    if (toTarget != Vector3.zero)
                    {
                        var targetRotation = Quaternion.LookRotation(toTarget, Vector3.up);
                        Rotating(Horizontal, Vertical, distanceLeft);

                        // This runs after Rotating, so inside 0.5 units the target-facing rotation
                        // overrides Rotating's snap to the stick heading.
                        if (distanceLeft < 0.5f)
                        {
                            transform.rotation = targetRotation;
                        }
                    }

                    _controller.SimpleMove(transform.TransformDirection(Vector3.forward) * Speed);
                }
				
			}
		}

        private void Rotating(float horizontal, float vertical, float dist)
        {
            var heading = new Vector3(horizontal, 0f, vertical);
            var targetRotation = Quaternion.LookRotation(heading, Vector3.up);

            // Here t = RotationDegreePerSecond times deltaTime, e.g. 15 times 0.02 = 0.3 per
            // frame; Unity clamps t to 1, so frame times of 1/15 s or longer complete the turn at
            // once.
            var delayedrotation = Quaternion.Lerp(transform.rotation, targetRotation, RotationDegreePerSecond * Time.deltaTime);

            if(dist < 0.5f) {
                delayedrotation = targetRotation;
            }

            transform.rotation = delayedrotation;
        }
	    
	   public void StickToWorldspace(Transform root, Transform cameraTransform, out float directionOut, out float angleOut, bool isPivoting) {
	        var rootDirection = root.forward;

	        var stickDirection = new Vector3(Horizontal, 0, Vertical);

	        var cameraDirection = cameraTransform.forward;
	        cameraDirection.y = 0.0f;

	        // Rotates the stick from the world frame into the camera's ground-plane frame, so
	        // stick up means away from the camera.
	        var referentialShift = Quaternion.FromToRotation(Vector3.forward, Vector3.Normalize(cameraDirection));

	        var moveDirection = referentialShift*stickDirection;
	        var axisSign = Vector3.Cross(moveDirection, rootDirection);

	        Debug.DrawRay(new Vector3(root.position.x,root.position.y+1.2f,root.position.z), moveDirection, Color.green);
	        Debug.DrawRay(new Vector3(root.position.x, root.position.y + 1.2f, root.position.z), rootDirection, Color.magenta);
	        Debug.DrawRay(new Vector3(root.position.x, root.position.y + 1.2f, root.position.z), stickDirection, Color.blue);
	        Debug.DrawRay(new Vector3(root.position.x, root.position.y + 1.5f, root.position.z), axisSign, Color.red);

	        // Vector3.Angle gives 0 to 180, and the sign of the cross product's y makes it signed.
	        // Example: facing +z with the stick pointing back toward the camera gives cross y = 0,
	        // which counts as the negative side, so the angle is -180 and direction is -1.5.
	        var angleRootToMove = Vector3.Angle(rootDirection, moveDirection) * (axisSign.y >= 0 ? -1f : 1f);

	        angleOut = isPivoting ? 0 : angleRootToMove;

	        angleRootToMove /= 180;

	        directionOut = angleRootToMove * DirectionSpeed;
	    }

		protected void OnDrawGizmos()
		{
			if (Target.HasValue)
			{
				Gizmos.DrawLine(transform.position, Target.Value);
			}
		}
	}

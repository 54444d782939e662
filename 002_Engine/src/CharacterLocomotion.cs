    /*
     * Walks a character toward a Target each frame. The flat direction to the target is handed to
     * SetDirection, or Stop is called once inside StopDistance. Then, if Horizontal or Vertical is
     * nonzero, the body turns toward the camera-relative heading they form and a
     * CharacterController moves it forward at Speed. Nothing happens without an Owner or a Target.
     */
    using System;
    using BallGame.Engine.Behaviors;
    using Engine.Game.Soccer.Engine.Enum;
    using Engine.Game.Soccer.Actors;
    using UnityEngine;

	public class CharacterLocomotion : AnimatorBase {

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
	    private NavMeshAgent _agent;

		protected void Start()
		{
			_controller = GetComponent<CharacterController>();
		    _agent = GetComponent<NavMeshAgent>();
		}

		protected void Update()
		{
            if(!Owner) return;

            if (Target.HasValue)
			{
				DistanceLeft = Vector3.Distance(Target.Value, transform.position);
				
				var toTarget = (Target.Value - transform.position).normalized;

				if (DistanceLeft > StopDistance)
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
				    Rotating(Horizontal, Vertical, DistanceLeft);
                    _controller.SimpleMove(transform.TransformDirection(Vector3.forward)*Speed);
				}
			}
		}

        private void Rotating(float horizontal, float vertical, float dist)
        {
            var heading = new Vector3(horizontal, 0f, vertical);
            var targetRotation = Quaternion.LookRotation(heading, Vector3.up);

            // Lerp uses t = RotationDegreePerSecond times deltaTime: 15 times 0.016 is about 0.24,
            // so each frame closes about a quarter of the remaining turn; Unity clamps t at 1,
            // which gives an instant turn at frame times of 1/15 s or more.
            var delayedrotation = Quaternion.Lerp(transform.rotation, targetRotation, RotationDegreePerSecond * Time.deltaTime);

            // Within half a unit of the target, the body snaps straight to the heading.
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

	        // Maps the world forward axis onto the camera's flattened forward, so pushing the
	        // stick up moves the character away from the camera.
	        var referentialShift = Quaternion.FromToRotation(Vector3.forward, Vector3.Normalize(cameraDirection));

	        var moveDirection = referentialShift*stickDirection;
	        var axisSign = Vector3.Cross(moveDirection, rootDirection);

	        Debug.DrawRay(new Vector3(root.position.x,root.position.y+1.2f,root.position.z), moveDirection, Color.green);
	        Debug.DrawRay(new Vector3(root.position.x, root.position.y + 1.2f, root.position.z), rootDirection, Color.magenta);
	        Debug.DrawRay(new Vector3(root.position.x, root.position.y + 1.2f, root.position.z), stickDirection, Color.blue);
	        Debug.DrawRay(new Vector3(root.position.x, root.position.y + 1.5f, root.position.z), axisSign, Color.red);

	        // The angle from facing to move direction is signed, negative when the cross product
	        // points up. Example: facing +z with the camera looking +z, a stick pushed right gives
	        // move (1,0,0) and cross y = -1, so the angle is +90 and direction = 90/180 times 1.5
	        // = 0.75.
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

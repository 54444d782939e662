/*
 * Moves the camera object each physics step toward the midpoint between the followed Target and
 * the object tagged "SoccerBall", raised by a fixed Offset, then clamps each axis into a box.
 * Awake caches the transforms and looks up the ball once. FixedUpdate does nothing while Target is
 * unset or no ball was found.
 */
namespace Assets.Definitions.Code
{
	using UnityEngine;
	using Assets.Code.Engine.Game;

	public class RailCam : GameCamera
	{
		private Transform _ballTarget;
		private Transform _cameraTransform;
		public float Distance;

		public Vector3 Offset = new Vector3(0, 11.0f, 8.94f);
		public float MinX = -11.4f;
		public float MaxX = 14.8f;

		public float MinZ = -5f;
		public float MaxZ = 16.5f;

		public float MinY = 11.0f;
		public float MaxY = 20f;

		private Quaternion Rotation = new Quaternion(0, 1.69f, -0.71f, 0);

		public float Accelaration		= 0.85f;
		public float PositionDampingY   = 1.85f;
		public float PositionDampingX   = 1.25f;
		public float PositionDampingZ   = 2.00f;

		private Transform _transform;

		public void Awake()
		{
			_transform = transform;

			var ball = GameObject.FindGameObjectWithTag("SoccerBall");
			_cameraTransform = Camera.main.transform;

			if (ball != null)
			{
				_ballTarget = ball.transform;
			}
		}

		public override void ResetCamera()
		{

		}

		public void FixedUpdate()
		{
			if (Target == null)
				return;

			var targetTransform = this.Target.transform;

			if (_ballTarget != null)
			{
				Vector3 position = new Vector3(0,0,0);

				position += targetTransform.position;	
				position += _ballTarget.position;

				position *= 0.5f;

				// The lerp fraction is Accelaration * fixedDeltaTime, so with 0.85 and a 0.02 s
				// step the camera covers 1.7% of the remaining gap per step, easing in rather than
				// snapping.
				Vector3 pos = Vector3.Lerp(_transform.position,
				                           position + Offset,
				                           Accelaration * Time.fixedDeltaTime);
				
				// Clamping after the lerp keeps the camera inside the limits even when the
				// midpoint plus offset lies outside them.
				pos.x = Mathf.Clamp(pos.x, MinX, MaxX);
				pos.y = Mathf.Clamp(pos.y, MinY, MaxY);
				pos.z = Mathf.Clamp(pos.z, MinZ, MaxZ);

				_transform.position = pos;
			}

		}
	}
}

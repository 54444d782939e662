/*
 * Leaves a timed trail in the scene view, drawing a line from the last sampled position to the
 * current one.
 */
using UnityEngine;

namespace GameCenter.Helpers.Utils
{
	public class DrawPointDebugLine : MonoBehaviour
	{
		private Vector3 _prevPosition;

		private Vector3 _curPosition;

		public Color Color;

		public float TimeToLive;

		public int FramesBetweenDraws;

		private int _numFrames;

		public void Awake()
		{
			_prevPosition = base.transform.position;
		}

		public void Update()
		{
			// The post-increment means a line is drawn every FramesBetweenDraws+1 frames, e.g.
			// every third frame for 2. With 0, a line is drawn every frame.
			if (_numFrames++ >= FramesBetweenDraws)
			{
				_curPosition = base.transform.position;
				Debug.DrawLine(_prevPosition, _curPosition, Color, TimeToLive);
				_prevPosition = _curPosition;
				_numFrames = 0;
			}
		}
	}
}

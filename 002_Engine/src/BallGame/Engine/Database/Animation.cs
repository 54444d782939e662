/*
 * Serializable data pairing an animation clip with a parameter name, a parameter index and
 * flexibility flags.
 */
namespace BallGame.Engine.Database
{
	using System;
	using UnityEngine;

	[Serializable]
	public class Animation
	{
		public AnimationClip	Clip;
		public string			ParameterName;

		public bool				FlexibleSpeed;
		public bool				FlexibleRotation;
		public int				ParameterIndex;
	}
}

/*
 * Unity component exposing a target object and an empty, overridable camera reset hook.
 */
using UnityEngine;

namespace Assets.Code.Engine.Game
{
	public class GameCamera : MonoBehaviour
	{
		public GameObject Target { get; internal set; }

		#region public instance methods

		public virtual void ResetCamera()
		{
		}

		#endregion
	}
}

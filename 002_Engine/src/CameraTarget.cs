/*
 * Moves this object each frame to the midpoint of the ball and the player, e.g. (0,0,0) and
 * (4,0,2) give (2,0,1). If either is unset, it stays put.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
	public Transform Ball;

	public Transform Player;

	private void Update()
	{
		Vector3 midpoint = new Vector3(0f, 0f, 0f);
		if (!(Ball == null) && !(Player == null))
		{
			midpoint += Ball.position;
			midpoint += Player.position;
			midpoint *= 0.5f;
			base.transform.position = midpoint;
		}
	}
}

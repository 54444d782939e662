/*
 * Steers the Target actor from the on-screen Joystick each frame. _delta comes from OnJoystick and
 * is zeroed whenever the stick is not pressed. Speed eases toward 1 while the stick is pressed
 * with a nonzero delta, and toward 0 otherwise. Stick x and y become world x and z, with the sign
 * chosen by the team's side.
 */
using UnityEngine;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game.Enum;

public class JoyStickController : MonoBehaviour
{
    public Engine.Game.Soccer.Actors.SoccerActor Target;
    public float Speed;

    private Vector2 _delta;
    private float _lastZeroPointCheckTime;
    private float _lastSpeed;
    private float _prevY;
    private float _prevX;
	private Joystick _joystick;

    public void Awake() {
		_joystick = FindObjectOfType<Joystick>();
    }

    private void OnJoystick(Vector2 delta) {
        _delta = delta;
    }

    public void Reset() {
        _delta = Vector2.zero;
        Speed = 0;

        if (Target != null) {
            Target.SetSpeedAndDirection(0, Vector2.zero);
        }
    }

    public void Update() {
        if (_joystick != null && !_joystick.IsPressed)
            _delta = Vector2.zero;

        if (Target != null) {
			if (_joystick == null || !_joystick.IsPressed ) {
                // A factor of 10 * deltaTime at 60 fps closes about 17% of the gap per frame.
                Speed = Mathf.Lerp(Speed, 0, Time.deltaTime * 10.0f);
			}
			else {
				// A magnitude is never negative, so the target speed is only ever 0 or 1.
				Speed = Mathf.Lerp(Speed, (_delta.magnitude.Equals(0)?0:_delta.magnitude>0?1:-1), Time.deltaTime * 10.0f);
			}

			if (Target.Team.CurrentSide == TeamSide.Away) {
				Target.SetSpeedAndDirection(Speed * Target.Info.GetMovementSpeed(), new Vector3(_delta.x, 0, _delta.y) * -Target.Team.CurrentSide);
			}
			else {
				Target.SetSpeedAndDirection(Speed * Target.Info.GetMovementSpeed(), new Vector3(_delta.x, 0, _delta.y) * Target.Team.CurrentSide);
			}
        }
    }

    /// <summary>
    /// Rounds to the nearest quarter, with halves rounding up: 0.3 gives 0.25, 0.4 gives 0.5 and
    /// 0.125 gives 0.25.
    /// </summary>
    public float GetNewPos(float value) {
        float d = value/ 0.25f;
        float n = Mathf.Floor(d);
        float r = d - n;
        if (r >= 0.5f) {
            return (n + 1) / 4.0f;
        }
        else {
            return n / 4.0f;
        }
    }
}

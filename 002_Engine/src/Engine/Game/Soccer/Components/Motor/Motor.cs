/*
 * Steers a player's body for the animator's root motion. The animators call Move with a point to
 * run to, or MoveInout with the stick direction; the Motor turns the body toward that heading on
 * the ground plane, closing part of the turn each frame (TurnSmoothing), while the Animator's
 * "Speed" parameter carries the body forward. Stop drops the heading so the body keeps its
 * facing. While LockRotation is set the body is never turned, so an animation can face its own
 * way.
 */
using UnityEngine;

namespace Engine.Game.Soccer.Components.Motor
{
    public class Motor : MonoBehaviour
    {
        public bool LockRotation;

        // Share of the remaining turn closed per second; at 30 frames a second, 15 closes half.
        public float TurnSmoothing = 15f;

        private Transform _transform;
        private Vector3? _heading;

        private void Awake()
        {
            _transform = transform;
        }

        public void Move(Vector3 target)
        {
            var direction = target - _transform.position;
            SetHeading(direction.x, direction.z);
        }

        public void MoveInout(float x, float z)
        {
            SetHeading(x, z);
        }

        public void Stop()
        {
            _heading = null;
        }

        private void SetHeading(float x, float z)
        {
            // A zero direction (on the target, or the stick at rest) keeps the current facing.
            if (Mathf.Approximately(x, 0f) && Mathf.Approximately(z, 0f))
            {
                _heading = null;
                return;
            }
            _heading = new Vector3(x, 0f, z);
        }

        private void Update()
        {
            if (LockRotation || !_heading.HasValue)
            {
                return;
            }

            var targetRotation = Quaternion.LookRotation(_heading.Value, Vector3.up);
            _transform.rotation = Quaternion.Lerp(_transform.rotation, targetRotation, Mathf.Clamp01(TurnSmoothing * Time.deltaTime));
        }
    }
}

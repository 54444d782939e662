// Stand-in for UnityEngine's CharacterController: an upright capsule moved by Move/SimpleMove;
// it stops on the first solid collider below it (found by a ray) and then counts as grounded.
using System;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public float slopeLimit = 45f;
        public float stepOffset = 0.3f;

        bool _grounded;
        Vector3 _velocity;
        float _fallSpeed;

        public bool isGrounded { get { return _grounded; } }
        public Vector3 velocity { get { return _velocity; } }

        // Moves by speed (metres per second, y ignored) this frame, falling under gravity.
        public bool SimpleMove(Vector3 speed)
        {
            float dt = Time.deltaTime;
            _fallSpeed = _grounded ? 0f : _fallSpeed + Physics.gravity.y * dt;
            Move(new Vector3(speed.x * dt, _fallSpeed * dt, speed.z * dt));
            return _grounded;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 target = start + motion;
            _grounded = false;
            float bottom = transform.TransformPoint(center).y - start.y - height * 0.5f * Math.Abs(transform.lossyScale.y);
            // Look for ground from the top of the step down to where the feet end up.
            Vector3 from = new Vector3(target.x, start.y + bottom + stepOffset, target.z);
            float reach = stepOffset + Math.Max(0f, -motion.y) + 0.01f;
            foreach (RaycastHit hit in Physics.RaycastAll(new Ray(from, Vector3.down), reach))
            {
                if (hit.collider == this || hit.collider.isTrigger || hit.collider.transform.IsChildOf(transform))
                    continue;
                target.y = hit.point.y - bottom;
                _grounded = true;
                break;
            }
            transform.position = target;
            float dt = Time.deltaTime;
            _velocity = dt > 0f ? (target - start) / dt : Vector3.zero;
            return _grounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        internal override PhysicsShape WorldShape()
        {
            return PhysicsShape.Capsule(transform, center, radius, height, 1);
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}

// Stand-in for UnityEngine's Rigidbody: velocity, gravity, drag and forces, integrated by
// Physics.Simulate each fixed step; kinematic bodies, and bodies held with their collider off (a
// carried ball), are moved by their transform only and gather no speed.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        // As in Unity, a velocity that is not a number (e.g. a move divided by a paused frame's zero
        // deltaTime) is refused with an error and the body keeps its velocity.
        public Vector3 velocity
        {
            get { return _velocity; }
            set
            {
                if (float.IsNaN(value.x) || float.IsNaN(value.y) || float.IsNaN(value.z) || float.IsInfinity(value.x) || float.IsInfinity(value.y) || float.IsInfinity(value.z))
                {
                    Debug.LogError("rigidbody.velocity assign attempt for '" + name + "' is not valid. Input velocity is { " + value.x + ", " + value.y + ", " + value.z + " }.");
                    return;
                }
                _velocity = value;
            }
        }
        Vector3 _velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;

        Vector3 _acceleration;   // from Force/Acceleration, used up by the next step
        bool _sleeping;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
                return;
            _sleeping = false;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: _acceleration += force / m; break;
                case ForceMode.Acceleration: _acceleration += force; break;
                case ForceMode.Impulse: velocity += force / m; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void Sleep()
        {
            _sleeping = true;
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        public void WakeUp()
        {
            _sleeping = false;
        }

        public bool IsSleeping()
        {
            return _sleeping;
        }

        internal bool Live
        {
            get { return !destroyed && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal float InverseMass
        {
            get { return isKinematic ? 0f : 1f / (mass > 0f ? mass : 1f); }
        }

        // One fixed step of motion.
        internal void Integrate(float dt)
        {
            if (isKinematic || _sleeping || (collider != null && !collider.enabled))
            {
                _acceleration = Vector3.zero;
                return;
            }
            velocity += _acceleration * dt;
            _acceleration = Vector3.zero;
            if (useGravity)
                velocity += Physics.gravity * dt;
            if (drag > 0f)
                velocity *= 1f / (1f + drag * dt);
            if (angularDrag > 0f)
                angularVelocity *= 1f / (1f + angularDrag * dt);
            transform.position += velocity * dt;
        }

        internal override void OnAddedToGameObject()
        {
            Physics.Register(this);
        }

        internal override void OnDestroyedInternal()
        {
            Physics.Unregister(this);
        }
    }
}

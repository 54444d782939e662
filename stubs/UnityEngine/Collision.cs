// Stand-in for UnityEngine's Collision and ContactPoint: what OnCollisionEnter/Stay/Exit receive,
// seen from the receiving side (collider is the other one).
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 _point;
        internal Vector3 _normal;
        internal Collider _this;
        internal Collider _other;

        public Vector3 point { get { return _point; } }
        public Vector3 normal { get { return _normal; } }
        public Collider thisCollider { get { return _this; } }
        public Collider otherCollider { get { return _other; } }
    }

    public class Collision
    {
        internal Collider _collider;
        internal Vector3 _relativeVelocity;
        internal ContactPoint[] _contacts = new ContactPoint[0];

        public Collider collider { get { return _collider; } }
        /// <summary>
        /// gameObject and transform come from the collider here; Unity gives the struck rigidbody's
        /// object and transform when one exists.
        /// </summary>
        public GameObject gameObject { get { return _collider != null ? _collider.gameObject : null; } }
        public Transform transform { get { return _collider != null ? _collider.transform : null; } }
        public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
        public Vector3 relativeVelocity { get { return _relativeVelocity; } }
        public ContactPoint[] contacts { get { return _contacts; } }
    }
}

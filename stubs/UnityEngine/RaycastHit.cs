// Stand-in for UnityEngine's RaycastHit: what Physics.Raycast found.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider _collider;
        internal Vector3 _point;
        internal Vector3 _normal;
        internal float _distance;

        public Collider collider { get { return _collider; } }
        public Vector3 point { get { return _point; } set { _point = value; } }
        public Vector3 normal { get { return _normal; } set { _normal = value; } }
        public float distance { get { return _distance; } set { _distance = value; } }
        /// <summary>
        /// This gives the collider's transform, whereas Unity prefers the attached Rigidbody's
        /// transform when one exists.
        /// </summary>
        public Transform transform { get { return _collider != null ? _collider.transform : null; } }
        public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
    }
}

// Stand-in for UnityEngine's Collider: the base of the box/sphere/capsule shapes. Each gives the
// physics stand-in its world shape: a segment with a radius (sphere, capsule) or an axis-aligned box.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        [SerializeField] PhysicMaterial m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // Unity hands out the collider's own material, made on first use.
        public PhysicMaterial material
        {
            get
            {
                if (m_Material == null)
                    m_Material = new PhysicMaterial();
                return m_Material;
            }
            set { m_Material = value; }
        }

        public PhysicMaterial sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        // The rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get
            {
                PhysicsShape s = WorldShape();
                if (s.IsBox)
                    return s.Box;
                Bounds b = new Bounds(s.A, Vector3.zero);
                b.Encapsulate(s.B);
                b.extents += Vector3.one * s.Radius;
                return b;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return PhysicsShape.Raycast(this, ray, maxDistance, out hitInfo);
        }

        // Takes part in the physics: enabled and on an active object.
        internal bool Live
        {
            get { return !destroyed && m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal virtual PhysicsShape WorldShape()
        {
            return PhysicsShape.Sphere(transform.position, 0f);
        }

        internal override void OnAddedToGameObject()
        {
            Physics.Register(this);
        }

        internal override void OnDestroyedInternal()
        {
            Physics.Unregister(this);
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }
    }
}

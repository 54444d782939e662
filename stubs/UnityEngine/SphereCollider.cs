// Stand-in for UnityEngine's SphereCollider: a ball of radius around center (scaled by the largest axis).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override PhysicsShape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            float scale = MaxAbs(MaxAbs(s.x, s.y), s.z);
            return PhysicsShape.Sphere(transform.TransformPoint(center), radius * scale);
        }
    }
}

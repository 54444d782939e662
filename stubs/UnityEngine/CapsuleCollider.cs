// Stand-in for UnityEngine's CapsuleCollider: a segment along direction (0 = X, 1 = Y, 2 = Z) with a radius.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override PhysicsShape WorldShape()
        {
            return PhysicsShape.Capsule(transform, center, radius, height, direction);
        }
    }
}

// Stand-in for UnityEngine's BoxCollider: a box of size around center; the physics stand-in uses the
// world axis-aligned box around it.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override PhysicsShape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = Vector3.Scale(size, s) * 0.5f;
            Vector3 ax = transform.TransformDirection(Vector3.right) * half.x;
            Vector3 ay = transform.TransformDirection(Vector3.up) * half.y;
            Vector3 az = transform.TransformDirection(Vector3.forward) * half.z;
            Vector3 ext = new Vector3(
                System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
                System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
                System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
            return PhysicsShape.AxisBox(transform.TransformPoint(center), ext * 2f);
        }
    }
}

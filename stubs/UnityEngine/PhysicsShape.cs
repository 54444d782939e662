// Part of the physics stand-in (no Unity counterpart): a collider's world shape, either a segment
// with a radius (sphere: both ends equal; capsule) or an axis-aligned box, with overlap and ray tests.
using System;

namespace UnityEngine
{
    internal struct PhysicsShape
    {
        public bool IsBox;
        public Vector3 A;
        public Vector3 B;
        public float Radius;
        public Bounds Box;

        public Vector3 Center
        {
            get { return IsBox ? Box.center : (A + B) * 0.5f; }
        }

        public static PhysicsShape Sphere(Vector3 center, float radius)
        {
            PhysicsShape s = new PhysicsShape();
            s.A = center;
            s.B = center;
            s.Radius = radius;
            return s;
        }

        /// <summary>
        /// The box keeps no rotation, unlike Unity's box colliders, which turn with their
        /// transform.
        /// </summary>
        public static PhysicsShape AxisBox(Vector3 center, Vector3 size)
        {
            PhysicsShape s = new PhysicsShape();
            s.IsBox = true;
            s.Box = new Bounds(center, size);
            return s;
        }

        public static PhysicsShape Capsule(Transform t, Vector3 center, float radius, float height, int direction)
        {
            Vector3 scale = t.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = Math.Abs(scale[direction < 0 || direction > 2 ? 1 : direction]);
            float radScale = direction == 0 ? Collider.MaxAbs(scale.y, scale.z)
                : direction == 2 ? Collider.MaxAbs(scale.x, scale.y) : Collider.MaxAbs(scale.x, scale.z);
            float r = radius * radScale;
            float half = Math.Max(0f, height * axisScale * 0.5f - r);
            Vector3 c = t.TransformPoint(center);
            Vector3 dir = t.TransformDirection(axis).normalized;
            PhysicsShape s = Sphere(c, r);
            s.A = c - dir * half;
            s.B = c + dir * half;
            return s;
        }

        // Overlap of two shapes; normal points from b toward a, depth is how far they sink into each other.
        public static bool Overlap(PhysicsShape a, PhysicsShape b, out Vector3 normal, out float depth)
        {
            if (a.IsBox && b.IsBox)
                return BoxBox(a.Box, b.Box, out normal, out depth);
            if (a.IsBox)
            {
                bool hit = SegmentBox(b, a.Box, out normal, out depth);
                normal = -normal;
                return hit;
            }
            if (b.IsBox)
                return SegmentBox(a, b.Box, out normal, out depth);
            Vector3 p, q;
            ClosestSegmentSegment(a.A, a.B, b.A, b.B, out p, out q);
            Vector3 d = p - q;
            float dist = d.magnitude;
            depth = a.Radius + b.Radius - dist;
            normal = dist > 1E-6f ? d / dist : Vector3.up;
            return depth >= 0f;
        }

        static bool BoxBox(Bounds a, Bounds b, out Vector3 normal, out float depth)
        {
            normal = Vector3.up;
            depth = 0f;
            if (!a.Intersects(b))
                return false;
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float pushUp = bmax[i] - amin[i];     // move a toward +axis
                float pushDown = amax[i] - bmin[i];   // move a toward -axis
                if (pushUp < depth)
                {
                    depth = pushUp;
                    normal = Vector3.zero;
                    normal[i] = 1f;
                }
                if (pushDown < depth)
                {
                    depth = pushDown;
                    normal = Vector3.zero;
                    normal[i] = -1f;
                }
            }
            return true;
        }

        static bool SegmentBox(PhysicsShape s, Bounds box, out Vector3 normal, out float depth)
        {
            Vector3 p = ClosestOnSegment(s.A, s.B, box.center);
            Vector3 q = box.ClosestPoint(p);
            p = ClosestOnSegment(s.A, s.B, q);
            q = box.ClosestPoint(p);
            Vector3 d = p - q;
            float dist = d.magnitude;
            if (dist > 1E-6f)
            {
                normal = d / dist;
                depth = s.Radius - dist;
                return depth >= 0f;
            }
            // The core is inside the box: push out through the nearest face.
            Vector3 min = box.min, max = box.max;
            normal = Vector3.up;
            depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float up = max[i] - p[i], down = p[i] - min[i];
                if (up < depth)
                {
                    depth = up;
                    normal = Vector3.zero;
                    normal[i] = 1f;
                }
                if (down < depth)
                {
                    depth = down;
                    normal = Vector3.zero;
                    normal[i] = -1f;
                }
            }
            depth += s.Radius;
            return true;
        }

        public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            if (len < 1E-12f)
                return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        // Closest points p on segment p1-q1 and q on segment p2-q2.
        public static void ClosestSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 p, out Vector3 q)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a < 1E-12f && e < 1E-12f)
            {
                p = p1;
                q = p2;
                return;
            }
            if (a < 1E-12f)
            {
                s = 0f;
                t = Mathf.Clamp01(f / e);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e < 1E-12f)
                {
                    t = 0f;
                    s = Mathf.Clamp01(-c / a);
                }
                else
                {
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom > 1E-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Mathf.Clamp01(-c / a);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Mathf.Clamp01((b - c) / a);
                    }
                }
            }
            p = p1 + d1 * s;
            q = p2 + d2 * t;
        }

        // First hit of the ray with the collider's shape within maxDistance; rays starting inside miss.
        public static bool Raycast(Collider collider, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            PhysicsShape s = collider.WorldShape();
            Vector3 o = ray.origin, dir = ray.direction;
            float reach = Math.Min(maxDistance, 1E5f);
            float t;
            Vector3 n;
            if (s.IsBox)
            {
                if (!RayBox(o, dir, s.Box, out t, out n))
                    return false;
            }
            else
            {
                Vector3 onRay, core;
                ClosestSegmentSegment(o, o + dir * reach, s.A, s.B, out onRay, out core);
                if (!RaySphere(o, dir, core, s.Radius, out t))
                    return false;
                n = (o + dir * t - core).normalized;
            }
            if (t > maxDistance)
                return false;
            hit._collider = collider;
            hit._distance = t;
            hit._point = o + dir * t;
            hit._normal = n;
            return true;
        }

        static bool RaySphere(Vector3 o, Vector3 dir, Vector3 c, float r, out float t)
        {
            t = 0f;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, dir);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f)
                return false;
            if (b > 0f)
                return false;
            float disc = b * b - cc;
            if (disc < 0f)
                return false;
            t = -b - (float)Math.Sqrt(disc);
            return true;
        }

        static bool RayBox(Vector3 o, Vector3 dir, Bounds box, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Vector3 min = box.min, max = box.max;
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1E-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                        return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax)
                    return false;
            }
            if (tmin < 0f)
                return false;
            t = tmin;
            normal[axis] = dir[axis] > 0f ? -1f : 1f;
            return true;
        }
    }
}

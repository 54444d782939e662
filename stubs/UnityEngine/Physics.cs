// Stand-in for UnityEngine's Physics: gravity, ray casts against the live colliders, ignored pairs
// and layers (the project's collision matrix), and Simulate, run by the loop after each fixed step:
// moves rigidbodies, finds overlapping colliders, pushes solid pairs apart and sends
// OnTrigger*/OnCollision* (Enter, Stay, Exit) to both sides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Below this closing speed contacts do not bounce (Unity's bounce threshold).
        const float BounceThreshold = 2f;

        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly int[] ignoredLayers = new int[32];
        static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();

        class Contact
        {
            public Collider A;
            public Collider B;
            public bool Trigger;
            public Vector3 Normal;      // from B toward A
            public Vector3 Point;
            public Vector3 RelativeVelocity;
        }

        // Forgets ignored pairs and contacts, and restores gravity (for EngineLoop.Reset).
        internal static void Reset()
        {
            ignored.Clear();
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        internal static void Register(Collider c) { colliders.Add(c); }
        internal static void Unregister(Collider c) { colliders.Remove(c); }
        internal static void Register(Rigidbody r) { bodies.Add(r); }
        internal static void Unregister(Rigidbody r) { bodies.Remove(r); }

        static long PairKey(Object a, Object b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) ^ (y & 0xffffffffL) : (y << 32) ^ (x & 0xffffffffL);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null)
                return;
            long key = PairKey(collider1, collider2);
            if (ignore)
                ignored.Add(key);
            else
                ignored.Remove(key);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1] = ignore ? ignoredLayers[layer1] | (1 << layer2) : ignoredLayers[layer1] & ~(1 << layer2);
            ignoredLayers[layer2] = ignore ? ignoredLayers[layer2] | (1 << layer1) : ignoredLayers[layer2] & ~(1 << layer1);
        }

        // --- ray casts ---

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return RaycastAll(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        }

        // Every hit along the ray, nearest first (triggers count, as in Unity 4).
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1E-12f)
                return hits.ToArray();
            foreach (Collider c in colliders.ToArray())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                RaycastHit hit;
                if (PhysicsShape.Raycast(c, ray, maxDistance, out hit))
                    hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // --- the step ---

        internal static void Simulate(float dt)
        {
            if (dt <= 0f)
                return;
            foreach (Rigidbody rb in bodies.ToArray())
                if (rb.Live)
                    rb.Integrate(dt);

            List<Collider> live = new List<Collider>();
            foreach (Collider c in colliders)
                if (c.Live)
                    live.Add(c);
            PhysicsShape[] shapes = new PhysicsShape[live.Count];
            Rigidbody[] rbs = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = live[i].WorldShape();
                rbs[i] = live[i].attachedRigidbody;
                if (rbs[i] != null && !rbs[i].Live)
                    rbs[i] = null;
            }

            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || (ignoredLayers[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0)
                        continue;
                    Rigidbody ra = rbs[i], rb = rbs[j];
                    if (ra != null && ReferenceEquals(ra, rb))
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool bodyA = ra != null || a is CharacterController, bodyB = rb != null || b is CharacterController;
                    if (trigger ? !(bodyA || bodyB) : !(Dynamic(ra) || Dynamic(rb)))
                        continue;
                    long key = PairKey(a, b);
                    if (ignored.Contains(key))
                        continue;
                    Vector3 normal;
                    float depth;
                    if (!PhysicsShape.Overlap(shapes[i], shapes[j], out normal, out depth))
                        continue;
                    Contact c = new Contact { A = a, B = b, Trigger = trigger, Normal = normal };
                    c.Point = shapes[j].IsBox ? shapes[j].Box.ClosestPoint(shapes[i].Center) : shapes[i].Center - normal * (shapes[i].IsBox ? 0f : shapes[i].Radius);
                    c.RelativeVelocity = Velocity(ra) - Velocity(rb);
                    if (!trigger)
                        Resolve(a, b, ra, rb, normal, depth);
                    now[key] = c;
                }
            }

            Dictionary<long, Contact> before = touching;
            touching = now;
            foreach (KeyValuePair<long, Contact> p in now)
                Notify(p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
            foreach (KeyValuePair<long, Contact> p in before)
            {
                // A pair that stops touching reports Exit; one whose collider went away is dropped.
                if (!now.ContainsKey(p.Key) && p.Value.A.Live && p.Value.B.Live)
                    Notify(p.Value, "Exit");
            }
        }

        static bool Dynamic(Rigidbody rb)
        {
            return rb != null && !rb.isKinematic;
        }

        static Vector3 Velocity(Rigidbody rb)
        {
            return rb != null ? rb.velocity : Vector3.zero;
        }

        // Pushes the moving body (or both) out along the normal, then removes the closing speed,
        // bouncing by the materials' mean bounciness and sliding with their mean friction.
        static void Resolve(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3 normal, float depth)
        {
            float ia = Dynamic(ra) ? ra.InverseMass : 0f, ib = Dynamic(rb) ? rb.InverseMass : 0f;
            float total = ia + ib;
            if (total <= 0f)
                return;
            if (ia > 0f)
                ra.transform.position += normal * (depth * ia / total);
            if (ib > 0f)
                rb.transform.position -= normal * (depth * ib / total);

            Vector3 rel = Velocity(ra) - Velocity(rb);
            float vn = Vector3.Dot(rel, normal);
            if (vn >= 0f)
                return;
            float bounce = (Bounciness(a) + Bounciness(b)) * 0.5f;
            if (-vn < BounceThreshold)
                bounce = 0f;
            float j = -(1f + bounce) * vn / total;
            Vector3 tangent = rel - normal * vn;
            Vector3 friction = Vector3.zero;
            // Spheres roll: they keep their speed along the surface.
            if (!(a is SphereCollider) && !(b is SphereCollider) && tangent.sqrMagnitude > 1E-12f)
            {
                float mu = (Friction(a) + Friction(b)) * 0.5f;
                float slide = Math.Min(tangent.magnitude, mu * j * total);
                friction = -tangent.normalized * (slide / total);
            }
            // Only the linear velocity changes here; Unity also gives the bodies angular velocity
            // from contacts away from their centers of mass.
            if (ia > 0f)
                ra.velocity += (normal * j + friction) * ia;
            if (ib > 0f)
                rb.velocity -= (normal * j + friction) * ib;
        }

        static float Bounciness(Collider c)
        {
            return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f;
        }

        static float Friction(Collider c)
        {
            // Only dynamicFriction is read and staticFriction goes unused, unlike Unity, where
            // static friction holds bodies that are at rest.
            return c.sharedMaterial != null ? c.sharedMaterial.dynamicFriction : 0.6f;
        }

        static void Notify(Contact c, string phase)
        {
            if (c.Trigger)
            {
                SendTo(c.A, "OnTrigger" + phase, c.B);
                SendTo(c.B, "OnTrigger" + phase, c.A);
                return;
            }
            SendTo(c.A, "OnCollision" + phase, MakeCollision(c.B, c.A, c.Point, c.Normal, c.RelativeVelocity));
            SendTo(c.B, "OnCollision" + phase, MakeCollision(c.A, c.B, c.Point, -c.Normal, -c.RelativeVelocity));
        }

        static Collision MakeCollision(Collider other, Collider self, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
        {
            Collision col = new Collision();
            col._collider = other;
            col._relativeVelocity = relativeVelocity;
            // Each collision carries a single contact point, unlike Unity, which can report
            // several.
            col._contacts = new[] { new ContactPoint { _point = point, _normal = normal, _this = self, _other = other } };
            return col;
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void SendTo(Collider self, string message, object value)
        {
            if (self.destroyed || self.gameObject == null)
                return;
            self.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
                rb.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}

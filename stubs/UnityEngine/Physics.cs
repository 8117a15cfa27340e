// A plain stand-in for the game engine (nothing is drawn): box colliders, rigidbodies, raycasts, contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public abstract class Collider : Component
    {
        static int s_nextId;
        internal readonly int m_id = ++s_nextId;
        internal bool m_enabled = true;
        internal bool m_isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

        internal abstract Physics.Box WorldBox();
    }

    public sealed class BoxCollider : Collider
    {
        Vector3 m_size = Vector3.one;
        public Vector3 size { get { return m_size; } set { m_size = value; } }

        internal override Physics.Box WorldBox()
        {
            Transform t = gameObject.transform;
            Quaternion r = t.rotation;
            Vector3 h = Vector3.Mul(Vector3.Abs(Vector3.Scale(m_size, t.lossyScale)), 0.5f);
            return new Physics.Box(t.position, Quaternion.Rotate(r, Vector3.Right), Quaternion.Rotate(r, Vector3.Up), Quaternion.Rotate(r, Vector3.Forward), h);
        }

        internal override Component CloneFor(GameObject target)
        {
            return new BoxCollider { m_size = m_size, m_isTrigger = m_isTrigger, m_enabled = m_enabled };
        }
    }

    public sealed class Rigidbody : Component
    {
        Vector3 m_velocity, m_angularVelocity;
        float m_mass = 1f;
        bool m_useGravity = true, m_isKinematic;

        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
        public Vector3 angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }
        public float mass { get { return m_mass; } set { m_mass = value > 1e-7f ? value : 1e-7f; } }
        public bool useGravity { get { return m_useGravity; } set { m_useGravity = value; } }
        public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }

        float Scale(ForceMode mode, bool massDependent)
        {
            float dt = Host.FrameSeconds;
            switch (mode)
            {
                case ForceMode.Force: return massDependent ? dt / m_mass : dt;
                case ForceMode.Acceleration: return dt;
                case ForceMode.Impulse: return massDependent ? 1f / m_mass : 1f;
                default: return 1f;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_isKinematic) return;
            // The velocity changes at once here. Unity stores added forces and applies them in the
            // next physics step, so reading velocity right after this call gives the new value
            // here but the old one in Unity.
            m_velocity = Vector3.Add(m_velocity, Vector3.Mul(force, Scale(mode, true)));
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (m_isKinematic) return;
            m_velocity = Vector3.Add(m_velocity, Vector3.Mul(force, Scale(mode, true)));
            Vector3 arm = Vector3.Sub(position, gameObject.transform.position);
            ApplyTorque(Vector3.Cross(arm, force), mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (m_isKinematic) return;
            ApplyTorque(torque, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            if (m_isKinematic) return;
            ApplyTorque(Quaternion.Rotate(gameObject.transform.rotation, torque), mode);
        }

        /// <summary>Angular velocity change through the box's inertia (the collider's box, else a unit cube).</summary>
        void ApplyTorque(Vector3 torque, ForceMode mode)
        {
            Transform t = gameObject.transform;
            Collider col = gameObject.GetComponent<Collider>();
            BoxCollider box = col as BoxCollider;
            Vector3 s = Vector3.Abs(Vector3.Scale(box != null ? box.size : Vector3.one, t.lossyScale));
            float m = (mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange) ? 1f : m_mass;
            Vector3 inertia = new Vector3(m * (s.y * s.y + s.z * s.z) / 12f, m * (s.x * s.x + s.z * s.z) / 12f, m * (s.x * s.x + s.y * s.y) / 12f);
            float floor = m * 1e-3f;
            Quaternion r = t.rotation;
            Vector3 local = Quaternion.Rotate(Quaternion.Inverse(r), torque);
            local = new Vector3(local.x / Math.Max(inertia.x, floor), local.y / Math.Max(inertia.y, floor), local.z / Math.Max(inertia.z, floor));
            float k = (mode == ForceMode.Force || mode == ForceMode.Acceleration) ? Host.FrameSeconds : 1f;
            m_angularVelocity = Vector3.Add(m_angularVelocity, Vector3.Mul(Quaternion.Rotate(r, local), k));
        }

        internal void Integrate(float dt)
        {
            if (m_isKinematic) return;
            if (m_useGravity) m_velocity = Vector3.Add(m_velocity, new Vector3(0f, Physics.Gravity * dt, 0f));
            Transform t = gameObject.transform;
            t.position = Vector3.Add(t.position, Vector3.Mul(m_velocity, dt));
            // the engine's defaults: an angular drag of 0.05 and a maximum angular velocity of 7 rad/s
            m_angularVelocity = Vector3.Mul(m_angularVelocity, Math.Max(0f, 1f - 0.05f * dt));
            float w = m_angularVelocity.Length;
            if (w > 7f) { m_angularVelocity = Vector3.Mul(m_angularVelocity, 7f / w); w = 7f; }
            if (w > 0f) t.rotation = Quaternion.Mul(Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, m_angularVelocity), t.rotation);
        }

        internal override Component CloneFor(GameObject target)
        {
            return new Rigidbody { m_mass = m_mass, m_useGravity = m_useGravity, m_isKinematic = m_isKinematic };
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_normal, m_point;
        public Vector3 normal { get { return m_normal; } }
    }

    public sealed class Collision
    {
        internal Collider m_collider;
        internal ContactPoint[] m_contacts;
        /// <summary>The other object's collider.</summary>
        public Collider collider { get { return m_collider; } }
        public ContactPoint[] contacts { get { return m_contacts; } }
    }

    public struct RaycastHit
    {
        internal Collider m_collider;
        internal Vector3 m_point;
        internal float m_distance;
        public Collider collider { get { return m_collider; } }
        public Vector3 point { get { return m_point; } }
    }

    public static class Physics
    {
        internal const float Gravity = -9.81f;
        const float Eps = 1e-4f;

        /// <summary>Oriented box: centre, three unit axes, half extents (any may be zero).</summary>
        internal struct Box
        {
            public Vector3 c;
            public Vector3[] a;
            public Vector3 h;
            public Box(Vector3 c, Vector3 a0, Vector3 a1, Vector3 a2, Vector3 h) { this.c = c; a = new[] { a0, a1, a2 }; this.h = h; }
            public float Radius(Vector3 axis)
            {
                return h.x * Math.Abs(Vector3.Dot(a[0], axis)) + h.y * Math.Abs(Vector3.Dot(a[1], axis)) + h.z * Math.Abs(Vector3.Dot(a[2], axis));
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity); }

        /// <summary>Every active collider box the ray enters within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = ray.direction;
            if (dir.Length < 0.5f) return hits.ToArray();
            foreach (Collider col in ActiveColliders())
            {
                float t;
                if (RayBox(ray.origin, dir, col.WorldBox(), out t) && t <= maxDistance)
                    hits.Add(new RaycastHit { m_collider = col, m_distance = t, m_point = Vector3.Add(ray.origin, Vector3.Mul(dir, t)) });
            }
            // Unity returns RaycastAll hits in no set order, while here they are always sorted by
            // distance.
            hits.Sort((p, q) => p.m_distance.CompareTo(q.m_distance));
            return hits.ToArray();
        }

        static bool RayBox(Vector3 origin, Vector3 dir, Box b, out float tEnter)
        {
            tEnter = 0f;
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            Vector3 rel = Vector3.Sub(origin, b.c);
            for (int i = 0; i < 3; i++)
            {
                double o = Vector3.Dot(rel, b.a[i]), d = Vector3.Dot(dir, b.a[i]), h = b.h[i] + Eps;
                if (Math.Abs(d) < 1e-9)
                {
                    if (Math.Abs(o) > h) return false;
                    continue;
                }
                double t1 = (-h - o) / d, t2 = (h - o) / d;
                if (t1 > t2) { double x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false; // starts inside the box (or the box is behind)
            tEnter = (float)tmin;
            return true;
        }

        /// <summary>Separating-axis test; touching counts. normal: axis of least overlap pointing from b to a.</summary>
        internal static bool Overlap(Box a, Box b, out Vector3 normal, out float depth)
        {
            normal = Vector3.Up; depth = float.MaxValue;
            Vector3 d = Vector3.Sub(a.c, b.c);
            List<Vector3> axes = new List<Vector3>(15);
            axes.AddRange(a.a); axes.AddRange(b.a);
            int faceAxes = 6;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 x = Vector3.Cross(a.a[i], b.a[j]);
                    if (x.Length > 1e-4f) axes.Add(x.Normalized);
                }
            for (int k = 0; k < axes.Count; k++)
            {
                Vector3 L = axes[k];
                float dist = Vector3.Dot(d, L);
                float overlap = a.Radius(L) + b.Radius(L) - Math.Abs(dist);
                if (overlap < -Eps) return false;
                if (k < faceAxes && overlap < depth - 1e-6f)
                {
                    depth = Math.Max(overlap, 0f);
                    normal = dist >= 0f ? L : Vector3.Sub(Vector3.zero, L);
                }
            }
            return true;
        }

        internal static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Host.LiveView())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && c is Collider && ((Collider)c).m_enabled) list.Add((Collider)c);
            }
            return list;
        }

        static HashSet<long> s_touching = new HashSet<long>();

        internal static void ResetState() { s_touching = new HashSet<long>(); }

        struct Contact { public Collider a, b; public Vector3 normal; public Vector3 point; }

        /// <summary>One physics step: move the bodies, push dynamic bodies out of static boxes, report new contacts.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Host.LiveView())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null) rb.Integrate(dt);
            }
            List<Collider> cols = ActiveColliders();
            int count = cols.Count;
            Box[] boxes = new Box[count];
            Rigidbody[] bodies = new Rigidbody[count];
            float[] radii = new float[count];
            for (int i = 0; i < count; i++)
            {
                boxes[i] = cols[i].WorldBox();
                bodies[i] = cols[i].gameObject.GetComponent<Rigidbody>();
                radii[i] = boxes[i].h.Length;
            }
            HashSet<long> now = new HashSet<long>();
            List<Contact> begun = new List<Contact>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rbb = bodies[j];
                    if (ra == null && rbb == null) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (Vector3.Sub(boxes[i].c, boxes[j].c).Length > radii[i] + radii[j] + 2 * Eps) continue;
                    Vector3 n; float depth;
                    if (!Overlap(boxes[i], boxes[j], out n, out depth)) continue;
                    // Only a non-kinematic body against a collider without a rigidbody is pushed
                    // out, with no bounce or friction. Two dynamic bodies pass through each other
                    // here, while Unity resolves every contact between solid colliders.
                    if (!a.m_isTrigger && !b.m_isTrigger)
                    {
                        if (ra != null && !ra.isKinematic && rbb == null) { PushOut(ra, n, depth); Refresh(cols, boxes, radii, ra.gameObject); }
                        else if (rbb != null && !rbb.isKinematic && ra == null) { PushOut(rbb, Vector3.Sub(Vector3.zero, n), depth); Refresh(cols, boxes, radii, rbb.gameObject); }
                    }
                    // The pair is recorded and reported even when its only bodies are kinematic
                    // and neither collider is a trigger. Unity sends no collision messages between
                    // a kinematic body and a collider without a rigidbody, or between two
                    // kinematic bodies.
                    long key = ((long)Math.Min(a.m_id, b.m_id) << 32) | (uint)Math.Max(a.m_id, b.m_id);
                    now.Add(key);
                    if (!s_touching.Contains(key))
                        begun.Add(new Contact { a = a, b = b, normal = n, point = Vector3.Mul(Vector3.Add(boxes[i].c, boxes[j].c), 0.5f) });
                }
            }
            s_touching = now;
            // Only the Enter messages are sent here; Unity also sends Stay and Exit messages, and
            // these never arrive.
            foreach (Contact c in begun)
            {
                if (c.a.m_isTrigger || c.b.m_isTrigger)
                {
                    Host.SendMessageTo(c.a.gameObject, "OnTriggerEnter", c.b);
                    Host.SendMessageTo(c.b.gameObject, "OnTriggerEnter", c.a);
                }
                else
                {
                    Host.SendMessageTo(c.a.gameObject, "OnCollisionEnter", new Collision { m_collider = c.b, m_contacts = new[] { new ContactPoint { m_normal = c.normal, m_point = c.point } } });
                    Host.SendMessageTo(c.b.gameObject, "OnCollisionEnter", new Collision { m_collider = c.a, m_contacts = new[] { new ContactPoint { m_normal = Vector3.Sub(Vector3.zero, c.normal), m_point = c.point } } });
                }
            }
        }

        static void Refresh(List<Collider> cols, Box[] boxes, float[] radii, GameObject moved)
        {
            for (int k = 0; k < cols.Count; k++)
                if (ReferenceEquals(cols[k].gameObject, moved)) { boxes[k] = cols[k].WorldBox(); radii[k] = boxes[k].h.Length; }
        }

        /// <summary>Moves the body out along n (pointing towards it) and removes its velocity into the other box.</summary>
        static void PushOut(Rigidbody body, Vector3 n, float depth)
        {
            Transform t = body.gameObject.transform;
            t.position = Vector3.Add(t.position, Vector3.Mul(n, depth));
            float vn = Vector3.Dot(body.velocity, n);
            if (vn < 0f) body.velocity = Vector3.Sub(body.velocity, Vector3.Mul(n, vn));
        }
    }
}

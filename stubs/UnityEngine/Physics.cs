// Stand-in for the game engine's physics queries and contact messages (rays, overlaps and contacts use colliders' world boxes; a continuous body meets what lies along its last step; two moving bodies meeting share their speed along the contact), written from the calls in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Vector2 m_UV;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        /// <summary>
        /// In this stub textureCoord holds the hit point's place on the struck face of the
        /// collider's world box, for any kind of collider. In Unity it is filled only for mesh
        /// colliders and is Vector2.zero for others.
        /// </summary>
        public Vector2 textureCoord { get { return m_UV; } }
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                if (rb != null) return rb.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_This;
        internal Collider m_Other;
        internal float m_Separation;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public Collider thisCollider { get { return m_This; } }
        public Collider otherCollider { get { return m_Other; } }
        public float separation { get { return m_Separation; } }
    }

    // What a collision looks like from one side: the other collider, its body and the contact.
    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        /// <summary>
        /// Describe always fills this with exactly one contact at the centre of the two boxes'
        /// overlap. Unity can report several contact points for one collision, for example at the
        /// corners of a box resting on a floor.
        /// </summary>
        internal ContactPoint[] m_Contacts;
        internal Vector3 m_RelativeVelocity;

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Rigidbody; } }
        public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider != null ? m_Collider.transform : null; } }
        public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider != null ? m_Collider.gameObject : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public int contactCount { get { return m_Contacts.Length; } }
        public ContactPoint GetContact(int index) { return m_Contacts[index]; }
        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.Raycast(new Ray(origin, direction), direction, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.Raycast(ray, ray.direction, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var all = new List<RaycastHit>();
            PhysicsWorld.Raycast(ray, ray.direction, maxDistance, layerMask, queryTriggerInteraction, all, out RaycastHit _);
            return all.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            float r2 = radius * radius;
            foreach (Collider c in PhysicsWorld.LiveColliders())
                if (PhysicsWorld.Matches(c, layerMask, queryTriggerInteraction) && c.bounds.SqrDistance(position) <= r2) found.Add(c);
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) return;
            PhysicsWorld.Ignore(collider1, collider2, ignore);
        }
    }

    // The registry of colliders and bodies, the fixed step that moves bodies and sends contact
    // messages, and the ray test.
    internal static class PhysicsWorld
    {
        sealed class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<ConstantForce> constantForces = new List<ConstantForce>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        static PhysicsWorld() { EngineRuntime.AfterFixedUpdate += Step; }

        internal static void Add(Collider c) { colliders.Add(c); }
        internal static void Remove(Collider c) { colliders.Remove(c); }
        internal static void Add(Rigidbody r) { bodies.Add(r); }
        internal static void Remove(Rigidbody r) { bodies.Remove(r); }
        internal static void Add(ConstantForce f) { constantForces.Add(f); }
        internal static void Remove(ConstantForce f) { constantForces.Remove(f); }

        static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        internal static void Ignore(Collider a, Collider b, bool ignore)
        {
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        internal static List<Collider> LiveColliders()
        {
            colliders.RemoveAll(c => c.destroyed);
            var list = new List<Collider>(colliders.Count);
            foreach (Collider c in colliders) if (c.Live) list.Add(c);
            return list;
        }

        internal static bool Matches(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
            if (!c.isTrigger) return true;
            return q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && Physics.queriesHitTriggers);
        }

        // Nearest hit first into hit; every hit into all when it is given. A ray that starts inside
        // a box does not hit that box.
        internal static bool Raycast(Ray ray, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q,
            List<RaycastHit> all, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (direction.sqrMagnitude < 1e-12f) return false;
            bool any = false;
            foreach (Collider c in LiveColliders())
            {
                if (!Matches(c, layerMask, q) || !RaycastOne(c, ray, maxDistance, out RaycastHit h)) continue;
                all?.Add(h);
                if (!any || h.m_Distance < hit.m_Distance) hit = h;
                any = true;
            }
            return any;
        }

        internal static bool RaycastOne(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds b = c.bounds;
            // The ray is tested against the collider's axis-aligned world bounds, not its shape as
            // in Unity. A sphere, capsule or rotated box is therefore hit on the flat face of its
            // box, and the normal is always one of the six axis directions.
            if (!b.IntersectRay(ray, out float d, out int axis) || axis < 0 || d > maxDistance) return false;
            Vector3 p = ray.GetPoint(d);
            Vector3 n = Vector3.zero;
            float sign = Bounds.Axis(ray.direction, axis) > 0f ? -1f : 1f;
            if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
            Vector3 lo = b.min, size = b.size;
            float U(int i) { float s = Bounds.Axis(size, i); return s > 0f ? Mathf.Clamp01((Bounds.Axis(p, i) - Bounds.Axis(lo, i)) / s) : 0.5f; }
            Vector2 uv = axis == 0 ? new Vector2(U(2), U(1)) : axis == 1 ? new Vector2(U(0), U(2)) : new Vector2(U(0), U(1));
            hit = new RaycastHit { m_Point = p, m_Normal = n, m_Distance = d, m_UV = uv, m_Collider = c };
            return true;
        }

        // ---- the fixed step ----

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            constantForces.RemoveAll(f => f.destroyed);
            foreach (ConstantForce f in constantForces.ToArray()) f.Apply();
            bodies.RemoveAll(r => r.destroyed);
            swept.Clear();
            foreach (Rigidbody r in bodies.ToArray())
            {
                Vector3 from = r.transform.position;
                r.Integrate(dt);
                if (r.collisionDetectionMode != CollisionDetectionMode.Discrete) swept[r] = r.transform.position - from;
            }
            // Here contacts only send messages and, through Push, change velocities. Bodies that
            // overlap are never moved apart, where Unity's solver would separate them.
            FindContacts();
        }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        // Continuous detection: a body's box meets another anywhere along the step it moved (the
        // other's own step taken off).
        static readonly Dictionary<Rigidbody, Vector3> swept = new Dictionary<Rigidbody, Vector3>();

        static bool Meet(Bounds a, Rigidbody ra, Bounds b, Rigidbody rb)
        {
            if (a.Intersects(b)) return true;
            Vector3 step = Step(ra) - Step(rb);
            if (step.sqrMagnitude < 1e-12f) return false;
            b.Expand(a.size);
            return b.IntersectRay(new Ray(a.center - step, step), out float d) && d <= step.magnitude;
        }

        static Vector3 Step(Rigidbody r) { return r != null && swept.TryGetValue(r, out Vector3 s) ? s : Vector3.zero; }

        static void FindContacts()
        {
            var live = new List<Collider>();
            var rbs = new List<Rigidbody>();
            foreach (Collider c in LiveColliders())
            {
                Rigidbody rb = c.attachedRigidbody;
                if (rb != null && !rb.detectCollisions) continue;
                if (c is CharacterController cc && !cc.detectCollisions) continue;
                live.Add(c);
                rbs.Add(rb);
            }
            int n = live.Count;
            var boxes = new Bounds[n];
            var moving = new bool[n];
            for (int i = 0; i < n; i++)
            {
                boxes[i] = live[i].bounds;
                moving[i] = rbs[i] != null || live[i] is CharacterController;
            }

            var now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < n; i++)
            {
                if (!moving[i]) continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || (moving[j] && j < i)) continue;
                    if (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j])) continue;
                    Collider a = live[i], b = live[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Solid contacts need a body the engine moves: a Rigidbody that is not kinematic.
                    if (!trigger && !Dynamic(rbs[i]) && !Dynamic(rbs[j])) continue;
                    if (!Meet(boxes[i], rbs[i], boxes[j], rbs[j])) continue;
                    var key = Key(a, b);
                    if (ignored.Contains(key)) continue;
                    now[key] = new Contact { a = a, b = b, trigger = trigger };
                }
            }

            Dictionary<(int, int), Contact> before = contacts;
            contacts = now;
            foreach (var pair in before)
            {
                if (now.TryGetValue(pair.Key, out Contact c) && c.trigger == pair.Value.trigger) continue;
                // A contact that ends because a collider was disabled, deactivated or destroyed ends quietly.
                if (!pair.Value.a.Live || !pair.Value.b.Live) continue;
                Send(pair.Value, pair.Value.trigger ? "OnTriggerExit" : "OnCollisionExit");
            }
            foreach (var pair in now)
            {
                // A collider a script of this step has since deactivated, disabled or destroyed gets no more messages.
                if (!pair.Value.a.Live || !pair.Value.b.Live) continue;
                bool stay = before.TryGetValue(pair.Key, out Contact c) && c.trigger == pair.Value.trigger;
                string name = pair.Value.trigger ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : (stay ? "OnCollisionStay" : "OnCollisionEnter");
                if (!stay && !pair.Value.trigger) Push(pair.Value.a, pair.Value.b);
                Send(pair.Value, name);
            }
        }

        // Two bodies the engine moves meeting: their speeds along the contact normal become one,
        // shared by mass so the momentum is kept (no bounce), and a sleeping one wakes.
        static void Push(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (!Dynamic(ra) || !Dynamic(rb)) return;
            Vector3 n = Describe(a, b).m_Contacts[0].m_Normal;
            // Mass comes from the body's Mass member. Friction and any bounciness a Unity physic
            // material would add play no part here.
            float closing = Vector3.Dot(ra.velocity - rb.velocity, n), ma = ra.Mass, mb = rb.Mass;
            if (closing >= 0f) return;
            ra.velocity -= n * (closing * mb / (ma + mb));
            rb.velocity += n * (closing * ma / (ma + mb));
        }

        static void Send(Contact c, string name)
        {
            if (c.trigger)
            {
                Deliver(c.a, name, c.b);
                Deliver(c.b, name, c.a);
                return;
            }
            Deliver(c.a, name, Describe(c.a, c.b));
            Deliver(c.b, name, Describe(c.b, c.a));
        }

        // The collision as self sees it: the other side, and one contact between the two boxes
        // with its normal pointing from the other toward self.
        static Collision Describe(Collider self, Collider other)
        {
            bool selfAlive = self.go != null && !self.destroyed, otherAlive = other.go != null && !other.destroyed;
            Bounds bs = selfAlive ? self.bounds : new Bounds(), bo = otherAlive ? other.bounds : new Bounds();
            // When one side has been destroyed, its box is an empty Bounds at the origin. The
            // overlap, point and normal then come from that box, not from where the collider last
            // was.
            Vector3 lo = new Vector3(Math.Max(bs.min.x, bo.min.x), Math.Max(bs.min.y, bo.min.y), Math.Max(bs.min.z, bo.min.z));
            Vector3 hi = new Vector3(Math.Min(bs.max.x, bo.max.x), Math.Min(bs.max.y, bo.max.y), Math.Min(bs.max.z, bo.max.z));
            Vector3 point = (lo + hi) * 0.5f;
            Vector3 depth = hi - lo;
            Vector3 delta = bs.center - bo.center;
            Vector3 normal;
            float sep;
            if (depth.x <= depth.y && depth.x <= depth.z) { normal = new Vector3(delta.x >= 0f ? 1f : -1f, 0f, 0f); sep = -depth.x; }
            else if (depth.y <= depth.z) { normal = new Vector3(0f, delta.y >= 0f ? 1f : -1f, 0f); sep = -depth.y; }
            else { normal = new Vector3(0f, 0f, delta.z >= 0f ? 1f : -1f); sep = -depth.z; }
            Rigidbody selfRb = selfAlive ? self.attachedRigidbody : null;
            Rigidbody otherRb = otherAlive ? other.attachedRigidbody : null;
            Vector3 vs = selfRb != null ? selfRb.velocity : Vector3.zero;
            Vector3 vo = otherRb != null ? otherRb.velocity : Vector3.zero;
            var contact = new ContactPoint { m_Point = point, m_Normal = normal, m_This = self, m_Other = other, m_Separation = sep };
            // relativeVelocity is the other body's velocity minus this one's. A side with no body,
            // or a destroyed one, counts as still, with zero velocity.
            return new Collision { m_Collider = other, m_Rigidbody = otherRb, m_Contacts = new[] { contact }, m_RelativeVelocity = vo - vs };
        }

        // To the scripts on the collider's object and on its body's object, enabled or not.
        static void Deliver(Collider to, string name, object arg)
        {
            GameObject go = to.go;
            if (go == null || go.destroyed) return;
            Rigidbody rb = to.destroyed ? null : to.attachedRigidbody;
            DeliverTo(go, name, arg);
            if (rb != null && rb.gameObject != go) DeliverTo(rb.gameObject, name, arg);
        }

        static void DeliverTo(GameObject go, string name, object arg)
        {
            foreach (Component comp in go.components.ToArray())
            {
                if (!(comp is MonoBehaviour mb) || mb.destroyed) continue;
                if (Messages.FindMethod(mb.GetType(), name, 1) != null) EngineRuntime.CallMessage(mb, name, arg);
                else EngineRuntime.CallMessage(mb, name);
            }
        }
    }
}

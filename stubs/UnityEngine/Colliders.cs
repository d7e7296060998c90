// Stand-in for the game engine's colliders and CharacterController (each collider stands for the world box around its shape), written from the calls in src/.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Colliders join the shared physics list when constructed and leave it when destroyed. Every
    /// shape reduces to the world box around it, built from its centre and scaled half-lengths
    /// turned by the transform's rotation. The character controller settles its feet on the tops of
    /// those boxes.
    /// </summary>
    public class Collider : Component
    {
        bool enabledFlag = true;
        bool trigger;

        public Collider() { PhysicsWorld.Add(this); }

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get { return trigger; } set { trigger = value; } }
        public float contactOffset { get; set; } = 0.01f;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = (Rigidbody)t.gameObject.GetComponentNoCreate(typeof(Rigidbody));
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // The world box around the shape; a plain Collider is a unit box.
        public Bounds bounds { get { return go == null ? new Bounds() : ComputeBounds(); } }

        internal virtual Bounds ComputeBounds() { return OrientedBounds(Vector3.zero, Vector3.Scale(new Vector3(0.5f, 0.5f, 0.5f), AbsScale())); }

        internal Vector3 AbsScale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }

        // The world box around a box with the given local centre and world half-lengths along the
        // transform's axes.
        internal Bounds OrientedBounds(Vector3 localCenter, Vector3 half)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 ax = Abs(r * new Vector3(half.x, 0f, 0f));
            Vector3 ay = Abs(r * new Vector3(0f, half.y, 0f));
            Vector3 az = Abs(r * new Vector3(0f, 0f, half.z));
            return new Bounds(t.TransformPoint(localCenter), (ax + ay + az) * 2f);
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal bool Live { get { return !destroyed && go != null && enabledFlag && go.activeInHierarchy; } }

        /// <summary>
        /// This gives the nearest point of the world box, not of the shape as in Unity, so near a
        /// sphere's or capsule's rounded parts the result can lie outside the shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return PhysicsWorld.RaycastOne(this, ray, maxDistance, out hitInfo);
        }

        internal override void OnComponentDestroyed() { PhysicsWorld.Remove(this); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds ComputeBounds() { return OrientedBounds(center, Vector3.Scale(size * 0.5f, AbsScale())); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override Bounds ComputeBounds()
        {
            Vector3 s = AbsScale();
            float r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Bounds ComputeBounds() { return CapsuleBounds(this, center, radius, height, direction); }

        internal static Bounds CapsuleBounds(Collider c, Vector3 center, float radius, float height, int direction)
        {
            Vector3 s = c.AbsScale();
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float across = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            float r = Math.Abs(radius) * across;
            float h = Math.Max(Math.Abs(height) * 0.5f * along, r);
            Vector3 half = direction == 0 ? new Vector3(h, r, r) : direction == 2 ? new Vector3(r, r, h) : new Vector3(r, h, r);
            return c.OrientedBounds(center, half);
        }
    }

    // Without mesh data a mesh collider stands for the unit box of its transform.
    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    // A capsule that moves only when told to; it stands on the highest collider under it, or on
    // the plane y = 0 where there is none.
    public class CharacterController : Collider
    {
        float fallSpeed;

        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public float minMoveDistance { get; set; } = 0.001f;
        public bool detectCollisions { get; set; } = true;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Bounds ComputeBounds() { return CapsuleCollider.CapsuleBounds(this, center, radius, height, 1); }

        /// <summary>
        /// Horizontal motion is applied in full and walls are never hit, unlike Unity; only falling
        /// stops, at the ground top. For example, a bottom of 1, a ground of 0.5 and a motion.y of
        /// -2 give a new bottom of 0.5. slopeLimit and minMoveDistance are not used.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live) return CollisionFlags.None;
            Transform t = transform;
            Vector3 before = t.position;
            Bounds b = bounds;
            float bottom = b.min.y;
            float ground = GroundBelow(b);
            float newBottom = bottom + motion.y;
            if (motion.y <= 0f && newBottom < ground) newBottom = Math.Max(newBottom, Math.Min(ground, bottom));
            Vector3 after = new Vector3(before.x + motion.x, before.y + (newBottom - bottom), before.z + motion.z);
            t.position = after;
            isGrounded = newBottom <= ground + 0.001f;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (after - before) / dt : Vector3.zero;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }

        public bool SimpleMove(Vector3 speed)
        {
            float dt = Time.deltaTime;
            fallSpeed = isGrounded ? 0f : fallSpeed + Physics.gravity.y * dt;
            Move(new Vector3(speed.x, fallSpeed, speed.z) * dt);
            return isGrounded;
        }

        // The top of the highest solid collider under the footprint within a step's reach, else 0.
        float GroundBelow(Bounds b)
        {
            float best = float.NegativeInfinity;
            Vector3 lo = b.min, hi = b.max;
            foreach (Collider c in PhysicsWorld.LiveColliders())
            {
                if (c.isTrigger || c == this || c.transform.IsChildOf(transform)) continue;
                Bounds o = c.bounds;
                Vector3 olo = o.min, ohi = o.max;
                if (olo.x > hi.x || ohi.x < lo.x || olo.z > hi.z || ohi.z < lo.z) continue;
                if (ohi.y <= lo.y + stepOffset + skinWidth && ohi.y > best) best = ohi.y;
            }
            return float.IsNegativeInfinity(best) ? 0f : best;
        }
    }
}

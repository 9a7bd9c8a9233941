// Stand-in for the engine's 2D physics: box and circle colliders (rotation ignored), bodies moved by
// their forces with drag at each fixed step, ray and circle queries, and the trigger and collision
// messages. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => (Vector2)transform.position + (Vector2)Vector3.Scale(offset, transform.lossyScale);

        public abstract Bounds bounds { get; }

        /// <summary>Distance along the ray where it enters this shape, or -1.</summary>
        internal abstract float Enter(Vector2 origin, Vector2 dir, out Vector2 normal);

        internal abstract float DistanceTo(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        Vector2 Half => new Vector2(Math.Abs(size.x * transform.lossyScale.x), Math.Abs(size.y * transform.lossyScale.y)) * 0.5f;

        public override Bounds bounds => new Bounds(Center, Half * 2f);

        internal override float Enter(Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            normal = Vector2.zero;
            Vector2 min = Center - Half, max = Center + Half;
            // Unity by default reports a ray that starts inside a collider as a hit at distance
            // zero; here the box and the circle both return -1 so it is skipped.
            if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y) return -1;
            float tMin = 0, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                Vector2 n = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin) { tMin = t1; normal = n; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1;
            }
            return tMin;
        }

        internal override float DistanceTo(Vector2 p)
        {
            Vector2 c = Center, h = Half;
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        public override Bounds bounds => new Bounds(Center, Vector3.one * WorldRadius * 2f);

        internal override float Enter(Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            normal = Vector2.zero;
            Vector2 m = origin - Center;
            float r = WorldRadius, c = m.sqrMagnitude - r * r;
            if (c < 0) return -1;
            float b = Vector2.Dot(m, dir), disc = b * b - c;
            if (b > 0 || disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * t - Center).normalized;
            return t;
        }

        internal override float DistanceTo(Vector2 p) => Math.Max((p - Center).magnitude - WorldRadius, 0);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public bool isKinematic;
        Vector2 force;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 f) => force += f;

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                // No gravity is ever added, whereas a dynamic Rigidbody2D in Unity falls under its
                // gravity scale.
                velocity += force * dt;
                velocity *= 1f / (1f + dt * drag);
            }
            force = Vector2.zero;
            if (velocity.sqrMagnitude > 0) position += velocity * dt;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody ? rigidbody.transform : collider ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>The nearest collider on the ray; one the ray starts inside is not hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            if (dir.sqrMagnitude == 0) return best;
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Enter(origin, dir, out Vector2 normal);
                if (t < 0 || t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c, point = origin + dir * t, normal = normal, distance = t };
            }
            return best;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => c.DistanceTo(point) <= radius).ToArray();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca) return b.DistanceTo(ca.Center) < ca.WorldRadius;
            if (b is CircleCollider2D cb) return a.DistanceTo(cb.Center) < cb.WorldRadius;
            Bounds x = a.bounds, y = b.bounds;
            return x.min.x < y.max.x && y.min.x < x.max.x && x.min.y < y.max.y && y.min.y < x.max.y;
        }

        internal static void Clear() => contacts.Clear();

        /// <summary>Moves the bodies, then sends the trigger and collision messages of the step.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Integrate(dt);

            Collider2D[] all = Colliders(~0).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // One rigidbody is enough here, so a kinematic body touching a static collider
                    // still gets OnCollisionEnter2D, which Unity does not send by default for that
                    // pair.
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool isNew = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, b, isNew ? "OnTriggerEnter2D" : "OnTriggerStay2D", false);
                    }
                    else if (isNew)
                    {
                        // Only the enter message is sent for solid contacts; Unity also sends
                        // OnCollisionStay2D and OnCollisionExit2D.
                        Notify(a, b, "OnCollisionEnter2D", true);
                    }
                }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && a && b && a.enabled && b.enabled && (a.isTrigger || b.isTrigger))
                    Notify(a, b, "OnTriggerExit2D", false);
            contacts = now;
        }

        static void Notify(Collider2D a, Collider2D b, string message, bool collision)
        {
            Send(a, b, message, collision);
            Send(b, a, message, collision);
        }

        static void Send(Collider2D self, Collider2D other, string message, bool collision)
        {
            object arg = collision ? new Collision2D { collider = other } : (object)other;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Behaviour c in go.GetComponents<Behaviour>())
                    if (self && other) Engine.Send(c, message, arg);
        }
    }
}

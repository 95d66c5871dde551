// Stand-in for Unity's 2D physics (no engine here): circle and box colliders, Rigidbody2D moving by velocity with
// drag and impulses and stopping at solid colliders, trigger messages with Unity's rules, and Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// Unity's Rigidbody2D is a Component with no enabled flag, while this one is a Behaviour, and
    /// Simulate skips it when disabled.
    /// </summary>
    public class Rigidbody2D : Behaviour
    {
        [SerializeField] bool m_IsKinematic;
        public float gravityScale = 1f;
        public float drag;
        public float mass = 1f;
        [NonSerialized] public Vector2 velocity;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!m_IsKinematic)
            {
                // A Force-mode push changes velocity at once, scaled by fixedDeltaTime over mass.
                // In Unity the force is gathered and applied at the next physics step.
                velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Time.fixedDeltaTime / mass);
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal Vector2 Center
        {
            get { return transform.TransformPoint(offset); }
        }

        internal abstract float BoundRadius { get; }
        internal abstract bool Contains(Vector2 p);
        internal abstract float RayEntry(Vector2 origin, Vector2 dir);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override float BoundRadius
        {
            get { return WorldRadius; }
        }

        internal override bool Contains(Vector2 p)
        {
            return (p - Center).sqrMagnitude <= WorldRadius * WorldRadius;
        }

        internal override float RayEntry(Vector2 origin, Vector2 dir)
        {
            Vector2 m = origin - Center;
            float r = WorldRadius;
            float c = Vector2.Dot(m, m) - r * r;
            if (c <= 0f)
            {
                return 0f;
            }
            float b = Vector2.Dot(m, dir);
            float disc = b * b - c;
            return b > 0f || disc < 0f ? -1f : -b - Mathf.Sqrt(disc);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 AxisX
        {
            get { return transform.rotation * Vector3.right; }
        }

        internal Vector2 AxisY
        {
            get { return transform.rotation * Vector3.up; }
        }

        internal Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2f;
            }
        }

        internal override float BoundRadius
        {
            get { return Half.magnitude; }
        }

        internal Vector2 Local(Vector2 p)
        {
            Vector2 d = p - Center;
            return new Vector2(Vector2.Dot(d, AxisX), Vector2.Dot(d, AxisY));
        }

        internal override bool Contains(Vector2 p)
        {
            Vector2 l = Local(p);
            Vector2 h = Half;
            return Mathf.Abs(l.x) <= h.x && Mathf.Abs(l.y) <= h.y;
        }

        internal override float RayEntry(Vector2 origin, Vector2 dir)
        {
            Vector2 o = Local(origin);
            Vector2 d = new Vector2(Vector2.Dot(dir, AxisX), Vector2.Dot(dir, AxisY));
            Vector2 h = Half;
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y;
                float di = i == 0 ? d.x : d.y;
                float hi = i == 0 ? h.x : h.y;
                if (Mathf.Abs(di) < 1e-8f)
                {
                    if (Mathf.Abs(oi) > hi)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (-hi - oi) / di;
                float t2 = (hi - oi) / di;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax)
                {
                    return -1f;
                }
            }
            return tMin;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        internal static void ResetLayers()
        {
            Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
        }

        static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (Behaviour b in Engine.behaviours)
            {
                if (b is Collider2D c && c.enabled && !c.destroyed && c.go.Live)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            bool point = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = point ? Vector2.zero : direction.normalized;
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0)
                {
                    continue;
                }
                float t = point ? (c.Contains(origin) ? 0f : -1f) : c.RayEntry(origin, dir);
                if (t >= 0f && t <= distance && t < best.distance)
                {
                    best = new RaycastHit2D { collider = c, point = origin + dir * t, distance = t };
                }
            }
            if (best.collider == null)
            {
                best.distance = 0f;
            }
            return best;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.Center;
            Vector2 cb = b.Center;
            float reach = a.BoundRadius + b.BoundRadius;
            if ((ca - cb).sqrMagnitude > reach * reach)
            {
                return false;
            }
            if (a is CircleCollider2D && b is CircleCollider2D)
            {
                return true;
            }
            if (a is BoxCollider2D && b is CircleCollider2D)
            {
                return Overlap(b, a);
            }
            if (a is CircleCollider2D circle)
            {
                var box = (BoxCollider2D)b;
                Vector2 l = box.Local(ca);
                Vector2 h = box.Half;
                Vector2 nearest = new Vector2(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y));
                return (l - nearest).sqrMagnitude <= circle.WorldRadius * circle.WorldRadius;
            }
            var x = (BoxCollider2D)a;
            var y = (BoxCollider2D)b;
            foreach (Vector2 axis in new[] { x.AxisX, x.AxisY, y.AxisX, y.AxisY })
            {
                float distance = Mathf.Abs(Vector2.Dot(cb - ca, axis));
                if (distance > Extent(x, axis) + Extent(y, axis))
                {
                    return false;
                }
            }
            return true;
        }

        static float Extent(BoxCollider2D box, Vector2 axis)
        {
            Vector2 h = box.Half;
            return h.x * Mathf.Abs(Vector2.Dot(box.AxisX, axis)) + h.y * Mathf.Abs(Vector2.Dot(box.AxisY, axis));
        }

        static bool Interacts(Collider2D a, Collider2D b)
        {
            return !ignored[a.go.layer, b.go.layer];
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> live = LiveColliders();
            foreach (Behaviour b in Engine.behaviours.ToArray())
            {
                if (b is Rigidbody2D body && !body.destroyed && body.enabled && body.go.Live)
                {
                    Move(body, dt, live);
                }
            }
            var now = new Dictionary<long, Collider2D[]>();
            var centers = live.ConvertAll(c => c.Center);
            var reach = live.ConvertAll(c => c.BoundRadius);
            var bodies = live.ConvertAll(c => c.attachedRigidbody);
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i];
                    Collider2D b = live[j];
                    float r = reach[i] + reach[j];
                    if ((!a.isTrigger && !b.isTrigger) || (bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j]
                        || !Interacts(a, b) || (centers[i] - centers[j]).sqrMagnitude > r * r)
                    {
                        continue;
                    }
                    if (!a.go.Live || !b.go.Live || !a.enabled || !b.enabled || !Overlap(a, b))
                    {
                        continue;
                    }
                    long key = Key(a, b);
                    now[key] = new[] { a, b };
                    Notify(a, b, contacts.ContainsKey(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
            }
            foreach (KeyValuePair<long, Collider2D[]> pair in contacts)
            {
                if (!now.ContainsKey(pair.Key))
                {
                    Notify(pair.Value[0], pair.Value[1], "OnTriggerExit2D");
                }
            }
            contacts = now;
        }

        static long Key(Collider2D a, Collider2D b)
        {
            int x = Math.Min(a.GetInstanceID(), b.GetInstanceID());
            int y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
            return ((long)x << 32) | (uint)y;
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        static void Deliver(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || !self.go.Live)
            {
                return;
            }
            SendTo(self.go, other, message);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.go != self.go)
            {
                SendTo(body.go, other, message);
            }
        }

        static void SendTo(GameObject go, Collider2D other, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.Live)
                {
                    Engine.Send(mb, message, other);
                }
            }
        }

        /// <summary>
        /// There is no contact solver here: a dynamic body that would overlap a solid collider is
        /// put back where it was and its velocity is set to zero. Unlike Unity, it is not pushed
        /// out or slid along the surface, and no OnCollision messages are sent.
        /// </summary>
        static void Move(Rigidbody2D body, float dt, List<Collider2D> live)
        {
            if (!body.isKinematic)
            {
                body.velocity += gravity * (body.gravityScale * dt);
                body.velocity *= 1f / (1f + body.drag * dt);
            }
            if (body.velocity.sqrMagnitude < 1e-12f)
            {
                return;
            }
            Transform t = body.transform;
            Vector3 before = t.position;
            t.position = before + (Vector3)(body.velocity * dt);
            if (!body.isKinematic && Blocked(body, live))
            {
                t.position = before;
                body.velocity = Vector2.zero;
            }
        }

        static bool Blocked(Rigidbody2D body, List<Collider2D> live)
        {
            foreach (Collider2D mine in live)
            {
                if (mine.isTrigger || mine.attachedRigidbody != body)
                {
                    continue;
                }
                foreach (Collider2D other in live)
                {
                    if (!other.isTrigger && other.attachedRigidbody != body && Interacts(mine, other) && Overlap(mine, other))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

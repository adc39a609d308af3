// Stand-in for the Unity engine (not the engine): plain 2D physics. Every collider is an axis-aligned box;
// dynamic bodies fall, move by their velocity and are pushed out of solid boxes; overlaps give trigger and
// collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 HalfSize(Vector3 scale) { return Vector2.zero; }

        internal bool Active { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        /// <summary>
        /// The box uses position, offset and lossy scale but not rotation, so a rotated collider
        /// keeps its unrotated box here, unlike Unity.
        /// </summary>
        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            Vector2 c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y), h = HalfSize(s);
            min = c - h;
            max = c + h;
        }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize(Vector3 s) { return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is treated as the square around it, sized by the larger of the x and y scales,
        /// so its corners hit things here where Unity's round collider would not.
        /// </summary>
        internal override Vector2 HalfSize(Vector3 s) { float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public RigidbodyType2D bodyType;
        [NonSerialized] internal bool moving;
        [NonSerialized] internal Vector2 moveTo;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// position is ignored here, so the force only changes velocity and adds no torque, whereas
        /// Unity's AddForceAtPosition also turns the body when position is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) { AddForce(force, mode); }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime; }
        public void MovePosition(Vector2 position) { moving = true; moveTo = position; }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;
        /// <summary>
        /// Every mode except VelocityChange adds torque times fixedDeltaTime here, with no inertia,
        /// and maxAngularVelocity is never applied, unlike Unity.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += mode == ForceMode.VelocityChange ? torque : torque * Time.fixedDeltaTime; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float fraction { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Clear() { ignored.Clear(); contacts.Clear(); }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in EngineLoop.objects)
                if (go.activeCached)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.Active) list.Add(col);
            return list;
        }

        static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            Vector2 d = end - start;
            foreach (Collider2D c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                c.Bounds(out Vector2 min, out Vector2 max);
                float t0 = 0, t1 = 1;
                if (!Slab(start.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(start.y, d.y, min.y, max.y, ref t0, ref t1) || t0 >= bestT) continue;
                bestT = t0;
                best = new RaycastHit2D { collider = c, point = start + d * t0, fraction = t0, distance = d.magnitude * t0 };
            }
            return best;
        }

        static bool Slab(float s, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
            float a = (min - s) / d, b = (max - s) / d;
            if (a > b) { float x = a; a = b; b = x; }
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            return Linecast(origin, origin + direction.normalized * distance, layerMask);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in Colliders())
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                if (InMask(c, layerMask) && point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y) found.Add(c);
            }
            return found.ToArray();
        }

        static bool Dynamic(Rigidbody2D rb) { return rb != null && rb.bodyType == RigidbodyType2D.Dynamic; }

        /// <summary>One physics step: moves bodies, pushes them out of solid boxes and sends the contact messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (go.activeCached && go.GetComponent<Rigidbody2D>() is Rigidbody2D rb) bodies.Add(rb);
            foreach (Rigidbody2D rb in bodies)
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                // Gravity is fixed at -9.81 along y here, while Unity takes it from the
                // Physics2D.gravity setting.
                if (Dynamic(rb)) rb.velocity += new Vector2(0, -9.81f * rb.gravityScale * dt);
                Vector3 p = rb.transform.position;
                Vector2 to = rb.moving ? rb.moveTo : new Vector2(p.x, p.y) + rb.velocity * dt;
                rb.moving = false;
                rb.transform.position = new Vector3(to.x, to.y, p.z);
                if (rb.angularVelocity != 0)
                    rb.transform.rotation = Quaternion.Euler(0, 0, rb.transform.rotation.eulerAngles.z + rb.angularVelocity * dt);
            }
            List<Collider2D> cols = Colliders();
            foreach (Rigidbody2D rb in bodies)
            {
                if (!Dynamic(rb)) continue;
                foreach (Collider2D a in cols)
                {
                    if (a.isTrigger || a.attachedRigidbody != rb) continue;
                    foreach (Collider2D b in cols)
                    {
                        if (b.isTrigger || b.attachedRigidbody == rb || ignored.Contains((a, b))) continue;
                        a.Bounds(out Vector2 amin, out Vector2 amax);
                        b.Bounds(out Vector2 bmin, out Vector2 bmax);
                        float ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x), oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
                        if (ox <= 0 || oy <= 0) continue;
                        Vector3 p = rb.transform.position;
                        if (ox < oy)
                        {
                            float dir = amin.x + amax.x < bmin.x + bmax.x ? -1 : 1;
                            rb.transform.position = new Vector3(p.x + dir * ox, p.y, p.z);
                            if (rb.velocity.x * dir < 0) rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                        else
                        {
                            float dir = amin.y + amax.y < bmin.y + bmax.y ? -1 : 1;
                            rb.transform.position = new Vector3(p.x, p.y + dir * oy, p.z);
                            if (rb.velocity.y * dir < 0) rb.velocity = new Vector2(rb.velocity.x, 0);
                        }
                    }
                }
            }
            SendContacts(cols);
        }

        static void SendContacts(List<Collider2D> cols)
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB) || ignored.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(bodyA) && !Dynamic(bodyB)) continue;
                    a.Bounds(out Vector2 amin, out Vector2 amax);
                    b.Bounds(out Vector2 bmin, out Vector2 bmax);
                    float ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x), oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
                    float touch = trigger ? 0 : -0.01f;
                    if (ox > touch && oy > touch) now[(a, b)] = trigger;
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in now)
            {
                bool known = before.ContainsKey(pair.Key);
                if (pair.Value) Both(pair.Key, known ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else if (!known) Both(pair.Key, "OnCollisionEnter2D");
            }
            foreach (var pair in before)
                if (pair.Value && !now.ContainsKey(pair.Key)) Both(pair.Key, "OnTriggerExit2D");
        }

        static void Both((Collider2D a, Collider2D b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (!Object.Alive(self) || !self.gameObject.activeInHierarchy || !Object.Alive(other)) return;
            object arg = other;
            if (message == "OnCollisionEnter2D") arg = new Collision2D { collider = other, otherCollider = self };
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}

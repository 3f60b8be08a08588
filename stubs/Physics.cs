/*
 * Stand-in for Unity's 2D physics: Dynamic bodies fall under Physics2D.gravity and move by their
 * velocity; Kinematic and Static ones stay put. Circle and box colliders (boxes as the bounds of
 * their turned corners) send OnTriggerEnter2D to both objects when they start to overlap; a moving
 * body is swept along its step, and the contacts it makes are sent in the order it meets them. Hinges keep their settings only.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D mType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool simulated = true;
        internal Vector3 stepDelta;

        public RigidbodyType2D bodyType
        {
            get { return mType; }
            set { mType = value; if (value == RigidbodyType2D.Static) velocity = Vector2.zero; }
        }
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mType != RigidbodyType2D.Dynamic) return;
            // The velocity changes at once, and Force mode scales by Time.deltaTime. In Unity a
            // force is applied during the next physics step over its fixed timestep.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }
        internal override void OnActivated() { velocity = Vector2.zero; }
    }

    public struct Ray { }
    public struct RaycastHit { }

    public struct JointAngleLimits2D { public float min, max; }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
        public bool autoConfigureConnectedAnchor;
        public float breakForce = float.PositiveInfinity;
        public JointAngleLimits2D limits;
        public bool useLimits;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        /// <summary>
        /// This defaults to true, unlike Unity, where a new collider is solid. Step never reads
        /// this field: every overlap sends OnTriggerEnter2D, whereas Unity sends OnCollisionEnter2D
        /// when neither collider is a trigger.
        /// </summary>
        public bool isTrigger = true;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is object; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal virtual Vector2 Half { get { return Vector2.zero; } }
        internal virtual float Radius { get { return 0; } }
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 ax = transform.rotation * new Vector3(size.x * s.x / 2, 0, 0);
                Vector3 ay = transform.rotation * new Vector3(0, size.y * s.y / 2, 0);
                return new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
            }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Register(Component c)
        {
            if (c is Rigidbody2D rb) bodies.Add(rb);
            if (c is Collider2D col) colliders.Add(col);
        }
        internal static void Clear()
        {
            bodies.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            touching.Clear();
        }

        struct Shape { public Collider2D col; public Vector2 c, half, delta; public float r; public Rigidbody2D rb; }

        internal static void Step(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            foreach (Rigidbody2D rb in bodies)
            {
                rb.stepDelta = Vector3.zero;
                if (rb.bodyType != RigidbodyType2D.Dynamic || !rb.simulated || !rb.gameObject.activeInHierarchy) continue;
                rb.velocity += gravity * rb.gravityScale * dt;
                rb.stepDelta = rb.velocity * dt;
                rb.transform.position += rb.stepDelta;
            }
            var shapes = new List<Shape>();
            foreach (Collider2D col in colliders)
            {
                if (!col.enabled || !col.gameObject.activeInHierarchy) continue;
                Rigidbody2D rb = col.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                shapes.Add(new Shape { col = col, c = col.Center, half = col.Half, r = col.Radius, rb = rb, delta = rb != null ? (Vector2)rb.stepDelta : Vector2.zero });
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enter = new List<(float, Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (a.rb == null && b.rb == null || a.col.gameObject == b.col.gameObject) continue;
                    float when = Sweep(a, b);
                    if (when < 0) continue;
                    var key = (a.col, b.col);
                    now.Add(key);
                    if (!touching.Contains(key)) enter.Add((when, a.col, b.col));
                }
            // Pairs that stop overlapping are dropped with no message. Unity also sends
            // OnTriggerExit2D when they part and OnTriggerStay2D while they overlap.
            touching = now;
            enter.Sort((x, y) => x.Item1.CompareTo(y.Item1));
            foreach (var (_, a, b) in enter)
            {
                if (a.destroyed || b.destroyed) continue;
                Tell(a.gameObject, b);
                Tell(b.gameObject, a);
            }
        }

        static void Tell(GameObject go, Collider2D other)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && m.isActiveAndEnabled) Host.Send(m, "OnTriggerEnter2D", other);
        }

        /// <summary>The first point of the step (0 to 1) where the two overlap, or -1.</summary>
        static float Sweep(Shape a, Shape b)
        {
            Vector2 d = a.delta - b.delta;
            float size = Math.Max(0.05f, Math.Min(Extent(a), Extent(b)));
            int steps = Math.Min(64, 1 + (int)(d.magnitude / size));
            for (int k = 0; k <= steps; k++)
            {
                Shape s = a;
                s.c = a.c - d * (1 - (float)k / steps);
                if (Overlap(s, b)) return (float)k / steps;
            }
            return -1;
        }
        static float Extent(Shape s) { return s.r > 0 ? s.r : Math.Min(s.half.x, s.half.y); }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.r > 0 && b.r > 0) return (a.c - b.c).magnitude <= a.r + b.r;
            if (a.r > 0) return CircleBox(a, b);
            if (b.r > 0) return CircleBox(b, a);
            return Math.Abs(a.c.x - b.c.x) <= a.half.x + b.half.x && Math.Abs(a.c.y - b.c.y) <= a.half.y + b.half.y;
        }
        static bool CircleBox(Shape c, Shape box)
        {
            float x = Mathf.Clamp(c.c.x, box.c.x - box.half.x, box.c.x + box.half.x);
            float y = Mathf.Clamp(c.c.y, box.c.y - box.half.y, box.c.y + box.half.y);
            return (new Vector2(x, y) - c.c).magnitude <= c.r;
        }
    }
}

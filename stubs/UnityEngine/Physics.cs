// Plain stand-in for the Unity engine: a plain 2D physics step (bodies, distance and spring joints,
// overlap of circles, axis-aligned boxes and edges, collision and trigger messages, no bounce, ignored layer pairs).
// Written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step integrates each live body, relaxes the joints over ten passes, then tests collider
    /// pairs and sends only enter and stay messages; overlapping solid colliders are never pushed
    /// apart.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    /// <summary>Position and rotation are the transform's.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Degrees per second.</summary>
        public float angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f, gravityScale = 1;
        public RigidbodyType2D bodyType;
        [NonSerialized] Vector2 force;
        [NonSerialized] float torque;
        [NonSerialized] Vector2? moveTo;
        [NonSerialized] float? turnTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public float rotation
        {
            get => transform.rotation.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }
        /// <summary>A solid disc of the body's circle collider, else 1 per unit of mass.</summary>
        public float inertia => GetComponent<CircleCollider2D>() is CircleCollider2D c ? 0.5f * mass * c.radius * c.radius : mass;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Force) force += f;
            else if (bodyType == RigidbodyType2D.Dynamic) velocity += f / mass;
        }
        public void AddTorque(float t) => torque += t;
        /// <summary>The body is put there in the next physics step.</summary>
        public void MovePosition(Vector2 p) => moveTo = p;
        public void MoveRotation(float angle) => turnTo = angle;

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                velocity *= 1 / (1 + dt * drag);
                angularVelocity += torque / inertia * dt * Mathf.Rad2Deg;
                angularVelocity *= 1 / (1 + dt * angularDrag);
            }
            force = Vector2.zero;
            torque = 0;
            if (bodyType != RigidbodyType2D.Static)
            {
                position = moveTo ?? position + velocity * dt;
                if (turnTo != null || angularVelocity != 0) rotation = turnTo ?? rotation + angularVelocity * dt;
            }
            moveTo = null;
            turnTo = null;
        }
    }

    /// <summary>Keeps its body and connectedBody at distance, moving whichever is dynamic.</summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float distance = 1;

        internal void Solve()
        {
            Rigidbody2D a = GetComponent<Rigidbody2D>(), b = connectedBody;
            float wa = a.bodyType == RigidbodyType2D.Dynamic ? 1 / a.mass : 0, wb = b.bodyType == RigidbodyType2D.Dynamic ? 1 / b.mass : 0;
            Vector2 d = a.position - b.position;
            float length = d.magnitude;
            if (wa + wb == 0 || length < 1e-6f) return;
            Vector2 n = d / length;
            float shareA = wa / (wa + wb), shareB = wb / (wa + wb), relative = Vector2.Dot(a.velocity - b.velocity, n);
            a.position -= n * ((length - distance) * shareA);
            b.position += n * ((length - distance) * shareB);
            a.velocity -= n * (relative * shareA);
            b.velocity += n * (relative * shareB);
        }
    }
    public class DistanceJoint2D : Joint2D { }
    /// <summary>Pulls like a distance joint while enabled.</summary>
    public class SpringJoint2D : Joint2D { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
                return null;
            }
        }
        /// <summary>
        /// Colliders sit at the transform's position; Unity's collider offset is not modelled.
        /// </summary>
        internal Vector2 center => transform.position;
        internal abstract bool Hits(Vector2 c, float r);
        internal abstract bool Hits(Vector2 min, Vector2 max);
        internal bool Hits(Collider2D o) => o switch
        {
            CircleCollider2D c => Hits(c.center, c.radius),
            BoxCollider2D b => Hits(b.center - b.size / 2, b.center + b.size / 2),
            _ => this is not EdgeCollider2D && o.Hits(this)
        };
        internal static Vector2 Clamp(Vector2 p, Vector2 min, Vector2 max) =>
            new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Hits(Vector2 c, float r) => (c - center).magnitude <= r + radius;
        internal override bool Hits(Vector2 min, Vector2 max) => (Clamp(center, min, max) - center).magnitude <= radius;
    }

    /// <summary>Axis-aligned.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool Hits(Vector2 c, float r) => (Clamp(c, center - size / 2, center + size / 2) - c).magnitude <= r;
        internal override bool Hits(Vector2 min, Vector2 max)
        {
            Vector2 lo = center - size / 2, hi = center + size / 2;
            return lo.x <= max.x && min.x <= hi.x && lo.y <= max.y && min.y <= hi.y;
        }
    }

    /// <summary>Points are relative to its transform.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        IEnumerable<(Vector2, Vector2)> Segments() => points.Zip(points.Skip(1), (p, q) => (center + p, center + q));

        internal override bool Hits(Vector2 c, float r) => Segments().Any(s =>
        {
            Vector2 d = s.Item2 - s.Item1;
            float t = d.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(c - s.Item1, d) / d.sqrMagnitude);
            return (s.Item1 + d * t - c).magnitude <= r;
        });

        internal override bool Hits(Vector2 min, Vector2 max) => Segments().Any(s =>
        {
            Vector2 p = s.Item1, d = s.Item2 - s.Item1;
            float t0 = 0, t1 = 1;
            float[] pk = { -d.x, d.x, -d.y, d.y }, qk = { p.x - min.x, max.x - p.x, p.y - min.y, max.y - p.y };
            for (int i = 0; i < 4; i++)
            {
                if (pk[i] == 0) { if (qk[i] < 0) return false; }
                else if (pk[i] < 0) t0 = Math.Max(t0, qk[i] / pk[i]);
                else t1 = Math.Min(t1, qk[i] / pk[i]);
            }
            return t0 <= t1;
        });
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(int, int)> contacts = new HashSet<(int, int)>(), ignoredLayers = new HashSet<(int, int)>();

        /// <summary>The physics step sends no collision or trigger message for a pair of these layers.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(key);
            else ignoredLayers.Remove(key);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Host.Live<Collider2D>().Where(c => c.Hits(point, radius)).ToArray();

        /// <summary>Moves the bodies, solves the joints, then sends OnCollisionEnter2D, OnTriggerEnter2D and OnTriggerStay2D.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.Live<Rigidbody2D>()) body.Integrate(dt);
            Joint2D[] joints = Host.Live<Joint2D>().Where(j => j.connectedBody && j.GetComponent<Rigidbody2D>()).ToArray();
            // Joints are relaxed by ten plain passes, with anchors at the body positions; Unity's
            // anchors, break forces and spring frequency and damping are not modelled.
            for (int i = 0; i < 10; i++)
                foreach (Joint2D joint in joints) joint.Solve();

            Collider2D[] colliders = Host.Live<Collider2D>();
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // A kinematic body meeting a static or body-less collider, or another
                    // kinematic body, still gets messages here, while Unity by default makes no
                    // contacts for these pairs.
                    if ((ra is null && rb is null) || ra == rb || !a.Hits(b)) continue;
                    if (ignoredLayers.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    bool began = !contacts.Contains(key);
                    // Unity also sends OnCollisionStay2D, OnCollisionExit2D and OnTriggerExit2D,
                    // which this step never sends.
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = began ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        a.gameObject.SendMessage(message, b);
                        b.gameObject.SendMessage(message, a);
                    }
                    else if (began)
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b));
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            contacts = now;
        }
    }
}

// Stand-in for Unity's 2D physics, kept plain: colliders are axis-aligned boxes, a Rigidbody2D
// moves by its velocity (forces added as velocity += force / mass x step, gravity by gravityScale),
// a solid collider stops a body at its edge, overlaps raise the trigger and collision messages on
// both objects, and Raycast tests a ray against the boxes on the mask's layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs 2D physics on axis-aligned boxes: Step integrates each non-kinematic body, moves it
    /// along x and then y as far as solid boxes allow, and compares touching pairs with the
    /// previous step's set to send enter, stay and exit messages, while Raycast picks the nearest
    /// box on the mask's layers.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract Vector2 Extents { get; }
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 e = Extents;
                return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0),
                    new Vector3(2 * e.x * Math.Abs(s.x), 2 * e.y * Math.Abs(s.y), 0));
            }
        }
        internal Rigidbody2D Body => GetComponentInParent<Rigidbody2D>();
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents => size * 0.5f;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Unity treats this shape as a circle, but here it is a square of side 2 × radius in
        /// bounds, movement, contacts and raycasts.
        /// </summary>
        internal override Vector2 Extents => new Vector2(radius, radius);
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;
        Vector2 force;
        float torque;
        public void AddForce(Vector2 f) { force += f; }
        public void AddTorque(float t) { torque += t; }

        internal void Integrate(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            // Torque is divided by mass, where Unity uses the body's rotational inertia, and
            // nothing in Step turns the transform by angularVelocity.
            angularVelocity += torque / mass * dt;
            force = Vector2.zero;
            torque = 0;
        }
    }

    public sealed class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Contact = 0.001f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> active;
        static int activeVersion = -1;

        static List<Collider2D> ActiveColliders()
        {
            if (activeVersion != Engine.version || active == null)
            {
                active = Engine.colliders.Where(c => c.isActiveAndEnabled).ToList();
                activeVersion = Engine.version;
            }
            return active;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            Vector2 d = direction / direction.magnitude;
            foreach (Collider2D c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref t0, ref t1)) continue;
                if (t0 < bestT)
                {
                    bestT = t0;
                    // Only the collider is set, so point, normal, distance and fraction stay at
                    // their defaults, unlike Unity's filled-in hit.
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        internal static void Step(float dt)
        {
            List<Collider2D> all = ActiveColliders();
            Dictionary<Collider2D, Rigidbody2D> bodies = all.ToDictionary(c => c, c => c.Body);
            foreach (Rigidbody2D body in Engine.components.OfType<Rigidbody2D>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList())
            {
                if (body.isKinematic)
                {
                    body.transform.position += (Vector3)(body.velocity * dt);
                    continue;
                }
                body.Integrate(dt);
                List<Collider2D> own = all.Where(c => !c.isTrigger && bodies[c] == body).ToList();
                List<Collider2D> solids = all.Where(c => !c.isTrigger && bodies[c] != body).ToList();
                body.velocity = new Vector2(Move(body, own, solids, body.velocity.x * dt, 0) / dt, body.velocity.y);
                body.velocity = new Vector2(body.velocity.x, Move(body, own, solids, body.velocity.y * dt, 1) / dt);
            }
            Touching(all, bodies);
        }

        /// <summary>Moves a body along one axis as far as the solid boxes it does not already overlap let it.</summary>
        static float Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solids, float delta, int axis)
        {
            if (delta == 0) return 0;
            float allowed = delta;
            foreach (Collider2D mine in own)
            {
                Bounds b = mine.bounds;
                foreach (Collider2D other in solids)
                {
                    Bounds o = other.bounds;
                    // A box that already overlaps is skipped, so bodies that start inside each
                    // other are not pushed apart as Unity's solver would push them.
                    if (b.Overlaps(o, -Contact)) continue;
                    Bounds moved = b;
                    moved.center += axis == 0 ? new Vector3(allowed, 0, 0) : new Vector3(0, allowed, 0);
                    if (!moved.Overlaps(o, -Contact)) continue;
                    float gap = axis == 0
                        ? (delta > 0 ? o.min.x - b.max.x : o.max.x - b.min.x)
                        : (delta > 0 ? o.min.y - b.max.y : o.max.y - b.min.y);
                    if (Math.Abs(gap) < Math.Abs(allowed)) allowed = gap;
                }
            }
            Vector3 p = body.transform.position;
            body.transform.position = axis == 0 ? new Vector3(p.x + allowed, p.y, p.z) : new Vector3(p.x, p.y + allowed, p.z);
            return allowed;
        }

        /// <summary>Finds the touching pairs that involve a body and sends enter, stay and exit messages.</summary>
        static void Touching(List<Collider2D> all, Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Dictionary<Collider2D, Bounds> boxes = all.ToDictionary(c => c, c => c.bounds);
            foreach (Collider2D a in all)
            {
                Rigidbody2D bodyA = bodies[a];
                if (bodyA == null) continue;
                Bounds boundsA = boxes[a];
                foreach (Collider2D b in all)
                {
                    if (a == b) continue;
                    Rigidbody2D bodyB = bodies[b];
                    if (bodyB == bodyA || (bodyB != null && b.id < a.id)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && bodyA.isKinematic && (bodyB == null || bodyB.isKinematic)) continue;
                    if (boundsA.Overlaps(boxes[b], trigger ? 0 : Contact)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
                Notify(a, b, contacts.Contains((a, b)) ? "Stay2D" : "Enter2D");
            foreach ((Collider2D a, Collider2D b) in contacts)
                if (!now.Contains((a, b)) && a.isActiveAndEnabled && b.isActiveAndEnabled) Notify(a, b, "Exit2D");
            contacts = now;
        }

        static void Notify(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendToObject(a.gameObject, "OnTrigger" + phase, b);
                Engine.SendToObject(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Engine.SendToObject(a.gameObject, "OnCollision" + phase, new Collision2D { collider = b });
                Engine.SendToObject(b.gameObject, "OnCollision" + phase, new Collision2D { collider = a });
            }
        }

        internal static void Reset()
        {
            contacts = new HashSet<(Collider2D, Collider2D)>();
            active = null;
        }
    }
}

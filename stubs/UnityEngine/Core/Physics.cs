// Stand-in for Unity's physics (Collider, SphereCollider, BoxCollider, Rigidbody, Physics.Raycast) and
// UnityEngine.AI.NavMeshAgent: bodies (with gravity, onto solid boxes) and agents move in the fixed step;
// contacts are the host's part.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>Distance along the ray to this collider, or null.</summary>
        internal virtual float? Intersect(Ray ray) => null;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override float? Intersect(Ray ray)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r;
            if (c <= 0f) return 0f;
            float disc = b * b - c;
            if (disc < 0f || b > 0f) return null;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    /// <summary>Axis-aligned: the box's rotation is not taken into account.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override float? Intersect(Ray ray)
        {
            Vector3 c = transform.TransformPoint(center), half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            float tmin = 0f, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) };
            float[] hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        /// <summary>Linear damping, as Unity's drag: velocity *= 1 / (1 + drag * step).</summary>
        public float drag;
        /// <summary>Falls at 9.81 units/s² unless its feet stand on another object's solid box. Off unless
        /// set, as the prefabs' own settings are not ported.</summary>
        public bool useGravity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>A force over one fixed step: velocity += force / mass * step.</summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
        public void MovePosition(Vector3 p) => transform.position = p;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            float best = maxDistance;
            bool hit = false;
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components.OfType<Collider>())
                {
                    if (!c.enabled) continue;
                    float? d = c.Intersect(ray);
                    if (d.HasValue && d.Value <= best)
                    {
                        best = d.Value;
                        hit = true;
                        hitInfo = new RaycastHit { collider = c, distance = d.Value, point = ray.origin + ray.direction * d.Value };
                    }
                }
            }
            return hit;
        }

        /// <summary>Whether the body's feet are at the top of another object's solid box or at most half a unit below it.</summary>
        static bool OnGround(Rigidbody rb)
        {
            var down = new Ray(rb.position + Vector3.up * 0.5f, -Vector3.up);
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy || g == rb.gameObject) continue;
                foreach (var box in g.components.OfType<BoxCollider>())
                {
                    float? d = box.enabled && !box.isTrigger ? box.Intersect(down) : null;
                    if (d > 0f && d <= 0.5f) return true; // 0: the ray starts inside, the feet are deeper
                }
            }
            return false;
        }

        /// <summary>One fixed step: bodies move by their velocity, agents toward their destination.</summary>
        internal static void Step(float dt)
        {
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.live) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (c is Rigidbody rb)
                    {
                        if (rb.drag > 0f) rb.velocity *= 1f / (1f + rb.drag * dt);
                        if (rb.useGravity)
                        {
                            rb.velocity.y -= 9.81f * dt;
                            if (rb.velocity.y < 0f && OnGround(rb)) rb.velocity.y = 0f;
                        }
                        rb.transform.position += rb.velocity * dt;
                    }
                    else if (c is AI.NavMeshAgent agent && agent.enabled && agent.hasPath && !agent.isStopped)
                        agent.Move(dt);
                }
            }
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward destination on the ground plane, at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        internal bool hasPath;
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public bool updateRotation = true;
        public bool isStopped;

        public Vector3 destination
        {
            get => target;
            set { target = value; hasPath = true; }
        }

        internal void Move(float dt)
        {
            Vector3 p = transform.position, flat = new Vector3(target.x, p.y, target.z);
            Vector3 way = flat - p;
            transform.position = Vector3.MoveTowards(p, flat, speed * dt);
            if (updateRotation && way.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(way);
        }
    }
}

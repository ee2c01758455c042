// Stand-in for Unity's physics: rigidbodies integrated each fixed step, box colliders, raycasts, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class Rigidbody : Component
    {
        internal Vector3 pendingVelocity;
        public Vector3 velocity;
        /// <summary>
        /// Nothing in this stub's physics step turns a body by this; Unity rotates non-kinematic
        /// rigidbodies by their angular velocity each physics step.
        /// </summary>
        public Vector3 angularVelocity;
        public float drag;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.fixedDeltaTime;
            pendingVelocity += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt
                : mode == ForceMode.Impulse ? force / mass : force;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        /// <summary>
        /// The base collider here never reports a hit, and its Box is a single point at the
        /// transform; in Unity each collider shape is hit and bounded by its real geometry.
        /// </summary>
        internal virtual bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            return false;
        }

        internal virtual (Vector3 min, Vector3 max) Box => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 min = Vector3.one * float.MaxValue, max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1));
                    Vector3 w = transform.TransformPoint(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                return (min, max);
            }
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + dir) - center - o;
            Vector3 half = size * 0.5f;
            float near = float.MinValue, far = float.MaxValue;
            int axis = 0;
            distance = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half[i] || o[i] > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                }
                far = Mathf.Min(far, t2);
            }
            if (near > far || near < 0)
                return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1 : 1;
            normal = transform.TransformDirection(n).normalized;
            distance = near;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        internal ContactPoint[] contacts;
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public ContactPoint GetContact(int index) => contacts[index];
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static readonly HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Collider, Collider), Collision> touching = new Dictionary<(Collider, Collider), Collision>();

        internal static void Reset()
        {
            triggers.Clear();
            touching.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (c.Raycast(origin, dir, out float d, out Vector3 n) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
                }
            }
            return found;
        }

        static List<Collider> Colliders() => Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        internal static void Simulate(float dt)
        {
            List<Collider> colliders = Colliders();
            foreach (Rigidbody rb in colliders.Select(c => c.attachedRigidbody).Concat(Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>())).Where(r => r != null).Distinct())
            {
                if (rb.isKinematic)
                {
                    rb.pendingVelocity = Vector3.zero;
                    continue;
                }
                rb.velocity += rb.pendingVelocity + (rb.useGravity ? gravity * dt : Vector3.zero);
                rb.pendingVelocity = Vector3.zero;
                rb.velocity *= 1 / (1 + dt * rb.drag);
                rb.transform.position += rb.velocity * dt;
            }

            var nowTriggers = new HashSet<(Collider, Collider)>();
            var nowTouching = new Dictionary<(Collider, Collider), Collision>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb)
                        continue;
                    var (amin, amax) = a.Box;
                    var (bmin, bmax) = b.Box;
                    Vector3 overlap = Vector3.Min(amax, bmax) - Vector3.Max(amin, bmin);
                    if (overlap.x < -0.01f || overlap.y < -0.01f || overlap.z < -0.01f)
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        nowTriggers.Add((a, b));
                        continue;
                    }
                    bool aMoves = ra != null && !ra.isKinematic, bMoves = rb != null && !rb.isKinematic;
                    if (!aMoves && !bMoves)
                        continue;
                    Vector3 point = (Vector3.Min(amax, bmax) + Vector3.Max(amin, bmin)) * 0.5f;
                    Vector3 rel = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
                    // A pair that keeps touching reuses the Collision from its first step, so
                    // relative velocity and contact point stay as they were then; Unity fills them
                    // from the current contact.
                    nowTouching[(a, b)] = touching.TryGetValue((a, b), out Collision known) ? known : new Collision
                    {
                        collider = b,
                        relativeVelocity = rel,
                        contacts = new[] { new ContactPoint { point = point } }
                    };
                    if (overlap.x > 0 && overlap.y > 0 && overlap.z > 0)
                        Separate(a, b, aMoves ? ra : null, bMoves ? rb : null, overlap, rel);
                }

            foreach (var p in nowTriggers)
                Send(p, triggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", null);
            foreach (var p in triggers.Where(p => !nowTriggers.Contains(p) && p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList())
                Send(p, "OnTriggerExit", null);
            triggers.Clear();
            triggers.UnionWith(nowTriggers);

            // Only Enter and Exit go out for collisions here; Unity also sends OnCollisionStay
            // every physics step while two colliders keep touching.
            foreach (var p in nowTouching.Where(p => !touching.ContainsKey(p.Key)))
                Send(p.Key, "OnCollisionEnter", p.Value);
            foreach (var p in touching.Where(p => !nowTouching.ContainsKey(p.Key) && p.Key.Item1 && p.Key.Item2).ToList())
                Send(p.Key, "OnCollisionExit", p.Value);
            touching.Clear();
            foreach (var p in nowTouching)
                touching[p.Key] = p.Value;
        }

        /// <summary>
        /// Contacts here only push the moving bodies apart and remove their closing speed; Unity's
        /// solver also applies bounciness and friction and can turn the bodies.
        /// </summary>
        static void Separate(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3 overlap, Vector3 rel)
        {
            // The boxes part along the axis they came together on last: the least overlap for the speed they close at.
            int axis = 0;
            for (int i = 1; i < 3; i++)
                if (overlap[i] / (Mathf.Abs(rel[i]) + 0.01f) < overlap[axis] / (Mathf.Abs(rel[axis]) + 0.01f))
                    axis = i;
            Vector3 n = Vector3.zero;
            n[axis] = a.Box.min[axis] + a.Box.max[axis] < b.Box.min[axis] + b.Box.max[axis] ? -1 : 1;
            float share = ra != null && rb != null ? 0.5f : 1;
            foreach (var (body, sign) in new[] { (ra, 1f), (rb, -1f) })
            {
                if (body == null)
                    continue;
                body.transform.position += n * (sign * overlap[axis] * share);
                float into = Vector3.Dot(body.velocity, n * sign);
                if (into < 0)
                    body.velocity -= n * sign * into;
            }
        }

        static void Send((Collider a, Collider b) p, string message, Collision collision)
        {
            Collision back = collision == null ? null : new Collision
            {
                collider = p.a,
                relativeVelocity = -collision.relativeVelocity,
                contacts = collision.contacts
            };
            Deliver(p.a, message, collision ?? (object)p.b);
            Deliver(p.b, message, back ?? (object)p.a);
        }

        static void Deliver(Collider self, string message, object arg)
        {
            if (!self)
                return;
            GameObject owner = self.attachedRigidbody != null ? self.attachedRigidbody.gameObject : null;
            foreach (GameObject g in owner != null && owner != self.gameObject ? new[] { self.gameObject, owner } : new[] { self.gameObject })
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour)
                        Engine.Call(c, message, arg);
        }
    }
}

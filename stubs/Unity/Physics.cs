// Stand-in for Unity's API, not Unity: axis-aligned box colliders, rigid bodies that move by their velocity (no solver), trigger and collision events, queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Contains(Vector3 p)
            => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            var c = (Collider)source;
            enabled = c.enabled;
            isTrigger = c.isTrigger;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>Axis-aligned: the object's rotation is ignored, its scale and its parents' are applied.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 scaled = Vector3.Scale(size, scale);
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, scale),
                    new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)));
            }
        }

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            base.CopySettings(source, remap);
            var b = (BoxCollider)source;
            center = b.center;
            size = b.size;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>
        /// Defaults to false here, unlike Unity, where a new Rigidbody uses gravity unless it is
        /// turned off.
        /// </summary>
        public bool useGravity { get; set; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        /// <summary>Velocity change added by AddForce, applied at the next physics step (as in Unity, velocity does not show it before).</summary>
        internal Vector3 pendingChange;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingChange += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: pendingChange += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: pendingChange += force / mass; break;
                default: pendingChange += force; break;
            }
        }

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            var r = (Rigidbody)source;
            mass = r.mass;
            useGravity = r.useGravity;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        static bool Valid(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.scene != null;

        static List<Collider> SceneColliders()
            => Engine.SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(Valid).ToList();

        public static void IgnoreCollision(Collider a, Collider b) => IgnoreCollision(a, b, true);

        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); touching.Remove((a, b)); touching.Remove((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        /// <summary>Applies each body's added forces, moves it by its velocity, then sends trigger and collision messages.</summary>
        internal static void Step(float dt)
        {
            foreach (var go in Engine.SceneObjects().Where(o => o.activeInHierarchy).ToList())
                foreach (var rb in go.components.OfType<Rigidbody>().ToList())
                {
                    if (rb.destroyed) continue;
                    rb.velocity += rb.pendingChange;
                    rb.pendingChange = Vector3.zero;
                    if (rb.useGravity) rb.velocity += gravity * dt;
                    rb.transform.position += rb.velocity * dt;
                }

            var colliders = SceneColliders();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var boxes = colliders.Select(c => c.bounds).ToArray();
            var min = boxes.Select(x => x.min).ToArray();
            var max = boxes.Select(x => x.max).ToArray();
            // Sweep along x: only boxes whose x ranges meet can overlap.
            var order = Enumerable.Range(0, colliders.Count).OrderBy(i => min[i].x).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int oi = 0; oi < order.Length; oi++)
                for (int oj = oi + 1; oj < order.Length && min[order[oj]].x <= max[order[oi]].x; oj++)
                {
                    int i = Math.Min(order[oi], order[oj]), j = Math.Max(order[oi], order[oj]);
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rbB = bodies[j];
                    if (ra is null && rbB is null) continue;
                    if (ra is not null && ReferenceEquals(ra, rbB)) continue;
                    if (min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z) continue;
                    if (ignored.Contains((a, b))) continue;
                    var key = touching.ContainsKey((b, a)) ? (b, a) : (a, b);
                    now[key] = a.isTrigger || b.isTrigger;
                }

            var events = new List<(Collider self, Collider other, string message)>();
            foreach (var pair in touching)
            {
                if (now.ContainsKey(pair.Key)) continue;
                var (a, b) = pair.Key;
                // Only trigger pairs get an exit message. A solid pair that separates sends
                // nothing, unlike Unity, which sends OnCollisionExit.
                if (pair.Value && Valid(a) && Valid(b))
                {
                    events.Add((a, b, "OnTriggerExit"));
                    events.Add((b, a, "OnTriggerExit"));
                }
            }
            foreach (var pair in now)
            {
                var (a, b) = pair.Key;
                bool was = touching.ContainsKey(pair.Key);
                if (pair.Value)
                {
                    string message = was ? "OnTriggerStay" : "OnTriggerEnter";
                    events.Add((a, b, message));
                    events.Add((b, a, message));
                }
                else if (!was)
                {
                    events.Add((a, b, "OnCollisionEnter"));
                    events.Add((b, a, "OnCollisionEnter"));
                }
            }
            touching = now;

            foreach (var (self, other, message) in events)
            {
                if (!Valid(self) || other.destroyed) continue;
                object argument = message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject, collider = other } : (object)other;
                foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (mb.live && !mb.destroyed && self.gameObject.activeInHierarchy) Engine.Send(mb, message, argument);
            }
        }

        /// <summary>
        /// Tests the sphere against each collider's axis-aligned bounds rather than its exact
        /// shape, and has no layer mask argument, unlike Unity's overloads.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
            => SceneColliders().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();

        static bool RayBox(Vector3 origin, Vector3 direction, Bounds box, out float distance)
        {
            distance = 0;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis], d = direction[axis], lo = box.min[axis], hi = box.max[axis];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMax < tMin || tMin < 0) return false;
            distance = tMin;
            return true;
        }

        static bool Cast(Vector3 origin, Vector3 direction, Vector3 halfExtents, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            bool found = false;
            foreach (var c in SceneColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                var grown = new Bounds(b.center, b.size + halfExtents * 2);
                if (grown.Contains(origin)) continue;
                if (!RayBox(origin, direction, grown, out float distance) || distance > maxDistance) continue;
                if (found && distance >= hitInfo.distance) continue;
                found = true;
                // For a box cast, point is where the box's centre stops along the ray, not the
                // contact point on the collider's surface that Unity reports.
                hitInfo = new RaycastHit { point = origin + direction * distance, distance = distance, collider = c };
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Cast(origin, direction, Vector3.zero, out hitInfo, maxDistance, layerMask);

        /// <summary>
        /// The orientation argument is ignored, so the swept box is always axis-aligned, unlike
        /// Unity, which rotates it.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask)
            => Cast(center, direction, halfExtents, out hitInfo, maxDistance, layerMask);
    }
}

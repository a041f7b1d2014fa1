// Stand-in for Unity's 3D and 2D physics, plain: every collider is an axis-aligned box in world
// space (rotation ignored), 3D and 2D kept apart. Raycasts return the nearest enabled collider of
// an active object on the masked layers. Each step, bodies that start or stop overlapping other
// colliders get OnTriggerEnter/Exit (either one a trigger) or OnCollisionEnter, which also puts the
// moving body back where it was.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Not numbered.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual (Vector3 min, Vector3 max) Box() { var p = transform.position; return (p, p); }
        internal static (Vector3, Vector3) Around(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 c = t.TransformPoint(center), s = Vector3.Scale(size, t.lossyScale) * 0.5f;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            return (c - s, c + s);
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override (Vector3, Vector3) Box() => Around(transform, center, size);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        internal override (Vector3, Vector3) Box() => Around(transform, center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius));
    }
    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual (Vector3 min, Vector3 max) Box() { var p = transform.position; return (p, p); }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        internal override (Vector3, Vector3) Box()
        {
            var (a, b) = Collider.Around(transform, offset, new Vector3(size.x, size.y, 0));
            return (new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        /// <summary>
        /// Step does not read isKinematic: a kinematic body still gets OnCollisionEnter against a
        /// plain collider and is put back, whereas Unity sends collision messages only when one of
        /// the two bodies is non-kinematic.
        /// </summary>
        public bool isKinematic;
        [NonSerialized] internal Vector3? last;
        /// <summary>
        /// Unity carries out MovePosition on the next physics step; this stub sets the transform at
        /// once.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        [NonSerialized] internal Vector3? last;
    }

    public struct ContactPoint { public Vector3 point; }
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider?.transform;
    }
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (layer 2).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
        internal static void Reset() => touching.Clear();

        static bool Usable(GameObject g) => !g.isAsset && !g.destroyed && g.activeInHierarchy;
        static IEnumerable<Collider> Colliders3() => Host.Live().Where(Usable).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
        internal static IEnumerable<Collider2D> Colliders2() => Host.Live().Where(Usable).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);

        /// <summary>Slab test against a box; the entry distance, or null when missed.</summary>
        internal static float? Hit(Vector3 o, Vector3 d, (Vector3 min, Vector3 max) b, float max, bool startInside, int dims)
        {
            float t0 = 0, t1 = max;
            for (int i = 0; i < dims; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                if (Math.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return null; continue; }
                float a = (lo - oi) / di, c = (hi - oi) / di;
                if (a > c) (a, c) = (c, a);
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, c);
                if (t0 > t1) return null;
            }
            if (t0 <= 0 && !startInside) return null;
            return t0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders3())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var t = Hit(origin, d, c.Box(), maxDistance, false, 3);
                if (t != null && t.Value < best) { best = t.Value; hitInfo = new RaycastHit { collider = c, distance = best, point = origin + d * best }; }
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, ~0);

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        internal static void Step(IEnumerable<GameObject> live)
        {
            var now = new HashSet<(Component, Component)>();
            var objects = live.Where(Usable).ToArray();
            // Each collider's box is worked out once a step.
            var all3 = objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).Select(c => (c, box: c.Box())).ToArray();
            var all2 = objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).Select(c => (c, box: c.Box())).ToArray();
            foreach (var g in objects)
            {
                var rb = g.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    foreach (var own in g.components.OfType<Collider>().Where(c => c.enabled).ToArray())
                    {
                        var ob = own.Box();
                        foreach (var (other, box) in all3)
                            if (Overlap(ob, box) && other.gameObject != g && own.enabled && other.enabled && Usable(other.gameObject))
                                Contact(own, other, own.isTrigger || other.isTrigger, now, "", () => { if (rb.last != null) g.transform.position = rb.last.Value; }, 3);
                    }
                    rb.last = g.transform.position;
                }
                var rb2 = g.GetComponent<Rigidbody2D>();
                if (rb2 != null)
                {
                    foreach (var own in g.components.OfType<Collider2D>().Where(c => c.enabled).ToArray())
                    {
                        var ob = own.Box();
                        foreach (var (other, box) in all2)
                            if (Overlap(ob, box) && other.gameObject != g && own.enabled && other.enabled && Usable(other.gameObject))
                                Contact(own, other, own.isTrigger || other.isTrigger, now, "2D", () => { if (rb2.last != null) g.transform.position = rb2.last.Value; }, 2);
                    }
                    rb2.last = g.transform.position;
                }
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && !pair.Item1.Dead && !pair.Item2.Dead && Trigger(pair))
                {
                    string m = pair.Item1 is Collider2D ? "OnTriggerExit2D" : "OnTriggerExit";
                    Host.Send(pair.Item1.gameObject, m, pair.Item2);
                    Host.Send(pair.Item2.gameObject, m, pair.Item1);
                }
            touching = now;
        }

        static bool Trigger((Component a, Component b) p) =>
            p.a is Collider a ? a.isTrigger || ((Collider)p.b).isTrigger : ((Collider2D)p.a).isTrigger || ((Collider2D)p.b).isTrigger;

        static void Contact(Component own, Component other, bool trigger, HashSet<(Component, Component)> now, string suffix, Action putBack, int dims)
        {
            var key = own.GetHashCode() < other.GetHashCode() ? (own, other) : (other, own);
            if (!now.Add(key) || touching.Contains(key)) return;
            if (trigger)
            {
                Host.Send(own.gameObject, "OnTriggerEnter" + suffix, other);
                Host.Send(other.gameObject, "OnTriggerEnter" + suffix, own);
                return;
            }
            // Only 3D contacts send a message here, and a 2D non-trigger contact only puts the
            // body back, whereas Unity sends OnCollisionEnter2D.
            if (dims == 3)
            {
                var a = (Collider)own; var b = (Collider)other;
                Vector3 p = Closest(b.Box(), a.transform.position);
                Host.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = p } } });
                Host.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = p } } });
            }
            putBack();
            // Dropping the pair from now means it never counts as touching, so a solid contact can
            // fire again on a later step and no OnCollisionStay or OnCollisionExit follows, both
            // of which Unity sends; this stub sends no OnTriggerStay either.
            now.Remove(key);
        }

        static Vector3 Closest((Vector3 min, Vector3 max) b, Vector3 p) =>
            new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
    }

    public static class Physics2D
    {
        /// <summary>A ray that starts inside a box does not hit that box.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = default(RaycastHit2D);
            Vector3 d = ((Vector3)direction).normalized;
            float best = float.MaxValue;
            foreach (var c in Physics.Colliders2())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Unity's Physics2D, with its default queriesStartInColliders, reports a collider
                // the ray starts inside as a hit at distance 0; this stub passes false and skips
                // that collider.
                var t = Physics.Hit(origin, d, c.Box(), distance, false, 2);
                if (t != null && t.Value < best) { best = t.Value; hit = new RaycastHit2D { collider = c, distance = best, point = (Vector2)((Vector3)origin + d * best) }; }
            }
            return hit;
        }
    }
}

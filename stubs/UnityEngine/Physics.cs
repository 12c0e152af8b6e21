// Stand-in for the Unity engine: plain 2D physics. Colliders have no rotation; bodies fall, move by
// their velocity and stop against solid colliders that have no body; triggers send enter and stay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    /// <summary>A body of mass 1 under the engine's gravity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 center => transform.position;
        internal Vector2 scale => transform.lossyScale;
        public abstract Bounds bounds { get; }

        // The distance along a ray of unit direction to this shape, with the surface normal there.
        internal virtual bool Cast(Vector2 o, Vector2 d, float max, out float distance, out Vector2 normal)
        {
            var b = bounds;
            float near = 0, far = max;
            distance = 0;
            normal = d * -1;
            for (int axis = 0; axis < 2; axis++)
            {
                float oo = axis == 0 ? o.x : o.y, dd = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                if (Math.Abs(dd) < 1e-7f)
                {
                    if (oo < lo || oo > hi) return false;
                    continue;
                }
                float t1 = (lo - oo) / dd, t2 = (hi - oo) / dd;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near)
                {
                    near = t1;
                    normal = axis == 0 ? new Vector2(-Math.Sign(dd), 0) : new Vector2(0, -Math.Sign(dd));
                }
                far = Math.Min(far, t2);
                if (near > far) return false;
            }
            distance = near;
            return true;
        }

        internal virtual bool Overlaps(Vector2 point, float radius)
        {
            var b = bounds;
            var closest = new Vector2(Math.Clamp(point.x, b.min.x, b.max.x), Math.Clamp(point.y, b.min.y, b.max.y));
            return (closest - point).magnitude <= radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds => new Bounds(center, new Vector2(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y)));
    }

    public class CircleCollider2D : Collider2D
    {
        internal float radius = 0.5f;
        private float worldRadius => radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        /// <summary>
        /// Rays use the inherited box cast, so they hit the circle's bounding square, while Unity
        /// hits the circle itself.
        /// </summary>
        public override Bounds bounds => new Bounds(center, new Vector2(worldRadius * 2, worldRadius * 2));
        internal override bool Overlaps(Vector2 point, float r) => (point - center).magnitude <= r + worldRadius;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { };
        private Vector2[] world => points.Select(p => center + new Vector2(p.x * scale.x, p.y * scale.y)).ToArray();

        public override Bounds bounds
        {
            get
            {
                var w = world;
                var (lo, hi) = (new Vector2(w.Min(p => p.x), w.Min(p => p.y)), new Vector2(w.Max(p => p.x), w.Max(p => p.y)));
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        // Against each edge, so a slope gives its own normal; a ray that starts inside hits at once.
        internal override bool Cast(Vector2 o, Vector2 d, float max, out float distance, out Vector2 normal)
        {
            var w = world;
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
                if (w[i].y > o.y != w[j].y > o.y && o.x < w[i].x + (o.y - w[i].y) * (w[j].x - w[i].x) / (w[j].y - w[i].y)) inside = !inside;
            distance = inside ? 0 : float.MaxValue;
            normal = d * -1;
            for (int i = 0; i < w.Length && !inside; i++)
            {
                Vector2 a = w[i], e = w[(i + 1) % w.Length] - a, ao = a - o;
                float den = d.x * e.y - d.y * e.x;
                if (Math.Abs(den) < 1e-7f) continue;
                float t = (ao.x * e.y - ao.y * e.x) / den, s = (ao.x * d.y - ao.y * d.x) / den;
                if (t < 0 || t > max || s < 0 || s > 1 || t >= distance) continue;
                distance = t;
                normal = new Vector2(e.y, -e.x) * (1 / e.magnitude);
                if (normal.x * d.x + normal.y * d.y > 0) normal = normal * -1;
            }
            return distance <= max;
        }
    }

    public struct RaycastHit2D
    {
        internal Collider2D collider;
        public float distance;
        public Vector2 normal;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Colliders(int layerMask = -1) => Engine.objects
            .Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
            .SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            var d = direction * (1 / direction.magnitude);
            foreach (var c in Colliders(layerMask))
                if (c.Cast(origin, d, distance, out var at, out var normal) && at < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = at, normal = normal };
            return hit;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c => c.Overlaps(point, radius));

        private static bool Overlap(Bounds a, Bounds b, float skin = 1e-4f) =>
            a.min.x < b.max.x - skin && a.max.x > b.min.x + skin && a.min.y < b.max.y - skin && a.max.y > b.min.y + skin;

        internal static void Step()
        {
            var all = Colliders();
            var solid = all.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            float dt = Time.deltaTime;
            var bodies = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList();
            foreach (var body in bodies)
            {
                body.velocity += new Vector2(0, -9.81f * dt);
                var own = body.gameObject.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger);
                for (int axis = 0; axis < 2; axis++)
                {
                    var t = body.transform;
                    float v = axis == 0 ? body.velocity.x : body.velocity.y;
                    t.position = t.position + (axis == 0 ? new Vector3(v * dt, 0, 0) : new Vector3(0, v * dt, 0));
                    foreach (var wall in solid.Where(w => own != null && Overlap(own.bounds, w.bounds)))
                    {
                        Bounds a = own.bounds, b = wall.bounds;
                        float push = axis == 0 ? (v > 0 ? b.min.x - a.max.x : b.max.x - a.min.x) : (v > 0 ? b.min.y - a.max.y : b.max.y - a.min.y);
                        t.position = t.position + (axis == 0 ? new Vector3(push, 0, 0) : new Vector3(0, push, 0));
                        body.velocity = axis == 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Triggers meet by their bounding boxes, so circles and polygons overlap as
                    // boxes here, unlike Unity.
                    if (a.gameObject == b.gameObject || !a.enabled || !b.enabled || !a.isTrigger && !b.isTrigger || !Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    foreach (var message in touching.Contains((a, b)) ? new[] { "OnTriggerStay2D" } : new[] { "OnTriggerEnter2D", "OnTriggerStay2D" })
                    {
                        Engine.SendMessage(a.gameObject, message, b);
                        Engine.SendMessage(b.gameObject, message, a);
                    }
                }
            // A pair that stops overlapping just drops out; no OnTriggerExit2D is sent, which
            // Unity would send.
            touching = now;
        }
    }
}

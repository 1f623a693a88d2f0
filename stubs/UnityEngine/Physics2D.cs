// Stand-in for the engine's 2D physics (not the real library), written from the scripts that call
// it: circles around their transform's position and polygons (tested exactly against circles, by
// their bounding circle against each other); queries hit triggers and, with no mask, skip layer 2
// (Ignore Raycast), as the engine's defaults do; each step sends trigger enter/exit for the pairs with
// a trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Collider2D : Behaviour {
        public bool isTrigger { get; set; }

        internal virtual float Radius => 0;

        internal float WorldRadius {
            get {
                Vector3 s = transform.lossyScale;
                return Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal bool Live => enabled && !dying && gameObject.activeInHierarchy && !gameObject.dying && !gameObject.IsPrefab;

        // Whether a circle touches the collider; this is the collider's bounding circle.
        internal virtual bool Overlaps(Vector3 centre, float radius) => Near(centre, radius);

        internal bool Near(Vector3 centre, float radius) {
            Vector3 c = transform.position;
            float dx = c.x - centre.x, dy = c.y - centre.y, r = WorldRadius + radius;
            return dx * dx + dy * dy < r * r;
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius { get; set; } = 0.5f;
        internal override float Radius => radius;
    }

    public class PolygonCollider2D : Collider2D {
        public Vector2[] points { get; set; }

        internal override float Radius {
            get {
                if (points == null || points.Length == 0) return 0.5f;
                float max = 0;
                foreach (Vector2 p in points) max = Math.Max(max, (float)Math.Sqrt(p.x * p.x + p.y * p.y));
                return max;
            }
        }

        // The circle against the polygon itself (in the collider's local space): the centre inside
        // it or closer than the radius to an edge. A ball fired beside a hull must not hit it.
        internal override bool Overlaps(Vector3 centre, float radius) {
            bool near = Near(centre, radius);
            if (!near || points == null || points.Length == 0) return near;
            Vector3 s = transform.lossyScale;
            Vector3 q = Quaternion.Inverse(transform.rotation) * (centre - transform.position);
            float x = q.x / s.x, y = q.y / s.y, r = radius / Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++) {
                Vector2 a = points[i], b = points[j];
                if ((a.y > y) != (b.y > y) && x < (b.x - a.x) * (y - a.y) / (b.y - a.y) + a.x) inside = !inside;
                float dx = b.x - a.x, dy = b.y - a.y, len = dx * dx + dy * dy;
                float t = len == 0 ? 0 : Math.Clamp(((x - a.x) * dx + (y - a.y) * dy) / len, 0, 1);
                float ex = a.x + t * dx - x, ey = a.y + t * dy - y;
                if (ex * ex + ey * ey < r * r) return true;
            }
            return inside;
        }
    }

    public static class Physics2D {
        internal static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

        const int DefaultRaycastLayers = ~(1 << 2);

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, DefaultRaycastLayers);

        // The first live collider on a layer of the mask that overlaps the circle.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Engine.colliders.FindAll(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0
                && c.Overlaps(new Vector3(point.x, point.y, 0), radius)).ToArray();

        internal static void Step() {
            var live = Engine.colliders.FindAll(c => c.Live);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            var at = live.ConvertAll(c => c.transform.position);
            var size = live.ConvertAll(c => c.WorldRadius);
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++) {
                    Collider2D a = live[i], b = live[j];
                    float dx = at[i].x - at[j].x, dy = at[i].y - at[j].y, r = size[i] + size[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && dx * dx + dy * dy < r * r
                            && Exact(a, b, at[j], size[j]) && Exact(b, a, at[i], size[i])) {
                        now.Add((a, b));
                        if (!pairs.Contains((a, b))) entered.Add((a, b));
                    }
                }
            var exited = new List<(Collider2D, Collider2D)>();
            foreach (var p in pairs)
                if (!now.Contains(p)) exited.Add(p);
            pairs = now;
            foreach (var (a, b) in exited) Tell(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in entered) Tell(a, b, "OnTriggerEnter2D");
        }

        // A polygon against a circle is tested exactly; other pairs by their bounding circles.
        static bool Exact(Collider2D a, Collider2D b, Vector3 centre, float radius) =>
            !(a is PolygonCollider2D) || b is PolygonCollider2D || a.Overlaps(centre, radius);

        static void Tell(Collider2D a, Collider2D b, string message) {
            Engine.SendToObject(a.gameObject, message, b);
            Engine.SendToObject(b.gameObject, message, a);
        }
    }
}

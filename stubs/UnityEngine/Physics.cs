// Stand-in for UnityEngine's colliders (Collider, BoxCollider, MeshCollider, Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D) and Physics2D.OverlapPoint: shapes kept as set, world bounds and point tests from the transforms; a frame callback sends OnTriggerEnter2D/Stay2D/Exit2D(Collider2D) to the scripts of both objects when two enabled 2D colliders on active objects, one of them a trigger, start, keep or stop overlapping (no Rigidbody2D is needed here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return Geometry.ToWorld(transform, LocalBox()); } }
        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.zero); }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override Bounds LocalBox() { return sharedMesh == null ? base.LocalBox() : sharedMesh.bounds; }
    }

    /// <summary>A plain Collider2D (as a blank or a RequireComponent gives) has no shape and touches nothing.</summary>
    public partial class Collider2D : Behaviour
    {
        public Collider2D() { Triggers2D.Register(this); }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public bool usedByEffector { get; set; }

        /// <summary>The outline(s) in world space (x, y); a circle comes as a 24-sided polygon.</summary>
        internal virtual List<Vector2[]> WorldPaths() { return new List<Vector2[]>(); }

        internal Vector2 World(Vector2 local)
        {
            Vector3 w = transform.TransformPoint(new Vector3(local.x + offset.x, local.y + offset.y, 0f));
            return new Vector2(w.x, w.y);
        }

        public Bounds bounds
        {
            get
            {
                float z = transform == null ? 0f : transform.position.z;
                bool any = false;
                Bounds b = default(Bounds);
                foreach (Vector2[] path in WorldPaths())
                    foreach (Vector2 p in path)
                    {
                        var v = new Vector3(p.x, p.y, z);
                        if (!any) { b = new Bounds(v, Vector3.zero); any = true; } else b.Encapsulate(v);
                    }
                if (!any && transform != null) b = new Bounds(transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)), Vector3.zero);
                return b;
            }
        }

        public virtual bool OverlapPoint(Vector2 point)
        {
            foreach (Vector2[] path in WorldPaths()) if (Shapes.Inside(point, path)) return true;
            return false;
        }

        /// <summary>
        /// Tests the two shapes at call time, whatever their enabled or active state. Unity answers
        /// from the contacts found by the last physics step, so a disabled collider there touches
        /// nothing.
        /// </summary>
        public bool IsTouching(Collider2D collider) { return collider != null && Shapes.Overlap(this, collider); }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override List<Vector2[]> WorldPaths()
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            return new List<Vector2[]> { new[] { World(new Vector2(-hx, -hy)), World(new Vector2(hx, -hy)), World(new Vector2(hx, hy)), World(new Vector2(-hx, hy)) } };
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override List<Vector2[]> WorldPaths()
        {
            const int n = 24;
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector2 c = World(Vector2.zero);
            var pts = new Vector2[n];
            for (int i = 0; i < n; i++)
            {
                double a = 2 * Math.PI * i / n;
                pts[i] = new Vector2(c.x + r * (float)Math.Cos(a), c.y + r * (float)Math.Sin(a));
            }
            return new List<Vector2[]> { pts };
        }
    }

    public partial class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> m_paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        /// <summary>Path 0, local to the collider (a copy, as Unity gives).</summary>
        public Vector2[] points
        {
            get { return m_paths.Count == 0 ? new Vector2[0] : (Vector2[])m_paths[0].Clone(); }
            set { SetPath(0, value); }
        }
        public int pathCount
        {
            get { return m_paths.Count; }
            set
            {
                while (m_paths.Count > Math.Max(0, value)) m_paths.RemoveAt(m_paths.Count - 1);
                while (m_paths.Count < value) m_paths.Add(new Vector2[0]);
            }
        }
        public Vector2[] GetPath(int index) { return (Vector2[])m_paths[index].Clone(); }
        public void SetPath(int index, Vector2[] points)
        {
            if (index >= m_paths.Count) pathCount = index + 1;
            m_paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }
        public int GetTotalPointCount() { int n = 0; foreach (Vector2[] p in m_paths) n += p.Length; return n; }

        internal override List<Vector2[]> WorldPaths()
        {
            var result = new List<Vector2[]>(m_paths.Count);
            foreach (Vector2[] path in m_paths) result.Add(Array.ConvertAll(path, World));
            return result;
        }
    }

    public partial class Physics2D
    {
        /// <summary>The first enabled collider on an active object whose shape holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            // No layer mask here: every live collider counts, triggers included. Unity's default
            // mask skips the Ignore Raycast layer and follows Physics2D.queriesHitTriggers.
            foreach (Collider2D c in Triggers2D.Live()) if (c.OverlapPoint(point)) return c;
            return null;
        }
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Triggers2D.Live().FindAll(c => c.OverlapPoint(point)).ToArray();
        }
    }

    /// <summary>Stub-only: polygon tests (even-odd point inside, edge crossings).</summary>
    internal static class Shapes
    {
        internal static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y)
                    && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

        static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            List<Vector2[]> pa = a.WorldPaths(), pb = b.WorldPaths();
            foreach (Vector2[] x in pa)
                foreach (Vector2[] y in pb)
                {
                    if (x.Length == 0 || y.Length == 0) continue;
                    if (Inside(x[0], y) || Inside(y[0], x)) return true;
                    for (int i = 0; i < x.Length; i++)
                        for (int j = 0; j < y.Length; j++)
                            if (SegmentsCross(x[i], x[(i + 1) % x.Length], y[j], y[(j + 1) % y.Length])) return true;
                }
            return false;
        }
    }

    /// <summary>Stub-only: the live 2D colliders and the trigger pairs seen last frame.</summary>
    internal static class Triggers2D
    {
        static readonly List<Collider2D> s_all = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Action s_tick = Tick;

        internal static void Register(Collider2D c)
        {
            s_all.Add(c);
            Engine.RemoveFrameCallback(s_tick);
            Engine.AddFrameCallback(s_tick);
        }

        internal static List<Collider2D> Live()
        {
            s_all.RemoveAll(c => c.m_destroyed);
            return s_all.FindAll(c => c.m_enabled && c.m_gameObject != null && c.m_gameObject.IsLive && c.m_gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Runs once per rendered frame from the frame callback, so Stay2D arrives once a frame.
        /// Unity sends trigger messages after each fixed physics step, which can be zero or several
        /// times per frame.
        /// </summary>
        static void Tick()
        {
            List<Collider2D> live = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.m_gameObject == b.m_gameObject) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (ba.max.x < bb.min.x || bb.max.x < ba.min.x || ba.max.y < bb.min.y || bb.max.y < ba.min.y) continue;
                    if (Shapes.Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var previous = s_touching;
            s_touching = now;
            foreach (var pair in previous)
                if (!now.Contains(pair)) Send(pair, "OnTriggerExit2D");
            foreach (var pair in now)
                Send(pair, previous.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            Collider2D a = pair.Item1, b = pair.Item2;
            if (Object.IsAlive(a) && Object.IsAlive(b) && a.m_gameObject != null && b.m_gameObject != null)
            {
                Messages.SendToObject(a.m_gameObject, message, b);
                if (Object.IsAlive(a) && Object.IsAlive(b)) Messages.SendToObject(b.m_gameObject, message, a);
            }
        }
    }
}

// Stand-in for Unity's physics (engine not available here): colliders are spheres (a BoxCollider, e.g. the ground, an axis-aligned box), OnTriggerEnter on first overlap, rays hit the ground plane y = 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Physics here has no rigid bodies and no solver: collider shapes matter only for trigger
    /// overlap tests, and raycasts meet only the ground plane.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "TERRAIN", "USER", "MONSTER", "WEAPON" };
        public static int NameToLayer(string layerName) => Array.IndexOf(s_names, layerName);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal float Scale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal virtual float worldRadius => 0.5f * Scale;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override float worldRadius => radius * Scale;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal Vector3 HalfExtents { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f; } }
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override float worldRadius => radius * Scale;

        // Moves by motion; the ground plane y = 0 stops a downward move.
        public void Move(Vector3 motion)
        {
            Vector3 to = transform.position + motion;
            transform.position = new Vector3(to.x, Math.Max(to.y, 0f), to.z);
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, ~(1 << 2));
        // Hits the ground plane y = 0 when the TERRAIN layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            int terrain = LayerMask.NameToLayer("TERRAIN");
            // Unlike Unity, colliders are never hit by a ray, and an upward or level ray always
            // misses.
            if ((layerMask & (1 << terrain)) == 0 || ray.direction.y >= 0f) return false;
            float d = -ray.origin.y / ray.direction.y;
            if (d < 0f || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * d };
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Vector3 d = ba.transform.position - bb.transform.position, e = ba.HalfExtents + bb.HalfExtents;
                return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
            }
            if (b is BoxCollider) (a, b) = (b, a);
            Vector3 c = b.transform.position; float r = b.worldRadius;
            if (a is BoxCollider box)
            {
                Vector3 bc = box.transform.position, h = box.HalfExtents;
                Vector3 q = new Vector3(Math.Clamp(c.x, bc.x - h.x, bc.x + h.x), Math.Clamp(c.y, bc.y - h.y, bc.y + h.y), Math.Clamp(c.z, bc.z - h.z, bc.z + h.z));
                return (q - c).sqrMagnitude <= r * r;
            }
            float rr = r + a.worldRadius;
            return (a.transform.position - c).sqrMagnitude <= rr * rr;
        }

        // OnTriggerEnter to both sides when two colliders on different objects, one a trigger, start to overlap.
        internal static void DispatchTriggers()
        {
            var cols = new List<Collider>();
            foreach (GameObject g in Engine.s_objects)
                if (g.activeInHierarchy) foreach (Component c in g.m_components) if (c is Collider col && col.enabled && !col.m_destroyed) cols.Add(col);
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Neither side needs a Rigidbody, whereas Unity sends trigger messages only
                    // when one of the pair has a Rigidbody or is a CharacterController. Stay and
                    // exit messages are never sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!s_overlaps.Contains((a, b))) entered.Add((a, b));
                }
            s_overlaps.Clear(); s_overlaps.UnionWith(now);
            foreach (var (a, b) in entered) { Send(a, b); Send(b, a); }
        }
        // Unity sends trigger messages to disabled scripts too.
        static void Send(Collider self, Collider other)
        {
            if (self.m_destroyed || other.m_destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.m_components.ToArray()) Lifecycle.Send(c, Lifecycle.OnTriggerEnter, other);
        }
    }
}

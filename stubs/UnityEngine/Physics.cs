// Stand-in for Unity's physics (engine not available here): colliders are spheres (boxes are axis-aligned boxes), OnTriggerEnter on first overlap, rays hit the ground plane y = 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_direction;
        public Vector3 origin { get; set; }
        public Vector3 direction { get => m_direction; set => m_direction = value.normalized; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + m_direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "TERRAIN", "USER", "MONSTER", "WEAPON" };
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string layerName) => Array.IndexOf(s_names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < s_names.Length ? s_names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal Vector3 m_center;
        public Vector3 center { get => m_center; set => m_center = value; }
        internal Vector3 worldCenter => transform.TransformPoint(m_center);
        internal float Scale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal virtual float worldRadius => 0.5f * Scale;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override float worldRadius => radius * Scale;
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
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
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        internal override float worldRadius => radius * Scale;

        // Moves by motion; the ground plane y = 0 stops a downward move.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            CollisionFlags flags = CollisionFlags.None;
            if (to.y < 0f) { to.y = 0f; flags = CollisionFlags.Below; }
            isGrounded = to.y <= 0f;
            transform.position = to;
            velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
            return flags;
        }
        public bool SimpleMove(Vector3 speed) { Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime + Vector3.down * transform.position.y); return isGrounded; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        // A free body moves at its velocity (gravity and collisions are not simulated).
        internal override void EngineUpdate() { if (!isKinematic) transform.position += velocity * Time.deltaTime; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1, IgnoreRaycastLayer = 1 << 2;
        internal static readonly HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        // Hits the ground plane y = 0 when the TERRAIN layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            int terrain = LayerMask.NameToLayer("TERRAIN");
            if ((layerMask & (1 << terrain)) == 0 || ray.direction.y >= 0f) return false;
            float d = -ray.origin.y / ray.direction.y;
            if (d < 0f || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = Vector3.up, distance = d, collider = Ground(terrain) };
            return true;
        }
        static Collider Ground(int layer)
        {
            foreach (GameObject g in Engine.s_objects)
                if (g.layer == layer && g.activeInHierarchy) { Collider c = g.GetComponent<Collider>(); if (c != null && c.enabled) return c; }
            return null;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Vector3 d = ba.worldCenter - bb.worldCenter, e = ba.HalfExtents + bb.HalfExtents;
                return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
            }
            if (b is BoxCollider) (a, b) = (b, a);
            Vector3 c = b.worldCenter; float r = b.worldRadius;
            if (a is BoxCollider box)
            {
                Vector3 bc = box.worldCenter, h = box.HalfExtents;
                Vector3 q = new Vector3(Math.Clamp(c.x, bc.x - h.x, bc.x + h.x), Math.Clamp(c.y, bc.y - h.y, bc.y + h.y), Math.Clamp(c.z, bc.z - h.z, bc.z + h.z));
                return (q - c).sqrMagnitude <= r * r;
            }
            float rr = r + a.worldRadius;
            return (a.worldCenter - c).sqrMagnitude <= rr * rr;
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
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!s_overlaps.Contains((a, b)) && !s_overlaps.Contains((b, a))) entered.Add((a, b));
                }
            s_overlaps.Clear(); s_overlaps.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                Send(a, b); Send(b, a);
            }
        }
        static void Send(Collider self, Collider other)
        {
            if (self.m_destroyed || other.m_destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.m_components.ToArray())
                if (c is MonoBehaviour mb) Lifecycle.Send(mb, Lifecycle.OnTriggerEnter, other);
        }
    }
}

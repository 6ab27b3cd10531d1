// Stand-in for UnityEngine's physics queries: Ray, RaycastHit, LayerMask, Bounds, Physics (Raycast, RaycastAll,
// OverlapSphere) and the collider shapes, tested against the colliders of active objects in world space.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", m_Origin, m_Direction);
    }

    public struct RaycastHit
    {
        Vector3 m_Point;
        Vector3 m_Normal;
        float m_Distance;
        Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider; m_Point = point; m_Normal = normal; m_Distance = distance;
        }
        public Vector3 point { get => m_Point; set => m_Point = value; }
        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public Collider collider => m_Collider;
        /// <summary>
        /// This stub always gives the collider's own transform, unlike Unity, which gives the
        /// transform of the attached Rigidbody when the collider has one.
        /// </summary>
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
    }

    public struct LayerMask
    {
        public int value;

        /// <summary>
        /// Only these six built-in names are known. Layers 6 to 31 give an empty name, and a
        /// project-defined layer name gives -1 from NameToLayer, so GetMask skips it. Unity also
        /// reads the layer names set in the project.
        /// </summary>
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static string LayerToName(int layer) => layer >= 0 && layer < builtIn.Length ? builtIn[layer] : "";
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(builtIn, layerName);
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
        public Vector3 extents { get => m_Extents; set => m_Extents = value; }
        public Vector3 min { get => m_Center - m_Extents; set => SetMinMax(value, max); }
        public Vector3 max { get => m_Center + m_Extents; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }
        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }
        public bool Intersects(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray, out _, maxDistance, layerMask);

        /// <summary>The nearest hit along the ray among enabled colliders on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (var hit in RaycastAll(ray, maxDistance, layerMask))
            {
                if (found && hit.distance >= hitInfo.distance) continue;
                hitInfo = hit;
                found = true;
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Candidates(layerMask))
                if (c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            // Hits come back sorted nearest first in this stub, while Unity's RaycastAll returns
            // them in no guaranteed order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (var c in Candidates(layerMask))
                if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
            return found.ToArray();
        }

        static IEnumerable<Collider> Candidates(int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c != null && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }
    }

    /// <summary>Base of the collider shapes. Shapes live in the frame of the transform's world position and rotation,
    /// scaled by its lossy scale.</summary>
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>Ray against this collider only; a ray starting inside the shape does not hit it, as in Unity.</summary>
        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }

        public virtual Vector3 ClosestPoint(Vector3 position) => transform.position;

        // Ray against an oriented box given by its centre and half-extents in the rotated (unscaled) frame.
        internal bool RaycastBox(Ray ray, Vector3 center, Vector3 half, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Quaternion rot = transform.rotation, inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (ray.origin - transform.position) - center, d = inv * ray.direction;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half[i] || o[i] > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tMin) { tMin = near; axis = i; sign = d[i] > 0 ? -1f : 1f; }
                if (far < tMax) tMax = far;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f || tMin > maxDistance) return false;
            var n = Vector3.zero;
            n[axis] = sign;
            hitInfo = new RaycastHit(this, ray.GetPoint(tMin), rot * n, tMin);
            return true;
        }

        internal Vector3 ClosestPointBox(Vector3 position, Vector3 center, Vector3 half)
        {
            Quaternion rot = transform.rotation;
            Vector3 p = Quaternion.Inverse(rot) * (position - transform.position) - center;
            for (int i = 0; i < 3; i++) p[i] = Mathf.Clamp(p[i], -half[i], half[i]);
            return transform.position + rot * (p + center);
        }

        internal Bounds BoundsBox(Vector3 center, Vector3 half)
        {
            Quaternion rot = transform.rotation;
            var b = new Bounds(transform.position + rot * center, Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.position + rot * (center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z)));
            return b;
        }

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        Vector3 Half => Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
        Vector3 Center => Vector3.Scale(center, transform.lossyScale);
        public override Bounds bounds => BoundsBox(Center, Half);
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => RaycastBox(ray, Center, Half, out hitInfo, maxDistance);
        public override Vector3 ClosestPoint(Vector3 position) => ClosestPointBox(position, Center, Half);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        Vector3 WorldCenter => transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
        float WorldRadius
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                return Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
            }
        }
        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 c = WorldCenter, oc = ray.origin - c;
            float r = WorldRadius;
            float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            Vector3 p = ray.GetPoint(t);
            hitInfo = new RaycastHit(this, p, (p - c).normalized, t);
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = WorldCenter, d = position - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? position : c + d.normalized * r;
        }
    }

    /// <summary>Capsule, approximated by the box that encloses it.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        Vector3 Half
        {
            get
            {
                var size = Vector3.one * (2f * radius);
                size[Mathf.Clamp(direction, 0, 2)] = Math.Max(height, 2f * radius);
                return Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
            }
        }
        Vector3 Center => Vector3.Scale(center, transform.lossyScale);
        public override Bounds bounds => BoundsBox(Center, Half);
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => RaycastBox(ray, Center, Half, out hitInfo, maxDistance);
        public override Vector3 ClosestPoint(Vector3 position) => ClosestPointBox(position, Center, Half);
    }
}

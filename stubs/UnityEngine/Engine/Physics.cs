// Stand-in for UnityEngine.Physics, the colliders, Rigidbody, RaycastHit and Collision: real ray casts against box, sphere and mesh colliders; no simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal, float separation)
        {
            this.point = point;
            this.normal = normal;
            this.separation = separation;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
        public float separation { get; }
    }

    public class Collision
    {
        public Collision(Collider collider, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    /// <summary>
    /// Every field here is plain data: this stub runs no simulation, so velocity and useGravity
    /// never move the body, unlike Unity, whose physics step integrates them each fixed update.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public Vector3 velocity;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public abstract Bounds bounds { get; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = ray.direction.normalized;
            if (!Intersect(ray.origin, dir, out float distance, out Vector3 normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.origin + dir * distance, normal = normal, distance = distance, collider = this };
            return true;
        }

        internal abstract bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);

        protected static float Coord(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        protected static Vector3 Axis(int i) => i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center - size * 0.5f), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => WorldBounds(transform, center, size);

        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Quaternion rotation = transform.rotation, inverse = Quaternion.Inverse(rotation);
            Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Vector3 o = inverse * (origin - transform.TransformPoint(center)), d = inverse * dir;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = Coord(o, i), di = Coord(d, i), hi = Mathf.Abs(Coord(half, i));
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < -hi || oi > hi) return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0) return false;
            distance = tMin;
            normal = rotation * (Axis(axis) * (Coord(d, axis) > 0 ? -1f : 1f));
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f);

        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Vector3 c = transform.TransformPoint(center), oc = origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r;
            if (q < 0) return false;
            float disc = b * b - q;
            if (disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) return false;
            distance = t;
            normal = (origin + dir * t - c).normalized;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        Mesh mesh;
        bool assigned;

        public Mesh sharedMesh
        {
            // Until a mesh is set, this stub reads the MeshFilter's mesh again on every call, so
            // it follows later changes to the filter; Unity instead copies the MeshFilter's mesh
            // once, when the collider is added.
            get
            {
                if (assigned) return mesh;
                var filter = GetComponent<MeshFilter>();
                return filter != null ? filter.sharedMesh : null;
            }
            set { mesh = value; assigned = true; }
        }

        public override Bounds bounds
        {
            get
            {
                Mesh m = sharedMesh;
                return m == null ? new Bounds(transform.position, Vector3.zero) : WorldBounds(transform, m.bounds.center, m.bounds.size);
            }
        }

        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            Mesh m = sharedMesh;
            if (m == null) return false;
            Vector3[] local = m.SharedVertices;
            var world = new Vector3[local.Length];
            for (int i = 0; i < local.Length; i++) world[i] = transform.TransformPoint(local[i]);
            bool hit = false;
            foreach (int[] tris in m.SharedTriangles)
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    Vector3 a = world[tris[i]], e1 = world[tris[i + 1]] - a, e2 = world[tris[i + 2]] - a;
                    Vector3 n = Vector3.Cross(e1, e2);
                    if (Vector3.Dot(n, dir) >= 0 && !Physics.queriesHitBackfaces) continue;
                    Vector3 p = Vector3.Cross(dir, e2);
                    float det = Vector3.Dot(e1, p);
                    if (Mathf.Abs(det) < 1e-12f) continue;
                    Vector3 s = origin - a;
                    float u = Vector3.Dot(s, p) / det;
                    if (u < 0 || u > 1) continue;
                    Vector3 qv = Vector3.Cross(s, e1);
                    float v = Vector3.Dot(dir, qv) / det;
                    if (v < 0 || u + v > 1) continue;
                    float t = Vector3.Dot(e2, qv) / det;
                    if (t < 0 || t >= distance) continue;
                    distance = t;
                    normal = n.normalized;
                    hit = true;
                }
            return hit;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool queriesHitBackfaces;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray, out _, maxDistance, layerMask);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit hit, maxDistance))
                    hits.Add(hit);
            // This stub sorts the hits nearest first, so the overload above can take the first as
            // the closest; Unity gives RaycastAll results in no particular order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}

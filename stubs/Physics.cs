/*
 * Stand-in for Unity's physics queries: Physics.Raycast tests the ray against the triangles of
 * every enabled MeshCollider on an active object of the masked layers and returns the nearest
 * hit with its point, normal (facing the ray), triangleIndex, collider and transform.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public int triangleIndex;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Bounds bounds
        {
            get
            {
                Mesh m = (this as MeshCollider)?.sharedMesh;
                return m == null ? new Bounds(transform.position, Vector3.zero) : Physics.BoundsOf(m.vertices.Select(v => transform.TransformPoint(v)));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override void OnAdded() { sharedMesh = GetComponent<MeshFilter>()?.sharedMesh; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity, triangleIndex = -1 };
            // Only MeshColliders are tested, so box, sphere and other colliders are never hit,
            // unlike Unity.
            foreach (MeshCollider c in Host.colliders.OfType<MeshCollider>())
            {
                if (c.destroyed || !c.enabled || c.sharedMesh == null || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3[] v = c.sharedMesh.vertices.Select(p => c.transform.TransformPoint(p)).ToArray();
                int[] tris = c.sharedMesh.triangles;
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    float t;
                    Vector3 n;
                    if (Intersect(ray, v[tris[i]], v[tris[i + 1]], v[tris[i + 2]], out t, out n) && t <= maxDistance && t < hitInfo.distance)
                        hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, normal = n, distance = t, triangleIndex = i / 3, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Intersect(Ray r, Vector3 a, Vector3 b, Vector3 c, out float t, out Vector3 normal)
        {
            t = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(r.direction, e2);
            normal = Vector3.Cross(e1, e2).normalized;
            // The normal is flipped toward the ray, so back faces are hit too; by default Unity's
            // raycasts do not hit back faces of mesh colliders.
            if (Vector3.Dot(normal, r.direction) > 0) normal = -normal;
            float det = Vector3.Dot(e1, p);
            if (System.Math.Abs(det) < 1e-9f) return false;
            Vector3 s = r.origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(r.direction, q) / det;
            if (w < 0 || u + w > 1) return false;
            t = Vector3.Dot(e2, q) / det;
            return t >= 0;
        }

        internal static Bounds BoundsOf(IEnumerable<Vector3> points)
        {
            var list = points.ToList();
            var min = new Vector3(list.Min(p => p.x), list.Min(p => p.y), list.Min(p => p.z));
            var max = new Vector3(list.Max(p => p.x), list.Max(p => p.y), list.Max(p => p.z));
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}

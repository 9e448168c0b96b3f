// Stand-in for Unity's Collider, BoxCollider and MeshCollider (UnityEngine): shapes with world bounds, ray and overlap tests; no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal override bool EnabledFlag { get { return m_Enabled; } }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // World-space axis-aligned box around the shape.
        public Bounds bounds { get { return WorldBounds(); } }

        /// <summary>
        /// The bounds property calls this whether or not the collider is enabled or its object is
        /// active, so it still gives a box at the transform's position; Unity gives an empty
        /// bounding box for a disabled collider or an inactive object.
        /// </summary>
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        // Whether the collider takes part in queries and trigger checks.
        internal bool IsLive
        {
            get { return this != null && m_Enabled && gameObject.activeInHierarchy && HasShape; }
        }

        internal virtual bool HasShape { get { return true; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!IsLive)
            {
                return false;
            }
            float distance;
            Vector3 normal;
            int triangle;
            if (!RayShape(ray, maxDistance, out distance, out normal, out triangle))
            {
                return false;
            }
            hitInfo = new RaycastHit(ray.GetPoint(distance), normal, distance, this, triangle);
            return true;
        }

        // Nearest hit along a ray with a normalized direction; rays starting inside a solid shape miss, as in Unity.
        internal virtual bool RayShape(Ray ray, float maxDistance, out float distance, out Vector3 normal, out int triangle)
        {
            distance = 0f;
            normal = Vector3.zero;
            triangle = -1;
            return false;
        }

        // Whether the shape touches the world-space box.
        internal virtual bool TouchesBox(Bounds box) { return bounds.Intersects(box); }

        // Whether two live colliders overlap (shape against shape where it is cheap, else their bounds).
        internal static bool Overlap(Collider a, Collider b)
        {
            Bounds ba = a.bounds;
            Bounds bb = b.bounds;
            if (!ba.Intersects(bb))
            {
                return false;
            }
            // Two mesh colliders count as overlapping as soon as their world bounds meet, with no
            // triangle test; Unity does not test two non-convex mesh colliders against each other.
            if (a is MeshCollider && b is MeshCollider)
            {
                return true;
            }
            if (a is MeshCollider)
            {
                return a.TouchesBox(bb);
            }
            // A box collider takes part here only through its world axis-aligned bounds, both as
            // the box handed to a mesh and in the base TouchesBox. A rotated box therefore
            // overlaps wherever its bounds do, unlike Unity, which tests the rotated box itself.
            return b.TouchesBox(ba);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Bounds WorldBounds()
        {
            Transform t = transform;
            Vector3 e = m_Size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(m_Center - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
                b.Encapsulate(t.TransformPoint(m_Center + corner));
            }
            return b;
        }

        internal override bool RayShape(Ray ray, float maxDistance, out float distance, out Vector3 normal, out int triangle)
        {
            triangle = -1;
            normal = Vector3.zero;
            Transform t = transform;
            // In local space the ray keeps its parameter: local(o + d*s) = lo + ld*s.
            Vector3 lo = t.InverseTransformPoint(ray.origin);
            Vector3 ld = t.InverseTransformPoint(ray.origin + ray.direction) - lo;
            Vector3 min = m_Center - m_Size * 0.5f;
            Vector3 max = m_Center + m_Size * 0.5f;
            float tMin = 0f, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-12f)
                {
                    if (lo[i] < min[i] || lo[i] > max[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - lo[i]) / ld[i];
                float t2 = (max[i] - lo[i]) / ld[i];
                float s = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    s = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = s;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tMin;
            if (axis < 0 || distance > maxDistance)
            {
                return false;
            }
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            normal = t.TransformDirection(n).normalized;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] Mesh m_Mesh;
        // World-space triangles, kept during one physics query only.
        [NonSerialized] Vector3[] m_WorldVertices;
        [NonSerialized] int[] m_Triangles;
        [NonSerialized] int m_Stamp = -1;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        internal override bool HasShape { get { return m_Mesh != null; } }

        void WorldTriangles(out Vector3[] vertices, out int[] triangles)
        {
            if (Physics.QueryStamp == 0 || m_Stamp != Physics.QueryStamp || m_WorldVertices == null)
            {
                Transform t = transform;
                Vector3[] local = m_Mesh != null ? m_Mesh.vertices : new Vector3[0];
                m_Triangles = m_Mesh != null ? m_Mesh.triangles : new int[0];
                m_WorldVertices = new Vector3[local.Length];
                for (int i = 0; i < local.Length; i++)
                {
                    m_WorldVertices[i] = t.TransformPoint(local[i]);
                }
                m_Stamp = Physics.QueryStamp;
            }
            vertices = m_WorldVertices;
            triangles = m_Triangles;
        }

        internal override Bounds WorldBounds()
        {
            Vector3[] v;
            int[] tris;
            WorldTriangles(out v, out tris);
            if (tris.Length == 0)
            {
                return new Bounds(transform.position, Vector3.zero);
            }
            Bounds b = new Bounds(v[tris[0]], Vector3.zero);
            for (int i = 1; i < tris.Length; i++)
            {
                b.Encapsulate(v[tris[i]]);
            }
            return b;
        }

        // One-sided ray/triangle test (front faces wind clockwise, as Unity's), nearest hit.
        internal override bool RayShape(Ray ray, float maxDistance, out float distance, out Vector3 normal, out int triangle)
        {
            Vector3[] v;
            int[] tris;
            WorldTriangles(out v, out tris);
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            triangle = -1;
            Vector3 d = ray.direction;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = v[tris[i]], b = v[tris[i + 1]], c = v[tris[i + 2]];
                Vector3 e1 = b - a, e2 = c - a;
                Vector3 n = Vector3.Cross(e1, e2);
                if (Vector3.Dot(n, d) >= 0f)
                {
                    continue;
                }
                Vector3 p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f)
                {
                    continue;
                }
                float inv = 1f / det;
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) * inv;
                if (u < 0f || u > 1f)
                {
                    continue;
                }
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(d, q) * inv;
                if (w < 0f || u + w > 1f)
                {
                    continue;
                }
                float dist = Vector3.Dot(e2, q) * inv;
                if (dist >= 0f && dist <= maxDistance && dist < distance)
                {
                    distance = dist;
                    normal = n.normalized;
                    triangle = i / 3;
                }
            }
            return triangle >= 0;
        }

        internal override bool TouchesBox(Bounds box)
        {
            Vector3[] v;
            int[] tris;
            WorldTriangles(out v, out tris);
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                if (TriangleTouchesBox(box.center, box.extents, v[tris[i]], v[tris[i + 1]], v[tris[i + 2]]))
                {
                    return true;
                }
            }
            return false;
        }

        // Separating-axis test of a triangle against an axis-aligned box (center, extents).
        static bool TriangleTouchesBox(Vector3 center, Vector3 extents, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3[] v = { a - center, b - center, c - center };
            Vector3[] edges = { v[1] - v[0], v[2] - v[1], v[0] - v[2] };
            for (int i = 0; i < 3; i++)
            {
                float lo = Math.Min(v[0][i], Math.Min(v[1][i], v[2][i]));
                float hi = Math.Max(v[0][i], Math.Max(v[1][i], v[2][i]));
                if (lo > extents[i] || hi < -extents[i])
                {
                    return false;
                }
            }
            Vector3 n = Vector3.Cross(edges[0], edges[1]);
            if (!AxisOverlaps(n, v, extents))
            {
                return false;
            }
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (!AxisOverlaps(Vector3.Cross(axes[i], edges[j]), v, extents))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        static bool AxisOverlaps(Vector3 axis, Vector3[] v, Vector3 extents)
        {
            if (axis.sqrMagnitude < 1e-20f)
            {
                return true;
            }
            float p0 = Vector3.Dot(v[0], axis), p1 = Vector3.Dot(v[1], axis), p2 = Vector3.Dot(v[2], axis);
            float r = extents.x * Math.Abs(axis.x) + extents.y * Math.Abs(axis.y) + extents.z * Math.Abs(axis.z);
            return Math.Min(p0, Math.Min(p1, p2)) <= r && Math.Max(p0, Math.Max(p1, p2)) >= -r;
        }
    }
}

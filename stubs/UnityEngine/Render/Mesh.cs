// Stand-in for Unity's Mesh and MeshFilter (UnityEngine): vertex data, sub-mesh triangle lists and bounds, with Unity's checks and recalculations.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        LineStrip = 4,
        Points = 5
    }

    public sealed class Mesh : Object
    {
        [Serializable]
        private class SubMesh
        {
            public int[] indices = new int[0];
            public MeshTopology topology = MeshTopology.Triangles;
        }

        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector4[] m_Tangents = new Vector4[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Vector2[] m_UV2 = new Vector2[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private List<SubMesh> m_SubMeshes = new List<SubMesh> { new SubMesh() };
        [SerializeField] private Bounds m_Bounds;

        public Mesh()
        {
        }

        public bool isReadable { get { return true; } }
        public int vertexCount { get { return m_Vertices.Length; } }

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        // An empty array clears the channel; otherwise it must have one entry per vertex (Unity logs and ignores a wrong size).
        private T[] Channel<T>(T[] value, string channel)
        {
            if (value == null || value.Length == 0)
            {
                return new T[0];
            }
            if (value.Length != m_Vertices.Length)
            {
                Debug.LogError("Mesh." + channel + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return null;
            }
            return (T[])value.Clone();
        }

        private T[] Resized<T>(T[] channel)
        {
            if (channel.Length == 0 || channel.Length == m_Vertices.Length)
            {
                return channel;
            }
            T[] result = new T[m_Vertices.Length];
            Array.Copy(channel, result, Math.Min(channel.Length, result.Length));
            return result;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                Vector3[] v = value ?? new Vector3[0];
                if (v.Length < MaxIndex() + 1)
                {
                    Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                    return;
                }
                m_Vertices = (Vector3[])v.Clone();
                // As Unity: channels already present keep their data and are resized to the new vertex count.
                m_Normals = Resized(m_Normals);
                m_Tangents = Resized(m_Tangents);
                m_UV = Resized(m_UV);
                m_UV2 = Resized(m_UV2);
                m_Colors = Resized(m_Colors);
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = Channel(value, "normals") ?? m_Normals; }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])m_Tangents.Clone(); }
            set { m_Tangents = Channel(value, "tangents") ?? m_Tangents; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_UV.Clone(); }
            set { m_UV = Channel(value, "uv") ?? m_UV; }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])m_UV2.Clone(); }
            set { m_UV2 = Channel(value, "uv2") ?? m_UV2; }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = Channel(value, "colors") ?? m_Colors; }
        }

        /// <summary>All sub-meshes' triangles one after another; setting makes a single sub-mesh.</summary>
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                for (int i = 0; i < m_SubMeshes.Count; i++)
                {
                    if (m_SubMeshes[i].topology == MeshTopology.Triangles)
                    {
                        all.AddRange(m_SubMeshes[i].indices);
                    }
                }
                return all.ToArray();
            }
            set
            {
                int[] t = value ?? new int[0];
                if (!CheckIndices(t, 3))
                {
                    return;
                }
                SubMesh one = new SubMesh();
                one.indices = (int[])t.Clone();
                m_SubMeshes = new List<SubMesh> { one };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                if (value < 0)
                {
                    return;
                }
                while (m_SubMeshes.Count > value)
                {
                    m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
                }
                while (m_SubMeshes.Count < value)
                {
                    m_SubMeshes.Add(new SubMesh());
                }
            }
        }

        private int MaxIndex()
        {
            int max = -1;
            for (int s = 0; s < m_SubMeshes.Count; s++)
            {
                int[] indices = m_SubMeshes[s].indices;
                for (int i = 0; i < indices.Length; i++)
                {
                    if (indices[i] > max)
                    {
                        max = indices[i];
                    }
                }
            }
            return max;
        }

        private bool CheckIndices(int[] indices, int multiple)
        {
            if (multiple > 1 && indices.Length % multiple != 0)
            {
                Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of " + multiple + ".");
                return false;
            }
            for (int i = 0; i < indices.Length; i++)
            {
                if (indices[i] < 0 || indices[i] >= m_Vertices.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + indices.Length + ", VertexCount: " + m_Vertices.Length);
                    return false;
                }
            }
            return true;
        }

        private SubMesh GetSubMesh(int submesh)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Count)
            {
                throw new IndexOutOfRangeException("Specified sub mesh is out of range. Must be greater or equal to 0 and less than subMeshCount.");
            }
            return m_SubMeshes[submesh];
        }

        public int[] GetTriangles(int submesh)
        {
            SubMesh s = GetSubMesh(submesh);
            return s.topology == MeshTopology.Triangles ? (int[])s.indices.Clone() : new int[0];
        }

        public int[] GetIndices(int submesh)
        {
            return (int[])GetSubMesh(submesh).indices.Clone();
        }

        public MeshTopology GetTopology(int submesh)
        {
            return GetSubMesh(submesh).topology;
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            SetTriangles(triangles, submesh, true);
        }

        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
        {
            SetIndices(triangles, MeshTopology.Triangles, submesh, calculateBounds);
        }

        public void SetTriangles(List<int> triangles, int submesh)
        {
            SetTriangles(triangles.ToArray(), submesh, true);
        }

        public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds)
        {
            SetTriangles(triangles.ToArray(), submesh, calculateBounds);
        }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            SetIndices(indices, topology, submesh, true);
        }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds)
        {
            SubMesh s = GetSubMesh(submesh);
            int[] t = indices ?? new int[0];
            int multiple = topology == MeshTopology.Triangles ? 3 : topology == MeshTopology.Quads ? 4 : topology == MeshTopology.Lines ? 2 : 1;
            if (!CheckIndices(t, multiple))
            {
                return;
            }
            s.indices = (int[])t.Clone();
            s.topology = topology;
            if (calculateBounds)
            {
                RecalculateBounds();
            }
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            vertices = inVertices.ToArray();
        }

        public void SetNormals(List<Vector3> inNormals)
        {
            normals = inNormals.ToArray();
        }

        public void SetTangents(List<Vector4> inTangents)
        {
            tangents = inTangents.ToArray();
        }

        public void SetColors(List<Color> inColors)
        {
            colors = inColors.ToArray();
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            if (channel == 0)
            {
                uv = uvs.ToArray();
            }
            else if (channel == 1)
            {
                uv2 = uvs.ToArray();
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_UV = new Vector2[0];
            m_UV2 = new Vector2[0];
            m_Colors = new Color[0];
            m_SubMeshes = new List<SubMesh> { new SubMesh() };
            m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        /// <summary>Box around the vertices that the sub-meshes use (all vertices when there are no indices).</summary>
        public void RecalculateBounds()
        {
            bool any = false;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            for (int i = 0; i < m_Vertices.Length; i++)
            {
                Vector3 v = m_Vertices[i];
                if (!any)
                {
                    min = v;
                    max = v;
                    any = true;
                }
                else
                {
                    min = Vector3.Min(min, v);
                    max = Vector3.Max(max, v);
                }
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Per-vertex normals from the area-weighted normals of the triangles that use the vertex.</summary>
        public void RecalculateNormals()
        {
            Vector3[] result = new Vector3[m_Vertices.Length];
            for (int s = 0; s < m_SubMeshes.Count; s++)
            {
                if (m_SubMeshes[s].topology != MeshTopology.Triangles)
                {
                    continue;
                }
                int[] t = m_SubMeshes[s].indices;
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 a = m_Vertices[t[i]];
                    Vector3 face = Vector3.Cross(m_Vertices[t[i + 1]] - a, m_Vertices[t[i + 2]] - a);
                    result[t[i]] += face;
                    result[t[i + 1]] += face;
                    result[t[i + 2]] += face;
                }
            }
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = result[i].normalized;
            }
            m_Normals = result;
        }

        /// <summary>Per-vertex tangents from the uv layout (w = handedness), as Unity does; needs normals and uv.</summary>
        public void RecalculateTangents()
        {
            int n = m_Vertices.Length;
            if (m_UV.Length != n || m_Normals.Length != n)
            {
                m_Tangents = new Vector4[0];
                return;
            }
            Vector3[] tan = new Vector3[n];
            Vector3[] bitan = new Vector3[n];
            for (int s = 0; s < m_SubMeshes.Count; s++)
            {
                if (m_SubMeshes[s].topology != MeshTopology.Triangles)
                {
                    continue;
                }
                int[] t = m_SubMeshes[s].indices;
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    int i1 = t[i], i2 = t[i + 1], i3 = t[i + 2];
                    Vector3 e1 = m_Vertices[i2] - m_Vertices[i1];
                    Vector3 e2 = m_Vertices[i3] - m_Vertices[i1];
                    Vector2 d1 = m_UV[i2] - m_UV[i1];
                    Vector2 d2 = m_UV[i3] - m_UV[i1];
                    float det = d1.x * d2.y - d2.x * d1.y;
                    float r = Math.Abs(det) > 1e-12f ? 1f / det : 0f;
                    Vector3 sdir = (e1 * d2.y - e2 * d1.y) * r;
                    Vector3 tdir = (e2 * d1.x - e1 * d2.x) * r;
                    tan[i1] += sdir; tan[i2] += sdir; tan[i3] += sdir;
                    bitan[i1] += tdir; bitan[i2] += tdir; bitan[i3] += tdir;
                }
            }
            Vector4[] result = new Vector4[n];
            for (int i = 0; i < n; i++)
            {
                Vector3 normal = m_Normals[i];
                Vector3 tangent = (tan[i] - normal * Vector3.Dot(normal, tan[i])).normalized;
                float w = Vector3.Dot(Vector3.Cross(normal, tangent), bitan[i]) < 0f ? -1f : 1f;
                result[i] = new Vector4(tangent.x, tangent.y, tangent.z, w);
            }
            m_Tangents = result;
        }

        public void MarkDynamic()
        {
        }

        public void Optimize()
        {
        }

        public void UploadMeshData(bool markNoLongerReadable)
        {
        }

        internal void CopyFrom(Mesh source)
        {
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_Tangents = (Vector4[])source.m_Tangents.Clone();
            m_UV = (Vector2[])source.m_UV.Clone();
            m_UV2 = (Vector2[])source.m_UV2.Clone();
            m_Colors = (Color[])source.m_Colors.Clone();
            m_SubMeshes = new List<SubMesh>();
            for (int i = 0; i < source.m_SubMeshes.Count; i++)
            {
                SubMesh s = new SubMesh();
                s.indices = (int[])source.m_SubMeshes[i].indices.Clone();
                s.topology = source.m_SubMeshes[i].topology;
                m_SubMeshes.Add(s);
            }
            m_Bounds = source.m_Bounds;
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        // The copy that `mesh` made for this filter, so later reads return the same copy.
        [NonSerialized] private Mesh m_OwnCopy;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        /// <summary>As Unity: the first read copies the shared mesh for this filter alone; setting assigns it as the shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    m_OwnCopy = m_Mesh;
                }
                else if (!ReferenceEquals(m_OwnCopy, m_Mesh))
                {
                    Mesh copy = new Mesh();
                    copy.CopyFrom(m_Mesh);
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    m_OwnCopy = copy;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_OwnCopy = value;
            }
        }
    }
}

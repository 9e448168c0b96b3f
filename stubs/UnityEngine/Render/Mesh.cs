// Stand-in for Unity's Mesh and MeshFilter (UnityEngine): vertex data, sub-mesh triangle lists and bounds, with Unity's checks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        [Serializable]
        private class SubMesh
        {
            public int[] indices = new int[0];
        }

        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector4[] m_Tangents = new Vector4[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private List<SubMesh> m_SubMeshes = new List<SubMesh> { new SubMesh() };
        [SerializeField] private Bounds m_Bounds;

        public Mesh()
        {
        }

        public int vertexCount { get { return m_Vertices.Length; } }

        public Bounds bounds
        {
            get { return m_Bounds; }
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
                // Unity, with its default 16-bit index format, logs an error and rejects more than
                // 65535 vertices. This stub accepts a vertex array of any length.
                m_Vertices = (Vector3[])v.Clone();
                // As Unity: channels already present keep their data and are resized to the new vertex count.
                m_Normals = Resized(m_Normals);
                m_Tangents = Resized(m_Tangents);
                m_UV = Resized(m_UV);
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

        /// <summary>All sub-meshes' triangles one after another; setting makes a single sub-mesh.</summary>
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                for (int i = 0; i < m_SubMeshes.Count; i++)
                {
                    all.AddRange(m_SubMeshes[i].indices);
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

        /// <summary>Empties the vertices, their channels and the triangles, as before a rebuild.</summary>
        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_UV = new Vector2[0];
            m_SubMeshes = new List<SubMesh> { new SubMesh() };
            RecalculateBounds();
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

        internal void CopyFrom(Mesh source)
        {
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_Tangents = (Vector4[])source.m_Tangents.Clone();
            m_UV = (Vector2[])source.m_UV.Clone();
            m_SubMeshes = new List<SubMesh>();
            for (int i = 0; i < source.m_SubMeshes.Count; i++)
            {
                SubMesh s = new SubMesh();
                s.indices = (int[])source.m_SubMeshes[i].indices.Clone();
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

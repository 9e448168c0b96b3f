// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer and SpriteRenderer (UnityEngine): materials, sorting and bounds as data; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private int m_SortingLayerID;
        [SerializeField] private int m_SortingOrder;
        // Which slots hold a copy made for this renderer by `material`/`materials`.
        [NonSerialized] private Material[] m_OwnCopies;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Enabled, on an active object and in front of an enabled camera (or no camera exists).</summary>
        public bool isVisible
        {
            get
            {
                if (!m_Enabled || this == null || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Camera[] cameras = Camera.allCameras;
                if (cameras.Length == 0)
                {
                    return true;
                }
                Bounds b = bounds;
                for (int i = 0; i < cameras.Length; i++)
                {
                    Vector3 v = cameras[i].WorldToViewportPoint(b.center);
                    float margin = 0f;
                    if (b.extents.sqrMagnitude > 0f)
                    {
                        Vector3 edge = cameras[i].WorldToViewportPoint(b.center + cameras[i].transform.right * b.extents.magnitude);
                        margin = Math.Abs(edge.x - v.x);
                    }
                    if (v.z + b.extents.magnitude > cameras[i].nearClipPlane && v.z - b.extents.magnitude < cameras[i].farClipPlane
                        && v.x >= -margin && v.x <= 1f + margin && v.y >= -margin && v.y <= 1f + margin)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool isPartOfStaticBatch { get; internal set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>As Unity: the first access makes a copy of the shared material for this renderer only.</summary>
        public Material material
        {
            get { return m_Materials.Length > 0 ? OwnCopy(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = OwnCopy(i);
                }
                return result;
            }
            set { sharedMaterials = value; }
        }

        private Material OwnCopy(int index)
        {
            Material shared = m_Materials[index];
            if (shared == null)
            {
                return null;
            }
            if (m_OwnCopies == null || m_OwnCopies.Length != m_Materials.Length)
            {
                Material[] old = m_OwnCopies;
                m_OwnCopies = new Material[m_Materials.Length];
                if (old != null)
                {
                    Array.Copy(old, m_OwnCopies, Math.Min(old.Length, m_OwnCopies.Length));
                }
            }
            if (!ReferenceEquals(m_OwnCopies[index], shared))
            {
                Material copy = new Material(shared);
                copy.name = shared.name + " (Instance)";
                m_Materials[index] = copy;
                m_OwnCopies[index] = copy;
            }
            return m_Materials[index];
        }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(m_SortingLayerID); }
            set { m_SortingLayerID = SortingLayer.NameToID(value); }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = SortingLayer.IsValid(value) ? value : 0; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>World axis-aligned box around what the renderer shows.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local;
                if (!TryGetLocalBounds(out local))
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                return TransformBounds(transform, local);
            }
        }

        internal virtual bool TryGetLocalBounds(out Bounds local)
        {
            local = default(Bounds);
            return false;
        }

        internal static Bounds TransformBounds(Transform t, Bounds local)
        {
            Vector3 min = local.min;
            Vector3 max = local.max;
            Bounds result = new Bounds(t.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                result.Encapsulate(t.TransformPoint(corner));
            }
            return result;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override bool TryGetLocalBounds(out Bounds local)
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
            {
                local = filter.sharedMesh.bounds;
                return true;
            }
            local = default(Bounds);
            return false;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;

        internal override bool TryGetLocalBounds(out Bounds local)
        {
            if (sharedMesh != null)
            {
                local = sharedMesh.bounds;
                return true;
            }
            local = default(Bounds);
            return false;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        internal override bool TryGetLocalBounds(out Bounds local)
        {
            if (m_Sprite != null)
            {
                local = m_Sprite.bounds;
                return true;
            }
            local = default(Bounds);
            return false;
        }
    }
}

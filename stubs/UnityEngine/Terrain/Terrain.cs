// Stand-in for Unity's Terrain, TerrainData, TreeInstance and the tree/splat/detail prototypes (UnityEngine): a real heightmap, alphamaps and tree list; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData;

        /// <summary>The first enabled terrain on an active object.</summary>
        public static Terrain activeTerrain
        {
            get
            {
                Terrain[] all = activeTerrains;
                return all.Length > 0 ? all[0] : null;
            }
        }

        public static Terrain[] activeTerrains
        {
            get
            {
                List<Terrain> list = new List<Terrain>();
                Terrain[] all = UnityEngine.Object.FindObjectsOfType<Terrain>();
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i].isActiveAndEnabled)
                    {
                        list.Add(all[i]);
                    }
                }
                return list.ToArray();
            }
        }
    }

    public sealed class TerrainData : Object
    {
        // Heights row by row (z), normalized 0..1 of size.y; alphamaps [z, x, layer] flattened.
        [SerializeField] private int m_HeightmapResolution = 33;
        [SerializeField] private float[] m_Heights = new float[33 * 33];
        [SerializeField] private Vector3 m_Size = new Vector3(1000f, 600f, 1000f);
        [SerializeField] private int m_AlphamapResolution = 16;
        [SerializeField] private float[] m_Alphamaps = new float[0];
        [SerializeField] private SplatPrototype[] m_Splats = new SplatPrototype[0];
        [SerializeField] private TreePrototype[] m_TreePrototypes = new TreePrototype[0];
        [SerializeField] private TreeInstance[] m_Trees = new TreeInstance[0];
        [SerializeField] private DetailPrototype[] m_DetailPrototypes = new DetailPrototype[0];

        public TerrainData()
        {
        }

        /// <summary>Samples per side: 2^n+1 between 33 and 4097 (Unity rounds the value given); the heights are reset.</summary>
        public int heightmapResolution
        {
            get { return m_HeightmapResolution; }
            set
            {
                int n = Mathf.Clamp(value, 33, 4097) - 1;
                int power = 32;
                while (power < n)
                {
                    power *= 2;
                }
                m_HeightmapResolution = power + 1;
                m_Heights = new float[m_HeightmapResolution * m_HeightmapResolution];
            }
        }

        /// <summary>World size of the terrain (x, height range y, z).</summary>
        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>World size of one heightmap cell (y: the full height range).</summary>
        public Vector3 heightmapScale
        {
            get
            {
                float cells = m_HeightmapResolution - 1;
                return new Vector3(m_Size.x / cells, m_Size.y, m_Size.z / cells);
            }
        }

        private void CheckRegion(int xBase, int yBase, int width, int height, int resolution)
        {
            if (xBase < 0 || yBase < 0 || width < 0 || height < 0 || xBase + width > resolution || yBase + height > resolution)
            {
                throw new ArgumentException("Trying to access out-of-bounds terrain data.");
            }
        }

        /// <summary>Normalized heights of a block, indexed [y, x].</summary>
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            CheckRegion(xBase, yBase, width, height, m_HeightmapResolution);
            float[,] result = new float[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    result[y, x] = m_Heights[(yBase + y) * m_HeightmapResolution + xBase + x];
                }
            }
            return result;
        }

        /// <summary>Writes a block of normalized heights indexed [y, x], each clamped to 0..1.</summary>
        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            if (heights == null)
            {
                throw new ArgumentNullException("heights");
            }
            int height = heights.GetLength(0);
            int width = heights.GetLength(1);
            CheckRegion(xBase, yBase, width, height, m_HeightmapResolution);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    m_Heights[(yBase + y) * m_HeightmapResolution + xBase + x] = Mathf.Clamp01(heights[y, x]);
                }
            }
        }

        private float Sample(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_HeightmapResolution - 1);
            y = Mathf.Clamp(y, 0, m_HeightmapResolution - 1);
            return m_Heights[y * m_HeightmapResolution + x];
        }

        /// <summary>World height (0..size.y) at a heightmap sample.</summary>
        public float GetHeight(int x, int y)
        {
            return Sample(x, y) * m_Size.y;
        }

        // ---- splat (texture) layers ----

        public SplatPrototype[] splatPrototypes
        {
            get { return (SplatPrototype[])m_Splats.Clone(); }
            set
            {
                m_Splats = value != null ? (SplatPrototype[])value.Clone() : new SplatPrototype[0];
                ResetAlphamaps();
            }
        }

        public int alphamapLayers { get { return m_Splats.Length; } }

        /// <summary>Samples per side of the alphamaps (16..2048); the maps are reset.</summary>
        public int alphamapResolution
        {
            get { return m_AlphamapResolution; }
            set
            {
                m_AlphamapResolution = Mathf.Clamp(value, 16, 2048);
                ResetAlphamaps();
            }
        }

        // Every sample fully covered by the first layer, as Unity starts.
        private void ResetAlphamaps()
        {
            int layers = m_Splats.Length;
            m_Alphamaps = new float[m_AlphamapResolution * m_AlphamapResolution * layers];
            if (layers > 0)
            {
                for (int i = 0; i < m_Alphamaps.Length; i += layers)
                {
                    m_Alphamaps[i] = 1f;
                }
            }
        }

        /// <summary>Layer weights of a block, indexed [y, x, layer].</summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            CheckRegion(x, y, width, height, m_AlphamapResolution);
            int layers = m_Splats.Length;
            if (m_Alphamaps.Length != m_AlphamapResolution * m_AlphamapResolution * layers)
            {
                ResetAlphamaps();
            }
            float[,,] result = new float[height, width, layers];
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int l = 0; l < layers; l++)
                    {
                        result[j, i, l] = m_Alphamaps[((y + j) * m_AlphamapResolution + x + i) * layers + l];
                    }
                }
            }
            return result;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }
            int layers = m_Splats.Length;
            if (map.GetLength(2) != layers)
            {
                throw new ArgumentException("Float array size wrong (layers should be " + layers + ")");
            }
            int height = map.GetLength(0);
            int width = map.GetLength(1);
            CheckRegion(x, y, width, height, m_AlphamapResolution);
            if (m_Alphamaps.Length != m_AlphamapResolution * m_AlphamapResolution * layers)
            {
                ResetAlphamaps();
            }
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int l = 0; l < layers; l++)
                    {
                        m_Alphamaps[((y + j) * m_AlphamapResolution + x + i) * layers + l] = map[j, i, l];
                    }
                }
            }
        }

        // ---- trees and details ----

        public TreePrototype[] treePrototypes
        {
            get { return (TreePrototype[])m_TreePrototypes.Clone(); }
            set { m_TreePrototypes = value != null ? (TreePrototype[])value.Clone() : new TreePrototype[0]; }
        }

        /// <summary>Trees with positions normalized to the terrain (0..1 on each axis).</summary>
        public TreeInstance[] treeInstances
        {
            get { return (TreeInstance[])m_Trees.Clone(); }
            set
            {
                TreeInstance[] trees = value ?? new TreeInstance[0];
                for (int i = 0; i < trees.Length; i++)
                {
                    if (trees[i].prototypeIndex < 0 || trees[i].prototypeIndex >= m_TreePrototypes.Length)
                    {
                        throw new ArgumentException("Tree instance " + i + " uses prototype index " + trees[i].prototypeIndex + ", which does not exist.");
                    }
                }
                m_Trees = (TreeInstance[])trees.Clone();
            }
        }

        public int treeInstanceCount { get { return m_Trees.Length; } }

        public DetailPrototype[] detailPrototypes
        {
            get { return (DetailPrototype[])m_DetailPrototypes.Clone(); }
            set { m_DetailPrototypes = value != null ? (DetailPrototype[])value.Clone() : new DetailPrototype[0]; }
        }
    }

    /// <summary>
    /// Unity's TreeInstance also carries a tint colour and a lightmap colour, but this stub keeps
    /// only the position, scales, rotation and prototype index.
    /// </summary>
    public struct TreeInstance
    {
        public Vector3 position;
        public float widthScale;
        public float heightScale;
        public float rotation;
        public int prototypeIndex;
    }

    /// <summary>
    /// Unity's TreePrototype also has a bend factor, but here only the prefab is kept.
    /// </summary>
    [Serializable]
    public sealed class TreePrototype
    {
        public GameObject prefab;
    }

    /// <summary>
    /// Unity's SplatPrototype also holds a normal map, tile size and offset, metallic and
    /// smoothness, but this stub keeps only the texture.
    /// </summary>
    [Serializable]
    public sealed class SplatPrototype
    {
        public Texture2D texture;
    }

    /// <summary>
    /// Unity's DetailPrototype also has width and height ranges, healthy and dry colours and a
    /// render mode, but this stub keeps only the prototype object and its texture.
    /// </summary>
    [Serializable]
    public sealed class DetailPrototype
    {
        public GameObject prototype;
        public Texture2D prototypeTexture;
    }
}

/*
 * Fills inspector lists from the assigned terrain's TerrainData so its contents can be viewed. The
 * lists cover tree prototype prefabs, the tree instance count, splat textures, the distinct detail
 * prototype objects and textures, and the sorted distinct prototype indexes used by tree
 * instances. FreshData does all of this in one pass and does nothing when no terrain is set. The
 * nested TerrainTree class holds one tree instance converted to terrain units.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Terrain的資料瀏灠
/// </summary>
public class TerrainDataViewer : MonoBehaviour
{
    /// <summary>
    /// 目前要瀏灠的地行
    /// </summary>
    public Terrain terrain;
    /// <summary>
    /// 樹的數量
    /// </summary>
    public int treeCount;
    /// <summary>
    /// 地表樹的來源
    /// </summary>
    public Transform treeInstanceRoot;
    /// <summary>
    /// 樹的種類,來自預製物
    /// </summary>
    public List<GameObject> prefabs = new List<GameObject>();
    /// <summary>
    /// 地形片的貼圖
    /// </summary>
    public List<Texture2D> terrainTextures = new List<Texture2D>();
    /// <summary>
    /// 包含哪些樹的型態
    /// </summary>
    public List<int> treeId = new List<int>();
    /// <summary>
    /// 由地形提供的物件
    /// </summary>
    public List<GameObject> detailObject = new List<GameObject>();
    /// <summary>
    /// 由地形提供的貼圖
    /// </summary>
    public List<Texture> detailTexture = new List<Texture>();
    /// <summary>
    /// 已產生的樹結合
    /// </summary>
    public List<int> createTreeId = new List<int>();
    /// <summary>
    /// 初始時抓到目前物件專上的地行
    /// </summary>
    public void Reset()
    {
        // Unity calls Reset when the component is added or reset, so a viewer added to a terrain
        // object picks up that terrain.
        terrain = GetComponent<Terrain>();
    }
    /// <summary>
    /// 更新列表
    /// </summary>
    [ContextMenu("FreshData")]
    public void FreshData()
    {
        if (terrain != null)
        {
            var treeProtoType = new List<TreePrototype>();
            treeProtoType.AddRange( terrain.terrainData.treePrototypes);
            prefabs.Clear();
            // There is no null filter here, so prefabs stays aligned by index with treePrototypes
            // and therefore with TreeInstance.prototypeIndex.
            for (int i = 0; i < treeProtoType.Count; i++)
            {
                prefabs.Add(treeProtoType[i].prefab);
            }

            treeCount = terrain.terrainData.treeInstanceCount;

            terrainTextures.Clear();
            // This list is also aligned by index with splatPrototypes.
            for (int i = 0; i < terrain.terrainData.splatPrototypes.Length; i++)
            {
                terrainTextures.Add(terrain.terrainData.splatPrototypes[i].texture);
            }

            detailObject.Clear();
            detailTexture.Clear();

            for (int i = 0; i < terrain.terrainData.detailPrototypes.Length; i++)
            {
                // Nulls and repeats are skipped, so these two lists are not aligned with
                // detailPrototypes.
                if (terrain.terrainData.detailPrototypes[i].prototype != null && !detailObject.Contains(terrain.terrainData.detailPrototypes[i].prototype))
                {
                    detailObject.Add(terrain.terrainData.detailPrototypes[i].prototype);
                }
                
                if (terrain.terrainData.detailPrototypes[i].prototypeTexture != null && !detailTexture.Contains(terrain.terrainData.detailPrototypes[i].prototypeTexture))
                {
                    detailTexture.Add(terrain.terrainData.detailPrototypes[i].prototypeTexture);
                }
            }
            treeId.Clear();
            for (int i = 0; i < terrain.terrainData.treeInstanceCount; i++)
            {
                // Contains keeps each prototype index once; for example, instances using 2, 0, 2
                // give 2, 0, and the Sort below turns that into 0, 2.
                if (!treeId.Contains(terrain.terrainData.treeInstances[i].prototypeIndex))
                {
                    treeId.Add(terrain.terrainData.treeInstances[i].prototypeIndex);
                }
            }
            treeId.Sort();
        }
    }
    /// <summary>
    /// 樹的暫存資料
    /// </summary>
    [System.Serializable]
    public class TerrainTree
    {
        /// <summary>
        /// 自動命名
        /// </summary>
        public string name;
        /// <summary>
        /// 樹的所在位置
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// 角度
        /// </summary>
        public float rotation;
        /// <summary>
        /// 物件
        /// </summary>
        public GameObject prefab;
        /// <summary>
        /// 真正樹的左右活動範圍
        /// </summary>
        public float widthScale;
        /// <summary>
        /// 真正樹的上下活動範圍
        /// </summary>
        public float heightScale;
        /// <summary>
        /// 物件類型索引值
        /// </summary>
        public int index;
        /// <summary>
        /// 將物件指定為樹
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="terrain"></param>
        public TerrainTree(TreeInstance instance, Terrain terrain)
        {
            // TreeInstance positions are normalized to the terrain, so each axis is scaled by the
            // terrain size; for example, (0.5, 0, 0.25) on a 1000×600×1000 terrain becomes (500,
            // 0, 250).
            position = instance.position;
            position.x *= terrain.terrainData.size.x;
            position.y *= terrain.terrainData.size.y;
            position.z *= terrain.terrainData.size.z;
            rotation = instance.rotation;
            index = instance.prototypeIndex;
            // The prototype index selects the prefab, the same lookup FreshData uses to build
            // prefabs.
            prefab = terrain.terrainData.treePrototypes[instance.prototypeIndex].prefab;
            widthScale = instance.widthScale;
            heightScale = instance.heightScale;
            // The name combines the prefab name and the prototype index, for example "Pine --> 1".
            name = prefab.name + " --> " + index;
        }
    }
}

/*
 * Reshapes the target terrain's heightmap to match the top or bottom surface of the colliders
 * under this object. SetTerrainPlane copies the whole heightmap and then takes the heightmap cells
 * covered by the combined bounds of the child colliders, using GetScanRange. For each cell it
 * casts a vertical ray with DetectPoint and writes the hit height plus an offset into the copy
 * through CheckTerrainHeightValue, as allowed by setterMode. The copy goes back to the terrain in
 * a single SetHeights call at the end, so if cancelFlag is true when the loops finish, the terrain
 * keeps its old heights. The conversion helpers map between world space and heightmap indices or
 * normalized heights using heightmapScale.
 */
using UnityEngine;
using ExtensityMethodLibrary;

public class TerrainPlaneSetter : MonoBehaviour
{
    public enum TerrainColliderDetectFace
    {
        UpFace,
        DownFace,
    }

    public enum TerrainSetterMode
    {
        TargetHeight,//设置地形高度为目标高度
        OnlyIncreaseHeight,//只增加地形高度
        OnlyDecreaseHeigh,//只降低地形高度
    }
    //地形信息
    public Terrain targetTerrain;

    /// <summary>
    /// Both scan loops check this flag, and SetTerrainPlane clears it after it aborts.
    /// </summary>
    [System.NonSerialized]
    public bool cancelFlag;
    //当前检测进度
    [System.NonSerialized]
    public float currentProcess;
    //当前设置高度的模式
    public TerrainSetterMode setterMode;
    //有效高度抬升偏移量
    public float availablePointHighAdjustOffset;
    //扫描模式下，射线检测距离当前平面的高度
    public float detectHighOffset = 1000f;
    //处理进度的最小次数
    public int processMinCount = 50000000;
    //扫描模式下，射线检测地形的方向
    public TerrainColliderDetectFace detectFace;
    public bool showDebug = true;

    /// <summary>
    /// x and z are the world distance between neighbouring heightmap samples; y is the world height
    /// that a normalized height of 1 stands for.
    /// </summary>
    public Vector3 targetUnit
    {
        get
        {
            return targetTerrain.terrainData.heightmapScale;
        }
    }

    /// <summary>
    /// Editor callback that defaults the target to the scene's active terrain.
    /// </summary>
    public void Reset()
    {
        targetTerrain = Terrain.activeTerrain;
    }

    /// <summary>
    /// 根据设置的模式改变原有的地形配置
    /// </summary>
    /// <param name="heights">当前地形数值</param>
    /// <param name="worldPosition">目标世界坐标</param>
    /// <param name="applyHighOffset">高度偏移</param>
    /// <param name="mode">设置高度的模式</param>
    /// <returns>改变后的地形</returns>
    public float[,] CheckTerrainHeightValue(float[,] heights, ref Vector3 worldPosition, float applyHighOffset,
       TerrainSetterMode mode = TerrainSetterMode.TargetHeight)
    {
        // The result has x and z rounded to heightmap indices, and y as a normalized height
        // relative to the terrain origin.
        var postion = WorldToTerrainPostion(worldPosition);
        // The write is skipped when the cell is outside the heightmap or the mode rejects the
        // height. For example, with heightmapScale.y 600 an applyHighOffset of 3 adds 0.005 to the
        // normalized height.
        if (IsAvailableIndex(postion.x, targetTerrain.terrainData.heightmapResolution)
            && IsAvailableIndex(postion.z, targetTerrain.terrainData.heightmapResolution)
            && IsAvailableHeight(postion + Vector3.up * WorldHeightToTerrainHeight(applyHighOffset), mode))
        {
            // The array is indexed [z, x] (row first), matching GetHeights; the array passed in is
            // changed in place and also returned.
            heights[(int)postion.z, (int)postion.x] = postion.y + WorldHeightToTerrainHeight(applyHighOffset);
        }
        return heights;
    }

    /// <summary>
    /// TargetHeight accepts any point without reading the terrain. The other modes compare against
    /// the height stored in the terrain data, not against the working array. OnlyIncreaseHeight
    /// accepts only strictly higher points and OnlyDecreaseHeigh only strictly lower ones, so equal
    /// heights are rejected.
    /// </summary>
    public bool IsAvailableHeight(Vector3 terrainPosition, TerrainSetterMode mode = TerrainSetterMode.TargetHeight)
    {
        bool availableFlag = false;
        if (!availableFlag && mode == TerrainSetterMode.TargetHeight)
        {
            availableFlag = true;
            return availableFlag;
        }
        float terrainHeightValue = GetTerrainHeight((int)terrainPosition.x, (int)terrainPosition.z);
        if (!availableFlag && mode == TerrainSetterMode.OnlyIncreaseHeight && terrainHeightValue < terrainPosition.y)
        {
            availableFlag = true;
        }
        if (!availableFlag && mode == TerrainSetterMode.OnlyDecreaseHeigh && terrainHeightValue > terrainPosition.y)
        {
            availableFlag = true;
        }
        return availableFlag;
    }

    /// <summary>
    /// Accepts indices in [0, resolution); with resolution 513 that is 0 to 512.
    /// </summary>
    public static bool IsAvailableIndex(float value, int heightmapReSolution)
    {
        if (value >= 0f && value < heightmapReSolution)
        {
            return true;
        }
        return false;
    }

    public Vector3 WorldToTerrainPostion(Vector3 worldPosition)
    {
        Vector3 localPositionInTerrain = targetTerrain.transform.InverseTransformPoint(worldPosition);
        // x and z snap to the nearest sample, while y stays fractional and is divided by the
        // terrain height, so a local y of 300 on a 600-high terrain gives 0.5.
        localPositionInTerrain = new Vector3(Mathf.RoundToInt(localPositionInTerrain.x / targetUnit.x),
            localPositionInTerrain.y / targetUnit.y, Mathf.RoundToInt(localPositionInTerrain.z / targetUnit.z));
        return localPositionInTerrain;
    }
    /// <summary>
    /// The second argument is the z index; the world point takes the height currently stored at
    /// that cell.
    /// </summary>
    public Vector3 TerrainToWorldPosition(int x, int y)
    {
        Vector3 terrainPosition = new Vector3(x, GetTerrainHeight(x, y), y);
        return TerrainToWorldPosition(terrainPosition);
    }
    public float WorldHeightToTerrainHeight(float worldHeight)
    {
        return worldHeight / this.targetUnit.y;
    }
    public float TerrainHeightToWorldHeight(float terrainHeight)
    {
        return terrainHeight * this.targetUnit.y;
    }
    float GetTerrainHeight(int x, int y)
    {
        return GetTerrainHeight(targetTerrain.terrainData, x, y);
    }
    public static float GetTerrainHeight(TerrainData terrainData, int x, int y)
    {
        // Reads one sample at column x and row y and returns its normalized height.
        return terrainData.GetHeights(x, y, 1, 1)[0, 0];
    }
    /// <summary>
    /// Scales indices and normalized height back to local units and then to world space, the
    /// reverse of WorldToTerrainPostion apart from its rounding.
    /// </summary>
    public Vector3 TerrainToWorldPosition(Vector3 terrainPosition)
    {
        var localPosition = new Vector3(terrainPosition.x * targetUnit.x,
            terrainPosition.y * targetUnit.y, terrainPosition.z * this.targetUnit.z);
        return targetTerrain.transform.TransformPoint(localPosition);
    }

    [ContextMenu("SetTerrainPlane")]
    public void SetTerrainPlane()
    {
        if (targetTerrain == null)
        {
            Debug.LogError("Error terrain is null");
            return;
        }
        TerrainData terrainData = targetTerrain.terrainData;
        int resolution = terrainData.heightmapResolution;
        // Edits collect in this in-memory copy so that the terrain is written only once.
        float[,] heights = terrainData.GetHeights(0, 0, resolution, resolution);
        int minX, minZ, maxX, maxZ;
        GetScanRange(out minX, out minZ, out maxX, out maxZ);
        // total is at least 1 so the progress division never divides by zero. With no colliders
        // the range is 0 to -1, the loops do nothing, and the unchanged heights are written back.
        float total = Mathf.Max(1, (maxX - minX + 1) * (maxZ - minZ + 1));
        int count = 0;
        currentProcess = 0f;
        for (int z = minZ; z <= maxZ && !cancelFlag; z++)
        {
            for (int x = minX; x <= maxX && !cancelFlag; x++)
            {
                Vector3 worldPosition;
                if (DetectPoint(x, z, out worldPosition))
                {
                    CheckTerrainHeightValue(heights, ref worldPosition, availablePointHighAdjustOffset, setterMode);
                }
                // Progress runs from 0 to 1; for example, a 100 by 50 range gives total 5000, so
                // each cell adds 0.0002.
                currentProcess = ++count / total;
            }
        }
        if (cancelFlag)
        {
            //取消时不改变地形
            cancelFlag = false;
            return;
        }
        terrainData.SetHeights(0, 0, heights);
    }

    //物体碰撞体范围下的地形点索引
    void GetScanRange(out int minX, out int minZ, out int maxX, out int maxZ)
    {
        // These defaults describe an empty range, so callers' loops run zero times when there are
        // no colliders.
        minX = minZ = 0;
        maxX = maxZ = -1;
        Collider[] colliders = GetComponentsInChildren<Collider>();
        if (colliders.Length == 0)
        {
            return;
        }
        // The union of all collider bounds, including any collider on this object itself, because
        // GetComponentsInChildren includes the caller.
        Bounds bounds = colliders[0].bounds;
        for (int i = 1; i < colliders.Length; i++)
        {
            bounds.Encapsulate(colliders[i].bounds);
        }
        // Only the two bounds corners are converted. The Min and Max calls below keep each range
        // ordered whichever corner maps lower, and the clamp trims any part that lies past the
        // heightmap edge.
        Vector3 min = WorldToTerrainPostion(bounds.min);
        Vector3 max = WorldToTerrainPostion(bounds.max);
        int last = targetTerrain.terrainData.heightmapResolution - 1;
        minX = Mathf.Clamp((int)Mathf.Min(min.x, max.x), 0, last);
        maxX = Mathf.Clamp((int)Mathf.Max(min.x, max.x), 0, last);
        minZ = Mathf.Clamp((int)Mathf.Min(min.z, max.z), 0, last);
        maxZ = Mathf.Clamp((int)Mathf.Max(min.z, max.z), 0, last);
    }

    //从上方(UpFace)或下方(DownFace)射线检测此物体，取最高或最低的面
    bool DetectPoint(int x, int z, out Vector3 worldPosition)
    {
        // The y of 0 is a placeholder; only the world x and z of the cell are used to aim the ray.
        worldPosition = TerrainToWorldPosition(new Vector3(x, 0f, z));
        bool upFace = detectFace == TerrainColliderDetectFace.UpFace;
        // The ray starts detectHighOffset above (UpFace) or below (DownFace) this object's pivot
        // and runs down or up with no length limit.
        Vector3 origin = new Vector3(worldPosition.x, transform.position.y + (upFace ? detectHighOffset : -detectHighOffset), worldPosition.z);
        RaycastHit[] hits = Physics.RaycastAll(origin, upFace ? Vector3.down : Vector3.up);
        bool found = false;
        // The value starts at the opposite extreme so the first accepted hit replaces it. UpFace
        // keeps the highest hit and DownFace the lowest, and hits on unrelated objects are
        // ignored.
        float heightValue = upFace ? float.MinValue : float.MaxValue;
        for (int i = 0; i < hits.Length; i++)
        {
            if (IsAvailableCollider(hits[i]))
            {
                heightValue = CheckFacePoint(heightValue, hits[i].point.y, detectFace);
                found = true;
                if (showDebug)
                {
                    Debug.DrawLine(origin, hits[i].point, Color.red);
                }
            }
        }
        // When nothing is found, y is still float.MinValue or float.MaxValue, so callers must
        // check the return value.
        worldPosition.y = heightValue;
        return found;
    }

    public float CheckFacePoint(float heightValue, float hitHeight, TerrainColliderDetectFace faceValue)
    {
        if (faceValue == TerrainColliderDetectFace.UpFace)
        {
            heightValue = Mathf.Max(heightValue, hitHeight);
        }
        else
        {
            heightValue = Mathf.Min(heightValue, hitHeight);
        }
        return heightValue;
    }

    private bool IsAvailableCollider(RaycastHit hit)
    {
        bool isAvailable = false;
        // Accepts hits on this transform itself, or on transforms for which the HasChildNode
        // extension returns true.
        if (hit.collider.transform == transform)
        {
            isAvailable = true;
        }
        else if (transform.HasChildNode(hit.collider.transform))
        {
            isAvailable = true;
        }
        return isAvailable;
    }
}

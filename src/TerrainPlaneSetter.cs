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

    public Vector3 targetUnit
    {
        get
        {
            return targetTerrain.terrainData.heightmapScale;
        }
    }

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
        var postion = WorldToTerrainPostion(worldPosition);
        if (IsAvailableIndex(postion.x, targetTerrain.terrainData.heightmapResolution)
            && IsAvailableIndex(postion.z, targetTerrain.terrainData.heightmapResolution)
            && IsAvailableHeight(postion + Vector3.up * WorldHeightToTerrainHeight(applyHighOffset), mode))
        {
            heights[(int)postion.z, (int)postion.x] = postion.y + WorldHeightToTerrainHeight(applyHighOffset);
        }
        return heights;
    }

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

    public static bool IsAvailableIndex(float value, int heightmapReSolution)
    {
        if (value >= 0f && value < (float)heightmapReSolution)
        {
            return true;
        }
        return false;
    }

    public Vector3 WorldToTerrainPostion(Vector3 worldPosition)
    {
        Vector3 localPositionInTerrain = targetTerrain.transform.InverseTransformPoint(worldPosition);
        localPositionInTerrain = new Vector3(Mathf.RoundToInt(localPositionInTerrain.x / targetUnit.x),
            localPositionInTerrain.y / targetUnit.y, Mathf.RoundToInt(localPositionInTerrain.z / targetUnit.z));
        return localPositionInTerrain;
    }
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
        return terrainData.GetHeights(x, y, 1, 1)[0, 0];
    }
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
    }

    public float CheckFacePoint(float heightValue, float tempValue, TerrainColliderDetectFace faceValue)
    {
        if (faceValue == TerrainColliderDetectFace.UpFace)
        {
            heightValue = Mathf.Max(heightValue, tempValue);
        }
        else
        {
            heightValue = Mathf.Min(heightValue, tempValue);
        }
        return heightValue;
    }

    private bool IsAvailableCollider(RaycastHit hit)
    {
        bool isAvailable = false;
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

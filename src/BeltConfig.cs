/*
 * Settings shared by every belt: the speed types with their move speed and the belt surface
 * materials, and the sizes a BeltRectMaker builds with. BeltConfig also scrolls the surface
 * textures of the shared materials each frame, which ToggleBelt stops and starts for all level
 * belts at once. Preview belts (cover, player select) get copies of the materials that scroll in
 * unscaled time and keep running when the level belts are stopped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BeltConfig : MonoBehaviour
{
    public enum SpeedType
    {
        Normal,
        Slow,
        Fast,
    }

    /// <summary>
    /// Sizes of a belt, in world units except the ratios.
    /// </summary>
    [Serializable]
    public class SizeConfig
    {
        public float beltWidth = 1f;
        public float beltaInterval = 1f;
        // -1..1 of half a belt width: moves the path the items ride on across the belt.
        public float moveBeltCenterOffset = 0f;
        public float gearInterval = 1f;
        public float gearSmallSizeRatio = 0.6f;
        public float gearBigSizeRatio = 1f;
        // Distance of the extra points that round the corners of the belt outline.
        public float roundDistance = 0.1f;
    }

    /// <summary>
    /// Scrolls the main texture of a belt material.
    /// </summary>
    [Serializable]
    public class UvOffsetMover
    {
        public Material targetMaterial;
        // Texture offset per second.
        public Vector2 uvSpeed = new Vector2(0f, 1f);

        public void Move(float deltaTime)
        {
            if (targetMaterial == null)
            {
                return;
            }
            Vector2 offset = targetMaterial.mainTextureOffset + uvSpeed * deltaTime;
            offset.x = Mathf.Repeat(offset.x, 1f);
            offset.y = Mathf.Repeat(offset.y, 1f);
            targetMaterial.mainTextureOffset = offset;
        }

        /// <summary>
        /// The same mover on a copy of the material.
        /// </summary>
        public UvOffsetMover InstanceCopy()
        {
            UvOffsetMover copy = new UvOffsetMover();
            copy.uvSpeed = uvSpeed;
            copy.targetMaterial = targetMaterial != null ? new Material(targetMaterial) : null;
            return copy;
        }
    }

    [Serializable]
    public class SpeedConfig
    {
        public SpeedType speedType = SpeedType.Normal;
        // World units per second along the belt.
        public float moveSpeed = 2f;
        // Surface of belts that run forward, and of belts that run backward.
        public UvOffsetMover uvOffsetMover = new UvOffsetMover();
        public UvOffsetMover inverseUvOffsetMover = new UvOffsetMover();

        public SpeedConfig InstanceCopy()
        {
            SpeedConfig copy = new SpeedConfig();
            copy.speedType = speedType;
            copy.moveSpeed = moveSpeed;
            copy.uvOffsetMover = uvOffsetMover.InstanceCopy();
            copy.inverseUvOffsetMover = inverseUvOffsetMover.InstanceCopy();
            return copy;
        }
    }

    private static BeltConfig _instance;
    /// <summary>
    /// The BeltConfig of the scene; one is made with the default settings when there is none.
    /// </summary>
    public static BeltConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BeltConfig>();
            }
            if (_instance == null)
            {
                _instance = new GameObject("BeltConfig").AddComponent<BeltConfig>();
            }
            return _instance;
        }
    }

    public List<SpeedConfig> speedConfigs = new List<SpeedConfig>();
    [SerializeField]
    private bool beltOn = true;

    // Material copies of the preview belts, by the maker that uses them.
    [NonSerialized]
    private Dictionary<BeltRectMaker, SpeedConfig> instanceConfigs = new Dictionary<BeltRectMaker, SpeedConfig>();
    [NonSerialized]
    private List<BeltRectMaker> deadMakers = new List<BeltRectMaker>();

    /// <summary>
    /// Starts or stops the surface of every level belt.
    /// </summary>
    public void ToggleBelt(bool flag)
    {
        beltOn = flag;
    }

    /// <summary>
    /// The settings of a speed type; a missing type is added with a speed that follows its name.
    /// </summary>
    public SpeedConfig GetSpeedConfig(SpeedType type)
    {
        for (int i = 0; i < speedConfigs.Count; i++)
        {
            if (speedConfigs[i] != null && speedConfigs[i].speedType == type)
            {
                return speedConfigs[i];
            }
        }
        SpeedConfig config = new SpeedConfig();
        config.speedType = type;
        config.moveSpeed = type == SpeedType.Slow ? 1f : (type == SpeedType.Fast ? 4f : 2f);
        config.uvOffsetMover.uvSpeed = new Vector2(0f, config.moveSpeed);
        config.inverseUvOffsetMover.uvSpeed = new Vector2(0f, -config.moveSpeed);
        speedConfigs.Add(config);
        return config;
    }

    /// <summary>
    /// Sets up every belt and gear of a maker for a speed type: the movers' speed, direction
    /// (clockwise runs forward) and surface material, and the gears' speed. A preview maker
    /// (isInstanceMaterial) gets its own material copies and runs in unscaled time.
    /// </summary>
    public static void SetSpeedType(BeltRectMaker maker, SpeedType type, bool isInstanceMaterial)
    {
        if (maker == null)
        {
            return;
        }
        BeltConfig config = Instance;
        SpeedConfig speedConfig = config.GetSpeedConfig(type);
        BeltMover[] movers = maker.GetComponentsInChildren<BeltMover>(true);
        AdoptMaterials(speedConfig, movers);
        if (isInstanceMaterial)
        {
            SpeedConfig instanceConfig;
            if (!config.instanceConfigs.TryGetValue(maker, out instanceConfig) || instanceConfig.speedType != type)
            {
                instanceConfig = speedConfig.InstanceCopy();
                config.instanceConfigs[maker] = instanceConfig;
            }
            speedConfig = instanceConfig;
        }
        int sign = maker.clockwise ? 1 : -1;

        for (int i = 0; i < movers.Length; i++)
        {
            movers[i].targetSpeedType = type;
            movers[i].moveDrectionSign = sign;
            movers[i].ignoreTimeScale = isInstanceMaterial;
            movers[i].SetSpeedType(speedConfig);
        }

        WheelRotation[] wheels = maker.GetComponentsInChildren<WheelRotation>(true);
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].forwardMoveSpeed = speedConfig.moveSpeed * sign;
        }
    }

    /// <summary>
    /// A speed type set up without materials takes the belt's own material, so that belts keep
    /// their surface; the backward surface scrolls a copy of it.
    /// </summary>
    static void AdoptMaterials(SpeedConfig speedConfig, BeltMover[] movers)
    {
        if (speedConfig.uvOffsetMover.targetMaterial == null)
        {
            for (int i = 0; i < movers.Length && speedConfig.uvOffsetMover.targetMaterial == null; i++)
            {
                for (int r = 0; r < movers[i].beltRenderers.Count; r++)
                {
                    if (movers[i].beltRenderers[r] != null && movers[i].beltRenderers[r].sharedMaterial != null)
                    {
                        speedConfig.uvOffsetMover.targetMaterial = movers[i].beltRenderers[r].sharedMaterial;
                        break;
                    }
                }
            }
        }
        if (speedConfig.inverseUvOffsetMover.targetMaterial == null && speedConfig.uvOffsetMover.targetMaterial != null)
        {
            speedConfig.inverseUvOffsetMover.targetMaterial = new Material(speedConfig.uvOffsetMover.targetMaterial);
        }
    }

    void Update()
    {
        if (beltOn)
        {
            for (int i = 0; i < speedConfigs.Count; i++)
            {
                if (speedConfigs[i] != null)
                {
                    speedConfigs[i].uvOffsetMover.Move(Time.deltaTime);
                    speedConfigs[i].inverseUvOffsetMover.Move(Time.deltaTime);
                }
            }
        }

        // Preview belts run always, also while the game time is frozen.
        foreach (KeyValuePair<BeltRectMaker, SpeedConfig> pair in instanceConfigs)
        {
            if (pair.Key == null)
            {
                deadMakers.Add(pair.Key);
                continue;
            }
            pair.Value.uvOffsetMover.Move(Time.unscaledDeltaTime);
            pair.Value.inverseUvOffsetMover.Move(Time.unscaledDeltaTime);
        }
        for (int i = 0; i < deadMakers.Count; i++)
        {
            instanceConfigs.Remove(deadMakers[i]);
        }
        deadMakers.Clear();
    }
}

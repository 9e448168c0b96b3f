/*
 * Paints one terrain texture layer when the scene starts, taking that layer's splat weight from
 * one colour channel of a texture. The remaining layers are rescaled in proportion so that
 * together they take the rest. If the old weights summed to 1 the new ones do too. All alphamaps
 * are read once, edited in memory and written back in one call.
 */
using UnityEngine;

public class TerrainTexture : MonoBehaviour
{
    public enum ChanelMask
    {
        R,
        G,
        B,
        A,
    }
    public int terrainTextureIndex;
    public Texture2D alphaMapTexture;
    public ChanelMask targetMask;
    public Terrain terrain;
    public float addjustOffset;
    public bool forceCheck;

    public void Reset()
    {
        terrain = GetComponent<Terrain>();
    }
    // Use this for initialization
    void Start()
    {
        // Start leaves the terrain unchanged when a reference is missing or the layer index is
        // outside the terrain's layers.
        if (terrain == null || alphaMapTexture == null || terrainTextureIndex < 0 || terrainTextureIndex >= terrain.terrainData.alphamapLayers)
        {
            return;
        }
        TerrainData terrainData = terrain.terrainData;
        int resolution = terrainData.alphamapResolution;
        float[,,] maps = terrainData.GetAlphamaps(0, 0, resolution, resolution);
        for (int y = 0; y < resolution; y++)
        {
            for (int x = 0; x < resolution; x++)
            {
                // Samples at cell centres with bilinear filtering, so the texture size need not
                // match the alphamap resolution; maps is indexed [y, x, layer].
                Color color = alphaMapTexture.GetPixelBilinear((x + 0.5f) / resolution, (y + 0.5f) / resolution);
                // The enum order R, G, B, A matches the indices 0 to 3 of Color's indexer. For
                // example, a channel value of 0.7 with an offset of 0.5 clamps to 1.
                float weight = Mathf.Clamp01(color[(int)targetMask] + addjustOffset);
                // the other layers share what is left, evenly when they hold nothing
                float others = 1f - maps[y, x, terrainTextureIndex];
                for (int layer = 0; layer < maps.GetLength(2); layer++)
                {
                    // For example, old weights 0.2, 0.5 and 0.3 with layer 0 targeted at 0.6 give
                    // others = 0.8, so the layers become 0.6, 0.25 and 0.15.
                    maps[y, x, layer] = layer == terrainTextureIndex ? weight : (others > 0f ? maps[y, x, layer] / others * (1f - weight) : (1f - weight) / (maps.GetLength(2) - 1));
                }
            }
        }
        terrainData.SetAlphamaps(0, 0, maps);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

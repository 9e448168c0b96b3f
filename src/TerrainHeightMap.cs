/*
 * At Start, samples one colour channel of a texture over the terrain's heightmap grid, adds an
 * offset and writes the result as the terrain's heights; nothing happens without a terrain or a
 * texture.
 */
using UnityEngine;

/// <summary>
/// 使用備用的3D貼圖來作地行的浮起來使模擬有Z軸的高度，將一圖形的某個channel用來控制整個地形區塊的高度
/// </summary>
public class TerrainHeightMap : MonoBehaviour
{
    /// <summary>
    /// 想變更的Terrain
    /// </summary>
    public Terrain terrain;
    /// <summary>
    /// 高度探貼圖
    /// </summary>
    public Texture2D heightMapTexture;
    public ChanelMask targetMask;
    /// <summary>
    /// 高度的修正值
    /// </summary>
    public float addjustOffset = 0f;
    public enum ChanelMask
    {
        R,
        G,
        B,
        A
    }
    public void Reset()
    {
        terrain = GetComponent<Terrain>();
    }
    // Use this for initialization
    void Start () {
        if (terrain == null || heightMapTexture == null)
        {
            return;
        }
        TerrainData terrainData = terrain.terrainData;
        int resolution = terrainData.heightmapResolution;
        float[,] heights = new float[resolution, resolution];
        for (int y = 0; y < resolution; y++)
        {
            for (int x = 0; x < resolution; x++)
            {
                // Dividing by resolution - 1 maps grid 0 to UV 0 and the last sample to UV 1; for
                // example, x = 256 of 513 gives 0.5.
                Color color = heightMapTexture.GetPixelBilinear(x / (resolution - 1f), y / (resolution - 1f));
                // The enum order R, G, B, A matches Color's indexes 0 to 3, and heights is indexed
                // [y, x] as SetHeights expects.
                heights[y, x] = color[(int)targetMask] + addjustOffset;
            }
        }
        terrainData.SetHeights(0, 0, heights);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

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

    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Scrolls a material's texture offset to follow this object's movement, converting world movement
 * into texture units and restoring the original offset on destroy.
 */
using UnityEngine;

public class BgMover : MonoBehaviour {
    public CurvySplinePlaneMaker planeMaker;
    public Vector3 positionOffset;
    public Vector3 prePosition;
    public Vector3 nowPosition;
    public Vector2 oldUvOffset;
    public Vector2 nowUvOffset;
    public Material targetMaterial;

    private void Start()
    {
        prePosition = transform.position;
    }
    private void Update()
    {
        nowPosition = transform.position;
        if(prePosition == nowPosition)
            return;
        positionOffset = (nowPosition - prePosition);
        prePosition = nowPosition;
        // World distance becomes UV distance: moving 3 units on x with textureUnitSize.x of 2 adds
        // 1.5, which wraps to 0.5.
        positionOffset.x /= planeMaker.textureUnitSize.x;
        positionOffset.y /= planeMaker.textureUnitSize.y;
        nowUvOffset.x += positionOffset.x;
        nowUvOffset.y += positionOffset.y;
        nowUvOffset.x = Mathf.Repeat(nowUvOffset.x, 1);
        nowUvOffset.y = Mathf.Repeat(nowUvOffset.y, 1);
        targetMaterial.mainTextureOffset = nowUvOffset;
    }

    public void OnEnable()
    {
        // Captured on each enable, so OnDestroy restores the value from the latest enable.
        oldUvOffset = targetMaterial.mainTextureOffset;
        nowUvOffset = oldUvOffset;
    }

    public void OnDestroy()
    {
        targetMaterial.mainTextureOffset = oldUvOffset;
    }
}

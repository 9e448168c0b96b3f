/*
 * Places centerTransform at the centre of the axis-aligned box that encloses every transform in
 * itemList. It then lets axisForwardItem reorient and each TransformTrack in trackItems follow
 * again, in that order, so the followers see the new centre. This runs in Start and every Update
 * while autoTrack is on, or from the context menu.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class TransformCenterPositionTrack : MonoBehaviour
{
    delegate float compareFunction(float a, float b);

    public Transform centerTransform;
    //当前的原点
    public Vector3 position;

    [Header("Addition Track Items")]
    public AxisForward axisForwardItem;

    public bool autoTrack = true;
    public List<Transform> itemList = new List<Transform>();
    public List<TransformTrack> trackItems = new List<TransformTrack>();
    public void Reset()
    {
        centerTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        if (autoTrack)
        {
            TrackCenterPosition();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (autoTrack)
        {
            TrackCenterPosition();
        }
    }

    [ContextMenu("TrackCenterPosition")]
    public void TrackCenterPosition()
    {
        // With an empty list the centre is not moved, but the followers below still run.
        if (itemList.Count > 0)
        {
            // Min starts at +MaxValue and max at -MaxValue so the first item sets both. For
            // example, items at (0,0,0) and (4,2,-6) give a centre of (2,1,-3). This is the box
            // midpoint, not the average, so an item inside the box does not move it.
            Vector3 minPosition = Vector3.one * float.MaxValue;
            Vector3 maxPosition = -Vector3.one * float.MaxValue;
            for (int i = 0; i < itemList.Count; i++)
            {
                minPosition = ClampPosition(minPosition, itemList[i].transform.position, Mathf.Min);
                maxPosition = ClampPosition(maxPosition, itemList[i].transform.position, Mathf.Max);
            }
            position = (minPosition + maxPosition) / 2f;

            centerTransform.position = position;
        }

        if (axisForwardItem != null)
        {
            axisForwardItem.LookForwardWithAxis();
        }

        TransformTrack.TrackInfo(trackItems);
    }
    /// <summary>
    /// Applies compare to each axis separately, so the min and max corners may combine axes from
    /// different items.
    /// </summary>
    Vector3 ClampPosition(Vector3 current, Vector3 position, compareFunction compare)
    {
        current.x = compare(current.x, position.x);
        current.y = compare(current.y, position.y);
        current.z = compare(current.z, position.z);
        return current;
    }
}

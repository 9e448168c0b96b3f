/*
 * Copies another transform's position and/or rotation onto a chosen transform every Update, per
 * axis: trackPositionFlag and trackRotationFlag select the axes and scale them. Position and
 * rotation are handled separately, each in local or world space, and rotation passes through Euler
 * angles. After both, lineItem.FreshLine is called when a line is set. The static TrackInfo lets
 * TransformCenterPositionTrack drive a list of trackers.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransformTrack : MonoBehaviour
{
    public LineItemTrack lineItem;
    /// <summary>
    /// Scratch field that holds the current value of the followed property during TrackInfo.
    /// </summary>
    public Vector3 tempValue;

    public Transform targetTrackPositionTransform;
    public Transform currentPositionTransform;
    public Vector3 targetPositionValue;
    public bool trackPositionUseLocalSpace;
    //追踪 对象的Z向，x向 Y向
    public Transform targetTrackRotationTransform;
    public Transform currentRotationTransform;
    public Vector3 targetRotaitionValue;
    public bool trackRotationUseLocalSpace;

    //开启跟踪的值 如果为1 则没有任何处理 如果为0 则保持原来的值不变
    public Vector3 trackPositionFlag = Vector3.one;
    public Vector3 trackRotationFlag = Vector3.one;

    /// <summary>
    /// Editor callback that defaults both followers to this object's own transform.
    /// </summary>
    public void Reset()
    {
        currentPositionTransform = transform;
        currentRotationTransform = transform;
    }

    public void Update()
    {
        this.TrackInfo();
    }

    [ContextMenu("TrackInfo")]
    public void TrackInfo()
    {
        //处理跟踪位置
        if (currentPositionTransform != null
            && targetTrackPositionTransform != null)
        {
            // Both transforms are read and written in the same space, local or world, as chosen by
            // the flag.
            if (trackPositionUseLocalSpace)
            {
                targetPositionValue = targetTrackPositionTransform.localPosition;

                tempValue = currentPositionTransform.localPosition;
                targetPositionValue = GetTargetValue(targetPositionValue, tempValue, trackPositionFlag);
                currentPositionTransform.localPosition = targetPositionValue;
            }
            else
            {
                targetPositionValue = targetTrackPositionTransform.position;

                tempValue = currentPositionTransform.position;
                targetPositionValue = GetTargetValue(targetPositionValue, tempValue, trackPositionFlag);
                currentPositionTransform.position = targetPositionValue;
            }
        }

        //处理跟踪角度
        if (currentRotationTransform != null
          && targetTrackRotationTransform != null)
        {
            // Angles are read back from the quaternions in the 0 to 360 range and turned into a
            // rotation again after masking.
            if (trackRotationUseLocalSpace)
            {
                targetRotaitionValue = targetTrackRotationTransform.localRotation.eulerAngles;
                tempValue = currentRotationTransform.localRotation.eulerAngles;
                targetRotaitionValue = GetTargetValue(targetRotaitionValue, tempValue, trackRotationFlag);
                currentRotationTransform.localRotation = Quaternion.Euler(targetRotaitionValue);
            }
            else
            {
                targetRotaitionValue = targetTrackRotationTransform.rotation.eulerAngles;
                tempValue = currentRotationTransform.rotation.eulerAngles;
                targetRotaitionValue = GetTargetValue(targetRotaitionValue, tempValue, trackRotationFlag);
                currentRotationTransform.rotation = Quaternion.Euler(targetRotaitionValue);
            }
        }
        if (lineItem != null)
        {
            lineItem.FreshLine();
        }
    }


    /// <summary>
    /// Per axis, a positive flag copies the target value times the flag, while zero or a negative
    /// flag keeps the source value. For example, target (10,4,-2), source (1,1,1) and flag
    /// (1,0,0.5) give (10,1,-1). For rotation, 350 degrees with 0.5 becomes 175 degrees.
    /// </summary>
    static Vector3 GetTargetValue(Vector3 target, Vector3 source, Vector3 flag)
    {
        target.x = flag.x > 0f ? target.x * flag.x : source.x;
        target.y = flag.y > 0f ? target.y * flag.y : source.y;
        target.z = flag.z > 0f ? target.z * flag.z : source.z;
        return target;
    }
    /// <summary>
    /// Runs each tracker in list order, so a tracker that follows another one in the list sees its
    /// updated value.
    /// </summary>
    public static void TrackInfo(List<TransformTrack> items)
    {
        for (var i = 0; i < items.Count; i++)
        {
            items[i].TrackInfo();
        }
    }
}

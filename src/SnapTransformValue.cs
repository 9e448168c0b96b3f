/*
 * Rounds a Transform's local position, rotation and scale to the nearest multiple of per-axis step
 * sizes. The context-menu methods pass this object's transform and its step vectors to the static
 * helpers, which snap each component through snapFloat.
 */
using UnityEngine;

public class SnapTransformValue : MonoBehaviour {
    /// <summary>
    /// 位置最小計算單位
    /// </summary>
    public Vector3 localPositionSnapUnit = Vector3.one * 0.01f;

    /// <summary>
    /// 角度最小計算單位
    /// </summary>
    public Vector3 localRotationSnapUnit = Vector3.one * 0.01f;

    /// <summary>
    /// 尺寮最小計算單位
    /// </summary>
    public Vector3 localScaleSnapUnit = Vector3.one * 0.01f;

    /// <summary>
    /// 各項數值對齊
    /// </summary>
    [ContextMenu("SnapValue")]
    public void SnapValue()
    {
        SnapLocalPosition();
        SnapLocalRotaiton();
        SnapLocalScale();
    }

    /// <summary>
    /// 本地位置對齊
    /// </summary>
    [ContextMenu("SnapLocalPosition")]
    public void SnapLocalPosition()
    {
        SnapLocalPosition(transform, localPositionSnapUnit);
    }
    /// <summary>
    /// 本地角度對齊
    /// </summary>
    [ContextMenu("SnapLocalRotaiton")]
    public void SnapLocalRotaiton()
    {
        SnapLocalRotation(transform, localRotationSnapUnit);
    }
    /// <summary>
    /// 本地尺寮對齊
    /// </summary>
    [ContextMenu("SnapLocalScale")]
    public void SnapLocalScale()
    {
        SnapLocalScale(transform, localScaleSnapUnit);
    }

    /// <summary>
    /// 本地位置對齊
    /// </summary>
    public static void SnapLocalPosition(Transform target,Vector3 snapVector3Unit)
    {
        target.localPosition = snapVector3(target.localPosition, snapVector3Unit);
    }
    /// <summary>
    /// 本地角度對齊
    /// </summary>
    public static void SnapLocalRotation(Transform target, Vector3 snapVector3Unit)
    {
        // The rotation is snapped on its Euler angles and rebuilt as a quaternion, so the steps
        // are in degrees.
        target.localRotation = Quaternion.Euler(snapVector3(target.localRotation.eulerAngles, snapVector3Unit));
    }
    /// <summary>
    /// 本地尺寮對齊
    /// </summary>
    public static void SnapLocalScale(Transform target, Vector3 snapVector3Unit)
    {
        target.localScale = snapVector3(target.localScale, snapVector3Unit);
    }

    /// <summary>
    /// 特定數值對齊
    /// </summary>
    public static Vector3 snapVector3(Vector3 targetValue,Vector3 snapVector3Unit)
    {
        targetValue.x= snapFloat(targetValue.x, snapVector3Unit.x);
        targetValue.y=snapFloat(targetValue.y, snapVector3Unit.y);
        targetValue.z=snapFloat(targetValue.z, snapVector3Unit.z);
        // Vector3 is a struct, so the adjusted copy is returned and the caller assigns it back.
        return targetValue;
    }
    /// <summary>
    /// 單一數值對齊
    /// </summary>
    public static float snapFloat(float targetValue,float snapFloatUnit)
    {
        // A step of zero or less leaves that component unchanged and avoids dividing by zero.
        if (snapFloatUnit > 0)
        {
            // Example: 0.126 with a step of 0.01 rounds 12.6 to 13 and gives 0.13.
            targetValue = Mathf.Round(targetValue / snapFloatUnit) * snapFloatUnit;
        }
        return targetValue;
    }
}

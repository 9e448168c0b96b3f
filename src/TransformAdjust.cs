/*
 * Applies one arithmetic edit (add, per-axis multiply, per-axis divide, or replace) to this
 * object's position, rotation as Euler angles, or scale, usually from the inspector context menu.
 * CurrentValue maps targetProperties and targetSpace to the matching Transform property; Self and
 * Local both mean the local property, any other space means the world one. Adjust stores the value
 * from before the edit in oldValue, so UndoLastAdjust can swap back, and a second undo reapplies
 * the edit.
 */
using UnityEngine;

/// <summary>
/// 基础坐标调整类
/// </summary>
public class TransformAdjust : MonoBehaviour
{
    //目标属性
    public TransformProperties targetProperties;
    //调整的方式
    public TransformAdjustCalculation targetCaculation;
    //调整属性的XYZ值
    public Vector3 adjustValue;
    //目标调整空间
    public TransformAdjustSpace targetSpace = TransformAdjustSpace.Self;

    //调整前的值
    Vector3 oldValue = Vector3.zero;

    void Start()
    {
    }

    void Update()
    {
    }
    /// <summary>
    /// 按调整的方式修改目标属性的值
    /// </summary>
    [ContextMenu("Adjust")]
    public void Adjust()
    {
        // Only one step of history is kept; each Adjust overwrites the previous undo value.
        oldValue = CurrentValue;
        Vector3 temp;
        switch (targetCaculation)
        {
            case TransformAdjustCalculation.Addition:
                temp = adjustValue + oldValue;
                CurrentValue = temp;
                break;
            // A component-wise product; for example, scale (2,1,1) with adjustValue (0.5,3,1)
            // gives (1,3,1).
            case TransformAdjustCalculation.multiply:
                temp.x = oldValue.x * adjustValue.x;
                temp.y = oldValue.y * adjustValue.y;
                temp.z = oldValue.z * adjustValue.z;
                CurrentValue = temp;
                break;
            // An axis whose divisor is within float.Epsilon of zero keeps its old value; for
            // example, (4,6,8) divided by (2,0,4) gives (2,6,2).
            case TransformAdjustCalculation.Divide:
                temp = oldValue;
                if (Mathf.Abs(adjustValue.x) > float.Epsilon)
                {
                    temp.x = oldValue.x / adjustValue.x;
                }
                if (Mathf.Abs(adjustValue.y) > float.Epsilon)
                {
                    temp.y = oldValue.y / adjustValue.y;
                }
                if (Mathf.Abs(adjustValue.z) > float.Epsilon)
                {
                    temp.z = oldValue.z / adjustValue.z;
                }
                CurrentValue = temp;
                break;
            case TransformAdjustCalculation.SetValue:
                temp = adjustValue;
                CurrentValue = temp;
                break;
        }
    }

    [ContextMenu("UndoLastAdjust")]
    public void UndoLastAdjust()
    {
        var temp = CurrentValue;
        CurrentValue = oldValue;
        // The current and stored values are swapped, so calling undo again restores the adjusted
        // value.
        oldValue = temp;
    }

    public Vector3 CurrentValue
    {
        get
        {
            switch (targetProperties)
            {
                case TransformProperties.Position:
                    if (targetSpace == TransformAdjustSpace.Self
                        || targetSpace == TransformAdjustSpace.Local)
                    {
                        return transform.localPosition;
                    }
                    else
                    {
                        return transform.position;
                    }
                // Rotation is read as eulerAngles, which come back in the 0 to 360 range, so an
                // Addition of -10 to an angle of 5 gives -5, stored as 355.
                case TransformProperties.Rotaition:
                    if (targetSpace == TransformAdjustSpace.Self
                        || targetSpace == TransformAdjustSpace.Local)
                    {
                        return transform.localRotation.eulerAngles;
                    }
                    else
                    {
                        return transform.rotation.eulerAngles;
                    }
                // This default covers scale. Both branches use localScale because Transform's
                // world scale (lossyScale) is read-only.
                default:
                    if (targetSpace == TransformAdjustSpace.Self
                        || targetSpace == TransformAdjustSpace.Local)
                    {
                        return transform.localScale;
                    }
                    else
                    {
                        return transform.localScale;
                    }
            }
        }
        set
        {
            switch (targetProperties)
            {
                case TransformProperties.Position:
                    if (targetSpace == TransformAdjustSpace.Self
                        || targetSpace == TransformAdjustSpace.Local)
                    {
                        transform.localPosition = value;
                    }
                    else
                    {
                        transform.position = value;
                    }
                    break;
                case TransformProperties.Rotaition:
                    if (targetSpace == TransformAdjustSpace.Self
                        || targetSpace == TransformAdjustSpace.Local)
                    {
                        transform.localRotation = Quaternion.Euler(value);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Euler(value);
                    }
                    break;
                default:
                    if (targetSpace == TransformAdjustSpace.Self
                        || targetSpace == TransformAdjustSpace.Local)
                    {
                        transform.localScale = value;
                    }
                    else
                    {
                        transform.localScale = value;
                    }
                    break;
            }
        }
    }
}

/*
 * Maps the drag value onto content in two ways: one moves its anchoredPosition3D along valueAxis,
 * the other rotates it about valueAxis and uses a fixed loop of 360 so wrapping goes once round a
 * full turn.
 */
using UnityEngine;

public class SelectType1 : PageSelectDragerTypes
{
    protected override float Getter
    {
        get
        {
            return GetValue(content.anchoredPosition3D, valueAxis);
        }
    }
    protected override float Setter
    {
        set
        {
            Vector3 targetPosition = content.anchoredPosition3D;
            SetValue(ref targetPosition, valueAxis, value);
            content.anchoredPosition3D = targetPosition;
        }
    }
}

public class SelectTypeRotation : PageSelectDragerTypes
{
    protected override float Getter
    {
        get
        {
            return GetValue(content.localEulerAngles, valueAxis);
        }
    }
    protected override float Setter
    {
        set
        {
            // Rotation is built from zero, so any rotation on the other two axes is replaced on
            // every write.
            Vector3 targetAngle = Vector3.zero;
            SetValue(ref targetAngle, valueAxis, value);
            content.localRotation = Quaternion.Euler(targetAngle);
        }
    }
    public override float GetLoopOffsetValue()
    {
        return 360f;
    }
}

/*
 * Culls a selector's results by one transform value at a time. Each context-menu method reads a
 * single axis of the local position, the local rotation as Euler angles, or the local scale, and
 * keeps only entries where CompareFloat(value, targetValue, flag) holds. All nine methods share
 * targetValue and flag, so both are set before a cull is run. Each run narrows the current list
 * further rather than starting over.
 */
using UnityEngine;

public class SelectorTransformCondition : SelectorCondition
{
    public float targetValue;
    /// <summary>
    /// Comparison mode read by CompareFloat: 0 means approximate equality, 1 means greater than
    /// targetValue, and -1 means less than targetValue.
    /// </summary>
    public int flag;
    public SelectorTransformCondition() : base()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }

    #region Local Position
    [ContextMenu("CullTranformLocalPositionX")]
    public void CullTranformLocalPositionX()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            // For example, flag 1 and targetValue 0 with x values [-1, 2] keeps only the entry at
            // 2; i-- re-tests the entry shifted into index i.
            if (!CompareFloat(targetSelector.results[i].transform.localPosition.x, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    [ContextMenu("CullTranformLocalPositionY")]
    public void CullTranformLocalPositionY()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (!CompareFloat(targetSelector.results[i].transform.localPosition.y, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    [ContextMenu("CullTranformLocalPositionZ")]
    public void CullTranformLocalPositionZ()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (!CompareFloat(targetSelector.results[i].transform.localPosition.z, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion

    #region Local Rotation
    [ContextMenu("CullTranformLocalRotationX")]
    public void CullTranformLocalRotationX()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            // Euler angles come back in the 0 to 360 range, so a local rotation of -30 reads as
            // 330; with flag -1 and targetValue 0, that entry is removed.
            if (!CompareFloat(targetSelector.results[i].transform.localRotation.eulerAngles.x, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    [ContextMenu("CullTranformLocalRotationY")]
    public void CullTranformLocalRotationY()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (!CompareFloat(targetSelector.results[i].transform.localRotation.eulerAngles.y, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    [ContextMenu("CullTranformLocalRotationZ")]
    public void CullTranformLocalRotationZ()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (!CompareFloat(targetSelector.results[i].transform.localRotation.eulerAngles.z, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion

    #region Local Scale
    [ContextMenu("CullTranformLocalScaleX")]
    public void CullTranformLocalScaleX()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (!CompareFloat(targetSelector.results[i].transform.localScale.x, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    [ContextMenu("CullTranformLocalScaleY")]
    public void CullTranformLocalScaleY()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (!CompareFloat(targetSelector.results[i].transform.localScale.y, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    [ContextMenu("CullTranformLocalScaleZ")]
    public void CullTranformLocalScaleZ()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (!CompareFloat(targetSelector.results[i].transform.localScale.z, targetValue, flag))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns whether a relates to b as flag asks; every caller here passes the axis value,
    /// targetValue and the flag field.
    /// </summary>
    public bool CompareFloat(float a, float b, int flag)
    {
        bool result = false;
        if (flag == 0)
        {
            // Mathf.Approximately allows a tiny floating-point tolerance, so 0.1f + 0.2f counts as
            // equal to 0.3f.
            if (Mathf.Approximately(a, b))
            {
                result = true;
            }
        }
        else if (flag == 1)
        {
            if (a > b)
            {
                result = true;
            }
        }
        else if (flag == -1)
        {
            if (a < b)
            {
                result = true;
            }
        }
        // Any flag other than 0, 1 or -1 leaves result false, so the calling cull removes every
        // entry.
        return result;
    }
}

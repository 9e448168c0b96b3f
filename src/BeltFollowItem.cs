/*
 * Represents one item riding a spline belt and holds the placement state (nowTf, pending corner
 * offset, last corner point) that BeltMover reads and rewrites each frame. ChangePivotType moves
 * skinRoot to suit a new pivot, then shifts the item the opposite way so the visible skin stays
 * still. LoadSkin replaces the skin under skinRoot. Joining a belt goes through SetIntoBelt, which
 * leaves any other belt first and then lets the new belt register and snap the item.
 */
using ExtensityMethodLibrary;
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

public class BeltFollowItem : MonoBehaviour
{
    public enum PivotType
    {
        LowerLeft,
        LowerCenter,
        MiddleCenter,
    }
    public PivotType pivotType;
    public float height = 1;
    public float width = 1;
    public float additionRightCornerPercentOffset = 0;
    public float nowAdditionOffset = 0;
    public float nowTf;
    public CurvySplineSegment preCornerPoint;
    public BeltPlayer player;
    public BeltMover nowMover;
    public Transform skinRoot;
    public GameObject skinItem;

    [ContextMenu("CheckPivotType")]
    public void CheckPivotType()
    {
        ChangePivotType(pivotType);
    }

    public void ChangePivotType(PivotType _pivotType)
    {
        Vector3 oldRootPos = skinRoot.position;
        SetPivotType(_pivotType);
        // World shift of the root. With width 2, switching from LowerCenter to LowerLeft moves the
        // root half a width along the item's right, so the item moves back by the same amount.
        Vector3 offset = skinRoot.position - oldRootPos;
        transform.position -= offset;
    }

    public void SetPivotType(PivotType _pivotType)
    {
        pivotType = _pivotType;
        if (pivotType == PivotType.LowerLeft)
        {
            // The root sits half a width to the right of the item's origin, so the origin lines up
            // with the skin's left side.
            skinRoot.localPosition = Vector3.right * width / 2;
        }
        else if (pivotType == PivotType.LowerCenter)
        {
            skinRoot.localPosition = Vector3.zero;
        }
        else if (pivotType == PivotType.MiddleCenter)
        {
            // The root sits half a height below the origin, so the origin lines up with the skin's
            // middle.
            skinRoot.localPosition = -Vector3.up * height / 2;
        }
    }

    public void LoadSkin(string skinPath)
    {
        Destroy(skinItem.gameObject);
        GameObject skinObject = Resources.Load<GameObject>(skinPath);
        // The new skin takes the reference right away; the old object is only removed later in the
        // frame by Destroy.
        skinItem = GameObject.Instantiate(skinObject, transform.position, transform.rotation);
        skinItem.transform.parent = skinRoot;
        // After parenting, the prefab's own local pose is reapplied relative to skinRoot,
        // replacing the world pose used at Instantiate.
        skinItem.transform.localPosition = skinObject.transform.localPosition;
        skinItem.transform.localEulerAngles = skinObject.transform.localEulerAngles;
        skinItem.transform.localScale = skinObject.transform.localScale;
    }

    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    #region Belt
    [ContextMenu("Init")]
    public void Init()
    {
        CheckPivotType();
    }

    public bool SetToNearstBelt(List<BeltMover> beltList)
    {
        BeltMover nearstBelt = BeltMover.GetNearstBelt(beltList, transform.position);
        SetIntoBelt(nearstBelt);
        // The result is false when no belt qualifies; SetIntoBelt then only logs an error.
        return nearstBelt != null;
    }

    public Vector3 SetIntoBelt(BeltMover belt)
    {
        if (belt == null)
        {
            Debug.LogError("Null Target Belt", gameObject);
            return Vector3.zero;
        }
        // The item leaves its old belt only when that belt differs. Re-entering the same belt
        // keeps its list entry and just re-snaps the item.
        if (nowMover != belt)
        {
            RemoveFormBelt();
        }
        this.nowMover = belt;
        // This is the snap point on the spline nearest the item.
        return belt.AddItem(this);
    }

    public void RemoveFormBelt()
    {
        if (nowMover)
        {
            nowMover.RemoveItem(this);
            nowMover = null;
        }
    }
    #endregion
}

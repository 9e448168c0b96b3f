/*
 * Carries registered items along a spline at a fixed world speed. Update calls MoveItem, which
 * turns that speed into a tf step and hands it to MoveItemPosition for each item. MoveItemPosition
 * wraps tf, takes an up direction from the current segment's chord, and on sharp outward turns
 * holds the item back by a corner offset before placing and rotating it. AddItem snaps an item to
 * its nearest spline point and places it at once. GetNearstBelt chooses among belts by nearest
 * spline. SetSpeedType swaps the speed and the belt material for the current direction.
 */
using ExtensityMethodLibrary;
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

public class BeltMover : MonoBehaviour
{
    public float moveLineSpeed;
    public float targetTfSpeed;
    public List<BeltFollowItem> followItems = new List<BeltFollowItem>();
    public bool inverUp;
    public CurvySpline movePathSpline;
    public int moveDrectionSign = 1;
    public bool ignoreTimeScale;
    public BeltConfig.SpeedType targetSpeedType = BeltConfig.SpeedType.Normal;
    public List<Renderer> beltRenderers = new List<Renderer>();

    public void SetSpeedType(BeltConfig.SpeedConfig speedConfig)
    {
        moveLineSpeed = speedConfig.moveSpeed;
        // The material set matches the travel direction, so the texture scroll follows the belt.
        var offsetMover = moveDrectionSign > 0 ? speedConfig.uvOffsetMover : speedConfig.inverseUvOffsetMover;
        for (int i = 0; i < beltRenderers.Count; i++)
        {
            beltRenderers[i].sharedMaterial = offsetMover.targetMaterial;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The spline is refreshed once before items ask for its length and positions.
        CurvySplineAdapter.ForceRefresh(movePathSpline);
        movePathSpline.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        MoveItem();
    }

    public void MoveItem()
    {
        // This guard prevents a division by a zero length below.
        if (movePathSpline.Length < float.Epsilon) return;
        // World speed becomes tf per second. For example, speed 2 on a length of 10 gives 0.2.
        targetTfSpeed = moveLineSpeed / movePathSpline.Length;

        // Unscaled time keeps the belt moving while Time.timeScale is 0.
        float tfStep = targetTfSpeed * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
        for (int i = 0; i < followItems.Count; i++)
        {
            MoveItemPosition(followItems[i], tfStep);
        }
    }

    public void MoveItemPosition(BeltFollowItem item, float step)
    {
        if (movePathSpline.Count == 0)
        {
            return;
        }
        // The sign makes the step negative on belts that run in reverse.
        step *= moveDrectionSign;
        // A pending corner offset is used up before tf advances. With length 10 and a step of 0.1
        // (1 unit), an offset of 1.5 drops to 0.5 and tf stays put. An offset of 0.5 clears, and
        // the step shrinks to 0.05.
        if (item.nowAdditionOffset > 0)
        {
            float stepLength = Mathf.Abs(step * movePathSpline.Length);
            if (item.nowAdditionOffset >= stepLength)
            {
                item.nowAdditionOffset -= stepLength;
                step = 0;
            }
            else
            {
                step -= item.nowAdditionOffset / movePathSpline.Length * moveDrectionSign;
                item.nowAdditionOffset = 0;
            }
        }

        item.nowTf += step;
        // Repeat wraps tf into [0,1). For example, -0.02 becomes 0.98.
        item.nowTf = Mathf.Repeat(item.nowTf, 1);

        // This also stores the item's current segment in its preCornerPoint.
        Vector3 up = GetUpDirection(item.nowTf, ref item.preCornerPoint);

        if (item.additionRightCornerPercentOffset > 0)
        {
            // The signed angle between the item's old up and the new up, taken about the spline's
            // up, decides whether this is a sharp outward turn. Each such turn sets an offset of
            // width times percent, for example 1 × 0.5 = 0.5.
            float angleOffset = LineMathf.GetAngle(movePathSpline.transform.up, item.transform.up, up);
            if (IsOutCorner(angleOffset))
            {
                item.nowAdditionOffset = item.width * item.additionRightCornerPercentOffset;
            }
        }
        // Forward is kept and only up changes. Rotating before positioning means the right axis
        // used below is already the new one.
        item.transform.rotation = Quaternion.LookRotation(item.transform.forward, up);
        Vector3 nextPos = CurvySplineAdapter.WorldPosition(movePathSpline, item.nowTf);
        if (item.nowAdditionOffset > 0)
        {
            // The item is pulled back along its right axis by the offset that remains, in the
            // direction of travel.
            nextPos -= item.transform.right * item.nowAdditionOffset * moveDrectionSign;
        }
        item.transform.position = nextPos;
    }

    public bool IsOutCorner(float angleOffset)
    {
        // An outward corner is a turn past 80 degrees in the travel direction's sense.
        // IsInnererCorner below is its mirror.
        return (moveDrectionSign == 1 && angleOffset > 80) || (moveDrectionSign == -1 && angleOffset < -80);
    }

    public bool IsInnererCorner(float angleOffset)
    {
        return (moveDrectionSign == 1 && angleOffset < -80) || (moveDrectionSign == -1 && angleOffset > 80);
    }

    /// <summary>
    /// Public overload that throws away the segment lookup.
    /// </summary>
    public Vector3 GetUpDirection(float tf)
    {
        CurvySplineSegment preCornerPoint = null;
        return GetUpDirection(tf, ref preCornerPoint);
    }

    private Vector3 GetUpDirection(float tf, ref CurvySplineSegment preCornerPoint)
    {
        preCornerPoint = CurvySplineAdapter.TfToSegment(movePathSpline, tf);
        CurvySplineSegment nextCornerPoint = preCornerPoint.NextControlPoint;
        return GetUpDirection(preCornerPoint, nextCornerPoint);
    }

    private Vector3 GetUpDirection(CurvySplineSegment preCornerPoint, CurvySplineSegment nextCornerPoint)
    {
        float inverSign;
        if (inverUp)
        {
            inverSign = 1;
        }
        else
        {
            inverSign = -1;
        }
        // Up is perpendicular to both the spline's up and the chord between control points. With
        // spline up +Y and the chord along +X, the cross product is (0,0,-1), and with inverUp off
        // it flips to (0,0,1).
        return inverSign * Vector3.Cross(movePathSpline.transform.up, (nextCornerPoint.transform.position - preCornerPoint.transform.position)).normalized;
    }

    #region Item
    public Vector3 AddItem(BeltFollowItem item)
    {
        // The Contains check keeps each item listed once.
        if (!followItems.Contains(item))
        {
            followItems.Add(item);
        }

        item.nowMover = this;
        Vector3 snapPoint = Vector3.zero;
        item.nowTf = CurvySplineAdapter.GetNearestPointTF(movePathSpline, item.transform.position, out snapPoint);
        // The cached corner is cleared before the item is placed.
        item.preCornerPoint = null;

        // A zero step places and orients the item without moving it. Any remaining corner offset
        // is still applied.
        MoveItemPosition(item, 0);
        return snapPoint;
    }

    public void RemoveItem(BeltFollowItem item)
    {
        if (followItems.Contains(item))
        {
            // nowMover is cleared only for an item this belt actually holds.
            item.nowMover = null;
            followItems.Remove(item);
        }
    }
    #endregion

    public static BeltMover GetNearstBelt(List<BeltMover> beltList, Vector3 position)
    {
        // Belts with a null spline or one without control points are logged and skipped. When none
        // remain, the method logs an error and returns null.
        if (beltList.Count > 0)
        {
            List<CurvySpline> splineList = new List<CurvySpline>();
            for (int i = 0; i < beltList.Count; i++)
            {
                if (beltList[i].movePathSpline == null)
                {
                    Debug.LogError(beltList[i].name + " Null move path spline ", beltList[i].gameObject);
                    continue;
                }
                if (beltList[i].movePathSpline.ControlPointCount > 0)
                {
                    splineList.Add(beltList[i].movePathSpline);
                }
                else
                {
                    Debug.LogError(beltList[i].name + " Null point path spline ", beltList[i].movePathSpline);
                }
            }

            if (splineList.Count > 0)
            {
                var result = CurvySplineAdapter.GetNearstRoad(splineList, position);
                // Find returns the first belt whose spline matches the nearest one.
                return beltList.Find(belt => belt.movePathSpline == result);
            }
        }
        Debug.LogError("Null Nearst Belt");
        return null;
    }
}

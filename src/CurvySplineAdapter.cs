/*
 * One place for the spline questions the belts and mesh makers ask, so that they do not depend on
 * which Curvy version answers them. Curvy works in the spline's local space; the helpers named
 * World... take and give world positions through the spline's transform.
 */
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

public static class CurvySplineAdapter
{
    /// <summary>
    /// Recomputes the spline now, also when it is disabled or was just instantiated, so that its
    /// control points, segments and length are up to date before they are read.
    /// </summary>
    public static void ForceRefresh(CurvySpline spline)
    {
        if (spline != null)
        {
            spline.Refresh();
        }
    }

    /// <summary>
    /// Position at tf in the spline's local space.
    /// </summary>
    public static Vector3 LocalPosition(CurvySpline spline, float tf)
    {
        return spline.Interpolate(tf);
    }

    /// <summary>
    /// Position at tf in world space.
    /// </summary>
    public static Vector3 WorldPosition(CurvySpline spline, float tf)
    {
        return spline.transform.TransformPoint(spline.Interpolate(tf));
    }

    /// <summary>
    /// Normalized direction of travel at tf, in the spline's local space.
    /// </summary>
    public static Vector3 TfToForward(CurvySpline spline, float tf)
    {
        return spline.GetTangent(tf);
    }

    /// <summary>
    /// The control point that starts the segment holding tf.
    /// </summary>
    public static CurvySplineSegment TfToSegment(CurvySpline spline, float tf)
    {
        return spline.TFToSegment(tf);
    }

    /// <summary>
    /// Tf of the point of the spline nearest to a world position; snapPosition gets that point in
    /// world space.
    /// </summary>
    public static float GetNearestPointTF(CurvySpline spline, Vector3 worldPosition, out Vector3 snapPosition)
    {
        float tf = spline.GetNearestPointTF(spline.transform.InverseTransformPoint(worldPosition));
        snapPosition = WorldPosition(spline, tf);
        return tf;
    }

    /// <summary>
    /// The spline of the list that passes nearest to a world position (the first one on a tie);
    /// null for an empty list.
    /// </summary>
    public static CurvySpline GetNearstRoad(List<CurvySpline> splines, Vector3 worldPosition)
    {
        CurvySpline nearest = null;
        float nearestDistance = float.MaxValue;
        Vector3 snapPosition;
        for (int i = 0; i < splines.Count; i++)
        {
            if (splines[i] == null)
            {
                continue;
            }
            GetNearestPointTF(splines[i], worldPosition, out snapPosition);
            float distance = (snapPosition - worldPosition).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = splines[i];
            }
        }
        return nearest;
    }
}

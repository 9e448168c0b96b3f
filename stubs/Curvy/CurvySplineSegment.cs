// Stand-in for Curvy's CurvySplineSegment (FluffyUnderware.Curvy): a control point, and the segment that starts at it.
using System;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// Lives on a direct child of a CurvySpline's object. Each control point starts a segment up to
    /// the next one, except the last point of an open spline.
    /// </summary>
    public class CurvySplineSegment : MonoBehaviour
    {
        [NonSerialized]
        internal CurvySpline mSpline;
        [NonSerialized]
        internal int mControlPointIndex = -1;
        [NonSerialized]
        internal int mSegmentIndex = -1;
        [NonSerialized]
        internal float mLength;
        [NonSerialized]
        internal float mDistance;
        // Cumulative distance at the samples localF = k / (count - 1).
        [NonSerialized]
        internal float[] mSampleDistances;

        /// <summary>
        /// The spline this control point belongs to (its parent's CurvySpline), brought up to date.
        /// </summary>
        public CurvySpline Spline
        {
            get
            {
                Transform parent = transform.parent;
                CurvySpline spline = parent != null ? parent.GetComponent<CurvySpline>() : null;
                if (spline != null)
                {
                    spline.EnsureUpToDate();
                }
                return spline;
            }
        }

        /// <summary>
        /// World position of the control point.
        /// </summary>
        public Vector3 position
        {
            get { return transform.position; }
        }

        /// <summary>
        /// Length of the segment starting here (0 when none starts here).
        /// </summary>
        public float Length
        {
            get { return Spline != null ? mLength : 0f; }
        }

        /// <summary>
        /// TF of this control point on its spline.
        /// </summary>
        public float TF
        {
            get
            {
                CurvySpline spline = Spline;
                if (spline == null || spline.Count == 0)
                {
                    return 0f;
                }
                return mSegmentIndex >= 0 ? (float)mSegmentIndex / spline.Count : 1f;
            }
        }

        /// <summary>
        /// The following control point; wraps to the first on a closed spline, null at the end of an open one.
        /// </summary>
        public CurvySplineSegment NextControlPoint
        {
            get
            {
                CurvySpline spline = Spline;
                if (spline == null)
                {
                    return null;
                }
                int count = spline.ControlPointCount;
                if (mControlPointIndex + 1 < count)
                {
                    return spline.ControlPoints[mControlPointIndex + 1];
                }
                return spline.IsClosed && count > 1 ? spline.ControlPoints[0] : null;
            }
        }

        /// <summary>
        /// Distance from the start of this segment to localF.
        /// </summary>
        public float LocalFToDistance(float localF)
        {
            if (Spline == null || mSampleDistances == null || mSampleDistances.Length < 2)
            {
                return 0f;
            }
            float steps = mSampleDistances.Length - 1;
            float f = Mathf.Clamp01(localF) * steps;
            int k = Mathf.Min((int)f, mSampleDistances.Length - 2);
            return Mathf.Lerp(mSampleDistances[k], mSampleDistances[k + 1], f - k);
        }

        /// <summary>
        /// localF at a distance from the start of this segment.
        /// </summary>
        public float DistanceToLocalF(float distance)
        {
            if (Spline == null || mSampleDistances == null || mSampleDistances.Length < 2 || mLength <= 0f)
            {
                return 0f;
            }
            distance = Mathf.Clamp(distance, 0f, mLength);
            int last = mSampleDistances.Length - 1;
            for (int k = 0; k < last; k++)
            {
                float a = mSampleDistances[k];
                float b = mSampleDistances[k + 1];
                if (distance <= b || k == last - 1)
                {
                    float part = b > a ? (distance - a) / (b - a) : 0f;
                    return Mathf.Clamp01((k + Mathf.Clamp01(part)) / last);
                }
            }
            return 1f;
        }
    }
}

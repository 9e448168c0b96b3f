// Stand-in for Curvy's CurvySpline (FluffyUnderware.Curvy): a spline through the child control points, linear or Catmull-Rom.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// The control points are the direct children carrying a CurvySplineSegment, in sibling order;
    /// their local positions are the spline's points. Everything is recomputed lazily, on the first
    /// query after a control point was added, removed or moved, or a setting changed.
    /// TF is spread evenly over the segments: segment i covers [i/Count, (i+1)/Count].
    /// </summary>
    public class CurvySpline : CurvySplineBase
    {
        public CurvyInterpolation Interpolation = CurvyInterpolation.CatmullRom;
        public bool Closed;
        /// <summary>
        /// Samples per segment used for lengths, distance conversion and nearest-point search.
        /// </summary>
        public int Granularity = 20;

        [NonSerialized]
        List<CurvySplineSegment> mControlPoints;
        [NonSerialized]
        List<CurvySplineSegment> mSegments;
        [NonSerialized]
        List<Vector3> mPoints;
        [NonSerialized]
        float mLength;
        [NonSerialized]
        bool mBuilt;
        [NonSerialized]
        bool mBuiltClosed;
        [NonSerialized]
        CurvyInterpolation mBuiltInterpolation;
        [NonSerialized]
        int mBuiltGranularity;
        [NonSerialized]
        List<CurvySplineSegment> mScratch;

        public override bool IsInitialized
        {
            get
            {
                // This stub always reports true, because the rebuild happens inside the getter.
                // Curvy's IsInitialized instead stays false until the spline has finished its own
                // initialization.
                EnsureUpToDate();
                return true;
            }
        }

        public override bool IsClosed
        {
            get { return Closed; }
        }

        public override float Length
        {
            get
            {
                EnsureUpToDate();
                return mLength;
            }
        }

        /// <summary>
        /// The control points in order.
        /// </summary>
        public List<CurvySplineSegment> ControlPoints
        {
            get
            {
                EnsureUpToDate();
                return mControlPoints;
            }
        }

        public int ControlPointCount
        {
            get { return ControlPoints.Count; }
        }

        /// <summary>
        /// The control points that start a segment (all of them on a closed spline, all but the last on an open one).
        /// </summary>
        public List<CurvySplineSegment> Segments
        {
            get
            {
                EnsureUpToDate();
                return mSegments;
            }
        }

        /// <summary>
        /// Number of segments.
        /// </summary>
        public int Count
        {
            get { return Segments.Count; }
        }

        /// <summary>
        /// Control point by index.
        /// </summary>
        public CurvySplineSegment this[int idx]
        {
            get { return ControlPoints[idx]; }
        }

        public override void Refresh()
        {
            mBuilt = false;
            EnsureUpToDate();
        }

        /// <summary>
        /// Appends a control point (a new child object) after the last one, continuing its direction.
        /// </summary>
        public CurvySplineSegment Add()
        {
            List<CurvySplineSegment> cps = ControlPoints;
            Vector3 local = Vector3.zero;
            if (cps.Count > 0)
            {
                local = mPoints[cps.Count - 1];
                if (cps.Count > 1)
                {
                    local += mPoints[cps.Count - 1] - mPoints[cps.Count - 2];
                }
            }
            GameObject go = new GameObject("CP" + cps.Count.ToString("D4"));
            go.layer = gameObject.layer;
            go.transform.SetParent(transform, false);
            go.transform.localPosition = local;
            go.transform.localRotation = Quaternion.identity;
            CurvySplineSegment cp = go.AddComponent<CurvySplineSegment>();
            mBuilt = false;
            return cp;
        }

        /// <summary>
        /// Removes a control point of this spline (its object is destroyed at once).
        /// </summary>
        public void Delete(CurvySplineSegment controlPoint)
        {
            if (controlPoint == null || controlPoint.transform.parent != transform)
            {
                return;
            }
            controlPoint.transform.SetParent(null, true);
            DestroyImmediate(controlPoint.gameObject);
            mBuilt = false;
        }

        /// <summary>
        /// Moves the spline's transform to a point of the control points' bounds (each of xRel, yRel,
        /// zRel from -1 to 1; 0,0,0 is the centre) while the control points keep their world positions.
        /// </summary>
        public void SetPivot(float xRel = 0f, float yRel = 0f, float zRel = 0f, bool preview = false)
        {
            List<CurvySplineSegment> cps = ControlPoints;
            if (cps.Count == 0 || preview)
            {
                return;
            }
            Vector3 min = mPoints[0];
            Vector3 max = mPoints[0];
            for (int i = 1; i < mPoints.Count; i++)
            {
                min = Vector3.Min(min, mPoints[i]);
                max = Vector3.Max(max, mPoints[i]);
            }
            Vector3 center = (min + max) * 0.5f;
            Vector3 extents = (max - min) * 0.5f;
            Vector3 pivotLocal = center + new Vector3(extents.x * xRel, extents.y * yRel, extents.z * zRel);
            Vector3 pivotWorld = transform.TransformPoint(pivotLocal);
            List<Vector3> worldPositions = new List<Vector3>();
            for (int i = 0; i < cps.Count; i++)
            {
                worldPositions.Add(cps[i].transform.position);
            }
            transform.position = pivotWorld;
            for (int i = 0; i < cps.Count; i++)
            {
                cps[i].transform.position = worldPositions[i];
            }
            mBuilt = false;
        }

        public override Vector3 Interpolate(float tf)
        {
            float localF;
            CurvySplineSegment segment = TFToSegment(tf, out localF);
            if (segment == null)
            {
                return mPoints.Count > 0 ? mPoints[0] : Vector3.zero;
            }
            return Eval(segment.mSegmentIndex, localF);
        }

        public override Vector3 GetTangent(float tf)
        {
            float localF;
            CurvySplineSegment segment = TFToSegment(tf, out localF);
            if (segment == null)
            {
                return Vector3.forward;
            }
            Vector3 tangent = SegmentDerivative(segment.mSegmentIndex, localF);
            if (tangent.sqrMagnitude < 1e-10f)
            {
                int i = segment.mSegmentIndex;
                tangent = mPoints[(i + 1) % mPoints.Count] - mPoints[i];
            }
            return tangent.sqrMagnitude < 1e-10f ? Vector3.forward : tangent.normalized;
        }

        /// <summary>
        /// The segment holding TF, and the position within it (localF, 0..1).
        /// </summary>
        public CurvySplineSegment TFToSegment(float tf, out float localF)
        {
            List<CurvySplineSegment> segments = Segments;
            localF = 0f;
            if (segments.Count == 0)
            {
                return null;
            }
            float f = Mathf.Clamp01(tf) * segments.Count;
            int index = Mathf.FloorToInt(f);
            if (index >= segments.Count)
            {
                index = segments.Count - 1;
                localF = 1f;
            }
            else
            {
                localF = f - index;
            }
            return segments[index];
        }

        public CurvySplineSegment TFToSegment(float tf)
        {
            float localF;
            return TFToSegment(tf, out localF);
        }

        public override float TFToDistance(float tf)
        {
            float localF;
            CurvySplineSegment segment = TFToSegment(tf, out localF);
            if (segment == null)
            {
                return 0f;
            }
            return segment.mDistance + segment.LocalFToDistance(localF);
        }

        public override float DistanceToTF(float distance)
        {
            List<CurvySplineSegment> segments = Segments;
            if (segments.Count == 0 || mLength <= 0f)
            {
                return 0f;
            }
            distance = Mathf.Clamp(distance, 0f, mLength);
            int index = segments.Count - 1;
            for (int i = 0; i < segments.Count; i++)
            {
                if (distance < segments[i].mDistance + segments[i].mLength)
                {
                    index = i;
                    break;
                }
            }
            float localF = segments[index].DistanceToLocalF(distance - segments[index].mDistance);
            return (index + localF) / segments.Count;
        }

        /// <summary>
        /// TF of the point of the spline nearest to a local position.
        /// </summary>
        public float GetNearestPointTF(Vector3 localPosition)
        {
            Vector3 nearest;
            return GetNearestPointTF(localPosition, out nearest);
        }

        /// <summary>
        /// TF of the point of the spline nearest to a local position, and that point (local).
        /// </summary>
        public float GetNearestPointTF(Vector3 localPosition, out Vector3 nearest)
        {
            List<CurvySplineSegment> segments = Segments;
            if (segments.Count == 0)
            {
                nearest = mPoints.Count > 0 ? mPoints[0] : Vector3.zero;
                return 0f;
            }
            int steps = SampleSteps;
            float bestDistance = float.MaxValue;
            float bestTF = 0f;
            for (int s = 0; s < segments.Count; s++)
            {
                Vector3 a = Eval(s, 0f);
                for (int k = 0; k < steps; k++)
                {
                    Vector3 b = Eval(s, (float)(k + 1) / steps);
                    Vector3 ab = b - a;
                    float sqr = ab.sqrMagnitude;
                    float u = sqr > 0f ? Mathf.Clamp01(Vector3.Dot(localPosition - a, ab) / sqr) : 0f;
                    float d = (a + ab * u - localPosition).sqrMagnitude;
                    if (d < bestDistance)
                    {
                        bestDistance = d;
                        bestTF = (s + (k + u) / steps) / segments.Count;
                    }
                    a = b;
                }
            }
            nearest = Interpolate(bestTF);
            return bestTF;
        }

        int SampleSteps
        {
            get { return Mathf.Max(1, mBuiltGranularity); }
        }

        void GetSegmentPoints(int i, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
        {
            int n = mPoints.Count;
            p1 = mPoints[i];
            p2 = mPoints[(i + 1) % n];
            if (i > 0)
            {
                p0 = mPoints[i - 1];
            }
            else
            {
                p0 = mBuiltClosed ? mPoints[n - 1] : p1;
            }
            if (i + 2 < n)
            {
                p3 = mPoints[i + 2];
            }
            else
            {
                p3 = mBuiltClosed ? mPoints[(i + 2) % n] : p2;
            }
        }

        Vector3 Eval(int i, float localF)
        {
            float t = Mathf.Clamp01(localF);
            Vector3 p0, p1, p2, p3;
            GetSegmentPoints(i, out p0, out p1, out p2, out p3);
            // Only Linear has its own formula here, and every other interpolation mode falls
            // through to the uniform Catmull-Rom polynomial below. Curvy, unlike this stub,
            // evaluates Bezier and TCB splines with their own curves, using handles and tension,
            // continuity and bias settings.
            if (mBuiltInterpolation == CurvyInterpolation.Linear)
            {
                return p1 + (p2 - p1) * t;
            }
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        Vector3 SegmentDerivative(int i, float localF)
        {
            float t = Mathf.Clamp01(localF);
            Vector3 p0, p1, p2, p3;
            GetSegmentPoints(i, out p0, out p1, out p2, out p3);
            // The derivative follows the same split as Eval, so tangents of Bezier or TCB splines
            // come from the Catmull-Rom curve here, unlike Curvy.
            if (mBuiltInterpolation == CurvyInterpolation.Linear)
            {
                return p2 - p1;
            }
            return 0.5f * ((p2 - p0) + 2f * (2f * p0 - 5f * p1 + 4f * p2 - p3) * t + 3f * (3f * p1 - p0 - 3f * p2 + p3) * t * t);
        }

        /// <summary>
        /// Rebuilds the caches when the control points or settings differ from the last build.
        /// </summary>
        internal void EnsureUpToDate()
        {
            if (mScratch == null)
            {
                mScratch = new List<CurvySplineSegment>();
            }
            mScratch.Clear();
            Transform t = transform;
            for (int i = 0; i < t.childCount; i++)
            {
                CurvySplineSegment cp = t.GetChild(i).GetComponent<CurvySplineSegment>();
                if (cp != null)
                {
                    mScratch.Add(cp);
                }
            }
            if (mBuilt && !Changed())
            {
                return;
            }
            Build();
        }

        bool Changed()
        {
            if (mBuiltClosed != Closed || mBuiltInterpolation != Interpolation || mBuiltGranularity != Mathf.Max(1, Granularity))
            {
                return true;
            }
            if (mScratch.Count != mControlPoints.Count)
            {
                return true;
            }
            for (int i = 0; i < mScratch.Count; i++)
            {
                if (!ReferenceEquals(mScratch[i], mControlPoints[i]) || mScratch[i].transform.localPosition != mPoints[i])
                {
                    return true;
                }
            }
            return false;
        }

        void Build()
        {
            if (mControlPoints == null)
            {
                mControlPoints = new List<CurvySplineSegment>();
                mSegments = new List<CurvySplineSegment>();
                mPoints = new List<Vector3>();
            }
            mControlPoints.Clear();
            mControlPoints.AddRange(mScratch);
            mSegments.Clear();
            mPoints.Clear();
            mBuilt = true;
            mBuiltClosed = Closed;
            mBuiltInterpolation = Interpolation;
            mBuiltGranularity = Mathf.Max(1, Granularity);
            for (int i = 0; i < mControlPoints.Count; i++)
            {
                mPoints.Add(mControlPoints[i].transform.localPosition);
            }
            int n = mControlPoints.Count;
            int segmentCount = n < 2 ? 0 : (mBuiltClosed ? n : n - 1);
            int steps = mBuiltGranularity;
            float total = 0f;
            for (int i = 0; i < n; i++)
            {
                CurvySplineSegment cp = mControlPoints[i];
                cp.mSpline = this;
                cp.mControlPointIndex = i;
                cp.mDistance = total;
                if (i < segmentCount)
                {
                    cp.mSegmentIndex = i;
                    mSegments.Add(cp);
                    float[] samples = new float[steps + 1];
                    Vector3 previous = Eval(i, 0f);
                    for (int k = 1; k <= steps; k++)
                    {
                        Vector3 p = Eval(i, (float)k / steps);
                        samples[k] = samples[k - 1] + Vector3.Distance(previous, p);
                        previous = p;
                    }
                    cp.mSampleDistances = samples;
                    cp.mLength = samples[steps];
                    total += cp.mLength;
                }
                else
                {
                    cp.mSegmentIndex = -1;
                    cp.mSampleDistances = null;
                    cp.mLength = 0f;
                }
            }
            mLength = total;
        }
    }
}

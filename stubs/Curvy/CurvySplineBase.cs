// Stand-in for Curvy's CurvySplineBase (FluffyUnderware.Curvy): the common spline API, with MoveFast built on it.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// A path evaluated by TF, a parameter running 0..1 over the whole spline. Positions, tangents
    /// and up vectors are in the spline's local space. Evaluation works whether or not the
    /// component is enabled.
    /// </summary>
    public abstract class CurvySplineBase : MonoBehaviour
    {
        public abstract bool IsInitialized { get; }

        /// <summary>
        /// Length in local units.
        /// </summary>
        public abstract float Length { get; }

        public abstract bool IsClosed { get; }

        /// <summary>
        /// Position at TF, in local space.
        /// </summary>
        public abstract Vector3 Interpolate(float tf);

        /// <summary>
        /// Normalized direction of travel at TF, in local space.
        /// </summary>
        public abstract Vector3 GetTangent(float tf);

        /// <summary>
        /// Same as GetTangent(tf); the position (already interpolated by the caller) is only a hint.
        /// </summary>
        public virtual Vector3 GetTangent(float tf, Vector3 position)
        {
            return GetTangent(tf);
        }

        /// <summary>
        /// Up vector at TF: local up made perpendicular to the tangent.
        /// </summary>
        public virtual Vector3 GetOrientationUpFast(float tf)
        {
            Vector3 tangent = GetTangent(tf);
            Vector3 up = Vector3.up - tangent * Vector3.Dot(Vector3.up, tangent);
            if (up.sqrMagnitude < 1e-8f)
            {
                up = Vector3.forward - tangent * Vector3.Dot(Vector3.forward, tangent);
            }
            return up.normalized;
        }

        public abstract float TFToDistance(float tf);

        public abstract float DistanceToTF(float distance);

        /// <summary>
        /// Recomputes the spline now.
        /// </summary>
        public abstract void Refresh();

        /// <summary>
        /// Moves TF by a distance in the given direction (sign of <paramref name="direction"/>),
        /// applying the clamping mode: Clamp stops at the ends, Loop wraps around, PingPong bounces
        /// back and flips the direction. Returns the position at the new TF.
        /// </summary>
        public virtual Vector3 MoveFast(ref float tf, ref int direction, float fDistance, CurvyClamping clamping)
        {
            float length = Length;
            if (length <= 0f)
            {
                return Interpolate(tf);
            }
            int dir = direction < 0 ? -1 : 1;
            float distance = TFToDistance(tf) + fDistance * dir;
            switch (clamping)
            {
                case CurvyClamping.Loop:
                    distance = Mathf.Repeat(distance, length);
                    break;
                case CurvyClamping.PingPong:
                    while (distance < 0f || distance > length)
                    {
                        if (distance > length)
                        {
                            distance = 2f * length - distance;
                        }
                        else
                        {
                            distance = -distance;
                        }
                        dir = -dir;
                    }
                    break;
                default:
                    distance = Mathf.Clamp(distance, 0f, length);
                    break;
            }
            direction = dir;
            tf = DistanceToTF(distance);
            return Interpolate(tf);
        }
    }
}

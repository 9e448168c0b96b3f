// Stand-in for DOTween's ease functions (DG.Tweening): the standard easing curves on a 0..1 time, and AnimationCurve eases.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class EaseManager
    {
        const float HalfPi = MathF.PI / 2f;

        // t is the elapsed part of the loop (0..1); returns the eased part of the change.
        internal static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            if (curve != null)
            {
                Keyframe[] keys = curve.keys;
                float length = keys.Length > 0 ? keys[keys.Length - 1].time : 1f;
                return curve.Evaluate(t * length);
            }
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return MathF.Sin(t * HalfPi);
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            }
            return t;
        }
    }
}

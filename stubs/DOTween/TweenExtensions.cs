// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): chained settings, sequence building, and control of a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        // Ignored once the tween has started or is nested; -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t.startupDone || t.sequenceParent != null) return t;
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            t.easeCurve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.easeCurve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t.startupDone || t.sequenceParent != null) return t;
            t.delay = delay;
            return t;
        }

        // End values are added to the values read when the tween starts.
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t.startupDone) return t;
            t.isRelative = isRelative;
            return t;
        }

        // true: the tween runs on unscaled time (ignores Time.timeScale).
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        // Plays from the given value to the current one; the target jumps to the given value now.
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t.startupDone || t.sequenceParent != null) return t;
            if (isRelative) t.isRelative = true;
            t.SetFrom();
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.DoAppend(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.DoJoin(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.DoInsert(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.sequenceParent == null) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (!t.active || t.sequenceParent != null || t.isPlaying) return t;
            t.isPlaying = true;
            if (t.playedOnce) DOTween.Call(t.onPlay);
            return t;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!t.active || t.sequenceParent != null) return;
            t.DoRewind();
            if (!includeDelay) t.delayComplete = true;
            t.isBackwards = false;
            t.isPlaying = false;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!t.active || t.sequenceParent != null) return;
            t.Rewind(includeDelay);
            t.isPlaying = true;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops) : t.duration;
        }
    }
}

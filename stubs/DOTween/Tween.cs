// Stand-in for DOTween's Tween and Tweener (DG.Tweening): settings, the position on the timeline (loops, ease, delay) and callbacks.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;

        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool isRelative, isIndependentUpdate;
        internal bool active = true, isPlaying = true, isComplete, startupDone, delayComplete;
        internal Sequence sequenceParent;
        internal int createdFrame;
        internal TweenCallback onStepComplete, onComplete;

        // Elapsed time over all loops, delay excluded (double, so that whole frames add up to whole durations).
        double fullPos, elapsedDelay;

        internal Tween()
        {
            createdFrame = Time.frameCount;
        }

        internal float FullDuration
        {
            get
            {
                if (duration <= 0f) return 0f;
                return loops < 0 ? float.PositiveInfinity : duration * loops;
            }
        }

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object unityTarget = target as UnityEngine.Object;
                return !ReferenceEquals(unityTarget, null) && unityTarget == null;
            }
        }

        // Captures start values (first time the tween is reached).
        protected virtual void Startup()
        {
        }

        // Applies the values between two timeline positions (over all loops).
        protected abstract void ApplyRange(double from, double to, bool first, bool silent);

        internal int LoopIndex(double pos)
        {
            if (duration <= 0f) return 0;
            if (pos >= FullDuration) return loops - 1;
            return (int)(pos / duration);
        }

        // Time inside the loop as the ease sees it: Yoyo plays odd loops backwards.
        internal float LoopTime(int loop, double posInLoop)
        {
            if (duration <= 0f) return 1f;
            float t = (float)(posInLoop / duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            return t;
        }

        // Number of finished loops at a position.
        int Steps(double pos)
        {
            if (pos >= FullDuration) return loops < 0 ? 1 : loops;
            return (int)(pos / duration);
        }

        // Per-frame advance of a root tween.
        internal void Update(double dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            DoGoto(fullPos + dt, false);
        }

        // Moves to a position on the whole timeline, applying values and firing callbacks unless silent.
        internal void DoGoto(double to, bool silent)
        {
            if (!active) return;
            if (TargetDestroyed)
            {
                KillSilently();
                return;
            }
            float full = FullDuration;
            if (to > full) to = full;
            if (to < 0f) to = 0f;
            bool first = !startupDone;
            if (first)
            {
                startupDone = true;
                try
                {
                    Startup();
                }
                catch (Exception)
                {
                    KillSilently();
                    return;
                }
            }
            double from = fullPos;
            bool wasComplete = isComplete;
            fullPos = to;
            isComplete = to >= full;
            ApplyRange(from, to, first, silent);
            if (!active || silent) return;
            // Loops finished by moving forward.
            int steps = to > from || first ? Steps(to) - (first ? 0 : Steps(from)) : 0;
            for (int i = 0; i < steps && active; i++) DOTween.Call(onStepComplete);
            if (!active) return;
            if (isComplete && !wasComplete)
            {
                if (sequenceParent == null) isPlaying = false;
                DOTween.Call(onComplete);
                if (sequenceParent == null) DoKill(false);
            }
        }

        internal void DoComplete()
        {
            if (!active || loops < 0 || sequenceParent != null) return;
            delayComplete = true;
            DoGoto(FullDuration, false);
        }

        internal void DoKill(bool complete)
        {
            if (!active || sequenceParent != null) return;
            if (complete) DoComplete();
            if (!active) return;
            KillSilently();
        }

        internal virtual void KillSilently()
        {
            active = false;
            isPlaying = false;
        }
    }

    public abstract class Tweener : Tween
    {
        // Tweeners that only need the plain value update.
        protected abstract void Apply(float eased);

        protected override void ApplyRange(double from, double to, bool first, bool silent)
        {
            int loop = LoopIndex(to);
            float eased = EaseManager.Evaluate(easeType, easeCurve, LoopTime(loop, to - loop * (double)duration));
            try
            {
                Apply(eased);
            }
            catch (Exception)
            {
                // Safe mode: a tween whose getter/setter fails dies quietly.
                KillSilently();
            }
        }
    }
}

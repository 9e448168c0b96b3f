// Stand-in for DOTween's manager (DG.Tweening.DOTween, DOVirtual): the list of running tweens, the hidden object whose Update advances them, Kill/Clear.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        static DOTween()
        {
            Engine.OnReset += () => Clear(false);
        }

        // Creates the runner; the settings are not used (no recycling, safe mode always on, errors logged).
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            EnsureRunner();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b, s) => a + b * s, (a, b) => a - b));
        }

        internal static Tweener ToFloat(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, s) => a + b * s, (a, b) => a - b));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills the tweens whose id or target is the given object; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || !(Same(tween.id, targetOrId) || Same(tween.target, targetOrId))) continue;
                tween.DoKill(complete);
                count++;
            }
            return count;
        }

        // Unity objects by reference (two destroyed ones are not the same), other ids (strings, numbers) by value.
        static bool Same(object a, object b)
        {
            return ReferenceEquals(a, b) || a != null && !(a is UnityEngine.Object) && a.Equals(b);
        }

        // Kills every tween without callbacks; destroy also removes the hidden runner object.
        public static void Clear(bool destroy = false)
        {
            foreach (Tween tween in tweens) tween.KillSilently();
            tweens.Clear();
            if (destroy && runner != null) UnityEngine.Object.Destroy(runner.gameObject);
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureRunner();
            tweens.Add(tween);
            return tween;
        }

        internal static void Detach(Tween tween)
        {
            tweens.Remove(tween);
        }

        static void EnsureRunner()
        {
            if (runner != null) return;
            GameObject go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideInHierarchy;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        // Advances the tweens created before this frame, by scaled or unscaled time.
        internal static void Update(DOTweenComponent from)
        {
            if (!ReferenceEquals(from, runner)) return;
            int frame = Time.frameCount;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || !tween.isPlaying || tween.sequenceParent != null || tween.createdFrame >= frame) continue;
                if (tween.TargetDestroyed)
                {
                    tween.KillSilently();
                    continue;
                }
                tween.Update(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void RunnerDestroyed(DOTweenComponent from)
        {
            if (!ReferenceEquals(from, runner)) return;
            runner = null;
            Clear(false);
        }

        // Runs a callback; an exception is logged and the tweens go on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // The hidden object's behaviour: one Update of all tweens per frame.
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(this);
        }

        void OnDestroy()
        {
            DOTween.RunnerDestroyed(this);
        }
    }

    public static class DOVirtual
    {
        // Calls back after delay seconds; by default unscaled time, so it also runs while the game is paused.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.DoAppendInterval(delay);
            sequence.onStepComplete = callback;
            sequence.isIndependentUpdate = ignoreTimeScale;
            return sequence;
        }
    }
}

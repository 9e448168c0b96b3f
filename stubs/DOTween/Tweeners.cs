// Stand-in for DOTween's tweener kinds (DG.Tweening): plain values through a getter/setter, rotations by RotateMode, position shakes.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    // A value tween: start read at startup, value = start + change * eased.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> addScaled;
        readonly Func<T, T, T> subtract;
        T startValue, endValue, changeValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> addScaled, Func<T, T, T> subtract)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.addScaled = addScaled;
            this.subtract = subtract;
        }

        protected override void Startup()
        {
            T current = getter();
            startValue = current;
            if (isRelative) endValue = addScaled(current, endValue, 1f);
            changeValue = subtract(endValue, startValue);
        }

        protected override void Apply(float eased)
        {
            setter(addScaled(startValue, changeValue, eased));
        }
    }

    // A rotation tween on euler angles, as RotateMode asks.
    internal sealed class RotationTweener : Tweener
    {
        readonly DOGetter<Quaternion> getter;
        readonly DOSetter<Quaternion> setter;
        readonly Vector3 endValue;
        readonly RotateMode mode;
        Quaternion startRotation;
        Vector3 startEuler, changeValue;

        internal RotationTweener(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.mode = mode;
        }

        protected override void Startup()
        {
            startRotation = getter();
            startEuler = startRotation.eulerAngles;
            if (mode == RotateMode.LocalAxisAdd)
            {
                changeValue = endValue;
                return;
            }
            changeValue = isRelative ? endValue : endValue - startEuler;
            if (mode == RotateMode.Fast && !isRelative)
            {
                // Shortest way: each axis turns at most 180 degrees.
                changeValue = new Vector3(Shortest(changeValue.x), Shortest(changeValue.y), Shortest(changeValue.z));
            }
        }

        static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f) angle -= 360f;
            if (angle < -180f) angle += 360f;
            return angle;
        }

        protected override void Apply(float eased)
        {
            Vector3 turned = changeValue * eased;
            if (mode == RotateMode.LocalAxisAdd) setter(startRotation * Quaternion.Euler(turned));
            else setter(Quaternion.Euler(startEuler + turned));
        }
    }

    // A shake: random offsets around the start position, weaker each step, back to the start at the end.
    internal sealed class ShakeTweener : Tweener
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly Vector3 strength;
        readonly int vibrato;
        Vector3 startValue;
        Vector3[] offsets;

        internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            easeType = Ease.Linear;
        }

        protected override void Startup()
        {
            startValue = getter();
            int count = Math.Max(2, (int)(vibrato * duration));
            offsets = new Vector3[count];
            // Each offset here draws x, y and z independently within strength. DOTween's shake
            // instead picks each new direction by a random angle, bounded by its randomness
            // option, from the previous one; this stub has no such option.
            for (int i = 0; i < count - 1; i++)
            {
                float power = (count - 1 - i) / (float)(count - 1);
                offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f),
                    strength.z * UnityEngine.Random.Range(-1f, 1f)) * power;
            }
            offsets[count - 1] = Vector3.zero;
        }

        protected override void Apply(float eased)
        {
            float step = Math.Clamp(eased, 0f, 1f) * offsets.Length;
            int index = Math.Min((int)step, offsets.Length - 1);
            Vector3 previous = index == 0 ? Vector3.zero : offsets[index - 1];
            setter(startValue + previous + (offsets[index] - previous) * (step - index));
        }
    }
}

// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions): Transform moves, scales, rotations, shakes, and DOKill.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove, DOMoveX and DOMoveY also take a snapping flag; these stub shortcuts
        /// have none.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration).SetTarget(target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration).SetTarget(target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new RotationTweener(() => target.rotation, x => target.rotation = x, endValue, duration, mode)).SetTarget(target);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new RotationTweener(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode)).SetTarget(target);
        }

        // Shakes the local position around where it stands, vibrato shakes a second, fading out and ending where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10)
        {
            // DOTween's shake also takes randomness, snapping and fadeOut options; here the shake
            // always fades out.
            return DOTween.Add(new ShakeTweener(() => target.localPosition, x => target.localPosition = x, duration, strength, vibrato)).SetTarget(target);
        }

        // Kills the tweens of this target (or with it as id); returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}

// Stand-in for DOTween's UI module shortcuts (DG.Tweening.DOTweenModuleUI): fades of CanvasGroup and Graphic (Image, Text).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);
        }

        // Fades the alpha only; the colour is read again on each step.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration).SetTarget(target);
        }
    }
}

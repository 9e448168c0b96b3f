/*
 * A named tween of one value of its object (scale, position, rotation or alpha) between three
 * states: showFromValue (where the show tween starts), targetValue (shown) and hideToValue (where
 * the hide tween ends).
 * - Show/Hide tween from the current value to the shown / hidden state; SetShow, SetTarget and
 *   SetHide jump to a state at once. ShowTween(list) after SetTweenShow(list) plays the full show.
 * - ignorePreState: when false, a show (hide) does nothing if the tween is already shown (hidden).
 * - Static calls by name act on every tween of that name (tweens register when they wake up);
 *   the list calls act on the given tweens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace milaTor.Widget
{
    /// <summary>
    /// Each tween uses its own component as DOTween id, so DOTween.Kill(this) stops only this
    /// component's tween. Every state change kills the running one first, so a show started during
    /// a hide takes over from the current value.
    /// </summary>
    public class UITween : MonoBehaviour
    {
        public enum TweenType
        {
            Scale,
            Position,
            Rotation,
            Alpha,
        }

        /// <summary>
        /// Key for the static calls; several components may share one name, and a null or empty
        /// name matches no tween.
        /// </summary>
        public string tweenName;
        public TweenType tweenType = TweenType.Scale;
        /// <summary>
        /// For Alpha only the x component is read and written; y and z are ignored.
        /// </summary>
        public Vector3 showFromValue = Vector3.zero;
        public Vector3 targetValue = Vector3.one;
        public Vector3 hideToValue = Vector3.zero;
        /// <summary>
        /// A duration of zero or less sets the end value at once, without a tween.
        /// </summary>
        public float showDuration = 0.3f;
        public float hideDuration = 0.3f;
        public Ease showEase = Ease.OutQuad;
        public Ease hideEase = Ease.InQuad;
        /// <summary>
        /// Passed to SetUpdate, so true keeps the tween running while Time.timeScale is 0;
        /// Widget.ShowWidget and HideWidget overwrite it before each tween.
        /// </summary>
        public bool ignoreTimeScale = true;

        /// <summary>
        /// Not serialized, so every copy starts as shown. Only SetTarget among the jumps marks it
        /// shown, so after SetShow isShow is false and a following Show(false) still plays.
        /// </summary>
        [NonSerialized]
        public bool isShow = true;

        /// <summary>
        /// Registry shared by every UITween; OnDestroy removes an entry, and GetTweens prunes any
        /// that compare equal to null.
        /// </summary>
        private static List<UITween> tweens = new List<UITween>();

        void Awake()
        {
            // Awake runs only once the object is active, so a tween whose object was never active
            // isn't registered; the *AllThisName calls register themselves for that reason.
            Register(this);
        }

        void OnDestroy()
        {
            tweens.Remove(this);
            // false kills without completing, so the value stays where the tween left it.
            DOTween.Kill(this, false);
        }

        #region Instance

        public void Show()
        {
            Show(true);
        }

        /// <summary>
        /// Plays from whatever the value is now, not from showFromValue; calling SetShow first
        /// gives the full show.
        /// </summary>
        public void Show(bool ignorePreState)
        {
            if (!ignorePreState && isShow)
            {
                return;
            }
            isShow = true;
            PlayTo(targetValue, showDuration, showEase);
        }

        public void Hide()
        {
            Hide(true);
        }

        public void Hide(bool ignorePreState)
        {
            if (!ignorePreState && !isShow)
            {
                return;
            }
            isShow = false;
            PlayTo(hideToValue, hideDuration, hideEase);
        }

        // ready to show: the state the show tween starts from
        public void SetShow()
        {
            SetState(showFromValue, false);
        }

        // the shown state
        public void SetTarget()
        {
            SetState(targetValue, true);
        }

        // the hidden state
        public void SetHide()
        {
            SetState(hideToValue, false);
        }

        public void ToggleToState(bool show, bool ignorePreState, bool withoutTween)
        {
            // withoutTween jumps straight to the state and ignores ignorePreState.
            if (withoutTween)
            {
                if (show)
                {
                    SetTarget();
                }
                else
                {
                    SetHide();
                }
            }
            else if (show)
            {
                Show(ignorePreState);
            }
            else
            {
                Hide(ignorePreState);
            }
        }

        public void ShowAllThisName()
        {
            // Registers itself first, then shows every tween of this name, restarting those
            // already shown because ignorePreState is true.
            Register(this);
            ShowTween(tweenName, true);
        }

        public void HideAllThisName()
        {
            Register(this);
            HideTween(tweenName, true);
        }

        public void SetUIHideByName()
        {
            Register(this);
            SetTweenHide(tweenName);
        }

        private void SetState(Vector3 value, bool show)
        {
            // Kills a running tween first, so it can't overwrite the jumped value on its next
            // update.
            DOTween.Kill(this, false);
            isShow = show;
            SetValue(value);
        }

        private void PlayTo(Vector3 value, float duration, Ease ease)
        {
            DOTween.Kill(this, false);
            if (duration <= 0)
            {
                SetValue(value);
                return;
            }
            // DOTween reads the start value through GetValue and writes each step through
            // SetValue; SetId(this) is what lets Kill(this) find this tween.
            DOTween.To(() => GetValue(), x => SetValue(x), value, duration).SetEase(ease).SetUpdate(ignoreTimeScale).SetId(this);
        }

        private Vector3 GetValue()
        {
            // Position uses anchoredPosition3D on UI rects and localPosition otherwise; Alpha
            // prefers a CanvasGroup over a Graphic and reads 1 when neither exists.
            switch (tweenType)
            {
                case TweenType.Position:
                    RectTransform rect = transform as RectTransform;
                    return rect != null ? rect.anchoredPosition3D : transform.localPosition;
                case TweenType.Rotation:
                    return transform.localEulerAngles;
                case TweenType.Alpha:
                    CanvasGroup group = GetComponent<CanvasGroup>();
                    if (group != null)
                    {
                        return new Vector3(group.alpha, 0, 0);
                    }
                    Graphic graphic = GetComponent<Graphic>();
                    return new Vector3(graphic != null ? graphic.color.a : 1, 0, 0);
                default:
                    return transform.localScale;
            }
        }

        private void SetValue(Vector3 value)
        {
            // Unity's == reports a destroyed component as null, so a tween step arriving after
            // destruction writes nothing.
            if (this == null)
            {
                return;
            }
            switch (tweenType)
            {
                case TweenType.Position:
                    RectTransform rect = transform as RectTransform;
                    if (rect != null)
                    {
                        rect.anchoredPosition3D = value;
                    }
                    else
                    {
                        transform.localPosition = value;
                    }
                    break;
                case TweenType.Rotation:
                    transform.localEulerAngles = value;
                    break;
                case TweenType.Alpha:
                    CanvasGroup group = GetComponent<CanvasGroup>();
                    if (group != null)
                    {
                        group.alpha = value.x;
                    }
                    else
                    {
                        Graphic graphic = GetComponent<Graphic>();
                        if (graphic != null)
                        {
                            // Color is a struct, so it is copied, changed and assigned back.
                            Color color = graphic.color;
                            color.a = value.x;
                            graphic.color = color;
                        }
                    }
                    break;
                default:
                    transform.localScale = value;
                    break;
            }
        }

        #endregion

        #region Static

        private static void Register(UITween tween)
        {
            // Keeps a tween from being listed twice when the *AllThisName calls register it again.
            if (!tweens.Contains(tween))
            {
                tweens.Add(tween);
            }
        }

        private static List<UITween> GetTweens(string name)
        {
            tweens.RemoveAll(item => item == null);
            // A fresh list each call, so callers can't change the registry through it.
            List<UITween> list = new List<UITween>();
            if (string.IsNullOrEmpty(name))
            {
                return list;
            }
            for (int i = 0; i < tweens.Count; i++)
            {
                if (tweens[i].tweenName == name)
                {
                    list.Add(tweens[i]);
                }
            }
            return list;
        }

        private static List<UITween> GetTweens(IList<string> names)
        {
            List<UITween> list = new List<UITween>();
            if (names == null)
            {
                return list;
            }
            for (int i = 0; i < names.Count; i++)
            {
                // A name given twice adds its tweens twice, and each then gets the call twice.
                list.AddRange(GetTweens(names[i]));
            }
            return list;
        }

        public static void ShowTween(string name)
        {
            ShowTween(GetTweens(name), true);
        }

        /// <summary>
        /// true plays even on a tween already shown, restarting from its current value.
        /// </summary>
        public static void ShowTween(string name, bool ingorePreState)
        {
            ShowTween(GetTweens(name), ingorePreState);
        }

        public static void ShowTween(List<string> names, bool ingorePreState)
        {
            ShowTween(GetTweens(names), ingorePreState);
        }

        public static void ShowTween(List<UITween> list, bool ingorePreState = true)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].Show(ingorePreState);
                }
            }
        }

        public static void HideTween(string name)
        {
            HideTween(GetTweens(name), true);
        }

        public static void HideTween(string name, bool ingorePreState)
        {
            HideTween(GetTweens(name), ingorePreState);
        }

        public static void HideTween(List<UITween> list, bool ingorePreState = true)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].Hide(ingorePreState);
                }
            }
        }

        /// <summary>
        /// params lets one call prepare several names, e.g. SetTweenShow("a", "b").
        /// </summary>
        public static void SetTweenShow(params string[] names)
        {
            SetTweenShow(GetTweens(names));
        }

        public static void SetTweenShow(List<UITween> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].SetShow();
                }
            }
        }

        public static void SetTweenTarget(string name)
        {
            SetTweenTarget(GetTweens(name));
        }

        public static void SetTweenTarget(List<UITween> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].SetTarget();
                }
            }
        }

        public static void SetTweenHide(string name)
        {
            SetTweenHide(GetTweens(name));
        }

        public static void SetTweenHide(List<string> names)
        {
            SetTweenHide(GetTweens(names));
        }

        public static void SetTweenHide(List<UITween> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].SetHide();
                }
            }
        }

        public static void ToggleToState(string name, bool show, bool ignorePreState, bool withoutTween)
        {
            ToggleToState(GetTweens(name), show, ignorePreState, withoutTween);
        }

        public static void ToggleToState(List<UITween> list, bool show, bool ignorePreState, bool withoutTween)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].ToggleToState(show, ignorePreState, withoutTween);
                }
            }
        }

        #endregion
    }
}

/*
 * Base of every UI panel that WidgetManager pushes on its stack. OnShow fires when the widget is
 * pushed (or opened as a tab of a CompositieWidget), OnHide when it is popped (or its tab closes);
 * UpdateWidget runs after each show and whenever the widget is uncovered again. A popped widget is
 * destroyed once its hide tween (a UITween on the widget's root object, if any) has played.
 * Subclasses override Awake without calling this one, so nothing here depends on Awake; they call
 * DestroyWidget from their OnDestroy so the manager drops them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace milaTor.Widget
{
    public class Widget : MonoBehaviour
    {
        public WidgetName widgetName = WidgetName.None;
        public UnityEvent OnShow = new UnityEvent();
        public UnityEvent OnHide = new UnityEvent();

        [NonSerialized]
        public WidgetPushData pushData;

        public WidgetName Id
        {
            get { return widgetName; }
        }

        // A dialog is pushed over the widget below without hiding it.
        public bool IsDialogWidget
        {
            get { return pushData != null && !pushData.hidePreWidget; }
        }

        protected virtual void Awake()
        {
        }

        public virtual void UpdateWidget()
        {
        }

        public void DestroyWidget()
        {
            WidgetManager.RemoveWidget(this);
        }

        public virtual void ShowWidget(bool withTween, bool ignoreTimeScale)
        {
            gameObject.SetActive(true);
            UITween tween = GetComponent<UITween>();
            if (tween != null)
            {
                if (withTween)
                {
                    tween.ignoreTimeScale = ignoreTimeScale;
                    tween.SetShow();
                    tween.Show();
                }
                else
                {
                    tween.SetTarget();
                }
            }
            OnShow.Invoke();
            UpdateWidget();
        }

        // Fires OnHide and plays the hide tween; returns how long the tween takes.
        public virtual float HideWidget(bool withTween, bool ignoreTimeScale)
        {
            OnHide.Invoke();
            UITween tween = GetComponent<UITween>();
            if (withTween && tween != null && gameObject.activeInHierarchy)
            {
                tween.ignoreTimeScale = ignoreTimeScale;
                tween.Hide();
                return tween.hideDuration;
            }
            return 0;
        }
    }
}

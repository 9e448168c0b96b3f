/*
 * What to push on the widget stack and how (see WidgetManager.Push for the flags). Kept on each
 * pushed widget, and by WidgetPopAndCacheButton to push the same widgets again.
 */
using System;

namespace milaTor.Widget
{
    [Serializable]
    public class WidgetPushData
    {
        public WidgetName id;
        // the tab to open when id is a CompositieWidget; None opens its default tab
        public WidgetName childId = WidgetName.None;
        public bool withTween = true;
        public bool hidePreWidget = true;
        public bool popAllBefore = false;
        public bool allowRepeat = false;
        public bool ignoreTimeScale = true;

        public WidgetPushData()
        {
        }

        public WidgetPushData(WidgetName id, bool withTween, bool hidePreWidget, bool popAllBefore, bool allowRepeat, bool ignoreTimeScale)
            : this(id, WidgetName.None, withTween, hidePreWidget, popAllBefore, allowRepeat, ignoreTimeScale)
        {
        }

        public WidgetPushData(WidgetName id, WidgetName childId, bool withTween, bool hidePreWidget, bool popAllBefore, bool allowRepeat, bool ignoreTimeScale)
        {
            this.id = id;
            this.childId = childId;
            this.withTween = withTween;
            this.hidePreWidget = hidePreWidget;
            this.popAllBefore = popAllBefore;
            this.allowRepeat = allowRepeat;
            this.ignoreTimeScale = ignoreTimeScale;
        }

        public WidgetPushData Copy()
        {
            return new WidgetPushData(id, childId, withTween, hidePreWidget, popAllBefore, allowRepeat, ignoreTimeScale);
        }

        public void Push()
        {
            wSingleton<WidgetManager>.Instance.Push(this);
        }
    }
}

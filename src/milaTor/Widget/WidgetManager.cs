/*
 * Widget prefabs: a widget is made from the prefab loaded with Resources.Load<GameObject>(prefabFolder + name),
 * prefabFolder "Widget/" by default and name the WidgetName (e.g. "Widget/Cover", "Widget/CompositeShops",
 * "Widget/PlayerClaimDialog"); the prefab's root carries the Widget component (a CompositieWidget holds its
 * tabs as child Widgets with their widgetName set). Each push makes a new copy under widgetRoot (this object
 * when unset); a pop destroys it.
 *
 * The stack of shown widgets, last pushed on top. Push flags:
 * - withTween: play the widget's show tween (and its hide tween when it is popped);
 * - hidePreWidget: hide the widgets below while this one is on top; false pushes a dialog over them;
 * - popAllBefore: pop every widget first;
 * - allowRepeat: false pops a widget of the same name that is already on the stack first;
 * - ignoreTimeScale: the tweens run on real time, so they also play while the game is paused.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace milaTor.Widget
{
    public class WidgetManager : wSingleton<WidgetManager>
    {
        public Transform widgetRoot;
        public string prefabFolder = "Widget/";

        [System.NonSerialized]
        private List<Widget> stack = new List<Widget>();

        private List<Widget> Stack
        {
            get
            {
                if (stack == null)
                {
                    stack = new List<Widget>();
                }
                return stack;
            }
        }

        public int nowStackSize
        {
            get
            {
                ClearNullItems();
                return Stack.Count;
            }
        }

        #region Push

        public void Push(WidgetName id, bool withTween = true, bool hidePreWidget = true, bool popAllBefore = false, bool allowRepeat = false, bool ignoreTimeScale = true)
        {
            Push(new WidgetPushData(id, withTween, hidePreWidget, popAllBefore, allowRepeat, ignoreTimeScale));
        }

        // Pushes the composite widget id opened on its tab childId.
        public void Push(WidgetName id, WidgetName childId, bool withTween = true, bool hidePreWidget = true, bool popAllBefore = false, bool allowRepeat = false, bool ignoreTimeScale = true)
        {
            Push(new WidgetPushData(id, childId, withTween, hidePreWidget, popAllBefore, allowRepeat, ignoreTimeScale));
        }

        public Widget Push(WidgetPushData data)
        {
            ClearNullItems();
            if (data.popAllBefore)
            {
                PopAll(false);
            }
            if (!data.allowRepeat && FindWidget(data.id) != null)
            {
                for (int i = Stack.Count - 1; i >= 0; i--)
                {
                    if (Stack[i].Id == data.id)
                    {
                        PopWidget(Stack[i], false, false);
                    }
                }
                Uncover();
            }

            Widget widget = CreateWidget(data.id);
            if (widget == null)
            {
                return null;
            }
            widget.pushData = data.Copy();

            if (data.hidePreWidget)
            {
                for (int i = Stack.Count - 1; i >= 0; i--)
                {
                    Stack[i].gameObject.SetActive(false);
                    if (!Stack[i].IsDialogWidget)
                    {
                        break;
                    }
                }
            }
            Stack.Add(widget);

            CompositieWidget composite = widget as CompositieWidget;
            if (composite != null && data.childId != WidgetName.None)
            {
                composite.OpenTab(data.childId);
            }
            widget.ShowWidget(data.withTween, data.ignoreTimeScale);
            return widget;
        }

        private Widget CreateWidget(WidgetName id)
        {
            string path = prefabFolder + id.ToString();
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogError("WidgetManager: no widget prefab at Resources/" + path);
                return null;
            }
            Transform root = widgetRoot != null ? widgetRoot : transform;
            GameObject item = (GameObject)Instantiate(prefab, root, false);
            item.name = id.ToString();
            item.transform.SetAsLastSibling();
            Widget widget = item.GetComponent<Widget>();
            if (widget == null)
            {
                Debug.LogError("WidgetManager: prefab " + path + " has no Widget", item);
                Destroy(item);
                return null;
            }
            widget.widgetName = id;
            return widget;
        }

        #endregion

        #region Pop

        public void Pop(bool withTween)
        {
            ClearNullItems();
            if (Stack.Count > 0)
            {
                PopWidget(Stack[Stack.Count - 1], withTween, true);
            }
        }

        // Pops the top-most widget of that name; nothing when it is not on the stack.
        public void Pop(WidgetName id, bool withTween = true)
        {
            Widget widget = FindWidget(id);
            if (widget != null)
            {
                PopWidget(widget, withTween, true);
            }
        }

        // Ends the pop of a widget that was hidden without being popped (e.g. by its own close tween).
        public void SetPopOver(WidgetName id)
        {
            Widget widget = FindWidget(id);
            if (widget != null)
            {
                PopWidget(widget, false, true);
            }
        }

        public void PopAll(bool withTween)
        {
            ClearNullItems();
            List<Widget> items = new List<Widget>(Stack);
            Stack.Clear();
            for (int i = items.Count - 1; i >= 0; i--)
            {
                CloseWidget(items[i], withTween);
            }
        }

        private void PopWidget(Widget widget, bool withTween, bool uncover)
        {
            Stack.Remove(widget);
            CloseWidget(widget, withTween);
            if (uncover)
            {
                Uncover();
            }
        }

        private void CloseWidget(Widget widget, bool withTween)
        {
            bool ignoreTimeScale = widget.pushData == null || widget.pushData.ignoreTimeScale;
            float duration = widget.HideWidget(withTween && (widget.pushData == null || widget.pushData.withTween), ignoreTimeScale);
            GameObject item = widget.gameObject;
            if (duration > 0)
            {
                DOVirtual.DelayedCall(duration, () =>
                {
                    if (item != null)
                    {
                        Destroy(item);
                    }
                }, ignoreTimeScale);
            }
            else
            {
                Destroy(item);
            }
        }

        // Shows again the widgets that the top one no longer covers.
        private void Uncover()
        {
            ClearNullItems();
            for (int i = Stack.Count - 1; i >= 0; i--)
            {
                Widget widget = Stack[i];
                if (!widget.gameObject.activeSelf)
                {
                    widget.gameObject.SetActive(true);
                    widget.UpdateWidget();
                }
                if (!widget.IsDialogWidget)
                {
                    break;
                }
            }
        }

        #endregion

        #region Query

        public Widget GetWidget(WidgetName id)
        {
            Widget widget = FindWidget(id);
            if (widget != null)
            {
                return widget;
            }
            for (int i = Stack.Count - 1; i >= 0; i--)
            {
                CompositieWidget composite = Stack[i] as CompositieWidget;
                if (composite != null)
                {
                    Widget tab = composite.GetTab(id);
                    if (tab != null)
                    {
                        return tab;
                    }
                }
            }
            return null;
        }

        // index counted from the top: 0 is the top widget, 1 the one below it
        public Widget GetWidget(int index)
        {
            ClearNullItems();
            int i = Stack.Count - 1 - index;
            return i >= 0 && i < Stack.Count ? Stack[i] : null;
        }

        public Widget GetTopWidget()
        {
            return GetWidget(0);
        }

        public bool CheckWidget(WidgetName id)
        {
            ClearNullItems();
            for (int i = 0; i < Stack.Count; i++)
            {
                if (IsWidget(Stack[i], id))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckTopWidget(WidgetName id)
        {
            Widget top = GetTopWidget();
            return top != null && IsWidget(top, id);
        }

        public void ClearNullItems()
        {
            Stack.RemoveAll(item => item == null);
        }

        public List<Widget> GetStackWidgets()
        {
            ClearNullItems();
            return new List<Widget>(Stack);
        }

        private Widget FindWidget(WidgetName id)
        {
            ClearNullItems();
            for (int i = Stack.Count - 1; i >= 0; i--)
            {
                if (Stack[i].Id == id)
                {
                    return Stack[i];
                }
            }
            return null;
        }

        // the widget itself, or the open tab of a composite widget
        private static bool IsWidget(Widget widget, WidgetName id)
        {
            if (widget.Id == id)
            {
                return true;
            }
            CompositieWidget composite = widget as CompositieWidget;
            return composite != null && composite.currentTab != null && composite.currentTab.Id == id;
        }

        #endregion

        // A widget being destroyed leaves the stack (Widget.DestroyWidget).
        public static void RemoveWidget(Widget widget)
        {
            if (_instance != null && _instance.stack != null)
            {
                _instance.stack.Remove(widget);
            }
        }
    }
}

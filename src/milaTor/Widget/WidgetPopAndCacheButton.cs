/*
 * A button that clears the screen of widgets but remembers them: a click pops every widget on the
 * stack and caches how each was pushed (a composite with its open tab); the back action then pushes
 * them again in the same order (CheckPushCacheWidgets / PushCacheWidgets). ClearWidgets pops every
 * widget and forgets the cache, as when a level starts. The cache belongs to the WidgetManager it
 * was taken from and is dropped with it.
 * (In namespace milaTor.Widget: MainBackButton reaches it with only `using milaTor.Widget`.)
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace milaTor.Widget
{
    public class WidgetPopAndCacheButton : MonoBehaviour
    {
        public Button button;
        public bool withTween = true;

        private static List<WidgetPushData> cacheWidgets = new List<WidgetPushData>();
        private static WidgetManager cacheOwner;

        private static List<WidgetPushData> CacheWidgets
        {
            get
            {
                if (cacheOwner == null)
                {
                    cacheWidgets.Clear();
                }
                return cacheWidgets;
            }
        }

        void Reset()
        {
            button = GetComponent<Button>();
        }

        void Start()
        {
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }

        void OnDestroy()
        {
            if (button != null)
            {
                button.onClick.RemoveListener(OnButtonClick);
            }
        }

        public void OnButtonClick()
        {
            PopAndCacheWidgets(withTween);
        }

        public static void PopAndCacheWidgets(bool withTween)
        {
            WidgetManager manager = wSingleton<WidgetManager>.Instance;
            List<Widget> widgets = manager.GetStackWidgets();
            if (widgets.Count == 0)
            {
                return;
            }
            cacheOwner = manager;
            cacheWidgets.Clear();
            for (int i = 0; i < widgets.Count; i++)
            {
                WidgetPushData data = widgets[i].pushData != null ? widgets[i].pushData.Copy() : new WidgetPushData(widgets[i].Id, true, true, false, false, true);
                data.popAllBefore = false;
                CompositieWidget composite = widgets[i] as CompositieWidget;
                if (composite != null && composite.currentTab != null)
                {
                    data.childId = composite.currentTab.Id;
                }
                cacheWidgets.Add(data);
            }
            manager.PopAll(withTween);
        }

        // Are there cached widgets to push back? With pushNow they are pushed at once.
        public static bool CheckPushCacheWidgets(bool pushNow)
        {
            bool hasCache = CacheWidgets.Count > 0;
            if (hasCache && pushNow)
            {
                PushCacheWidgets();
            }
            return hasCache;
        }

        public static void PushCacheWidgets()
        {
            List<WidgetPushData> items = new List<WidgetPushData>(CacheWidgets);
            cacheWidgets.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Push();
            }
        }

        public static void ClearWidgets()
        {
            cacheWidgets.Clear();
            cacheOwner = null;
            if (wSingleton<WidgetManager>.HasInstance)
            {
                wSingleton<WidgetManager>.Instance.PopAll(false);
            }
        }
    }
}

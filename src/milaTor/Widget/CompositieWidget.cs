/*
 * A widget made of tabs: child Widgets (tabWidgets, each with its widgetName) of which one is open
 * at a time, each with the button that opens it (tabButtons, same order). Pushed with a child name
 * it opens on that tab, else on currentTab (or the first tab). Opening a tab fires the tab's OnShow
 * and UpdateWidget, closing it (or popping the composite) its OnHide.
 * ToggleTabWidget(tab, false) takes a tab out: its button hides and, when it was open, the first
 * tab still offered opens instead; ToggleTabWidget(tab, true) offers it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace milaTor.Widget
{
    /// <summary>
    /// Tab state lives in currentTab, closedTabs and shown. Until ShowWidget sets shown, OpenTab
    /// only records the chosen tab. That lets WidgetManager.Push call OpenTab(childId) before
    /// ShowWidget activates any tab object.
    /// </summary>
    public class CompositieWidget : Widget
    {
        /// <summary>
        /// Matched to tabButtons by index. A null entry is skipped by every loop over this list,
        /// and OpenTab(int) ignores it.
        /// </summary>
        public List<Widget> tabWidgets = new List<Widget>();
        public List<GameObject> tabButtons = new List<GameObject>();
        public Widget currentTab;

        /// <summary>
        /// Not saved with the prefab, so each copy starts with no closed tabs; the ClosedTabs
        /// getter recreates the list if it is ever null.
        /// </summary>
        [NonSerialized]
        private List<Widget> closedTabs = new List<Widget>();
        /// <summary>
        /// Set by ShowWidget and never cleared here. While false, OpenTab and ToggleTabWidget
        /// change only the remembered tab, never which tab objects are active.
        /// </summary>
        [NonSerialized]
        private bool shown;

        private List<Widget> ClosedTabs
        {
            get
            {
                if (closedTabs == null)
                {
                    closedTabs = new List<Widget>();
                }
                return closedTabs;
            }
        }

        /// <summary>
        /// Takes the composite off WidgetManager's stack however it gets destroyed, not only
        /// through a pop.
        /// </summary>
        void OnDestroy()
        {
            DestroyWidget();
        }

        /// <summary>
        /// Linear search returning the first match in list order, so with duplicate names this
        /// lookup only ever finds the earlier tab.
        /// </summary>
        public Widget GetTab(WidgetName id)
        {
            for (int i = 0; i < tabWidgets.Count; i++)
            {
                if (tabWidgets[i] != null && tabWidgets[i].Id == id)
                {
                    return tabWidgets[i];
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown name logs an error with the composite as context and leaves the current tab
        /// unchanged.
        /// </summary>
        public void OpenTab(WidgetName id)
        {
            Widget tab = GetTab(id);
            if (tab == null)
            {
                Debug.LogError(gameObject.name + " has no tab " + id, gameObject);
                return;
            }
            OpenTab(tab);
        }

        /// <summary>
        /// Out-of-range indexes are ignored without a message.
        /// </summary>
        public void OpenTab(int index)
        {
            if (index >= 0 && index < tabWidgets.Count)
            {
                OpenTab(tabWidgets[index]);
            }
        }

        public void OpenTab(Widget tab)
        {
            if (tab == null)
            {
                return;
            }
            if (!shown)
            {
                currentTab = tab;
                return;
            }
            // Reopening the already active current tab does nothing, so OnShow isn't fired twice;
            // a current tab that is inactive still falls through and is shown.
            if (tab == currentTab && tab.gameObject.activeSelf)
            {
                return;
            }
            // Must run before currentTab is reassigned, because it deactivates and sends OnHide to
            // whatever currentTab still points at.
            CloseCurrentTab();
            currentTab = tab;
            SetTabsActive();
            tab.OnShow.Invoke();
            tab.UpdateWidget();
        }

        /// <summary>
        /// Example: tabs A, B, C with B open and the composite shown; ToggleTabWidget(B, false)
        /// hides B's button, adds B to ClosedTabs, FirstOpenTab returns A, and OpenTab(A) hides B
        /// (OnHide) and shows A.
        /// </summary>
        public void ToggleTabWidget(Widget tab, bool flag)
        {
            int index = tabWidgets.IndexOf(tab);
            if (index < 0)
            {
                return;
            }
            if (index < tabButtons.Count && tabButtons[index] != null && tabButtons[index].activeSelf != flag)
            {
                tabButtons[index].SetActive(flag);
            }
            if (flag)
            {
                // Offering a tab again doesn't open it; it only becomes eligible for FirstOpenTab
                // once more.
                ClosedTabs.Remove(tab);
                return;
            }
            if (!ClosedTabs.Contains(tab))
            {
                ClosedTabs.Add(tab);
            }
            if (currentTab == tab)
            {
                Widget next = FirstOpenTab();
                if (next != null)
                {
                    OpenTab(next);
                }
                else
                {
                    // Before the first show no tab object is touched; only the remembered tab is
                    // cleared.
                    if (shown)
                    {
                        CloseCurrentTab();
                    }
                    currentTab = null;
                }
            }
        }

        public override void ShowWidget(bool withTween, bool ignoreTimeScale)
        {
            // A remembered tab that was taken out is swapped for the first tab still offered
            // before any object is activated.
            if (currentTab == null || ClosedTabs.Contains(currentTab))
            {
                currentTab = FirstOpenTab();
            }
            shown = true;
            SetTabsActive();
            if (currentTab != null)
            {
                currentTab.OnShow.Invoke();
            }
            // The tab's OnShow fires before the composite's own OnShow, and base.ShowWidget calls
            // the UpdateWidget override, which also refreshes the open tab.
            base.ShowWidget(withTween, ignoreTimeScale);
        }

        public override float HideWidget(bool withTween, bool ignoreTimeScale)
        {
            // The open tab gets OnHide before the composite's own OnHide; the tab object itself is
            // left active.
            if (currentTab != null && currentTab.gameObject.activeSelf)
            {
                currentTab.OnHide.Invoke();
            }
            return base.HideWidget(withTween, ignoreTimeScale);
        }

        public override void UpdateWidget()
        {
            base.UpdateWidget();
            if (currentTab != null)
            {
                currentTab.UpdateWidget();
            }
        }

        private void CloseCurrentTab()
        {
            // A tab that is already inactive gets no OnHide, so a second call fires nothing.
            if (currentTab != null && currentTab.gameObject.activeSelf)
            {
                currentTab.gameObject.SetActive(false);
                currentTab.OnHide.Invoke();
            }
        }

        /// <summary>
        /// Writes activeSelf only where it differs from being currentTab, so at most the current
        /// tab ends up active; with currentTab null every tab is deactivated.
        /// </summary>
        private void SetTabsActive()
        {
            for (int i = 0; i < tabWidgets.Count; i++)
            {
                if (tabWidgets[i] != null && tabWidgets[i].gameObject.activeSelf != (tabWidgets[i] == currentTab))
                {
                    tabWidgets[i].gameObject.SetActive(tabWidgets[i] == currentTab);
                }
            }
        }

        /// <summary>
        /// Returns the first non-null tab in list order that isn't in ClosedTabs, or null when none
        /// is left.
        /// </summary>
        private Widget FirstOpenTab()
        {
            for (int i = 0; i < tabWidgets.Count; i++)
            {
                if (tabWidgets[i] != null && !ClosedTabs.Contains(tabWidgets[i]))
                {
                    return tabWidgets[i];
                }
            }
            return null;
        }
    }
}

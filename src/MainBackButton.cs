/*
 * Back button for the main screen. Both NeedBackButton and OnBackAction check the same targets in
 * the same order: cached widgets, a non-empty widget stack, showing special-offer items, then a
 * fallback scene. Because of this, the button's visibility matches what a click would do. Clicks
 * are debounced on unscaled real time, and every back action ends by posting SetAllUnchoosed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using milaTor.Widget;
using milaTor.Sound;
using PromotSystem;
using System;
using DG.Tweening;

public class MainBackButton : MonoBehaviour
{

    public Button backButton;
    public string backSceneName = "Cover";
    public List<GameObject> conflitItems = new List<GameObject>();
    public bool checkifNeedItem = false;

	public float clickMinInterval = 1;
	/// <summary>
	/// Starts at -1 so the first click at any time since startup passes the debounce.
	/// </summary>
	public float lastClickTime = -1;
    void Start()
    {
        backButton.onClick.AddListener(OnBackClick);
    }

    void Update()
    {
        // Hiding is done by scaling to zero rather than deactivating, so Update keeps running and
        // can show the button again. Conflict items are shown exactly when the button is hidden.
        if (checkifNeedItem)
        {
            bool value = NeedBackButton(backSceneName);
            transform.localScale = value ? Vector3.one : Vector3.zero;
            UnlockTypePanel.ToggleOjectActive(conflitItems, !value);
        }
    }

    void Reset()
    {
        backButton = GetComponent<Button>();
    }

    void OnDestroy()
    {
        backButton.onClick.RemoveListener(OnBackClick);
    }

    void ShowCarTips()
    { 
    }
	public void OnBackClick()
	{


		// Real time ignores timeScale. Example: a click at 10.0 and another at 10.4 gives 0.4 < 1,
		// so the second is ignored.
		if (Time.realtimeSinceStartup - lastClickTime < clickMinInterval)
		{
			Debug.LogError("Ignore Double Click");
			return;
		}

		lastClickTime = Time.realtimeSinceStartup;
		if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
		{
			// Calls ShowCarTips by name one second later.
			this.Invoke("ShowCarTips", 1);
			Debug.Log("close daily");
		}
		OnBackAction(this, backSceneName);
	}
	public static bool NeedBackButton(string backSceneName)
	{
		bool back = false;
		// Null entries are cleared first so the stack size counts only live widgets.
		wSingleton<WidgetManager>.Instance.ClearNullItems();
		if (WidgetPopAndCacheButton.CheckPushCacheWidgets(false))
		{
			back = true;
		}
		else if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
		{
			back = true;
		}
        else if (SpecialOfferScroll.Instance != null && SpecialOfferScroll.Instance.inShowingItems)
        {
            back = true;
        }
        else if (!string.IsNullOrEmpty(backSceneName))
		{
			back = true;
		}

		return back;
	}

	public static bool OnBackAction(Component aSender, string backSceneName = "")
	{
		bool back = false;

		if (WidgetPopAndCacheButton.CheckPushCacheWidgets(false))
		{
			WidgetPopAndCacheButton.PushCacheWidgets();
			back = true;
		}
		else if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
		{
			// With more than one widget, a non-dialog at index 0 and Cover at index 1, the pop
			// runs inside the scene change animation. Otherwise it pops at once.
			if (wSingleton<WidgetManager>.Instance.nowStackSize > 1 && !wSingleton<WidgetManager>.Instance.GetWidget(0).IsDialogWidget && wSingleton<WidgetManager>.Instance.GetWidget(1).Id == WidgetName.Cover)
			{
				ChangeSceneAnim.StartChange(false, () =>
				{
					wSingleton<WidgetManager>.Instance.Pop(true);
				});
			}
			else
			{
				wSingleton<WidgetManager>.Instance.Pop(true);
			}
			back = true;
		}
        else if (SpecialOfferScroll.Instance != null && SpecialOfferScroll.Instance.inShowingItems)
        {
            SpecialOfferScroll.Instance.hideSpecialOfferItems();
            // The offer timer is shown again only if it was showing.
            if(SpecialOfferScroll.Instance.inShowingTimer)
            SpecialOfferScroll.Instance.ToggleSpecialOfferTimer(true);
        }
        else if (!string.IsNullOrEmpty(backSceneName))
		{
			Loading.LoadScene(backSceneName, "Loading");
			back = true;
		}
		// Posted on every path, even when nothing was done.
		NotificationCenter.DefaultCenter.PostNotification(aSender, "SetAllUnchoosed");
		return back;
	}



}

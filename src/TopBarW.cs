/*
 * Top bar holding the daily, spin, outlets, first-purchase and settings toggle buttons plus the
 * cash and gold shop buttons. Each toggle button opens its tab in the CompositeShops widget, and a
 * second click closes it again. The top bar tracks which button is chosen, clearing all others
 * first. After each toggle a delayed check clears the choice if the top widget has gone inactive.
 * It exposes itself through a static instance that other widgets read to see whether a top bar
 * exists, and it listens for named notifications and daily-bonus rewards to refresh its state.
 */
using UnityEngine;
using milaTor.Widget;
using PromotSystem;
using UnityEngine.UI;
using Prime31;
using DG.Tweening;

public class TopBarW : milaTor.Widget.Widget
{
    public static TopBarW instance;
    public ThreeStateButton dailyButton;
    public ThreeStateButton dailySpinButton;
    public ThreeStateButton outletsButton;
    public ThreeStateButton firstPuechaseButton;
    public ThreeStateButton settingButton;
    public Button cashButton;
    public Button golaButton;


    protected override void Awake()
    {
        // A second TopBarW is logged as a conflict.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("Conflict TopBarW Items ", gameObject);
        }
        AddListener(dailyButton, OnDailyClick);
        AddListener(dailySpinButton, OnDailySpinClick);
        AddListener(outletsButton, OnOutlestClick);
        AddListener(firstPuechaseButton, OnFirstPuechaseClick);
        AddListener(settingButton, OnSettingClick);
        AddListener(cashButton, OnCashClick);
        AddListener(golaButton, OnGoldClick);
        instance = this;


    }

    void Start()
    {
        SetAllUnchoosed();
        // Notification names match public methods of this class.
        NotificationCenter.DefaultCenter.AddObserver(this, "SetAllUnchoosed");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshRedPointSymbol");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshDailySpinButton");
        DailyBonusControl.OnGetReward += FreshRedPointSymbol;
        FreshDailyLightState();
        FreshDailySpinButton();

    }

    void Update()
    {


    }

    public void FreshDailySpinButton()
    {

    }

    public void FreshDailyLightState()
    {

        // The daily button is lit while the ads reward has not yet been collected.
        ThreeStateButton.SetLight(dailyButton, !DailyBonusControl.HasGotAdsReward());

    }

    public void FreshRedPointSymbol()
    {

        // The refresh waits 3 seconds after the reward.
        DOVirtual.DelayedCall(3f, () =>
        {
            FreshDailyLightState();
        });


    }

    public void OnBack()
    {
        SetAllUnchoosed();
        if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
        {

            wSingleton<WidgetManager>.Instance.Pop(true);
        }
    }

    void OnDestroy()
    {
        RemoveListener(dailyButton, OnDailyClick);
        RemoveListener(dailySpinButton, OnDailySpinClick);
        RemoveListener(outletsButton, OnOutlestClick);
        RemoveListener(firstPuechaseButton, OnFirstPuechaseClick);
        RemoveListener(settingButton, OnSettingClick);
        RemoveListener(cashButton, OnCashClick);
        DailyBonusControl.OnGetReward -= FreshRedPointSymbol;


        DestroyWidget();
    }

    private void OnShopClick()
    {
        SetAllUnchoosed();
        // Whatever is on top is popped first, so the shop replaces it instead of stacking on it.
        milaTor.Widget.wSingleton<WidgetManager>.Instance.Pop(true);
        milaTor.Widget.wSingleton<WidgetManager>.Instance.Push(WidgetName.CompositeShops, WidgetName.ShopPanle, true, true, false, false, true);
    }

    private void OnGoldShopClick()
    {
        SetAllUnchoosed();
        milaTor.Widget.wSingleton<WidgetManager>.Instance.Pop(true);
        milaTor.Widget.wSingleton<WidgetManager>.Instance.Push(WidgetName.CompositeShops, WidgetName.GoldShopPanel, true, true, false, false, true);
    }

    public void OnCashClick()
    {
        OnShopClick();
    }
    public void OnGoldClick()
    {
        OnGoldShopClick();
    }



    public void OnDailyClick()
    {
        WidgetDialogButtonClick(dailyButton, WidgetName.DailyPanel);
    }
    public void OnDailySpinClick()
    {
        WidgetDialogButtonClick(dailySpinButton, WidgetName.SpinPrizeWheelPanel);
    }

    public void OnSettingClick()
    {
        WidgetDialogButtonClick(settingButton, WidgetName.SettingPanel, "SettingButton");
    }
    public void OnFirstPuechaseClick()
    {

        // Logs whether the button is missing, with the time.
        Debug.Log("OnFirstPuechaseClick : " + (firstPuechaseButton == null ? "null firstPuechaseButton" : "") + Time.time, gameObject);
        if (firstPuechaseButton != null)
        {
            WidgetDialogButtonClick(firstPuechaseButton, WidgetName.FirstPurchasePanel);
        }
        else
        {

            // Without a button there is no chosen state to toggle, so the panel is pushed
            // directly.
            milaTor.Widget.wSingleton<WidgetManager>.Instance.Push(WidgetName.CompositeShops, WidgetName.FirstPurchasePanel, true, true, false, false, true);
        }
    }
    public void OnOutlestClick()
    {
        WidgetDialogButtonClick(outletsButton, WidgetName.OutletsPanel);
    }


    /// <summary>
    /// Toggles a panel. Example: with settings chosen, clicking daily pops settings, pushes the
    /// daily tab, unchooses settings and chooses daily. Clicking daily again takes the else path
    /// and pops it.
    /// </summary>
    public void WidgetDialogButtonClick(ThreeStateButton dialogButton, WidgetName id, string tweenName = "")
    {
        if (dialogButton == null)
        {
            Debug.LogError("WidgetDialogButtonClick Push" + id + " dialogButton  null  --> Time :" + Time.time, gameObject);
            return;
        }

        if (!dialogButton.choosed)
        {
            if (wSingleton<WidgetManager>.Instance.nowStackSize > 0)
            {

                wSingleton<WidgetManager>.Instance.Pop(true);
            }
            wSingleton<WidgetManager>.Instance.Push(WidgetName.CompositeShops, id, true, true, false, false, true);
            // All buttons are cleared before choosing this one, so at most one stays chosen.
            SetAllUnchoosed();
            dialogButton.SetChoosed(true);
            if (!string.IsNullOrEmpty(tweenName))
            {
                UITween.ShowTween(tweenName);
            }

        }
        else
        {
            OnBack();
            if (!string.IsNullOrEmpty(tweenName))
            {
                UITween.HideTween(tweenName);
            }

        }
        // Runs 0.6 seconds later, after the show or hide tweens have had time to play.
        this.Invoke("ChechTweenOverButtonState", 0.6f);
    }



    public void SetAllUnchoosed()
    {
        // Only the five toggle buttons; the cash and gold buttons have no chosen state.
        ThreeStateButton.SetChoosed(false, dailyButton, dailySpinButton, settingButton, firstPuechaseButton, outletsButton);
    }

    public void GetFirstPurchaseReward()
    {
        // Waits 1 second before pushing the tip and another second before playing its animation.
        // The cast assumes the panel is a FirstPurchaseTipW.
        DOVirtual.DelayedCall(1, () =>
        {
            wSingleton<WidgetManager>.Instance.Push(WidgetName.FirstPurchaseTipPanel, true, false, false, false, true);
            FirstPurchaseTipW item = wSingleton<WidgetManager>.Instance.GetWidget(WidgetName.FirstPurchaseTipPanel) as FirstPurchaseTipW;

            DOVirtual.DelayedCall(1, () =>
            {
                item.PlayAnim();
            });
        });

    }


    public void ChechTweenOverButtonState()
    {
        // A top widget whose game object is inactive is treated as closed: it is marked popped
        // over and the button choice is cleared.
        if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1 && !wSingleton<WidgetManager>.Instance.GetTopWidget().gameObject.activeSelf)
        { 
            wSingleton<WidgetManager>.Instance.SetPopOver(wSingleton<WidgetManager>.Instance.GetTopWidget().Id); ;
            SetAllUnchoosed();
        }
    }



    /// <summary>
    /// These helpers accept null buttons and do nothing for them; the ThreeStateButton forms
    /// forward to the inner _button.
    /// </summary>
    public static void AddListener(ThreeStateButton item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
        {
            AddListener(item._button, action);
        }
    }

    public static void AddListener(Button item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
        {
            item.onClick.AddListener(action);
        }
    }

    public static void RemoveListener(ThreeStateButton item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
        {
            RemoveListener(item._button, action);
        }
    }

    public static void RemoveListener(Button item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
        {
            item.onClick.RemoveListener(action);
        }
    }

}

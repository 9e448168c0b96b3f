/*
 * Drives a Unity panel that offers unlock options for one item (coin, watch-ad, dollar, gift,
 * gold, level and medal) and carries out the unlock. A caller first passes in an unlock item and
 * callbacks through SetUnlockData or SetUnlockType. That call stores the item and the success
 * callbacks, then shows either each option's live root or its mask root, based on the unlock-type
 * key string and an available flag, refreshing price texts as it goes. Button handlers then try a
 * payment route. On success the coin, gold, dollar and ad routes fire their success analytics
 * action and then UnlockSuccess, which sells the item and runs the stored callbacks. Static
 * helpers cover unlock-type matching, null-tolerant toggling, icon and name fallbacks, and USD
 * price strings.
 */
using milaTor.Widget;
using milaTor.Widget.Dialogs;
using GameDataEditor;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class UnlockTypePanel : SDKComponent
{
    /// <summary>
    /// Main callback run by UnlockSuccess. It is replaced, including with null, every time
    /// SetUnlockSuccessCallback runs.
    /// </summary>
    public Action successCallback;
    /// <summary>
    /// True only when an after-first-purchase callback was supplied. It is passed by reference to
    /// FirstPurchaseSingleton before a dollar purchase, so that call can change it before
    /// UnlockSuccess reads it.
    /// </summary>
    [GameDataEditor.ReadOnly]
    bool checkCallbackAfterFirstPurchase = false;
    public Action successCallbackAfterFirstpurchase;

    [Header("Datas And Items")]
    public string analyticsKeyWord = string.Empty;
    /// <summary>
    /// The item currently being unlocked. Price texts, the payment checks and UnlockSuccess all
    /// read this shared field, so it must be set before any unlock handler runs.
    /// </summary>
    public GDEUnLockItemData unLockItem = new GDEUnLockItemData();
    /// <summary>
    /// Runs in UnlockSuccess after successCallback. Exceptions it throws are logged, so the
    /// after-first-purchase step still runs.
    /// </summary>
    public UnityEvent successAdditionAction = new UnityEvent();

    #region Ui Item
    public GameObject unlockTypesRoot;
    public GameObject unlockTypeMaskRoot;

    [Header("Coin Items")]
    public Text coinPriceText;
    public GameObject coinUnlockRoot;
    public GameObject coinUnlockMaskRoot;
    public Action coinClickAnalyticsAction;
    public Action coinSuccessAnalyticsAction;

    [Header("Watch Ad Items")]
    public GameObject watchUnlockRoot;
    public GameObject watchUnlockMaskRoot;
    public Action watchAdClickAdditionAction;
    public Action watchAdClickAnalyticsAction;
    public Action watchAdSuccessAnalyticsAction;

    [Header("Dollar Items")]
    public bool dollarPurchaseRemoveAd;
    public Text dollarPrice;
    public GameObject dollarUnlockRoot;
    public GameObject dollarUnlockMaskRoot;
    public Action dollarClickAnalyticsAction;
    public Action dollarSuccessAnalyticsAction;

    [Header("Gift Items")]
    public GameObject giftUnlockRoot;
    public GameObject giftUnlockMaskRoot;

    [Header("Gold Items")]
    public Text goldPriceText;
    public GameObject goldUnlockRoot;
    public GameObject goldUnlockMaskRoot;

    #region Level Unlock
    [Header("Level Unlock Items")]
    public string levelRequireFormat = "Lv{0}";
    public Text levelRequireText;
    public string levelRequireTipFormat = "item will auto unlock after Lv{0}";
    public Text levelRequireTipText;
    public List<GameObject> levelUnlockRoots = new List<GameObject>();
    #endregion

    [Header("Medal Items")]
    public Text medalRequireText;
    public List<GameObject> medalUnlockRoots = new List<GameObject>();
    public Action goldClickAnalyticsAction;
    public Action goldSuccessAnalyticsAction;
    #endregion

    #region Unlock Item Set
    /// <summary>
    /// "$ " with a trailing space is the canonical prefix that GetUsdPriceString produces. The bare
    /// "$" is stripped before parsing or reformatting.
    /// </summary>
    const string usdPriceHeader = "$ ";
    const string usdPriceSigner = "$";

    /// <summary>
    /// Offers unlock options only while the item is still locked: isunlock == true passes
    /// availableFlag false, so mask roots show instead of live buttons.
    /// </summary>
    public void SetUnlockData<T>(T itemData, Action unlockSuccessCallback = null, Action callbackAfterFirstpurchase = null)
        where T : IGDEData, IGDEPropertyIsunlock, IGDEPropertyUnLockItem
    {
        SetUnlockType(itemData.unLockItem, unlockSuccessCallback, (itemData.isunlock == false), callbackAfterFirstpurchase);
    }

    public void SetUnlockType(GDEUnLockItemData unLockItem, Action unlockSuccessCallback = null, bool availableFlag = true, Action callbackAfterFirstpurchase = null)
    {
        // A null item keeps the previously stored unLockItem, but the callbacks below are still
        // overwritten.
        if (unLockItem != null)
        {
            this.unLockItem = unLockItem;
        }
        SetUnlockSuccessCallback(unlockSuccessCallback, callbackAfterFirstpurchase);
        SetUnlockType(availableFlag);
    }
    public void SetAvailable(bool available)
    {
        SetUnlockType(available);
    }

    public void SetUnlockType(bool availableFlag = true)
    {
        SetUnlockType(unLockItem.unlockType.Key, availableFlag);
    }

    /// <summary>
    /// For each option, the live root shows when the type matches and availableFlag is true, and
    /// the mask root shows when the type matches and the flag is false. Level and medal roots
    /// ignore the flag. An empty key makes every type match. Because matching is substring-based, a
    /// key such as "CoinWatchAd" shows both the coin and the watch options.
    /// </summary>
    public void SetUnlockType(string unlockType, bool availableFlag = true)
    {
        ToggleOjectActive(unlockTypesRoot, availableFlag);
        ToggleOjectActive(unlockTypeMaskRoot, !availableFlag);

        bool typeAvailable;

        #region Coin Item
        // The price text is refreshed only for matching types. Hidden options keep whatever text
        // they last had.
        typeAvailable = CoinUnlockAvailable(unlockType);
        if (typeAvailable)
            UpdateCoinPriceText();

        ToggleOjectActive(coinUnlockRoot, typeAvailable && availableFlag);
        ToggleOjectActive(coinUnlockMaskRoot, typeAvailable && !availableFlag);
        #endregion

        #region Watch Item
        typeAvailable = WatchUnlockAvailable(unlockType);
        ToggleOjectActive(watchUnlockRoot, typeAvailable && availableFlag);
        ToggleOjectActive(watchUnlockMaskRoot, typeAvailable && !availableFlag);
        #endregion

        #region Dollar Item
        typeAvailable = DollarUnlockAvailable(unlockType);
        if (typeAvailable)
            UpdateDollarPriceText();

        ToggleOjectActive(dollarUnlockRoot, typeAvailable && availableFlag);
        ToggleOjectActive(dollarUnlockMaskRoot, typeAvailable && !availableFlag);
        #endregion

        #region Gift Item
        typeAvailable = GiftUnlockAvailable(unlockType);

        ToggleOjectActive(giftUnlockRoot, typeAvailable && availableFlag);
        ToggleOjectActive(giftUnlockMaskRoot, typeAvailable && !availableFlag);
        #endregion

        #region Gold Item
        typeAvailable = GoldUnlockAvailable(unlockType);
        if (typeAvailable)
            UpdateGoldPriceText();

        ToggleOjectActive(goldUnlockRoot, typeAvailable && availableFlag);
        ToggleOjectActive(goldUnlockMaskRoot, typeAvailable && !availableFlag);
        #endregion

        #region Level Item
        typeAvailable = UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.LevelEnter);
        if (typeAvailable)
            UpdateLevelUnlockPrice();

        // The List<GameObject> overload is chosen here, because GameObject is not a Component.
        ToggleOjectActive(levelUnlockRoots, typeAvailable);
        #endregion

        #region Medal Item
        typeAvailable = UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Medal);
        if (typeAvailable)
            UpdateMedalUnlockPrice();

        ToggleOjectActive(medalUnlockRoots, typeAvailable);
        #endregion
    }

    /// <summary>
    /// Setting a null after-first-purchase callback also clears checkCallbackAfterFirstPurchase, so
    /// UnlockSuccess skips that step.
    /// </summary>
    public void SetUnlockSuccessCallback(Action unlockSuccessCallback, Action callbackAfterFirstpurchase = null)
    {
        this.successCallback = unlockSuccessCallback;
        this.successCallbackAfterFirstpurchase = callbackAfterFirstpurchase;
        checkCallbackAfterFirstPurchase = successCallbackAfterFirstpurchase != null;
    }

    /// <summary>
    /// Stores the eight click and success hooks that the unlock handlers invoke. Any of them may be
    /// null, because InvokeAction skips nulls.
    /// </summary>
    public void SetUnlockAnalyticsAction(Action coinClickAction, Action coinSuccessAction
        , Action watchClickAdAction, Action watchSuccessAdAction
        , Action dollarClickAction, Action dollarSuccessAction
        , Action goldClickAction, Action goldSuccessAction)
    {
        this.coinClickAnalyticsAction = coinClickAction;
        this.coinSuccessAnalyticsAction = coinSuccessAction;

        this.watchAdClickAnalyticsAction = watchClickAdAction;
        this.watchAdSuccessAnalyticsAction = watchSuccessAdAction;

        this.dollarClickAnalyticsAction = dollarClickAction;
        this.dollarSuccessAnalyticsAction = dollarSuccessAction;

        this.goldClickAnalyticsAction = goldClickAction;
        this.goldSuccessAnalyticsAction = goldSuccessAction;
    }

    /// <summary>
    /// A null or empty keyword clears all hooks. Otherwise each lambda reads the analyticsKeyWord
    /// field when it fires, not when it is built, so a later change to the field changes what gets
    /// logged.
    /// </summary>
    public void SetUnlockAnalyticsAction(string keyword)
    {
        analyticsKeyWord = keyword;
        if (string.IsNullOrEmpty(analyticsKeyWord))
        {
            SetUnlockAnalyticsAction(null, null
                , null, null
                , null, null
                , null, null);
        }
        else
        {
            SetUnlockAnalyticsAction(
                () => { AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, string.Empty, "ByCoins"); },
                () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, string.Empty, "ByCoins"); },
                () => { AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, string.Empty, "ByWatch Ad"); },
                () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, string.Empty, "ByWatch Ad"); },
                () => { AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, string.Empty, "ByDollar"); },
                () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, string.Empty, "ByDollar"); },
                () => { AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, string.Empty, "ByGold"); },
                () => { AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, string.Empty, "ByGold"); }
                );
        }
    }
    #endregion

    #region Update Ui
    /// <summary>
    /// Refreshes every price label regardless of unlock type. Each update skips its own label when
    /// that label is not assigned.
    /// </summary>
    public void UpdatePriceTexts()
    {
        UpdateDollarPriceText();
        UpdateCoinPriceText();
        UpdateGoldPriceText();
        UpdateLevelUnlockPrice();
        UpdateMedalUnlockPrice();
    }

    public void UpdateDollarPriceText()
    {
        if (dollarPrice != null)
            dollarPrice.text = GetUsdPriceString(unLockItem.usd);
    }

    public void UpdateCoinPriceText()
    {
        if (coinPriceText != null)
            coinPriceText.text = unLockItem.coin.ToString();
    }

    public void UpdateGoldPriceText()
    {
        if (goldPriceText != null)
            goldPriceText.text = unLockItem.gold.ToString();
    }

    public void UpdateLevelUnlockPrice()
    {
        if (levelRequireText != null)
            levelRequireText.text = string.Format(levelRequireFormat, unLockItem.level);

        if (levelRequireTipText != null)
            levelRequireTipText.text = string.Format(levelRequireTipFormat, unLockItem.level);
    }

    void UpdateMedalUnlockPrice()
    {
        if (medalRequireText != null)
            medalRequireText.text = unLockItem.needMedal.ToString();
    }
    #endregion

    #region Unlock Function
    /// <summary>
    /// Opens the first-purchase panel through WidgetManager and does nothing more. It never calls
    /// UnlockSuccess, and any exception from the push is only logged.
    /// </summary>
    public void UnLockByOnGift()
    {
        Debug.Log("UnLockByOnGift : " + Time.time);
        try
        {
            WidgetManager.Instance.Push(WidgetName.CompositeShops, WidgetName.FirstPurchasePanel, true, false, false, false, true);
        }
        catch (Exception e)
        {
            Debug.LogError("UnLockByOnGift Error: " + e);
        }
    }

    public void UnLockByCashBuy()
    {
        UnLockByCashOrGold(false);
    }

    public void UnLockByGoldBuy()
    {
        UnLockByCashOrGold(true);
    }

    /// <summary>
    /// Fires the click hook inside a try block, so a failing hook cannot stop the purchase. On
    /// success the order is: PayMoeny, then the success hook, then UnlockSuccess. The success hook
    /// is not guarded, so an exception from it skips UnlockSuccess after payment.
    /// </summary>
    void UnLockByCashOrGold(bool isGoldMoney)
    {
        try
        {
            InvokeAction(isGoldMoney ? goldClickAnalyticsAction : coinClickAnalyticsAction);
        }
        catch (Exception e)
        {
            Debug.LogError("Invoke Click Action Error:" + e.Message);
        }

        if (Main.CheckEnoughtMoney(unLockItem, isGoldMoney))
        {
            Main.PayMoeny(unLockItem, true, isGoldMoney);
            InvokeAction(isGoldMoney ? goldSuccessAnalyticsAction : coinSuccessAnalyticsAction);
            UnlockSuccess();
        }
        else
        {
            if (isGoldMoney)
                ShowNoEnoughGold();
            else
                ShowNoEnoughCoinsDialog();
        }
    }

    void ShowNoEnoughCoinsDialog()
    {
        // The "GoShop" argument matches the public GoShop method on this component.
        InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you want to buy some?", "GoShop", false, string.Empty);
    }

    public void ShowNoEnoughGold()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "Not enough diamond!\nDo you want to buy some?", string.Empty, true, string.Empty);
    }

    public void GoShop()
    {
        WidgetManager.Instance.Push(WidgetName.CompositeShops, WidgetName.ShopPanle, true, true, false, false, true);
    }

    /// <summary>
    /// Dollar purchases finish asynchronously: BillItem receives this component, and the unlock
    /// completes in the BuySucceeded override rather than here.
    /// </summary>
    public void UnLockByPurchassItem()
    {
        try
        {
            InvokeAction(dollarClickAnalyticsAction);
        }
        catch (Exception e)
        {
            Debug.LogError("Invoke Click Action Error:" + e.Message);
        }

        FirstPurchaseSingleton.DetectFirstRewardTipFinishCallback(ref checkCallbackAfterFirstPurchase, CheckActionAfterFirstPurchase);
        SDKManager.Instance().BillItem(this, unLockItem.purchaseId);
    }

    /// <summary>
    /// Completion hook for the dollar route: runs the dollar success analytics, then the shared
    /// unlock path.
    /// </summary>
    public override void BuySucceeded()
    {
        InvokeAction(dollarSuccessAnalyticsAction);

        UnlockSuccess();
    }

    void CheckActionAfterFirstPurchase()
    {
        InvokeAction(successCallbackAfterFirstpurchase);
    }

    /// <summary>
    /// Both click hooks share one try block, so if the analytics hook throws,
    /// watchAdClickAdditionAction is skipped. The ad is requested only if one is ready; otherwise a
    /// dialog is shown.
    /// </summary>
    public void UnLockByWatchAd()
    {
        try
        {
            InvokeAction(watchAdClickAnalyticsAction);
            InvokeAction(watchAdClickAdditionAction);
        }
        catch (Exception e)
        {
            Debug.LogError("Invoke Click Action Error:" + e.Message);
        }

        if (SDKManager.Instance().IsRewardAdReady())
        {
            SDKManager.Instance().WatchRewardAd(this);
        }
        else
        {
            ShowNoAdDialog();
        }
    }

    public void ShowNoAdDialog()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "No Ad Available PLEASE CHECK YOUR INTERNET CONNECTION.", string.Empty, true, string.Empty);
    }

    /// <summary>
    /// Completion hook for the watch-ad route, mirroring BuySucceeded with the watch-ad success
    /// analytics.
    /// </summary>
    public override void OnRewardAdCompleted()
    {
        InvokeAction(watchAdSuccessAnalyticsAction);
        UnlockSuccess();
    }

    /// <summary>
    /// Shared finishing step for every paying route. Order: sell the item (unless it is empty), run
    /// successCallback, run successAdditionAction, then the after-first-purchase callback if the
    /// flag is still set.
    /// </summary>
    public void UnlockSuccess()
    {
        if (!unLockItem.IsNullOrEmpty())
            Main.SellUnlockItems(unLockItem);

        if (successCallback != null)
            successCallback();
        else
            Debug.LogError("Success Callback is null");

        try
        {
            successAdditionAction.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        if (checkCallbackAfterFirstPurchase)
        {
            CheckActionAfterFirstPurchase();
        }
    }
    #endregion

    #region ToggleOject
    /// <summary>
    /// Generic overloads toggle each component's gameObject. Null lists, arrays and entries are
    /// skipped.
    /// </summary>
    public static void ToggleOjectActive<T>(List<T> list, bool active) where T : Component
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive<T>(list[i], active);
        }
    }
    public static void ToggleOjectActive<T>(bool active, params T[] objs) where T : Component
    {
        if (objs == null || objs.Length == 0)
            return;

        for (int i = 0; i < objs.Length; i++)
        {
            ToggleOjectActive<T>(objs[i], active);
        }
    }
    public static void ToggleOjectActive<T>(T obj, bool active) where T : Component
    {
        // SetActive is called only when the state actually differs, so repeated calls with the
        // same value do nothing.
        if (obj != null && obj.gameObject.activeSelf != active)
            obj.gameObject.SetActive(active);
    }

    public static void ToggleOjectActive(List<GameObject> list, bool active)
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive(list[i], active);
        }
    }
    public static void ToggleOjectActive(bool active, params GameObject[] objs)
    {
        if (objs == null || objs.Length == 0)
            return;

        for (int i = 0; i < objs.Length; i++)
        {
            ToggleOjectActive(objs[i], active);
        }
    }
    public static void ToggleOjectActive(GameObject obj, bool active)
    {
        if (obj != null && obj.activeSelf != active)
            obj.SetActive(active);
    }

    /// <summary>
    /// Null list or null buttons are skipped. interactable is written only when it would change.
    /// </summary>
    public static void ToggleButtonInteractable(List<Button> list, bool interactable)
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; i++)
        {
            ToggleButtonInteractable(list[i], interactable);
        }
    }
    public static void ToggleButtonInteractable(Button btn, bool interactable)
    {
        if (btn != null && btn.interactable != interactable)
            btn.interactable = interactable;
    }
    #endregion

    #region Unlock Type Set Check
    public static bool CoinUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }
    public static bool CoinUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }

    public static bool WatchUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }
    public static bool WatchUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }

    public static bool DollarUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool DollarUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }

    public static bool GiftUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }
    public static bool GiftUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }

    public static bool GoldUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gold);
    }
    public static bool GoldUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gold);
    }

    public static bool OnlyCoinUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }
    public static bool OnlyCoinUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }


    public static bool OnlyWatchUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }
    public static bool OnlyWatchUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }

    public static bool OnlyDollarUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool OnlyDollarUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }

    public static bool OnlyGiftUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }
    public static bool OnlyGiftUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }

    public static bool OnlyGoldUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gold);
    }
    public static bool OnlyGoldUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gold);
    }

    public static bool UnlockTypeAvailable(GDEUnlockTypeData unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return UnlockTypeAvailable(unlockType.Key, targetType);
    }

    /// <summary>
    /// Null or empty unlockType counts as matching every target. Otherwise this is a substring test
    /// against the enum name, e.g. "CoinGold" matches both Coin and Gold.
    /// </summary>
    public static bool UnlockTypeAvailable(string unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return string.IsNullOrEmpty(unlockType) || unlockType.Contains(targetType.ToString());
    }
    public static bool OnlyUnlockTypeAvailable(GDEUnlockTypeData unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return OnlyUnlockTypeAvailable(unlockType.Key, targetType);
    }
    /// <summary>
    /// Exact match only: "CoinGold" is not Coin-only, and an empty type matches nothing.
    /// </summary>
    public static bool OnlyUnlockTypeAvailable(string unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return unlockType == targetType.ToString();
    }
    #endregion

    #region Unlock Type Action
    /// <summary>
    /// Builds a debug description of a delegate as "&lt;target&gt; --&gt; &lt;method name&gt; -- ".
    /// A delegate with no target starts with " -&gt; null target", and a null delegate returns "
    /// null Action".
    /// </summary>
    public static string GetActionInfo(Action action)
    {
        string infoString = string.Empty;
        if (action == null)
        {
            infoString = " null Action";
        }
        else
        {
            infoString += action.Target != null ? (action.Target.ToString()) : " -> null target";
            infoString += " --> " + action.Method.Name + " -- ";
        }
        return infoString;
    }

    public static string GetActionInfo<T>(Action<T> action)
    {
        string infoString = string.Empty;
        if (action == null)
        {
            infoString = " null Action";
        }
        else
        {
            infoString += action.Target != null ? (action.Target.ToString()) : " -> null target";
            infoString += " --> " + action.Method.Name + " -- ";
        }
        return infoString;
    }

    public static string GetActionInfo<T1, T2>(Action<T1, T2> action)
    {
        string infoString = string.Empty;
        if (action == null)
        {
            infoString = " null Action";
        }
        else
        {
            infoString += action.Target != null ? (action.Target.ToString()) : " -> null target";
            infoString += " --> " + action.Method.Name + " -- ";
        }
        return infoString;
    }

    /// <summary>
    /// Null-tolerant invokers used for every optional hook in this class.
    /// </summary>
    public static void InvokeAction(Action action)
    {
        if (action != null)
            action();
    }
    public static void InvokeAction(UnityEvent action)
    {
        if (action != null)
            action.Invoke();
    }
    #endregion

    #region Icon
    /// <summary>
    /// Falls back to the unlock item's firstPurchaseIcon when the item's own icon path is empty.
    /// The chosen path is then loaded from Resources, which yields null if nothing is found there.
    /// </summary>
    public static Sprite GetIcon<T>(T item) where T : IGDEPropertyIcon, IGDEPropertyUnLockItem
    {
        var icon = item.icon;
        if (string.IsNullOrEmpty(icon))
        {
            icon = item.unLockItem.firstPurchaseIcon;
        }
        return GetIcon(icon);
    }
    public static Sprite GetIcon(string iconPath)
    {
        return Resources.Load<Sprite>(iconPath);
    }
    public static string GetIconPath<T>(T item) where T : IGDEPropertyIcon, IGDEPropertyUnLockItem
    {
        var icon = item.icon;
        if (string.IsNullOrEmpty(icon))
        {
            icon = item.unLockItem.firstPurchaseIcon;
        }
        return icon;
    }
    #endregion

    #region Show Name And Info
    /// <summary>
    /// An empty showName falls back to unLockItem.info, the same field GetInfo falls back to.
    /// </summary>
    public static string GetShowName<T>(T item) where T : IGDEPropertyShowName, IGDEPropertyUnLockItem
    {
        var showName = item.showName;
        if (string.IsNullOrEmpty(showName))
        {
            showName = item.unLockItem.info;
        }
        return showName;
    }
    public static string GetInfo<T>(T item) where T : IGDEPropertyInfo, IGDEPropertyUnLockItem
    {
        var info = item.info;

        if (string.IsNullOrEmpty(info))
        {
            info = item.unLockItem.info;
        }
        return info;
    }
    #endregion

    #region Usd String Check
    /// <summary>
    /// The "0.##" format drops trailing zeros: 4.5f gives "$ 4.5" and 10f gives "$ 10".
    /// </summary>
    public static string GetUsdPriceString(float usd)
    {
        return usdPriceHeader + usd.ToString("0.##");
    }

    /// <summary>
    /// A string already starting with "$ " is returned unchanged. Otherwise every "$" and space is
    /// removed and "$ " is prepended, e.g. "$4.99" becomes "$ 4.99". usd must not be null, because
    /// StartsWith is called on it.
    /// </summary>
    public static string GetUsdPriceString(string usd)
    {
        if (!usd.StartsWith(usdPriceHeader))
        {
            usd = usdPriceHeader + usd.Replace(usdPriceSigner, string.Empty).Replace(" ", string.Empty);
        }

        return usd;
    }

    /// <summary>
    /// Parses the old price first, then passes it with the raw current price string to get the
    /// percent off.
    /// </summary>
    public static float GetUsdPricePercentValue(string currentPrice, string oldPrice)
    {
        return GetUsdPriceOfferPercentValue(currentPrice, GetUsdPriceValue(oldPrice));
    }

    //获取现价相对于原价的折扣百分比  56% => return 56
    public static float GetUsdPriceOfferPercentValue(string current, float oldPrice)
    {
        // Example: current "$ 4.99" and old 9.99 gives 100 * 0.4995 = 49.95, floored to 49, so 51
        // is returned.
        var value = 100 * (GetUsdPriceValue(current) / oldPrice);

        return 100 - Mathf.FloorToInt(value);
    }

    /// <summary>
    /// Returns 0 when the item's usd string cannot be parsed; the failure is logged together with
    /// the item key.
    /// </summary>
    public static float GetUsdPriceValue(GDEUnLockItemData item)
    {
        float value = 0;
        GetUsdPriceValue(item, out value);
        return value;
    }

    public static bool GetUsdPriceValue(GDEUnLockItemData item, out float priceValue)
    {
        var usd = item.usd;

        var parsed = GetUsdPriceValue(usd, out priceValue);

        if (parsed == false)
        {
            Debug.LogError("Error Usd Value:" + item.Key + " -> " + usd);
        }

        return parsed;
    }

    /// <summary>
    /// Returns 0 on a parse failure after logging the raw string.
    /// </summary>
    public static float GetUsdPriceValue(string usd)
    {
        float value = 0f;

        if (!GetUsdPriceValue(usd, out value))
        {
            Debug.LogError("Error Usd Value:" + usd);
        }

        return value;
    }

    public static bool GetUsdPriceValue(string usd, out float priceValue)
    {
        // Removes every "$" and space, then parses with invariant culture: "$ 4.99" becomes 4.99.
        // NumberStyles.Float does not accept thousands separators, so "1,299" fails.
        return float.TryParse(usd.Replace(usdPriceSigner, string.Empty).Replace(" ", string.Empty), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out priceValue);
    }

    #endregion

    /// <summary>
    /// Appends all items to showList when show is true, and otherwise to hideList.
    /// </summary>
    public static void AddList<T>(ref List<T> showList, ref List<T> hideList, List<T> items, bool show)
    {
        if (show)
        {
            showList.AddRange(items);
        }
        else
        {
            hideList.AddRange(items);
        }
    }

    /// <summary>
    /// For each entry in items, removes the first matching element from list. An item listed twice
    /// in items removes two occurrences, and items not in list are ignored.
    /// </summary>
    public static void RemoveRanger<T>(ref List<T> list, List<T> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (list.Contains(items[i]))
            {
                list.Remove(items[i]);
            }
        }
    }
}

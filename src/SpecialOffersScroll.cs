/*
 * Rotates a list of special offers on a clock: an offer's timer is shown for its show duration,
 * then hidden for a wait time, and then the next available offer takes over. SpecialOfferScroll
 * drives this from Update through CheckChangeState and ToggleShowingAndWaiting. It saves the
 * current offer index, the showing flag and the next switch time in PlayerPrefs so a later Start
 * can resume. SetTargetOfferData passes the chosen offer to the unlock panel, then through
 * SpecialOfferItemsLayout and ItemsLayout picks the layout whose icon slot count matches the
 * offer's items and fills in icons, texts, the summed old price and the discount. A successful
 * purchase rewards every item and moves on to the next offer, using that offer's purchase wait
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

using MyManagerType = SpecialOfferScroll;
using UnityEngine.UI;

using GameEarnSystem;
using milaTor.Widget;
using GameDataEditor;

/// <summary>
/// One on-screen arrangement of item slots; several of these with different slot counts exist, and
/// SetItemLayout activates the one that fits.
/// </summary>
[System.Serializable]
public class ItemsLayout
{
    public GameObject layoutRoot;

    public List<ImageSpriteSizeSetter> iconImages = new List<ImageSpriteSizeSetter>();
    public List<Text> itemInfoTexts = new List<Text>();
    public List<GameObject> itemConnectors = new List<GameObject>();

    public void ToggleLayout(bool show)
    {
        UnlockTypePanel.ToggleOjectActive(layoutRoot, show);
    }

    /// <summary>
    /// Expects icons.Count to be no larger than iconImages.Count. Unused slots are hidden, and only
    /// the connectors between shown icons stay active: with 3 icons, connectors 0 and 1 are on and
    /// any others are off.
    /// </summary>
    public void SetIcons(List<Sprite> icons)
    {
        for (int i = 0; i < icons.Count; i++)
        {
            iconImages[i].SetSprite(icons[i]);
        }
        for (int i = 0; i < iconImages.Count; i++)
        {
            UnlockTypePanel.ToggleOjectActive(iconImages[i], i < icons.Count);
        }
        for (int i = 0; i < itemConnectors.Count; i++)
        {
            UnlockTypePanel.ToggleOjectActive(itemConnectors[i], i < icons.Count - 1);
        }
    }

    /// <summary>
    /// Fills the first texts.Count labels and hides the rest, so texts.Count must not exceed
    /// itemInfoTexts.Count.
    /// </summary>
    public void SetTexts(List<string> texts)
    {
        for (int i = 0; i < texts.Count; i++)
        {
            itemInfoTexts[i].text = texts[i];
        }
        for (int i = 0; i < itemInfoTexts.Count; i++)
        {
            UnlockTypePanel.ToggleOjectActive(itemInfoTexts[i], i < texts.Count);
        }
    }

    public static List<Sprite> GetIcons(List<GDEUnLockItemData> items)
    {
        List<Sprite> icons = new List<Sprite>();
        return GetIcons(items, ref icons);
    }

    /// <summary>
    /// Clears and refills the caller's list instead of allocating, and returns that same list.
    /// </summary>
    public static List<Sprite> GetIcons(List<GDEUnLockItemData> items, ref List<Sprite> icons)
    {
        icons.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            icons.Add(UnlockTypePanel.GetIcon(items[i].firstPurchaseIcon));
        }
        return icons;
    }

    public static List<string> GetTexts(List<GDEUnLockItemData> items)
    {
        List<string> texts = new List<string>();
        return GetTexts(items, ref texts);
    }

    public static List<string> GetTexts(List<GDEUnLockItemData> items, ref List<string> texts)
    {
        texts.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            texts.Add(items[i].info);
        }
        return texts;
    }

    /// <summary>
    /// Chooses the first layout whose icon slot count equals the number of items. For example, with
    /// 2 items and layouts of 1, 2 and 3 slots, the 2-slot layout is shown and the others are
    /// hidden.
    /// </summary>
    public static T SetItemLayout<T>(List<T> layouts, List<GDEUnLockItemData> items) where T : ItemsLayout
    {
        if (layouts.Count == 0) { return null; }
        List<Sprite> icons = GetIcons(items);
        List<string> texts = GetTexts(items);

        T layout = null;
        for (int i = 0; i < layouts.Count; i++)
        {
            if (layouts[i].iconImages.Count == icons.Count)
            {
                layout = layouts[i];
                break;
            }
        }
        if (layout == null)
        {
            Debug.Log("SetItemLayout null layout : item count" + items.Count + " --> icon count " + icons.Count + " --> Text Count " + texts.Count);
        }
        // Only the layouts that were not chosen are switched off here; the chosen one is switched
        // on after the loop.
        for (int i = 0; i < layouts.Count; i++)
        {
            bool isChosen = layout == layouts[i];
            if (!isChosen)
            {
                layouts[i].ToggleLayout(isChosen);
            }
        }
        layout.ToggleLayout(true);
        layout.SetIcons(icons);
        layout.SetTexts(texts);

        return layout;
    }
}

/// <summary>
/// Adds the crossed-out old price and a discount label to the basic item layout.
/// </summary>
[System.Serializable]
public class SpecialOfferItemsLayout : ItemsLayout
{
    public Text oldPriceText;
    public Text offerInfoValueText;

    public string offerInfoTrail = "% OFF";

    /// <summary>
    /// An icon path set on the offer itself replaces the per-item icons with that single icon.
    /// </summary>
    new public static List<Sprite> GetIcons(GameDataEditor.GDESpecialOfferData offer)
    {
        List<Sprite> icons = new List<Sprite>();
        string iconPath = UnlockTypePanel.GetIconPath<GDESpecialOfferData>(offer);
        if (string.IsNullOrEmpty(iconPath))
        {
            ItemsLayout.GetIcons(offer.items, ref icons);
        }
        else
        {
            icons.Add(UnlockTypePanel.GetIcon(iconPath));
        }
        return icons;
    }

    /// <summary>
    /// A non-empty info string on the offer's unlock item replaces the per-item texts with that
    /// single line.
    /// </summary>
    new public static List<string> GetTexts(GameDataEditor.GDESpecialOfferData offer)
    {
        string unlockInfo = offer.unLockItem.info;
        List<string> texts = new List<string>();
        if (string.IsNullOrEmpty(unlockInfo))
        {
            ItemsLayout.GetTexts(offer.items, ref texts);
        }
        else
        {
            texts.Add(unlockInfo);
        }
        return texts;
    }

    /// <summary>
    /// Adds up the USD prices of only those items that can be bought with dollars. For example,
    /// items at 1.99 and 4.99 plus one non-dollar item give 6.98; an offer with no items gives 0.
    /// </summary>
    public static float GetOldPrices(GameDataEditor.GDESpecialOfferData offer)
    {
        float oldPrice = 0;
        for (int i = 0; i < offer.items.Count; i++)
        {
            if (UnlockTypePanel.DollarUnlockAvailable(offer.items[i].unlockType))
            {
                try
                {
                    // A price that fails to read is logged and left out of the sum instead of
                    // stopping the whole total.
                    oldPrice += UnlockTypePanel.GetUsdPriceValue(offer.items[i]);
                }
                catch (System.Exception)
                {
                    Debug.LogError("Error Usd Value:" + offer.items[i].Key + " -> " + offer.items[i].usd);
                }
            }
        }
        return oldPrice;
    }

    /// <summary>
    /// The layout is picked from offer.items, so it is sized by the item count even when the offer
    /// shows a single icon.
    /// </summary>
    public static void SetItemLayout(List<SpecialOfferItemsLayout> layouts, GDESpecialOfferData offer)
    {
        if (layouts.Count == 0) { return; }
        SpecialOfferItemsLayout layout = SetItemLayout(layouts, offer.items);
        float oldPrice = GetOldPrices(offer);
        if (layout.oldPriceText != null)
        {
            layout.oldPriceText.text = UnlockTypePanel.GetUsdPriceString(oldPrice);
        }

        if (layout.offerInfoValueText != null)
        {
            // The percentage compares the offer's own USD price with the summed old price, and
            // offerInfoTrail is appended to it.
            layout.offerInfoValueText.text = UnlockTypePanel.GetUsdPriceOfferPercentValue(offer.unLockItem.usd, oldPrice) + layout.offerInfoTrail;
        }
    }
}

/// <summary>
/// Runs the show/wait cycle; each state change moves the switch time forward and saves it.
/// </summary>
public class SpecialOfferScroll : AnalyticsEvent
{
    /// <summary>
    /// PlayerPrefs key that stores the index of the current offer in specialOfferList.
    /// </summary>
    private const string PreShowOffrerIndexPrefsKey = "PreShowOffsetIndex";

    /// <summary>
    /// Set in Awake, so it points to the most recently awakened instance.
    /// </summary>
    public static MyManagerType Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }

    private static MyManagerType _instance = null;

    public float waitTime = 180;
    public float showTime = 180;

    public float currentTime = 0f;
    public float nextTargetTime = 0f;
    private float _lastRemainTime;

    public List<Text> showingTimeRemains = new List<Text>();
    public Text waitingTimeRemain;

    private bool _inShowingItems = false;

    public GameObject specialTimerRoot;
    public GameObject specialItemsPanelRoot;

    public UnlockTypePanel unlockPanel;

    public GDESpecialOfferData currentOffsetData;
    public List<GDESpecialOfferData> specialOfferList = new List<GDESpecialOfferData>();

    public List<SpecialOfferItemsLayout> layouts = new List<SpecialOfferItemsLayout>();

    /// <summary>
    /// Defaults to -1 when nothing has been saved, so the first search starts at index 0.
    /// </summary>
    public static int preShowOffrerIndex
    {
        get
        {
            return PlayerPrefs.GetInt(PreShowOffrerIndexPrefsKey, -1);
        }
        set
        {
            PlayerPrefs.SetInt(PreShowOffrerIndexPrefsKey, value);
        }
    }

    /// <summary>
    /// Uses unscaled time, so the countdown keeps running while Time.timeScale is zero.
    /// </summary>
    public static float NowTime()
    {
        return Time.unscaledTime;
    }

    public bool inShowingItems {
        get
        {
            return _inShowingItems;
        }
        private set
        {
            _inShowingItems = value;
        }
    }

    public GDESpecialOfferData GetNextAvailableData()
    {
        return GetNextAvailableData(specialOfferList.GetElementIndex(currentOffsetData));
    }

    /// <summary>
    /// Searches circularly, starting just after preIndex. With 4 offers and preIndex 2, it checks
    /// 3, 0, 1 and then 2. It returns null when the list is empty or nothing qualifies.
    /// </summary>
    public GDESpecialOfferData GetNextAvailableData(int preIndex)
    {
        preIndex += 1;
        GDESpecialOfferData availableOffer = null;
        int frontIndex = 0;
        for (int i = 0; i < specialOfferList.Count; i++)
        {
            frontIndex = (preIndex + i) % specialOfferList.Count;
            GDESpecialOfferData tmpOffer = specialOfferList[frontIndex];
            // An offer whose cached available flag is already false is skipped without being
            // checked again.
            if (tmpOffer.available && CheckAvailable(tmpOffer))
            {
                availableOffer = specialOfferList[frontIndex];
                break;
            }
        }
        return availableOffer;
    }

    /// <summary>
    /// Reports whether every item in the offer can still be unlocked, and caches the answer in
    /// offer.available.
    /// </summary>
    public bool CheckAvailable(GDESpecialOfferData offer)
    {
        bool availble = true;
        for (int i = 0; i < offer.items.Count; i++)
        {
            // Cash packs can always be bought again, so they never make an offer unavailable.
            if(offer.items[i].itemType.Key == GDEItemTypeDataKeys.CashPack.ToString())
            {
                continue;
            }
            // Replaces the item in the offer's list with a freshly looked-up copy by Key, so the
            // check reads current data.
            offer.items[i] = GDEDataExtensions.TryGetCustom<GDEUnLockItemData>(offer.items[i].Key);
            if (!Main.CheckUnlockItemsAvailable(offer.items[i]))
            {
                availble = false;
                break;
            }
        }
        offer.available = availble;
        return availble;
    }

    public void SetItemLayout(GDESpecialOfferData offer) { SetItemLayout(layouts, offer); }

    public static void SetItemLayout(List<SpecialOfferItemsLayout> layouts, GDESpecialOfferData offer) {SpecialOfferItemsLayout.SetItemLayout(layouts, offer); }

    void Awake()
    {
        Instance = this;
    }

    public static bool hasInit = false;
    /// <summary>
    /// The offer list is reloaded on every Start, while hasInit is static and stays true for the
    /// rest of the run.
    /// </summary>
    void Start()
    {
        specialOfferList = GDEDataExtensions.GetDataList<GDESpecialOfferData>();

        // First start in this run: begin showing the offer that follows the saved index, with a
        // fresh switch time.
        if (!hasInit)
        {
            hasInit = true;
            currentTime = NowTime();
            currentOffsetData = GetNextAvailableData(preShowOffrerIndex);
            UpdateTimeValue(currentOffsetData);
            ToggleShowingAndWaiting(true);
        }
        else
        {
            // On a later start the saved switch time is restored. It was taken from the same
            // unscaled clock, which is only comparable within one run of the app.
            nextTargetTime = float.Parse(PlayerPrefs.GetString("futureTime_30min", "0"));
            // Subtracting 1 cancels the +1 in GetNextAvailableData, so the saved offer itself is
            // tried first.
            currentOffsetData = GetNextAvailableData(preShowOffrerIndex - 1);
            UpdateTimeValue(currentOffsetData);
            // If the saved time has not run out yet, the saved state is restored without moving
            // the switch time.
            if (!CheckChangeState())
            {
                ToggleShowingAndWaiting(inShowingTimer, false);
            }
        }
        SetTargetOfferData(currentOffsetData);

        // Subscribes PurchaseRewardEvent by name, so any purchase reward triggers a recheck of the
        // current offer.
        NotificationCenter.DefaultCenter.AddObserver(this, "PurchaseRewardEvent");
    }

    /// <summary>
    /// Moves on to the next offer once a reward has made the current offer's items unavailable.
    /// </summary>
    public void PurchaseRewardEvent()
    {
        if (currentOffsetData != null && !CheckAvailable(currentOffsetData))
        {
            ChangeToNextOfferData();
        }
    }

    /// <summary>
    /// Updates currentTime and, once it passes nextTargetTime, flips the state. For example, a show
    /// starting at t=100 with showTime 180 ends after t=280; the wait then runs from that moment
    /// for waitTime.
    /// </summary>
    private bool CheckChangeState()
    {
        currentTime = NowTime();
        bool changeState = currentTime > nextTargetTime;
        if (changeState)
        {
            // The offer is swapped before the state flips, so the new offer's normal wait time
            // sets the wait that follows.
            if (inShowingTimer)
            {
                // change data from Show to Wait
                ChangeToNextOfferData();
            }
            // change state
            ToggleShowingAndWaiting(!inShowingTimer);
        }
        return changeState;
    }

    /// <summary>
    /// Runs the clock check first, then writes the remaining seconds to the timer labels that match
    /// the current state.
    /// </summary>
    void Update()
    {
        CheckChangeState();
        if (inShowingTimer)
        {
            SpecialOfferTime.SetTime(showingTimeRemains, nextTargetTime - currentTime);
        }
        else
        {
			SpecialOfferTime.SetTime (waitingTimeRemain, nextTargetTime- currentTime );
        }
    }

    /// <summary>
    /// The offer is rechecked before the panel opens, so an offer that can no longer be bought is
    /// replaced first.
    /// </summary>
    public void showSpecialOfferItems()
    {
        bool needNextChange = !CheckAvailable(currentOffsetData);
        if (needNextChange)
        {
            ChangeToNextOfferData();
        }

        if (specialItemsPanelRoot != null)
        {
            // Hides the panel at once and then plays the show tween, so the show always starts
            // from the hidden state.
            specialItemsPanelRoot.GetComponent<UITween>().SetUIHideByName();
            specialItemsPanelRoot.GetComponent<UITween>().ShowAllThisName();
        }
        inShowingItems = true;
    }

    public void hideSpecialOfferItems() { hideSpecialOfferItems(false);}
    public void hideSpecialOfferItems(bool withoutTween)
    {
        if (specialItemsPanelRoot != null)
        {
            if (withoutTween)
            {
                specialItemsPanelRoot.GetComponent<UITween>().SetUIHideByName();
            }
            else
            {
                specialItemsPanelRoot.GetComponent<UITween>().HideAllThisName();
            }
        }
        inShowingItems = false;
    }

    public void ToggleSpecialOfferTimer(bool show)
    {
        if (specialTimerRoot != null)
        {
            if (specialTimerRoot.activeSelf != show)
            {
                specialTimerRoot.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs so the show/wait state survives a later Start; 1 means showing.
    /// </summary>
    public bool inShowingTimer { 
        get
        {
            return PlayerPrefs.GetInt("SpecialOfferTimerShowFlag", 0) == 1;
        }
        private set
        {
            PlayerPrefs.SetInt("SpecialOfferTimerShowFlag", value ? 1 : 0);
        }
    }

    [ContextMenu("ChangeToNextOfferData")]
    public void ChangeToNextOfferData()
    {
        ChangeToNextOfferData(true);
    }

    /// <summary>
    /// After a purchase (false), the next offer uses its purchase wait time and the state switches
    /// to waiting at once, with a new switch time.
    /// </summary>
    public void ChangeToNextOfferData(bool normalScrollTime)
    {
        SetTargetOfferData(GetNextAvailableData(preShowOffrerIndex), normalScrollTime);
        if (!normalScrollTime)
        {
            ToggleShowingAndWaiting(false);
        }
    }

    /// <summary>
    /// Needs a non-null offer, and when unlockPanel is set, at least one item. Builds an analytics
    /// tag: items A and B give "SpecialOffer(A,B)".
    /// </summary>
    public void SetTargetOfferData(GDESpecialOfferData offer, bool normalScrollTime = true)
    {
        if (unlockPanel != null)
        {
            this.analyticsKeyWord = "SpecialOffer(";
            for (int i = 0; i < offer.items.Count; i++)
            {
                this.analyticsKeyWord += offer.items[i].Key;
                if(i != offer.items.Count-1)
                {
                    this.analyticsKeyWord += ",";
                }
            }
            this.analyticsKeyWord += ")";

            unlockPanel.SetUnlockAnalyticsAction("Offer" + offer.items[0].Key);
            unlockPanel.SetUnlockType(offer.unLockItem, OnBuySpecialOfferSuccess);
        }
        SetItemLayout(offer);

        currentOffsetData = offer;
        // Saves the offer's position so the next search and a later Start continue from this
        // offer.
        preShowOffrerIndex = specialOfferList.GetElementIndex(offer);
        UpdateTimeValue(offer, normalScrollTime);
    }

    /// <summary>
    /// Only sets the durations; the switch time itself is moved only by ToggleShowingAndWaiting.
    /// </summary>
    public void UpdateTimeValue(GDESpecialOfferData offer, bool normalScrollTime = true)
    {
        showTime = offer.showDuration;
        waitTime = normalScrollTime ? offer.normalWaitTime : offer.purchaseWaitTime;
    }

    /// <summary>
    /// The items panel is closed without a tween in both states; only the timer's visibility
    /// depends on the state.
    /// </summary>
    public void ToggleShowingAndWaiting(bool showing, bool resetNextTarget = true)
    {
        inShowingTimer = showing;
        if (showing)
        {
            hideSpecialOfferItems(true);
            ToggleSpecialOfferTimer(true);
        }
        else
        {
            hideSpecialOfferItems(true);
            ToggleSpecialOfferTimer(false);
        }
        // Passing false keeps the restored switch time, as Start does when it resumes a state that
        // has not yet run out.
        if (resetNextTarget)
        {
			nextTargetTime 	=  currentTime + (showing ? showTime : waitTime);
            PlayerPrefs.SetString("futureTime_30min", nextTargetTime.ToString());
        }
    }

    /// <summary>
    /// Uses the analytics tag built in SetTargetOfferData for each reward.
    /// </summary>
    public void OnBuySpecialOfferSuccess()
    {
        for (int i = 0; i < currentOffsetData.items.Count; i++)
        {
            FirstPurchaseControl.RewardItem(this, currentOffsetData.items[i], analyticsKeyWord);
        }
        ChangeToNextOfferData(false);
    }
}

/*
 * The daily spin panel (widget SpinPrizeWheelPanel). Each time it opens it loads the Lottery
 * records (in lotteryListOrder) into the wheel with SetDatas. The first spin of a day is free
 * (OnClickSpin); after that a spin needs a watched ad: the watch-ad button's reward calls
 * OnWatchAdSucceed. The free spin is used up when the wheel starts. The panel listens to the
 * wheel's rewardItemEvent itself (it is not wired in the editor): the won prize is shown in the
 * claim dialog and granted when the player claims it; a LotteryChance prize gives the free spin
 * back. No spin starts while the wheel turns, while a prize waits to be claimed, or when no prize
 * is available; the spin buttons hide in those times.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameDataEditor;
using UnityEngine;

public class DailyLotteryReward : milaTor.Widget.Widget
{
    public const string NormalLotteryDateKey = "NormalLotteryDate";

    public LotteryBaseControl lotteryControl;
    public LotteryItemClaimDialog claimDialog;
    public string analyticsKeyWord = "Lottery";

    /// <summary>
    /// Shown while today's free spin is left (the spin button).
    /// </summary>
    public List<GameObject> freeSpinItems = new List<GameObject>();
    /// <summary>
    /// Shown once it is used (the watch-ad button).
    /// </summary>
    public List<GameObject> adSpinItems = new List<GameObject>();

    [NonSerialized]
    private bool waitingClaim;
    [NonSerialized]
    private int shownState = -1;

    /// <summary>
    /// True once today's free spin was used.
    /// </summary>
    public static bool HasUsedNormalLottery
    {
        get { return PlayerPrefs.GetString(NormalLotteryDateKey, string.Empty) == Today(); }
        set
        {
            if (value)
            {
                PlayerPrefs.SetString(NormalLotteryDateKey, Today());
            }
            else
            {
                PlayerPrefs.DeleteKey(NormalLotteryDateKey);
            }
        }
    }

    public bool inAction
    {
        get { return waitingClaim || (lotteryControl != null && lotteryControl.inAction); }
    }

    static string Today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    protected override void Awake()
    {
        if (lotteryControl == null)
        {
            lotteryControl = GetComponentInChildren<LotteryBaseControl>(true);
        }
        if (lotteryControl != null)
        {
            lotteryControl.callbackEvents.rewardItemEvent.RemoveListener(OnLotteryReward);
            lotteryControl.callbackEvents.rewardItemEvent.AddListener(OnLotteryReward);
        }
    }

    void Start()
    {
        if (lotteryControl != null && lotteryControl.viewDatas.Count == 0)
        {
            LoadDatas();
        }
        FreshState();
    }

    void OnDestroy()
    {
        DestroyWidget();
    }

    void Update()
    {
        FreshState();
    }

    public override void UpdateWidget()
    {
        LoadDatas();
        FreshState();
    }

    /// <summary>
    /// Puts the Lottery records on the wheel (not while it turns).
    /// </summary>
    [ContextMenu("LoadDatas")]
    public void LoadDatas()
    {
        if (lotteryControl == null || inAction)
        {
            return;
        }
        List<GDELotteryData> records = GDEDataExtensions.GetDataList<GDELotteryData>().OrderBy(r => r.lotteryListOrder).ToList();
        List<LotteryBaseElement.ViewData> datas = new List<LotteryBaseElement.ViewData>();
        LotteryBaseElement.ViewData.CheckDatas(ref datas, records);
        lotteryControl.SetDatas(datas);
    }

    /// <summary>
    /// Spin button: today's free spin.
    /// </summary>
    public void OnClickSpin()
    {
        if (HasUsedNormalLottery)
        {
            Debug.Log("The free spin of today is used; watch an ad to spin", gameObject);
            return;
        }
        if (Spin())
        {
            HasUsedNormalLottery = true;
        }
        FreshState();
    }

    /// <summary>
    /// Reward of the watch-ad button: one more spin.
    /// </summary>
    public void OnWatchAdSucceed()
    {
        Spin();
        FreshState();
    }

    private bool Spin()
    {
        if (lotteryControl == null)
        {
            return false;
        }
        if (inAction)
        {
            Debug.Log("The wheel is still turning", gameObject);
            return false;
        }
        if (lotteryControl.viewDatas.Count == 0)
        {
            LoadDatas();
        }
        lotteryControl.CheckAvailable();
        if (!lotteryControl.viewDatas.Any(d => d.probability > 0))
        {
            Debug.Log("No lottery prize is available", gameObject);
            return false;
        }
        lotteryControl.StartAction();
        return lotteryControl.inAction;
    }

    private void OnLotteryReward(LotteryBaseElement element)
    {
        if (element == null || element.data == null || element.data.unLockItem.IsNullOrEmpty())
        {
            FreshState();
            return;
        }
        LotteryBaseElement.ViewData data = element.data;
        waitingClaim = true;
        string info = string.IsNullOrEmpty(data.info) ? data.showName : data.info;
        LotteryItemClaimDialog.ShowClaimDialog(claimDialog, data.iconSprite, info, () =>
        {
            waitingClaim = false;
            GrantPrize(data.unLockItem);
            FreshState();
        });
    }

    private void GrantPrize(GDEUnLockItemData item)
    {
        if (item.itemType != null && item.itemType.Key == GDEItemTypeDataKeys.LotteryChance.ToString())
        {
            HasUsedNormalLottery = false;
        }
        FirstPurchaseControl.RewardItem(this, item, analyticsKeyWord, true);
    }

    private void FreshState()
    {
        bool busy = inAction;
        bool used = HasUsedNormalLottery;
        int state = (busy ? 1 : 0) + (used ? 2 : 0);
        if (state == shownState)
        {
            return;
        }
        shownState = state;
        UnlockTypePanel.ToggleOjectActive(freeSpinItems, !busy && !used);
        UnlockTypePanel.ToggleOjectActive(adSpinItems, !busy && used);
    }
}

/*
 * The daily-bonus panel (widget DailyPanel): a row of day cells (dayList), one reward a day.
 * The cell of today is kept in PlayerPrefs under the key DayNumber (DayLayoutMove scrolls the row
 * to it). On the first day it is cell 0; on a new day it moves to the next cell when the reward of
 * the previous day was taken, and stays when it was not; after the last cell it starts again at 0.
 * GetReward gives today's reward (dayRewards, coins or gold) once a day. GetAdsReward, bound to the
 * reward of a watch-ad button, gives it once more (times adsRewardMultiple), also once a day;
 * HasGotAdsReward tells whether that happened today (the top bar lights the daily button until
 * then). Each reward fires the static OnGetReward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusControl : milaTor.Widget.Widget
{
    public const string DayNumberKey = "DailyBonus_DayNumber";
    public const string DayDateKey = "DailyBonus_DayDate";
    public const string RewardDateKey = "DailyBonus_RewardDate";
    public const string AdsRewardDateKey = "DailyBonus_AdsRewardDate";

    /// <summary>
    /// Fired after a daily reward (normal or ad) was given.
    /// </summary>
    public static event Action OnGetReward;

    /// <summary>
    /// What one day gives, and the parts of its cell that show it.
    /// </summary>
    [Serializable]
    public class DayReward
    {
        public int count = 100;
        public bool isGold;
        public Text countText;
        public List<GameObject> gotItems = new List<GameObject>();
        public List<GameObject> todayItems = new List<GameObject>();
    }

    /// <summary>
    /// The day cells, in day order.
    /// </summary>
    public List<GameObject> dayList = new List<GameObject>();
    /// <summary>
    /// Reward of each cell, same order as dayList; cells past its end use its last entry.
    /// </summary>
    public List<DayReward> dayRewards = new List<DayReward>();
    public int adsRewardMultiple = 1;
    public string countFormat = "{0}";

    public List<GameObject> rewardAvailableItems = new List<GameObject>();
    public List<GameObject> rewardGotItems = new List<GameObject>();
    public List<GameObject> adsRewardAvailableItems = new List<GameObject>();
    public List<GameObject> adsRewardGotItems = new List<GameObject>();
    public GetRewardAnim rewardAnim;

    /// <summary>
    /// PlayerPrefs key of today's cell index.
    /// </summary>
    public string DayNumber
    {
        get { return DayNumberKey; }
    }

    public int nowDay
    {
        get { return PlayerPrefs.GetInt(DayNumberKey, 0); }
    }

    protected override void Awake()
    {
        CheckNewDay(dayList.Count);
        FreshView();
    }

    void OnDestroy()
    {
        DestroyWidget();
    }

    public override void UpdateWidget()
    {
        CheckNewDay(dayList.Count);
        FreshView();
    }

    public static string Today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    public static bool HasGotReward()
    {
        return PlayerPrefs.GetString(RewardDateKey, string.Empty) == Today();
    }

    public static bool HasGotAdsReward()
    {
        return PlayerPrefs.GetString(AdsRewardDateKey, string.Empty) == Today();
    }

    /// <summary>
    /// Moves today's cell on when the day changed since it was last set.
    /// </summary>
    public static void CheckNewDay(int dayCount)
    {
        string today = Today();
        string dayDate = PlayerPrefs.GetString(DayDateKey, string.Empty);
        if (dayDate == today)
        {
            return;
        }
        int day = PlayerPrefs.GetInt(DayNumberKey, 0);
        if (string.IsNullOrEmpty(dayDate))
        {
            day = 0;
        }
        else if (PlayerPrefs.GetString(RewardDateKey, string.Empty) == dayDate)
        {
            day++;
        }
        if (day < 0 || day >= dayCount)
        {
            day = 0;
        }
        PlayerPrefs.SetInt(DayNumberKey, day);
        PlayerPrefs.SetString(DayDateKey, today);
    }

    public DayReward GetDayReward(int day)
    {
        if (dayRewards.Count == 0)
        {
            return null;
        }
        return dayRewards[Mathf.Clamp(day, 0, dayRewards.Count - 1)];
    }

    [ContextMenu("FreshView")]
    public void FreshView()
    {
        int day = nowDay;
        bool got = HasGotReward();
        for (int i = 0; i < dayList.Count && i < dayRewards.Count; i++)
        {
            DayReward reward = dayRewards[i];
            if (reward.countText != null)
            {
                reward.countText.text = string.Format(countFormat, reward.count);
            }
            UnlockTypePanel.ToggleOjectActive(reward.gotItems, i < day || (i == day && got));
            UnlockTypePanel.ToggleOjectActive(reward.todayItems, i == day);
        }
        bool adsGot = HasGotAdsReward();
        UnlockTypePanel.ToggleOjectActive(rewardAvailableItems, !got);
        UnlockTypePanel.ToggleOjectActive(rewardGotItems, got);
        UnlockTypePanel.ToggleOjectActive(adsRewardAvailableItems, !adsGot);
        UnlockTypePanel.ToggleOjectActive(adsRewardGotItems, adsGot);
    }

    /// <summary>
    /// Claim button: today's reward, once a day.
    /// </summary>
    public void GetReward()
    {
        CheckNewDay(dayList.Count);
        if (HasGotReward())
        {
            Debug.Log("Daily reward already taken today", gameObject);
            FreshView();
            return;
        }
        PlayerPrefs.SetString(RewardDateKey, Today());
        GiveReward(1);
    }

    /// <summary>
    /// Reward of a watched ad: today's reward once more, once a day.
    /// </summary>
    public void GetAdsReward()
    {
        CheckNewDay(dayList.Count);
        if (HasGotAdsReward())
        {
            Debug.Log("Daily ad reward already taken today", gameObject);
            FreshView();
            return;
        }
        PlayerPrefs.SetString(AdsRewardDateKey, Today());
        GiveReward(adsRewardMultiple);
    }

    private void GiveReward(int multiple)
    {
        DayReward reward = GetDayReward(nowDay);
        if (reward != null)
        {
            Main.EarnMoney(reward.count * multiple, true, reward.isGold);
        }
        if (rewardAnim != null)
        {
            rewardAnim.PlayAnim();
        }
        FreshView();
        InvokeGetReward();
    }

    private static void InvokeGetReward()
    {
        if (OnGetReward == null)
        {
            return;
        }
        foreach (Action action in OnGetReward.GetInvocationList())
        {
            // Handlers of panels that were destroyed without unsubscribing are dropped.
            if (action.Target is UnityEngine.Object && (UnityEngine.Object)action.Target == null)
            {
                OnGetReward -= action;
                continue;
            }
            action();
        }
    }
}

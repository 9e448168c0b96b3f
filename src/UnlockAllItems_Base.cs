/*
 * Shows an unlock-all offer only while at least one item in allDatas still has isunlock false, and
 * hides its GameObject once none do. Start wires the unlock panel's price texts, analytics keyword
 * and success callback, and subscribes to the "PurchaseRewardEvent" notification. A successful
 * unlock marks every item, posts the configured messages, stores one PlayerPrefs flag per key and
 * posts "PurchaseRewardEvent". On a later SetDatas, those flags let CheckAutoUnlockItemType apply
 * the unlock again to freshly loaded data.
 */
using System.Collections.Generic;
using UnityEngine;
using PromotSystemLibrary;
using GameDataEditor;

public class UnlockAllItems_Base<T> : AnalyticsEvent where T:IGDEPropertyIsunlock 
{
	/// <summary>
	/// Each key is stored in PlayerPrefs with the prefix "UnlockAllItemType:" and a value of 1 once
	/// everything is unlocked.
	/// </summary>
	public List<string> unlockTypePrefsKeys = new List<string>();
	public UnlockTypePanel unlockTypePanel;
	public List<string> unlockSuccessMessages = new List<string> (){string.Empty};

	public List<T> allDatas = new List<T>();

	private bool hasCheckAutoUnlock;

	/// <summary>
	/// The list is kept by reference, so SetItemUnlock changes the caller's items.
	/// </summary>
	public void SetDatas(List<T> list){
		allDatas = list;

		FreshState ();
		CheckAutoUnlockItemType ();
	}
	void Start(){
		unlockTypePanel.UpdatePriceTexts ();

		unlockTypePanel.SetUnlockAnalyticsAction (analyticsKeyWord);

		unlockTypePanel.SetUnlockSuccessCallback (UnlockAllSuccess, null);

		NotificationCenter.DefaultCenter.AddObserver (this,"PurchaseRewardEvent");
	}

	/// <summary>
	/// Only refreshes visibility, matching the notification name subscribed to in Start.
	/// </summary>
	public void PurchaseRewardEvent(){
		FreshState ();
	}

	[ContextMenu("FreshState")]
    public void FreshState()
    {
        bool show = IsInShowCondition();
        this.gameObject.SetActive(show);
    }

    [ContextMenu("UnlockAllSuccess")]
    public virtual void UnlockAllSuccess()
	{
		var datas = allDatas;
		for (int i = 0; i < datas.Count; i++) {
			SetItemUnlock (datas[i]);
		}
		for (int i = 0; i < unlockSuccessMessages.Count; i++) {
			NotificationCenter.DefaultCenter.PostNotification (this,unlockSuccessMessages[i]);
		}

		FreshState ();

		// Writes its flags after the items are marked and the visibility is refreshed, and before
		// the notification is posted.
		for (int i = 0; i < unlockTypePrefsKeys.Count; i++) {
			PlayerPrefs.SetInt ("UnlockAllItemType:" + unlockTypePrefsKeys [i],1);
		}

		NotificationCenter.DefaultCenter.PostNotification (this,"PurchaseRewardEvent");
    }

    /// <summary>
    /// The guard flag is set before any check, so only the first call per instance can unlock, even
    /// if that call returned early. An empty key list never auto-unlocks, and every key must read 1
    /// (a missing key reads 0).
    /// </summary>
    public void CheckAutoUnlockItemType()
    {
        if (hasCheckAutoUnlock)
        {
            return;
        }
        hasCheckAutoUnlock = true;
        if (unlockTypePrefsKeys.Count > 0)
        {
            for (int i = 0; i < unlockTypePrefsKeys.Count; i++)
            {
                if (PlayerPrefs.GetInt("UnlockAllItemType:" + unlockTypePrefsKeys[i], 0) == 0)
                {
                    return;
                }
            }
            if (!IsInShowCondition())
            {
                return;
            }
            UnlockAllSuccess();
        }
    }

	public virtual void SetItemUnlock(T data){
		data.isunlock = true;
    }

    public virtual bool IsInShowCondition()
    {
        bool result = HasLockItems(allDatas);
        return result;
    }

    /// <summary>
    /// Scans the whole list without stopping early. An empty list yields false, which hides the
    /// component.
    /// </summary>
    public static bool HasLockItems<DataType>(List<DataType> list) where DataType : IGDEPropertyIsunlock
    {
        var all = list;
        bool result = false;
        for (int i = 0; i < all.Count; i++)
        {
            if (!all[i].isunlock)
            {
                result = true;
            }
        }
        return result;
    }

}

/// <summary>
/// 解锁所有关卡
/// </summary>
public class UnlockAllItems_Levels:UnlockAllItems_Base<GDELevelDataData>
{
    public LevelSelect levelSelect;
    /// <summary>
    /// Rebuilds the level selection after the base has marked every level unlocked.
    /// </summary>
    public override void UnlockAllSuccess()
    {
        base.UnlockAllSuccess();
        levelSelect.InitLevels();
    }
}


/// <summary>
/// 解锁所有物品
/// </summary>
public class UnlockAllItems_LimitGood<T>:UnlockAllItems_Base<T>
    where T:IGDEPropertyIsunlock, IGDEPropertyUnLockItem
{
    /// <summary>
    /// Defers to the base, so unlocking here means only setting isunlock.
    /// </summary>
    public override void SetItemUnlock(T data)
    {
        base.SetItemUnlock(data);
    }
}


/// <summary>
/// Binds the generic unlock flow to GDEPlayerData without adding any behaviour.
/// </summary>
public class UnlockAllItems_Players:UnlockAllItems_LimitGood<GDEPlayerData>
{
}

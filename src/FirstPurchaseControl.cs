/*
 * Grants an unlock item that the player got outside an unlock panel: the items of a bought special
 * offer, a level reward, a prize. A cash pack adds its coin value to the money, a gold pack adds it
 * to the gold; a player or scene item unlocks the players and scenes that are sold with it; a
 * remove-ad item turns the interstitial ads off. The item is then sold (its stock goes down, and an
 * item bundled with its first purchase is sold too) and the grant is logged for analytics.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class FirstPurchaseControl : MonoBehaviour
{
    /// <param name="sender">The component the grant comes from.</param>
    /// <param name="postRewardEvent">Posts "PurchaseRewardEvent" afterwards, so that the lists
    /// showing the unlocked items refresh. Leave it off while granting the items of one offer one
    /// by one, because the offer list changes its offer on that event.</param>
    public static void RewardItem(Component sender, GDEUnLockItemData item, string analyticsKeyword, bool postRewardEvent = false)
    {
        if (item.IsNullOrEmpty())
        {
            Debug.LogError("Reward Item is null");
            return;
        }

        string itemType = item.itemType != null ? item.itemType.Key : string.Empty;
        if (itemType == GDEItemTypeDataKeys.CashPack.ToString())
        {
            Main.EarnMoney(item.coin, true, false);
        }
        else if (itemType == GDEItemTypeDataKeys.GoldPack.ToString())
        {
            Main.EarnMoney(item.coin, true, true);
        }
        else
        {
            UnlockOwners(Main.Sington().playerDatas, item);
            UnlockOwners(GDEDataExtensions.GetDataList<GDESceneData>(), item);
        }

        if (item.unlockType != null && UnlockTypePanel.OnlyUnlockTypeAvailable(item.unlockType, GDEUnlockTypeDataKeys.RemoveAd))
        {
            SDKManager.Instance().isAdmobInterstitialOpen = false;
        }

        Main.SellUnlockItems(item);
        AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyword, item.Key, "Reward");

        if (postRewardEvent)
        {
            NotificationCenter.DefaultCenter.PostNotification(sender, "PurchaseRewardEvent");
        }
    }

    /// <summary>
    /// Unlocks every record of the list that is sold with this item.
    /// </summary>
    static void UnlockOwners<T>(List<T> datas, GDEUnLockItemData item) where T : IGDEData, IGDEPropertyIsunlock, IGDEPropertyUnLockItem
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (!datas[i].unLockItem.IsNullOrEmpty() && datas[i].unLockItem.Key == item.Key)
            {
                datas[i].isunlock = true;
            }
        }
    }
}

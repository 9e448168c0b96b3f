/*
 * Hands out pending rewards for completed levels, one level and one item at a time.
 * DetectLevelFinishReward scans the level select's icons for the first completed, unrewarded level
 * that still has items and starts it. NextMission takes items off that level's list and passes
 * each to OnReward with itself as the callback, so the items play in order. When the list is
 * empty, finishAction runs the scan again. Once no level qualifies, the map scrolls to the next
 * level to play. levelSelect must be set before the scan runs.
 */
using SwiftCSharp;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectRewardTypes : AnalyticsEvent
{
    void Start()
    {
        RewardAnimType.Init(rewardTypes);
    }
    public LotteryItemClaimDialog claimDialog;
    public LevelSelect levelSelect;
    public Action finishAction;
    public LevelIcon nowRewardLevel;
    public bool forceGarageInGetRewardLevel = true;
    public string rewardItemSound = "rewardItem";
    public List<RewardAnimType> rewardTypes = new List<RewardAnimType>();
    public void StartRewardLevel(LevelIcon level)
    {
        nowRewardLevel = level;
        // Set before any item is handed out, so the scan that runs again through finishAction
        // skips this level.
        nowRewardLevel.data.hadRewarded = true;
        finishAction = DetectLevelFinishReward;
        levelSelect.SetTargetPage(level);
        NextMission();
    }
    public void NextMission()
    {
        if (nowRewardLevel.data.levelRewardItems.Count > 0)
        {
            var item = nowRewardLevel.data.levelRewardItems[0];
            // Taking the item off first means each callback moves on to the next one; the
            // shortened list is saved only when forceGarageInGetRewardLevel is false.
            nowRewardLevel.data.levelRewardItems.RemoveAt(0);
            if (!forceGarageInGetRewardLevel)
            {
                nowRewardLevel.data.Set_levelRewardItems();
            }
            OnReward(item, NextMission);
        }
        else
        {
            // With the list empty, the icon is refreshed and the current level cleared before
            // finishAction runs, which here scans for the next level to reward.
            nowRewardLevel.FreshData(nowRewardLevel.data);
            nowRewardLevel = null;
            if (finishAction != null)
            {
                finishAction();
            }
        }
    }
    public void DetectLevelFinishReward()
    {
        for (int i = 0; i < levelSelect.levels.Count; i++)
        {
            var item = levelSelect.levels[i];

            if (item.data.hadRewarded == false &&
                item.data.levelRewardItems.Count > 0 && 
                item.data.isComplete
                )
            {
                StartRewardLevel(item);
                // Only one level is started per scan; the remaining ones follow through
                // finishAction.
                return;
            }
        }
        levelSelect.FreshMapPosition();
    }

    public static void CheckRewardItems(GameDataEditor.GDELevelDataData level)
    {
        // If any item fails Main.CheckUnlockItemsAvailable and a backup key exists, the whole list
        // becomes the single backup item and the key is cleared, so the swap happens only once;
        // for example [A, B] with B unavailable and key K becomes [K].
        bool ok = true;
        for (int i = 0; i < level.levelRewardItems.Count; i++)
        {
            if (!Main.CheckUnlockItemsAvailable(level.levelRewardItems[i]))
            {
                ok = false;
            }
        }
        if (!ok && !string.IsNullOrEmpty(level.backupRewardItemKey))
        {
            level.levelRewardItems.Clear();
            level.levelRewardItems.Add(GDEDataExtensions.TryGetCustom<GameDataEditor.GDEUnLockItemData>(level.backupRewardItemKey));
            level.backupRewardItemKey = string.Empty;
            level.Set_levelRewardItems();
        }
    }
    public void OnReward(GameDataEditor.GDEUnLockItemData item, Action callback)
    {
        SoundSetting.PlaySound(rewardItemSound, 1f, 1f, 0f);
        Debug.Log(GetType().Name + " On Reward :" + item.Key);

        Sprite iconSprite = UnlockTypePanel.GetIcon(item.firstPurchaseIcon);
        string info = item.info;
        // Cash and gold packs go through the claim dialog, then the animation for the matching
        // position, then the money is earned before the callback runs.
        if (item.itemType.Key == GameDataEditor.GDEItemTypeDataKeys.CashPack.ToString() ||
            item.itemType.Key == GameDataEditor.GDEItemTypeDataKeys.GoldPack.ToString())
        {
            var isGoldMoney = item.itemType.Key == GameDataEditor.GDEItemTypeDataKeys.GoldPack.ToString();
            FinalPosition.PositionType positionType = isGoldMoney ? FinalPosition.PositionType.Gold : FinalPosition.PositionType.Money;
            LotteryItemClaimDialog.ShowClaimDialog(claimDialog, iconSprite, info,delegate
            {
                RewardAnimType.PlayRewardAnim(rewardTypes, positionType, iconSprite, info, delegate 
                {
                    Main.EarnMoney(item.coin, true, isGoldMoney);
                    callback();
                });
            });
        }
        else
        {
            LotteryItemClaimDialog.ShowClaimDialog(claimDialog, iconSprite, info,delegate
            {
                // For other items the callback runs once the tips close and the item is granted.
                LotteryReward.ShowItemsTipW(iconSprite, delegate
                {
                    FirstPurchaseControl.RewardItem(this, item, analyticsKeyWord, true);
                    callback();
                });
            });
        }
    }
}

/*
 * Shows the first-purchase reward tip and grants its reward once. The reward is granted either
 * when the item animation finishes or when the widget is hidden, whichever comes first. A reward
 * adds coins and, unless the reward unlock type is None, unlocks matching player data entries.
 * After that it posts refresh notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FirstPurchaseTipW : ItemsTipW
{
    /// <summary>
    /// Guards GetReward so the two triggers (hide and animation finish) grant the reward only once
    /// between them.
    /// </summary>
    bool hasGetReward = false;

    public int coinNumber = 100000;
    public GameDataEditor.GDEUnlockTypeDataKeys rewardItemUnlockType = GameDataEditor.GDEUnlockTypeDataKeys.Gift;
    public bool removeAd = true;


    protected override void Start()
    {

        // Registered before base.Start schedules the animation, so an early hide still grants the
        // reward.
        OnHide.AddListener(GetReward);
        base.Start();
    }
    protected override void PlayItemAnimFinish()
    { 
        // Granted before the base call, which closes the tip.
        GetReward();
        base.PlayItemAnimFinish();
    }

    public void GetReward()
    {
        if(hasGetReward) {
            return;
        }
        hasGetReward = true;
        // A zero or negative coinNumber skips the coin grant.
        if (coinNumber > 0)
        {
            Main.EarnMoney(coinNumber, false, false);
        }
    
         
        if(rewardItemUnlockType != GameDataEditor.GDEUnlockTypeDataKeys.None) { 
            CheckRewardUnlockType(Main.Sington().playerDatas); 
        }
        
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
        NotificationCenter.DefaultCenter.PostNotification(this, "PurchaseRewardEvent");
    }


    void CheckRewardUnlockType<T>( List<T> datas) where T : GameDataEditor.IGDEPropertyIsunlock, GameDataEditor.IGDEPropertyUnLockItem { 
        for (int i = 0; i < datas.Count; i++)
        {
             
            // Each entry whose unlock type is available for the reward type is marked unlocked, so
            // one reward can unlock several entries.
            if (UnlockTypePanel.UnlockTypeAvailable(datas[i].unLockItem.unlockType, this.rewardItemUnlockType))
            {
                T item = datas[i];
                item.isunlock = true;
            }


        }
    }

    
}

/*
 * The skip button is visible only while a rewarded ad is ready. Clicking it requests that ad with
 * the button as the callback target. When the ad completes, the button stops all audio, unlocks
 * the following level and advances to it.
 */
using UnityEngine;

public class SkipLevelButton : SDKComponent
{

    void Update()
    {
        if (SDKManager.Instance().IsRewardAdReady())
        {
            transform.localScale = Vector3.one;
        }
        else
        {
            // Hiding by scale instead of SetActive keeps Update running, so the button can
            // reappear once an ad is ready.
            transform.localScale = Vector3.zero;
        }
    }

    public void OnClick()
    {
        SDKManager.Instance().WatchRewardAd(this);
    }
    public override void OnRewardAdCompleted()
    {
        SkipLevelSuccess();
    }

    public void SkipLevelSuccess()
    {
        DarkTonic.MasterAudio.MasterAudio.StopEverything();
        // The level after nowLevel is fetched, so on level 3 this unlocks level 4.
        Main.GetLevelData(Main.Sington().nowLevel + 1).isunlock = true;
        InGameRule.Instance.ui.OnNextLevel();
    }

}

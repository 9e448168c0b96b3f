/*
 * Runs a continue offer. Show checks whether any payment route can be used; if one can, it opens
 * the panel and starts the SecondClock countdown, and if none can, it calls the cancel callback at
 * once. While detectFlag is set, Update watches the clock, and when the clock's object goes
 * inactive the offer closes and cancelAction runs half a second later. A paid unlock reaches
 * SuccessSaveme through the UnlockTypePanel callback, and that sets isFinish so any pending cancel
 * is skipped. With setTimeScale on, TimeManager.scale stays at zero from Show until success or
 * cancel.
 */
using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using GameDataEditor;


public class SavemePanel : MonoBehaviour
{

    public UITweenList showEventTweenList;
    public List<string> showEventTweenNames = new List<string>();
    public float duration = 5;
    public bool setTimeScale;

    public GDEUnlockTypeDataKeys priceTypes = GDEUnlockTypeDataKeys.CoinAndWatchAd;

    public bool alwayShowSavemePanel;
    public UnlockTypePanel unlockTypePanel;
    System.Action successAction;
    System.Action cancelAction;
    public SecondClock secondClock;
    public bool detectFlag;
    public bool isFinish;
    public string analyticsKeyWord="saveme";
    public float clockDelayInClick=1;

    /// <summary>
    /// Lets the first Start hide the panel only if Show has not already run; Show clears it, so a
    /// panel opened before its Start stays visible.
    /// </summary>
    bool initHide = true;

    void Start()
    {

        unlockTypePanel.UpdateCoinPriceText();
        unlockTypePanel.UpdateDollarPriceText();
        unlockTypePanel.SetUnlockAnalyticsAction(analyticsKeyWord);
        unlockTypePanel.watchAdClickAdditionAction = DelayCounter;
        if (initHide)
        {
            gameObject.SetActive(false);
            initHide = false;
        }
    }

    public void DelayCounter()
    {
        // Kills any pending re-enable first, so rapid clicks restart the one-second pause instead
        // of stacking timers.
        DOTween.Kill("DelayCounter");
        // This disables only the component, so its Update stops but its object stays active;
        // inCounting therefore stays true and the panel does not treat the pause as a timeout.
        secondClock.enabled=false;
        DOVirtual.DelayedCall(clockDelayInClick, () =>
        {
            secondClock.enabled=true;
        }).SetId("DelayCounter");
    }

    public void ResetCounter()
    {
        // Cancels a pause left over from a watch-ad click, so the countdown of a new offer is
        // never frozen.
        DOTween.Kill("DelayCounter");
        secondClock.enabled=true;
        if (showEventTweenList != null)
        {
            showEventTweenList.ShowTweens();
        }
        UITween.ShowTween(showEventTweenNames,true);
    }
    private void Update()
    {
        // The clock deactivates its own object when it reaches its target, so an inactive clock
        // while the offer is live means time ran out.
        if (detectFlag&&!secondClock.inCounting)
        {
            CancelSaveWithDelay(0.5f);
        }
    }

    public void Show(Action _successAction, Action _cancelAction)
    {
        if (setTimeScale)
        {
            TimeManager.scale = 0f;
        }
        initHide = false;
        // Clears the flags from the previous offer, so an earlier success cannot block this
        // offer's cancel.
        detectFlag = false;
        isFinish = false;
        successAction = _successAction;
        cancelAction = _cancelAction;

        // The offer is shown if it is forced, if watching an ad is allowed and an ad is ready, or
        // if coins are allowed and the player has enough of them.
        if (alwayShowSavemePanel ||
            (UnlockTypePanel.UnlockTypeAvailable(priceTypes.ToString(), GDEUnlockTypeDataKeys.WatchAd)
            && SDKManager.Instance().IsRewardAdReady())
            || (UnlockTypePanel.UnlockTypeAvailable(priceTypes.ToString(), GDEUnlockTypeDataKeys.Coin)
            && Main.CheckEnoughtMoney(unlockTypePanel.unLockItem.coin, false)))
        {
            unlockTypePanel.SetUnlockSuccessCallback(SuccessSaveme, null);
            detectFlag = true;
        }

        if (detectFlag)
        {
            gameObject.SetActive(true);
            secondClock.StartClocks(duration, false);
            ResetCounter();

            AnalyticsEvent.CheckLogEvent(!string.IsNullOrEmpty(analyticsKeyWord), () =>
            {
                AnalyticsEvent.LogItemShowEvent(analyticsKeyWord);
            });
        }
        else
        {
            // With no usable route, the panel is hidden and the game goes straight on through the
            // cancel path.
            if (gameObject.activeSelf)
                gameObject.SetActive(false);

            if (setTimeScale)
            {
                TimeManager.scale = 1f;
            }
            UnlockTypePanel.InvokeAction(cancelAction);
        }


    }


    /// <summary>
    /// A missing panel is treated as a declined offer, so the caller's flow still continues.
    /// </summary>
    public static void Show(SavemePanel savemepanel,Action _successAction, Action _cancelAction)
    {
        if(savemepanel!=null)
        {
            savemepanel.Show(_successAction,_cancelAction);
        }
        else
        {
            Debug.LogError("Null Saveme Panel ");
            UnlockTypePanel.InvokeAction(_cancelAction);
        }

    }

    public void CancelSaveme()
    {
        CancelSaveWithDelay(0);
    }


    private void CancelSaveWithDelay(float delayTime)
    {
        // Clearing detectFlag first stops Update from calling this again on every following frame.
        detectFlag = false;
        if (secondClock.inCounting)
            secondClock.StopClocks();

        gameObject.SetActive(false);

        if (delayTime <= 0)
        {
            DelayCancelAction();
        }
        else
        {
            // On timeout the panel hides at once, but cancelAction waits half a second; the
            // isFinish check still applies when it fires.
            DOVirtual.DelayedCall(delayTime, () =>
            {
                DelayCancelAction();
            });
        }

    }

    public void DelayCancelAction()
    {

        // Success sets isFinish, so a delayed cancel that was already scheduled does nothing.
        if (!isFinish)
        {
            if (setTimeScale)
            {
                TimeManager.scale = 1f;
            }

            Debug.Log("Invoke cancelAction "+Time.time);
            UnlockTypePanel.InvokeAction(cancelAction);

        }
    }



    public void SuccessSaveme()
    {
        isFinish = true;
        detectFlag = false;
        // Any exception while stopping the clock or hiding the panel is ignored, so the success
        // callback and the time-scale reset still run.
        try
        {
            secondClock.StopClocks();
            gameObject.SetActive(false);
        }
        catch (Exception)
        {

        }

        if (setTimeScale)
        {
            TimeManager.scale = 1f;
        }
        Debug.Log("Invoke successAction "+Time.time);
        UnlockTypePanel.InvokeAction(successAction);
    }



}

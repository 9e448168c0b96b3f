/*
 * Keeps a watch-ad button's texts and sprite in step with whether SDKManager reports a rewarded ad
 * as ready, and routes clicks and ad completion to optional callbacks. Update polls readiness
 * every frame but redraws only when the answer differs from preAdStateFalg, which SetAdState
 * records after each redraw. Every event fires its plain Action first, then the Action that
 * receives this button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RewardWatchAdButtonItem : SDKComponent
{
    public bool adStateFlag;
    public bool preAdStateFalg = true;

    public Text adStateAvailableText;
    public Text adStateNoAvailableText;

    public Image adStateImage;
    public Sprite availableSprite;
    public Sprite noAvailableSprite;

    public bool showNoVailableAdDialog = true;

    public Action availableAction = null;
    public Action noAvailableAction = null;
    public Action finishWatchAdAction = null;

    public Action<RewardWatchAdButtonItem> availableActionButton = null;
    public Action<RewardWatchAdButtonItem> noAvailableActionButton = null;
    public Action<RewardWatchAdButtonItem> finishWatchAdActionButton = null;

    void Awake()
    {
        // Draws the serialized adStateFlag before the first poll, so the look is consistent from
        // the first frame.
        SetAdState();
    }

    void Update()
    {
        adStateFlag = SDKManager.Instance().IsRewardAdReady();
        if (preAdStateFalg != adStateFlag)
        {
            SetAdState();
        }
    }

    [ContextMenu("SetAdState")]
    public void SetAdState()
    {
        if (adStateNoAvailableText != null)
        {
            adStateNoAvailableText.gameObject.SetActive(!adStateFlag);
        }

        if (adStateAvailableText != null)
        {
            adStateAvailableText.gameObject.SetActive(adStateFlag);
        }

        if (adStateImage != null)
        {
            if (adStateFlag)
            {
                adStateImage.sprite = availableSprite;
            }
            else
            {
                adStateImage.sprite = noAvailableSprite;
            }
            // Resizes the image to the new sprite's pixel size, since the two sprites can differ
            // in size.
            adStateImage.SetNativeSize();
        }
        preAdStateFalg = adStateFlag;
    }

    public void OnClickWatchVideo()
    {
        // Branches on the flag from the last poll, not on a fresh readiness check.
        if (adStateFlag)
        {
            if (availableAction != null)
            {
                availableAction();
            }

            if (availableActionButton != null)
            {
                availableActionButton(this);
            }
        }
        else
        {
            if (noAvailableAction != null)
            {
                noAvailableAction();
            }

            if (noAvailableActionButton != null)
            {
                noAvailableActionButton(this);
            }

            if (showNoVailableAdDialog)
            {
                OnClickNoAvailableVideo();
            }
        }
    }

    public void OnClickNoAvailableVideo()
    {
        InfoWindowsCtrl.AddNoAd();
    }

    /// <summary>
    /// Override of the SDKComponent hook; it runs both completion callbacks and skips any that are
    /// unset.
    /// </summary>
    public override void OnRewardAdCompleted()
    {
        if (finishWatchAdAction != null)
        {
            finishWatchAdAction();
        }


        if (finishWatchAdActionButton != null)
        {
            finishWatchAdActionButton(this);
        }
    }
}

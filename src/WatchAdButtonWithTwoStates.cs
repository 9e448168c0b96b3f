/*
 * Polls the SDK every frame to decide whether an ad can be shown, and switches two sets of objects
 * to match. A click either requests a rewarded ad, passing this component to the SDK, or invokes
 * the fallback event. OnRewardAdCompleted refreshes the state before logging success and invoking
 * OnReward. SetAdState redraws only when the computed flag differs from the last flag it applied.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class WatchAdButtonWithTwoStates : SDKComponent
{
	public bool adStateFlag;
	public GameObject availableObject;
	public GameObject noAvailableObject;

	
	[Header("Advance Infos")]
	public bool allowInterstitialAd = false;
	public string analyticsKeyWord = string.Empty;
	public bool sendAnalyticsEvnet = true;

	/// <summary>
	/// Last flag applied by SetAdState. Because it starts true, a first poll that finds nothing
	/// ready still redraws to the unavailable look.
	/// </summary>
	public bool preAdStateFalg = true;

	public WatchAdButton onNoAvailable = new WatchAdButton();


	public WatchAdButton OnReward = new WatchAdButton();

	[Serializable]
	public class WatchAdButton : UnityEvent { }

    public List<GameObject> availableStateItems = new List<GameObject>();
    public List<GameObject> noAvailableStateItems = new List<GameObject>();

    void Awake()
	{
		// Only an enabled component applies the serialized adStateFlag at startup; the first real
		// poll happens in Update.
		if(enabled)
		{
			SetAdState();
		}
	}


	void Update()
	{
		CheckVidwoAdPreloadState();
	}


    [ContextMenu("CheckVidwoAdPreloadState")]
    public void CheckVidwoAdPreloadState()
	{
		adStateFlag = SDKManager.Instance().IsRewardAdReady();

		// if reward ad not ready
		// check interstial ad or fullscreen interstitial ad state
		// if is ready enable state flag
		if (!adStateFlag && allowInterstitialAd)
		{
			if (SDKManager.Instance().IsInterstitialAdReady() || 
			   SDKManager.Instance().IsInterstitialHouseAdReady()||
			   SDKManager.Instance().IsFullScreenInterstitialHouseAdReady()
			   )
			{
				adStateFlag = true;
			}
		}
		
		if (preAdStateFalg != adStateFlag)
		{
			SetAdState();
		}
	}

	/// <summary>
	/// Set ad state
	/// </summary>
    [ContextMenu("SetAdState")]
	public void SetAdState()
	{
		if (availableObject != null)
		{
			availableObject.gameObject.SetActive(adStateFlag);
		}
		if (noAvailableObject != null)
		{
			noAvailableObject.gameObject.SetActive(!adStateFlag);
		}

        UnlockTypePanel.ToggleOjectActive(availableStateItems, adStateFlag);
        UnlockTypePanel.ToggleOjectActive(noAvailableStateItems, !adStateFlag);

        preAdStateFalg = adStateFlag;
	}

	public void OnClickWatchVideo()
	{
		// Decides on the flag cached by the last poll rather than asking the SDK again.
		if (adStateFlag)
		{
			AnalyticsEvent.CheckLogEvent(sendAnalyticsEvnet, () => {
				AnalyticsEvent.LogItemClickEvent("Watch Ad",analyticsKeyWord);
			});
			SDKManager.Instance().WatchRewardAd(this);
		}
		else
		{
			if (onNoAvailable != null)
			{
				onNoAvailable.Invoke();
			}
		}
	}

	public override void OnRewardAdCompleted()
	{
		// Re-polls so the look matches readiness after the ad, before the reward runs.
		CheckVidwoAdPreloadState();
		AnalyticsEvent.CheckLogEvent(sendAnalyticsEvnet, () => {
			AnalyticsEvent.LogItemSuccessEvent("Watch Ad", analyticsKeyWord);
		});
		if (OnReward != null) 
		{
			OnReward.Invoke();
		}
	}
}

// Stand-in for the ads/store SDK wrapper SDKManager and its callback base SDKComponent (global namespace): ads always ready and completed, store never pays.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Base of the game's components that ask the SDK for an ad or a purchase; the SDK calls back here.
/// </summary>
public class SDKComponent : MonoBehaviour
{
    /// <summary>
    /// Called when a purchase asked through SDKManager.BillItem succeeded.
    /// </summary>
    public virtual void BuySucceeded()
    {
    }

    /// <summary>
    /// Called when a rewarded ad asked through SDKManager.WatchRewardAd was watched to the end.
    /// </summary>
    public virtual void OnRewardAdCompleted()
    {
    }
}

/// <summary>
/// The SDK as the game sees it, without any ad network or store behind it. A watched ad completes
/// on the next frame. The store never takes money here, so a purchase never succeeds, except when
/// a test sets TestPaysForPurchases. Lives on a kept object made on first use.
/// </summary>
public class SDKManager : MonoBehaviour
{
    public enum InterstitialAdsType
    {
        InterstitialAd,
        InterstitialHouseAd,
        FullScreenInterstitialHouseAd,
    }

    const string PurchaseCountKey = "SDKManager.TotalPurchaseCount";

    // Switches for tests only (the Tests assembly sees internals); reset to these defaults by Engine.Reset.
    internal static bool TestPaysForPurchases;
    internal static bool RewardAdReady = true;
    internal static bool InterstitialAdReady = true;
    // What the stand-in was asked to do, for tests.
    internal static int RewardAdsWatched;
    internal static int InterstitialsShown;
    internal static readonly List<string> BillRequests = new List<string>();

    static SDKManager instance;

    static SDKManager()
    {
        Engine.OnReset += () =>
        {
            instance = null;
            TestPaysForPurchases = false;
            RewardAdReady = true;
            InterstitialAdReady = true;
            RewardAdsWatched = 0;
            InterstitialsShown = 0;
            BillRequests.Clear();
        };
    }

    /// <summary>
    /// True while interstitial ads are on (they are not removed by a purchase here).
    /// </summary>
    public bool isAdmobInterstitialOpen = true;

    [NonSerialized]
    readonly List<Action> pending = new List<Action>();

    public static SDKManager Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("SDKManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<SDKManager>();
        }
        return instance;
    }

    void Update()
    {
        if (pending.Count == 0)
        {
            return;
        }
        Action[] actions = pending.ToArray();
        pending.Clear();
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i]();
        }
    }

    public bool IsRewardAdReady()
    {
        return RewardAdReady;
    }

    public bool IsInterstitialAdReady()
    {
        return InterstitialAdReady && isAdmobInterstitialOpen;
    }

    public bool IsInterstitialHouseAdReady()
    {
        return InterstitialAdReady && isAdmobInterstitialOpen;
    }

    public bool IsFullScreenInterstitialHouseAdReady()
    {
        return InterstitialAdReady && isAdmobInterstitialOpen;
    }

    /// <summary>
    /// Shows a rewarded ad (or, when none is ready, an interstitial in its place); when it has been
    /// watched, the target's OnRewardAdCompleted runs on the next frame. Nothing happens when no ad
    /// is ready.
    /// </summary>
    public void WatchRewardAd(SDKComponent target)
    {
        if (!IsRewardAdReady() && !IsInterstitialAdReady())
        {
            Debug.Log("SDKManager: no ad available");
            return;
        }
        RewardAdsWatched++;
        Debug.Log("SDKManager: reward ad shown");
        pending.Add(() =>
        {
            if (target != null)
            {
                target.OnRewardAdCompleted();
            }
        });
    }

    public void ShowInterstitialAds(InterstitialAdsType type)
    {
        if (!IsInterstitialAdReady())
        {
            return;
        }
        InterstitialsShown++;
        Debug.Log("SDKManager: interstitial ad shown (" + type + ")");
    }

    /// <summary>
    /// Asks the store for a product. The store here does not take money: the purchase is declined
    /// and nothing is called back. Only when a test sets TestPaysForPurchases does it succeed on the
    /// next frame: the purchase is counted, the target's BuySucceeded runs and Unibiller reports it.
    /// </summary>
    public void BillItem(SDKComponent target, string productId)
    {
        BillRequests.Add(productId);
        if (!TestPaysForPurchases)
        {
            Debug.Log("SDKManager: purchase of " + productId + " not completed (no store)");
            return;
        }
        pending.Add(() =>
        {
            PlayerPrefs.SetInt(PurchaseCountKey, PlayerPrefs.GetInt(PurchaseCountKey, 0) + 1);
            Debug.Log("SDKManager: purchase of " + productId + " completed");
            if (target != null)
            {
                target.BuySucceeded();
            }
            Unibiller.RaisePurchaseComplete(new PurchaseEvent());
        });
    }

    /// <summary>
    /// Number of purchases completed so far (kept with the saved data).
    /// </summary>
    public int TotalPurchaseCount()
    {
        return PlayerPrefs.GetInt(PurchaseCountKey, 0);
    }

    public bool IsRatemeDisabled()
    {
        return false;
    }

    public void ShowGameRatePage()
    {
        Debug.Log("SDKManager: rate page opened");
    }
}

/*
 * Grants a one-time first-purchase reward tip and lets other code wait for it to finish. Awake
 * keeps one persistent instance and subscribes to purchase completion. After a purchase completes,
 * it waits one second. If the persisted flag is still unset and at least one purchase is counted,
 * it waits half a second more and shows the tip panel. Showing the tip sets the flag first,
 * refreshes every check button, and hooks the panel's hide event to run the callback that
 * DetectFirstRewardTipFinishCallback registered.
 */
using UnityEngine;
using UnityEngine.Events;
using milaTor.Widget;
using DG.Tweening;
using System;
public class FirstPurchaseSingleton : MonoBehaviour
{
    private static FirstPurchaseSingleton _instance = null;
    public static FirstPurchaseSingleton instance
    {
        get { return _instance; }
    }

    public Action actionAfterFirstRewardTip;
    public bool firstPurchaseRewardAvaliable = true;
    public UnityEvent firstShowAction = new UnityEvent();
    public int requireLevelCount = 3;

    public bool FirstPurchaseReward
    {
        // Stored in PlayerPrefs, so once set the tip stays shown across sessions; a missing key
        // reads as 0, meaning not yet shown.
        get { return PlayerPrefs.GetInt("FirstPurchaseReward", 0) == 1; }
        set { PlayerPrefs.SetInt("FirstPurchaseReward", value ? 1 : 0); }
    }

    [ContextMenu("CheckButtonState")]
    public bool CheckButtonState()
    {
        bool result = false;

        // Example: with requireLevelCount 3 and two levels played the result is false; with three
        // or more it is true unless the reward was already shown.
        if (RatemeLevelHandler.PlayedLevelCount() < requireLevelCount)
        {
            result = false;
        }
        else
            result = true;

        if (result && FirstPurchaseReward)
            result = false;

        Debug.Log(this.GetType() + " --> Check State : " + result);
        return result;
    }

    public void Awake()
    {
        // A second copy destroys itself before subscribing, so the purchase handler is attached
        // only once.
        if (_instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        Unibiller.onPurchaseCompleteEvent += onPurchased;
    }

    void Start()
    {

    }

    void onPurchased(PurchaseEvent e)
    {
        if (firstPurchaseRewardAvaliable)
        {
            DOVirtual.DelayedCall(1, () =>
            {
                CheckCheckFirstShowAction();
            });

        }
    }

    public void CheckCheckFirstShowAction()
    {
        if (!FirstPurchaseReward && SDKManager.Instance().TotalPurchaseCount() != 0)
        {
            GetFirstPurchaseReward();
        }
        FirstPurchaseCheckButton.CheckAllButtonState();
    }


    public void GetFirstPurchaseReward()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            ShowFirstPurchaseRewardTip();
        });
    }

    void ShowFirstPurchaseRewardTip()
    {
        // Set before the panel is pushed so the button refresh below and any later purchase
        // already see the tip as shown.
        FirstPurchaseReward = true;
        FirstPurchaseCheckButton.CheckAllButtonState();

        WidgetManager.Instance.Push(WidgetName.FirstPurchaseTipPanel, true, true, false, false, true);

        FirstPurchaseTipW firstPurchaseTipW = WidgetManager.Instance.GetWidget(WidgetName.FirstPurchaseTipPanel) as FirstPurchaseTipW;

        firstPurchaseTipW.OnHide.AddListener(CheckAfterRewardTipAction);

        if (firstShowAction != null)
            firstShowAction.Invoke();
    }


    /// <summary>
    /// If the tip is still pending, this clears the caller's flag and stores the callback to run
    /// when the tip panel hides, so the caller's follow-up waits until then. Only one callback is
    /// kept, and a later call replaces it.
    /// </summary>
    public static void DetectFirstRewardTipFinishCallback(ref bool actionAfterRewardTip,Action callback)
    {
        if (actionAfterRewardTip && !instance.FirstPurchaseReward && instance.firstPurchaseRewardAvaliable)
        {
            actionAfterRewardTip = false;
            instance.actionAfterFirstRewardTip = callback;
        }
    }

    void CheckAfterRewardTipAction()
    {
        if (actionAfterFirstRewardTip != null)
        {
            actionAfterFirstRewardTip();
        }
    }
}

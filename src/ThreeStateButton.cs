/*
 * Controls a tab-style button with selected and unselected visuals and a red indicator dot.
 * SetChoosed swaps the visuals, and SetLight switches the dot on or off. When alwayCheckLight is
 * set, Update calls isLigthState every frame to keep the dot in step with the daily ad reward or
 * the prize wheel state. The static overloads apply the same calls to one button, an array or a
 * list, and skip null entries.
 */
using System.Collections.Generic;
using UnityEngine;
using milaTor.Widget;
using UnityEngine.UI;

public class ThreeStateButton : MonoBehaviour
{
    public Button _button;
    public Image redPoint;
    public GameObject selectedObj;
    public GameObject UnselectedObj;

    public bool choosed;
    public bool alwayCheckLight;
    public bool isRedPointOn;

    public WidgetName lightItemType;

    /// <summary>
    /// The daily panel lights while its ad reward has not been collected. The prize wheel lights
    /// while the normal spin is unused or a rewarded ad is ready. Every other type stays unlit.
    /// </summary>
    public bool isLigthState 
    {
        get 
        {
            if (lightItemType == WidgetName.DailyPanel)
            {
                return !DailyBonusControl.HasGotAdsReward();
            }
            if (lightItemType == WidgetName.SpinPrizeWheelPanel)
            {
                return DailyLotteryReward.HasUsedNormalLottery == false || SDKManager.Instance().IsRewardAdReady();
            }
            return false; 
        }
    }

    /// <summary>
    /// Unity calls this in the editor when the component is added or reset. It finds the child
    /// objects by name, and a missing child leaves its field null; UnselectedObj is not filled
    /// here.
    /// </summary>
    public void Reset()
    {
        _button = GetComponent<Button>();

        Transform tmpTrans = transform.FindChild("RedPoint");
        redPoint = tmpTrans == null ? null : tmpTrans.GetComponent<Image>();

        tmpTrans = transform.FindChild("SelectedImage");
        selectedObj = tmpTrans == null ? null : tmpTrans.gameObject;
    }

    void Update () 
    {
        if (alwayCheckLight)
        {
            SetLight(isLigthState);
        }
	}

    [ContextMenu("SetChoosed")]
    public void SetChoosed(bool setChoosed = true)
    {
        // Selecting disables the dot's Image, while SetLight switches its GameObject, so both must
        // be on for the dot to appear.
        UnlockTypePanel.ToggleOjectActive(selectedObj, setChoosed);
        UnlockTypePanel.ToggleOjectActive(UnselectedObj, !setChoosed);
        if (redPoint)
        {
            redPoint.enabled = !setChoosed;
        }
        choosed = setChoosed;
    }

    public void SetLight(bool isLight = true)
    {
        isRedPointOn = isLight;
        UnlockTypePanel.ToggleOjectActive(redPoint, isLight);
    }

    public static void SetChoosed(ThreeStateButton item, bool setChoosed = true)
    {
        if (item != null)
        {
            item.SetChoosed(setChoosed);
        }
    }

    public static void SetChoosed(bool setChoosed, params ThreeStateButton[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            SetChoosed(items[i], setChoosed);
        }
    }

    public static void SetChoosed(List<ThreeStateButton> items, bool setChoosed)
    {
        for (int i = 0; i < items.Count; i++)
        {
            SetChoosed(items[i], setChoosed);
        }
    }

    public static void SetLight(ThreeStateButton item, bool isLight = true)
    {
        if (item != null)
        {
            item.SetLight(isLight);
        }
    }

    public static void SetLight(bool isLight, params ThreeStateButton[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            SetLight(items[i], isLight);
        }
    }

    public static void SetLight(List<ThreeStateButton> items, bool isLight)
    {
        for (int i = 0; i < items.Count; i++)
        {
            SetLight(items[i], isLight);
        }
    }
}

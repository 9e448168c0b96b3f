/*
 * Fills one result row with count, ratio and reward text and plays state tweens that depend on a
 * check flag. ShowInfo stores the values, and when autoPlayNumAnim is set, StartNumAnim animates
 * count and reward up from 0 while setting the ratio at once. It also loops a sound for the same
 * time and then plays the state tweens. ChangeNumber writes the text directly or through
 * TextNumberChangeAnim and formats time rows as minutes and seconds. The static overloads apply
 * the same call to every row in a list whose infoType matches.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using milaTor.Widget;

public class ResultInfoDetail : MonoBehaviour
{
    public ResultInfoDetailType infoType = ResultInfoDetailType.None;
    public float numberAnimDuration = 0;
    public bool autoPlayNumAnim = false;
    public string numbeAnimSound = "ScoreLoop";
    public ImageSpriteSizeSetter iconImage;
    public List<UITween> stateTweens = new List<UITween>();
    public UnityEngine.UI.Text labelInfo;
    public string countInfoHead;
    public float countInfoValue;
    public UnityEngine.UI.Text countInfo;
    public string ratioInfoHead = "x";
    public float ratioInfoValue;
    public UnityEngine.UI.Text ratioInfo;
    public string rewardInfoHead = string.Empty;
    public float rewardInfoValue;
    public UnityEngine.UI.Text rewardInfo;
    public bool isCheck = false;
    public UITween checkFlagTween;

    public void SetIcon(string iconPath)
    {
        if (iconImage != null)iconImage.SetSprite(UnlockTypePanel.GetIcon(iconPath));
    }

    public void SetIcon(Sprite iconSprite)
    {
        if (iconImage != null) iconImage.SetSprite(iconSprite);
    }
		
    public void Init()
    {
        // Count and reward reset to 0 while the ratio shows its stored value, all without
        // animation.
        ChangeNumber(countInfo, 0, 0, countInfoHead, 0);
        ChangeNumber(ratioInfo, 0, ratioInfoValue, ratioInfoHead, 0);
        ChangeNumber(rewardInfo, 0, 0, rewardInfoHead, 0);
        
        if(checkFlagTween != null)checkFlagTween.SetShow();
        
        UITween.SetTweenShow(stateTweens);
    }

    public void ShowInfo(string label)
    {
        if (labelInfo != null)labelInfo.text = label;
    }

    public void ShowInfo(float countValue, float ratioValue, int multi = 1)
    {
        countInfoValue = countValue;
        ratioInfoValue = ratioValue * multi;
        // The reward truncates count times ratio before applying multi. For example, count 7,
        // ratio 1.5 and multi 2 give a ratio of 3 and a reward of 10 * 2 = 20, not 21.
        rewardInfoValue = (int)(countValue * ratioValue) * multi;
        if (autoPlayNumAnim) StartNumAnim();
    }
		
    public void SetCheckFlag(bool flag)
    {
        isCheck = flag;
        UnlockTypePanel.ToggleOjectActive(checkFlagTween, isCheck);
    }
		
    public void PlayTargetStateTween(float delay)
    {
        // Schedules the parameterless overload after delay seconds.
        DOVirtual.DelayedCall(delay, PlayTargetStateTween);
    }

    public void PlayTargetStateTween()
    {
        // Checked rows call ShowTween on their state tweens, and unchecked rows call HideTween.
        if(isCheck)UITween.ShowTween(stateTweens);
        else UITween.HideTween(stateTweens);
    }

    public void StartNumAnim()
    {
        ChangeNumber(countInfo, 0, countInfoValue, countInfoHead, numberAnimDuration);
        ChangeNumber(ratioInfo, 0, ratioInfoValue, ratioInfoHead, 0);
        ChangeNumber(rewardInfo, 0, rewardInfoValue, rewardInfoHead, numberAnimDuration);

        // The loop sound plays only for a positive duration and a named sound; it starts at once
        // and stops when the animation ends. The state tweens follow after the same duration.
        if (numberAnimDuration > 0 && !string.IsNullOrEmpty(numbeAnimSound))
        {
            PlayNumberChangeSound(0);
            DOVirtual.DelayedCall(numberAnimDuration, StopNumberChangeSound);
        }
        PlayTargetStateTween(numberAnimDuration);
    }

    /// <summary>
    /// The default half-second delay applies only to callers that omit it; StartNumAnim passes 0.
    /// </summary>
    public void PlayNumberChangeSound(float delay = 0.5f)
    {
        SoundSetting.PlaySound(numbeAnimSound, 1, 1, delay);
    }

    public void StopNumberChangeSound()
    {
        SoundSetting.StopSound(numbeAnimSound);
    }

    public void ChangeNumber(Text text, float oldNumber, float targetNumber, string headStr, float numberAnimDuration)
    {
        if (text == null) return;
        // A zero duration or an inactive text skips the animation and writes the final value
        // directly with its prefix.
        if (numberAnimDuration <= 0 || !text.gameObject.activeSelf || !text.gameObject.activeInHierarchy)
        {
            // Time rows go through GetTimeText, so 125 shows as the head followed by 02:05.
            if(infoType == ResultInfoDetailType.TimeSeperateInfo)
            {
                text.text = headStr + ResultInfoDetail.GetTimeText(targetNumber);
            }
            else
            {
                text.text = headStr + targetNumber;
            }
        }
        else
        {
            if(infoType == ResultInfoDetailType.TimeSeperateInfo)
            {
                TextNumberChangeAnim.ChangeNumber(ResultInfoDetail.GetTimeText, text, oldNumber, targetNumber, numberAnimDuration, headStr, null);
            }
            else
            {                
                TextNumberChangeAnim.ChangeNumber(text, oldNumber, targetNumber, numberAnimDuration, headStr, null);
            }
        }
    }

    public static string GetTimeText(float value)
    {
        return InGameUI.GetTimeText(value);
    }
    /// <summary>
    /// Each static overload walks the whole list and touches only rows of the given type; a list
    /// with no match changes nothing.
    /// </summary>
    public static void SetIcon(List<ResultInfoDetail> infoDetails, ResultInfoDetailType infoType, string iconPath)
    {
        for (int i = 0; i < infoDetails.Count; ++i)
        {
            if (infoDetails[i].infoType == infoType)infoDetails[i].SetIcon(iconPath);
        }
    }
    public static void SetIcon(List<ResultInfoDetail> infoDetails, ResultInfoDetailType infoType, Sprite iconSprite)
    {
        for (int i = 0; i < infoDetails.Count; ++i)
        {
            if (infoDetails[i].infoType == infoType) infoDetails[i].SetIcon(iconSprite);
        }
    }

    public static void Init(List<ResultInfoDetail> infoDetails)
    {
        for (int i = 0; i < infoDetails.Count; ++i)
        {
            infoDetails[i].Init();
        }
    }

    public static void ShowInfo(List<ResultInfoDetail> infoDetails, ResultInfoDetailType infoType, string label)
    {
        for (int i = 0; i < infoDetails.Count; ++i)
        {
            if (infoDetails[i].infoType == infoType) infoDetails[i].ShowInfo(label);
        }
    }

    public static void ShowInfo(List<ResultInfoDetail> infoDetails, ResultInfoDetailType infoType, float countValue, float ratioValue, int multi = 1)
    {
        for (int i = 0; i < infoDetails.Count; ++i)
        {
            if (infoDetails[i].infoType == infoType) infoDetails[i].ShowInfo(countValue, ratioValue, multi);
        }
    }
    public static void SetCheckFlag(List<ResultInfoDetail> infoDetails, ResultInfoDetailType infoType, bool flag)
    {
        for (int i = 0; i < infoDetails.Count; ++i)
        {
            if (infoDetails[i].infoType == infoType) infoDetails[i].SetCheckFlag(flag);
        }
    }

}

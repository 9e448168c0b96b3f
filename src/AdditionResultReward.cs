/*
 * Drives a two-column result reward panel, with every icon, label, value and check-flag update
 * forwarded to both the normal and the addition ResultInfoDetail lists. Show decides whether the
 * addition side is available, then shows both tween sides or only the left one and toggles
 * hideInNoAvaliableItems to match. When unavailable, Finish runs the stored callback after the
 * tweens plus noAavaliableAutoFinishInDelay; otherwise another caller must call Finish.
 * GetAdditionReward pays out through additionRewardResponse, using the targetReward that ShowInfo
 * computed for TotalReward.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdditionResultReward : MonoBehaviour
{
    private bool isAvaliableNow;
    public bool showRewardNumberAnim = false;
    public string leftTweenId;
    public string rightTweenId;
    public milaTor.Widget.UITweenList tweenList;
    [Header("Normal Info Detail")]
    public List<ResultInfoDetail> normalInfoDetail = new List<ResultInfoDetail>();
    [Header("Addition Info Detail")]
    public List<ResultInfoDetail> additionRewardInfoDetail = new List<ResultInfoDetail>();
    /// <summary>
    /// Filled by ShowInfo for TotalReward when showRewardNumberAnim is false and paid by
    /// GetAdditionReward; if that ShowInfo never ran, the inspector or earlier value is paid.
    /// </summary>
    public int targetReward = 0;
    public RewardResponses additionRewardResponse;
    public bool onlyAvalibleInAdReady = true;
    public float noAavaliableAutoFinishInDelay = 1f;
    public List<GameObject> hideInNoAvaliableItems = new List<GameObject>();
    public int additionMulti = 1;

    private Action finishCallback;
    float nowPitch = 1f;

    public void SetIcon(ResultInfoDetailType infoType, string iconPath)
    {
        ResultInfoDetail.SetIcon(normalInfoDetail, infoType, iconPath);
        ResultInfoDetail.SetIcon(additionRewardInfoDetail, infoType, iconPath);
    }

    public void SetIcon(ResultInfoDetailType infoType, Sprite iconSprite)
    {
        ResultInfoDetail.SetIcon(normalInfoDetail, infoType, iconSprite);
        ResultInfoDetail.SetIcon(additionRewardInfoDetail, infoType, iconSprite);
    }

    public void Init()
    {
        nowPitch = 1;
        ResultInfoDetail.Init(normalInfoDetail);
        ResultInfoDetail.Init(additionRewardInfoDetail);
    }

    public void PlayCheckFlagSound()
    {
        SoundSetting.PlaySound("ToNeedTarget", 1f, nowPitch, 0f);
        // Each call raises the next sound's pitch by 0.1: the first plays at 1, the third at 1.2,
        // until Init resets it.
        nowPitch += 0.1f;
    }

    public void ShowInfo(ResultInfoDetailType infoType, string label)
    {
        ResultInfoDetail.ShowInfo(normalInfoDetail, infoType, label);
        ResultInfoDetail.ShowInfo(additionRewardInfoDetail, infoType, label);
    }

    public void SetCheckFlag(ResultInfoDetailType infoType, bool flag)
    {
        Debug.Log("SetCheckFlag:" + infoType + "flag:" + flag + " -> Time " + Time.time);
        ResultInfoDetail.SetCheckFlag(normalInfoDetail, infoType, flag);
        ResultInfoDetail.SetCheckFlag(additionRewardInfoDetail, infoType, flag);
    }

    public void ShowInfo(ResultInfoDetailType infoType, float countValue, float ratioValue)
    {
        var normalMulti = 1;
        // This local shadows the field. Without the number animation the addition column shows
        // field + 1, e.g. field 2 displays 3; with the animation both columns use 1.
        var additionMulti = this.showRewardNumberAnim ? 1 : (this.additionMulti + 1);

        if (infoType == ResultInfoDetailType.TotalReward && !showRewardNumberAnim)
        {
            // Truncating cast: count 10, ratio 1.5 and additionMulti 2 give 30; count 10, ratio
            // 1.25 and multi 1 give 12 from 12.5.
            targetReward = (int)(countValue * ratioValue * this.additionMulti);
        }

        ResultInfoDetail.ShowInfo(normalInfoDetail, infoType, countValue, ratioValue, normalMulti);
        ResultInfoDetail.ShowInfo(additionRewardInfoDetail, infoType, countValue, ratioValue, additionMulti);
    }

    public void Show(bool showCompare, float delay, Action callback)
    {
        // Tweens are reset and the side layout is decided now, before the delay, so the panel is
        // already arranged while it waits.
        tweenList.SetTweensInitShow();
        DetectShowCondition(showCompare);

        DOVirtual.DelayedCall(delay,() =>
        {
            // Passes false so availability is not detected a second time; the value computed at
            // the start of the delay is kept.
            Show(showCompare, callback,false);
        });
    }

    public void Show(bool showCompare, Action callback)
    {
        Show(showCompare, callback, true);
    }

    private void Show(bool showCompare, Action callback,bool forceDetectCondition)
    {
        this.finishCallback = callback;
        if (forceDetectCondition)
            DetectShowCondition(showCompare);
        var finishDelay = tweenList.ShowTweens();

        if (!isAvaliableNow)
        {
            Finish(finishDelay + noAavaliableAutoFinishInDelay);
        }
    }

    public void DetectShowCondition(bool showCompare)
    {
        // Available only when showCompare is true and either no ad is required or a reward ad is
        // ready; showCompare true with ads required but not ready gives false.
        isAvaliableNow = showCompare && (!onlyAvalibleInAdReady || SDKManager.Instance().IsRewardAdReady());

        if (isAvaliableNow)
        {
            ShowBothSide();
        }
        else
        {
            ShowSingleSide(true, true, 0f);
        }

        UnlockTypePanel.ToggleOjectActive(hideInNoAvaliableItems, isAvaliableNow);
    }

    public void ShowBothSide()
    {
        milaTor.Widget.UITween.SetTweenShow(leftTweenId, rightTweenId);
    }

    public void ShowLeftSide()
    {
        ShowSingleSide(true, false, 0f);
    }

    public void ShowLeftSide(float delayTime)
    {
        ShowSingleSide(true, false, delayTime);
    }

    public void ShowRightSide()
    {
        ShowSingleSide(false, false, 0f);
    }

    public void ShowRightSide(float delayTime)
    {
        ShowSingleSide(false, false, delayTime);
    }

    public void ShowSingleSide(bool isLeft, bool withoutTween)
    {
        // The chosen side gets true for its first two flags and the other side false; the third
        // flag is true for the side being hidden, and for both when withoutTween is set.
        milaTor.Widget.UITween.ToggleToState(leftTweenId, isLeft, isLeft, !isLeft || withoutTween);
        milaTor.Widget.UITween.ToggleToState(rightTweenId, !isLeft, !isLeft, isLeft || withoutTween);
    }

    public void ShowSingleSide(bool isLeft, bool withoutTween, float delayTime)
    {
        DOVirtual.DelayedCall(delayTime, () =>
        {
            ShowSingleSide(isLeft, withoutTween);
        });
    }

    public void GetAdditionReward(float delayTime)
    {
        if (!showRewardNumberAnim)
        {
            DOVirtual.DelayedCall(delayTime, () =>
            {
                additionRewardResponse.CoinReward(targetReward);
            });
        }
        else
        {
            DOVirtual.DelayedCall(delayTime, () =>
            {
                additionRewardResponse.CoinReward_AdditionMulti(additionMulti);
            });
        }
    }

    public void Finish(float delayTime)
    {
        Debug.Log(typeof(AdditionResultReward).Name + " : " + gameObject.name + " Finish With Delay :" + delayTime, this.gameObject);
        // The callback field is read when the delay expires, not now, so a later Show can replace
        // it; null is skipped.
        DOVirtual.DelayedCall(delayTime, () =>
        {
            if (finishCallback != null)
                finishCallback();
        });
    }
}

/*
 * One reward animation of a reward list, for one kind of reward (positionType: the counter it
 * flies to). Init hides the list's animations and aims each at its counter; PlayRewardAnim shows
 * the icon and info on the animation of that kind, plays it and calls back when it has ended
 * (at once when the list has no animation of that kind).
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RewardAnimType
{
    public FinalPosition.PositionType positionType = FinalPosition.PositionType.Money;
    public GetRewardAnim rewardAnim;
    public Image icon;
    public Text info;

    public static void Init(List<RewardAnimType> rewardTypes)
    {
        for (int i = 0; i < rewardTypes.Count; i++)
        {
            if (rewardTypes[i] != null && rewardTypes[i].rewardAnim != null)
            {
                rewardTypes[i].rewardAnim.targetType = rewardTypes[i].positionType;
                rewardTypes[i].rewardAnim.gameObject.SetActive(false);
            }
        }
    }

    public static void PlayRewardAnim(List<RewardAnimType> rewardTypes, FinalPosition.PositionType positionType, Sprite iconSprite, string infoText, Action callback)
    {
        RewardAnimType item = null;
        for (int i = 0; i < rewardTypes.Count; i++)
        {
            if (rewardTypes[i] != null && rewardTypes[i].positionType == positionType && rewardTypes[i].rewardAnim != null)
            {
                item = rewardTypes[i];
                break;
            }
        }
        if (item == null)
        {
            GetRewardAnim.InvokeAction(callback);
            return;
        }
        if (item.icon != null && iconSprite != null)
        {
            ImageSpriteSizeSetter sizeSetter = item.icon.GetComponent<ImageSpriteSizeSetter>();
            if (sizeSetter != null)
            {
                sizeSetter.SetSprite(iconSprite);
            }
            else
            {
                item.icon.sprite = iconSprite;
            }
        }
        if (item.info != null)
        {
            item.info.text = infoText;
        }
        item.rewardAnim.PlayAnim();
        DOVirtual.DelayedCall(item.rewardAnim.animTime, () =>
        {
            GetRewardAnim.InvokeAction(callback);
        });
    }
}

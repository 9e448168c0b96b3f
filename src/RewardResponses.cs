/*
 * Credits coins to the player and animates the change on screen. CoinReward credits through
 * Main.EarnMoney once the cash popup's animTime has passed, or at once when there is no popup.
 * CoinReward_SingleCount adds to the user's money at once, and after the popup it counts
 * TargetText and TargetTotalText up. CoinReward_AdditionMulti2 multiplies every visible reward
 * text by additionMulti, sums the extra, optionally credits it, and rewrites the value and "x"
 * ratio labels. DoAnim is the shared counting coroutine, and its callbacks deactivate this object
 * 0.2 seconds after counting ends. All values are parsed from displayed text, so the texts must
 * hold plain integers.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using ExtensityMethodLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RewardResponses : MonoBehaviour {
    public GameObject cashAnim;
    public Text cashAnimText;
    public Text TargetText;
    public Text TargetMultiText;
    public Text TargetTotalText;
    public List<Text> additionTargetText = new List<Text>();
    public List<Text> additionMultiRatioText = new List<Text>();


    void Start()
    {
        if(cashAnim != null)
        {
            cashAnim.SetActive(false);
        }
    }

    public void CoinReward(int coin)
    {
        if (cashAnimText != null && cashAnim != null)
        {
            cashAnimText.text = "+" + coin.ToString();
            cashAnim.GetComponent<GetRewardAnim>().PlayAnim();
            DOVirtual.DelayedCall(cashAnim.GetComponent<GetRewardAnim>().animTime, () => {
                Main.EarnMoney(coin);
            });
        }
        else
        {
            Main.EarnMoney(coin);
        }
    }

    public void CoinReward_SingleCount(int count)
    {
        // Reads the shown amount before money changes, so the counter later runs from the old
        // value to old plus count.
        int reward = GetValue(TargetText);
        Main.Sington().GetUserData().money += count;
        if (cashAnimText != null)
        {
            cashAnimText.text = "+" + count.ToString();
        }
        // Money is already credited above; without a popup the texts are not animated and the
        // object stays active.
        if (cashAnim != null)
        {
            cashAnim.GetComponent<GetRewardAnim>().PlayAnim();
            DOVirtual.DelayedCall(cashAnim.GetComponent<GetRewardAnim>().animTime, () => {
                MasterAudio.PlaySound("Buy");

                if (TargetText != null)
                {
                    MasterAudio.PlaySound("GetReward");
                    StartCoroutine(DoAnim(TargetText, reward, reward + count, 1, () => {
                        DOVirtual.DelayedCall(0.2f, () => {
                            transform.gameObject.SetActive(false);
                        });
                    }));
                }

                if (TargetTotalText != null)
                {
                    int curNum = GetValue(TargetTotalText);
                    StartCoroutine(DoAnim(TargetTotalText, curNum, curNum + count, 1, () => {
                        DOVirtual.DelayedCall(0.2f, () => {
                            transform.gameObject.SetActive(false);
                        });
                    }));
                }
            });
        }
    }

    public int CoinReward_AdditionMulti(int additionMulti)
    {
        return CoinReward_AdditionMulti2(additionMulti, true);
    }

    public int CoinReward_AdditionMulti2(int additionMulti,bool applyReward)
    {
        int totalAdditionReward = 0;
        int reward = 0;

        // Hidden texts are nulled and then removed by ClearNullItem, so only rewards the player
        // can see get multiplied.
        for (int i = 0; i < additionTargetText.Count; i++)
        {
            if(!additionTargetText[i].gameObject.activeSelf||!additionTargetText[i].gameObject.activeInHierarchy)
            {
                additionTargetText[i] = null;
            }
        }
        ExtensityMethod.ClearNullItem(ref additionTargetText);
        ExtensityMethod.ClearNullItem(ref additionMultiRatioText);

        // TargetText is kept out of the addition list so it is counted only once; when it is
        // unset, the first visible addition text takes its role.
        if (TargetText != null)
        {
            if (additionTargetText.Contains(TargetText))
            {
                additionTargetText.Remove(TargetText);
            }
        }
        else
        {
            if(additionTargetText.Count > 0)
            {
                TargetText = additionTargetText[0];
                additionTargetText.RemoveAt(0);
            }
        }

        // Keeps TargetMultiText out of the ratio list, so its label is scaled only once further
        // down.
        if (additionMultiRatioText.Contains(TargetMultiText))
        {
            additionMultiRatioText.Remove(TargetMultiText);
        }

        List<int> additionReward = new List<int>();
        for (int i = 0; i < additionTargetText.Count; i++)
        {
            reward = GetValue(additionTargetText[i]);
            additionReward.Add(reward);
            // Only the extra part is summed; texts showing 100 and 50 with additionMulti 2 add 200
            // + 100 = 300.
            totalAdditionReward += reward * additionMulti;
        }

        if (TargetText != null)
        {
            // reward now holds TargetText's own value, and the delayed lambda below reads this
            // value.
            reward = GetValue(TargetText);
            totalAdditionReward += reward * additionMulti;
        }

        // With applyReward false, nothing is credited and the texts are set directly without
        // counting, as a preview of the result.
        if (applyReward)
        {
            Main.Sington().GetUserData().money += totalAdditionReward;
        }
        if (cashAnimText != null)
        {
            cashAnimText.text = "+" + totalAdditionReward;
        }

        if (cashAnim != null)
        {
            cashAnim.GetComponent<GetRewardAnim>().PlayAnim();
            DOVirtual.DelayedCall(cashAnim.GetComponent<GetRewardAnim>().animTime, () => {
                MasterAudio.PlaySound("Buy");

                if (TargetText != null)
                {
                    // Original plus extra, so 100 with additionMulti 2 shows 300.
                    int finnalTotalReward = reward + reward * additionMulti;
                    if (applyReward)
                    {
                        MasterAudio.PlaySound("GetReward");
                        StartCoroutine(DoAnim(TargetText, reward, finnalTotalReward, 1, () => {
                            DOVirtual.DelayedCall(0.2f, () => {
                                transform.gameObject.SetActive(false);
                            });
                        }));
                    }
                    else
                    {
                        TargetText.text = finnalTotalReward.ToString();
                    }
                }

                for (int i = 0; i < additionTargetText.Count; i++)
                {
                    int finalReward = additionReward[i] * (1 + additionMulti);
                    if (applyReward)
                    {
                        StartCoroutine(DoAnim(additionTargetText[i], additionReward[i], finalReward, 1, null));
                    }
                    else
                    {
                        additionTargetText[i].text = finalReward.ToString();
                    }
                }

                if (TargetTotalText != null)
                {
                    int totalNum = GetValue(TargetTotalText);
                    if (applyReward)
                    {
                        StartCoroutine(DoAnim(TargetTotalText, totalNum, totalNum + totalAdditionReward, 1, () => {
                            DOVirtual.DelayedCall(0.2f, () => {
                                transform.gameObject.SetActive(false);
                            });
                        }));
                    }
                    else
                    {
                        TargetTotalText.text = (totalNum + totalAdditionReward).ToString();
                    }
                }

                if (TargetMultiText != null)
                {
                    // Drops the leading "x" before parsing; "x2" with additionMulti 1 becomes
                    // "x4".
                    int newAdditionNumber = GetValue(TargetMultiText.text.Remove(0, 1));
                    TargetMultiText.text = "x" + ((additionMulti + 1) * newAdditionNumber).ToString();
                }

                for (int i = 0; i < additionMultiRatioText.Count; i++)
                {
                    int newNumber = GetValue(additionMultiRatioText[i].text.Remove(0, 1));
                    additionMultiRatioText[i].text = "x" + ((additionMulti + 1) * newNumber).ToString();
                }
            });
        }

        // Returns only the extra amount, whether or not it was applied.
        return totalAdditionReward;
    }

    public int GetValue(Text text)
    {
        // A missing Text counts as 0.
        return GetValue(text != null ? text.text : "0");
    }

    public int GetValue(string text)
    {
        // int.Parse throws on empty or non-numeric text, including text with a "+" prefix stripped
        // off but other symbols left in.
        return int.Parse(text.ToString());
    }

    public IEnumerator DoAnim(Text numberText, int from, int to, float time = 2, Action callback = null)
    {
        float timer = 0;
        while (timer <= time)
        {
            // When TimeManager.scale is 0, unscaled time is used so the counter still advances.
            if(TimeManager.scale == 0)
            {
                timer += Time.unscaledDeltaTime;
            }
            else
            {
                timer += Time.deltaTime;
            }
            // Linear and truncated: from 100 to 300 over 1 second, at timer 0.25 it shows 150.
            numberText.text = ((int)(from + (timer / time) * (to - from))).ToString();
            yield return null;
        }
        // Sets the exact end value, since the last frame can overshoot or fall short of it.
        numberText.text = to.ToString();

        if (callback != null)
        {
            callback();
        }
    }
}

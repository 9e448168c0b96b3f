/*
 * Scrolls a horizontal row of day cells so that the day stored in PlayerPrefs, under the key held
 * in dailyBonusControl.DayNumber, sits at the row's left padding plus offset_XX. Start fills in
 * missing references, records the root's starting x and schedules FreshPosition. FreshPosition
 * either slides the root there over one second through DoLerp or, when all days fit in showNumber
 * slots, disables the child ScrollRect. With AlwaysUpdatePosition set, Update instead snaps the
 * root there every frame, measured from the recorded starting x.
 */
using DG.Tweening;
using ExtensityMethodLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DayLayoutMove : MonoBehaviour
{
    public RectTransform LayoutRoot;
    public DailyBonusControl dailyBonusControl;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    public float offset_XX;
    public int showNumber = 5;
    public bool AlwaysUpdatePosition;
    float LayoutRootX;
	
    // Use this for initialization
	void Start () {
        if (dailyBonusControl == null)
        {
            dailyBonusControl = GetComponent<DailyBonusControl>();
        }
        if (horizontalLayoutGroup == null)
        {
            horizontalLayoutGroup = GetComponentInChildren<HorizontalLayoutGroup>();
        }
        // Invoke only schedules the call, so LayoutRootX below is captured before FreshPosition
        // ever runs.
        Invoke("FreshPosition", 0.2f);

        LayoutRootX = LayoutRoot.anchoredPosition.x;
    }

    public void FreshPosition()
    {
        if (doFresh())
        {
            // Moves the root so the chosen cell's x minus the left padding becomes zero, then adds
            // offset_XX; for example root 0, cell 450, padding 50 and offset 10 give 0 - 400 + 10
            // = -390.
            float toPosX = LayoutRoot.anchoredPosition.x
                - (dailyBonusControl.dayList[Daynumber()].GetComponent<RectTransform>().anchoredPosition.x - (horizontalLayoutGroup.padding.left))
                + offset_XX;
            StartCoroutine(
                DoLerp(LayoutRoot, toPosX, 1,
                    () => {  })
                );
        }
        else
        {
            if (GetComponentInChildren<ScrollRect>() != null)
            {
                GetComponentInChildren<ScrollRect>().enabled = false;
            }
        }
    }

    public bool doFresh()
    {
        int getNumber = PlayerPrefs.GetInt(dailyBonusControl.DayNumber);

        // Scrolling is only needed when there are more days than visible slots; 5 days with
        // showNumber 5 returns false.
        if (dailyBonusControl.dayList.Count <= showNumber)
        {
            return false;
        }

        return true;
    }

    public int Daynumber()
    {
        //－1問題を解決するため
        int getNumber = PlayerPrefs.GetInt(dailyBonusControl.DayNumber);
        if (getNumber <= 0)
        {
            getNumber = 0;
        }
        // With integer division, showNumber 5 gives 2, so stored days 0 to 2 all centre on index 2
        // and the first days never scroll past the start.
        if (getNumber <= showNumber / 2)
        {
            getNumber = showNumber / 2;
        }
        return getNumber;
    }

    // Update is called once per frame
    public void Update()
    {
        if (AlwaysUpdatePosition)
        {
            float toPosX = LayoutRootX
                - (dailyBonusControl.dayList[Daynumber()].GetComponent<RectTransform>().anchoredPosition.x - (horizontalLayoutGroup.padding.left))
                + offset_XX;
            LayoutRoot.anchoredPosition = new Vector2(toPosX, LayoutRoot.anchoredPosition.y);
        }
    }

    public IEnumerator DoLerp(RectTransform rectTransform, float to, float time, Action callback)
    {
        float timer = 0;
        while (timer <= time)
        {
            timer += Time.deltaTime;
            // Each frame lerps from the current, already moved position, so it covers a growing
            // share of the remaining distance and slows near the end.
            rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(rectTransform.anchoredPosition.x, to, timer / time), rectTransform.anchoredPosition.y);
            yield return null;
        }

        // Snaps exactly to the target, because the loop can stop just short of it.
        rectTransform.anchoredPosition = new Vector2(to, rectTransform.anchoredPosition.y);

        if (callback!=null)
        {
            callback();
        }
    }

}

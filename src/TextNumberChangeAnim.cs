/*
 * Animates the number shown in a UI Text from a start value to a target over a set time. The
 * coroutine runs on the Text itself and calls an optional callback at the end. The shown string is
 * headStr followed by the value formatted by a StringMethod, which by default truncates to an
 * integer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using milaTor;
using UnityEngine;
using UnityEngine.UI;

public class TextNumberChangeAnim : MonoBehaviour {

    public delegate string StringMethod(float value);

    /// <summary>
    /// 從 text 中找尋數字作為 oldNumber
    /// </summary>
    public static void ChangeNumber(Text text, float targetNumber, float changeTime = 1, string headStr = "", Action callback = null)
    {
        string numberStr = text.text;
        if (!string.IsNullOrEmpty(headStr))
        {
            if (numberStr.StartsWith(headStr))
            {
                numberStr = numberStr.Substring(headStr.Length);
            }
        }
        // headStr is stripped only when the text starts with it, and float.Parse throws if the
        // rest is not a number.
        float oldNumber = float.Parse(numberStr);
        ChangeNumber(text, oldNumber, targetNumber, changeTime, headStr, callback);
    }

    /// <summary>
    /// 常用來改變金額
    /// </summary>
    public static void ChangeNumber(Text text, float oldNumber, float targetNumber, float changeTime = 2, string headStr = "", Action callback = null)
    {
        text.text = headStr + oldNumber.ToString();
        text.StartCoroutine(DoAnim(FloatToIntString, text, oldNumber, targetNumber, changeTime, headStr, callback));
    }

    /// <summary>
    /// 常用來改變倍率
    /// </summary>
    public static void ChangeNumber(StringMethod method, Text text, float oldNumber, float targetNumber, float changeTime = 2, string headStr = "", Action callback = null)
    {
        text.text = headStr + oldNumber.ToString();
        text.StartCoroutine(DoAnim(method, text, oldNumber, targetNumber, changeTime, headStr, callback));
    }

    public static IEnumerator DoAnim(StringMethod method, Text numberText, float from, float to, float time = 2, string headStr = "", Action callback = null)
    {
        float timer = 0;
        while(timer <= time)
        {
            // When TimeManager.scale is 0, the timer advances with unscaled time, so the count
            // still finishes.
            if(TimeManager.scale == 0)
            {
                timer += Time.unscaledDeltaTime;
            }
            else
            {
                timer += Time.deltaTime;
            }
            
            // For example, from 100 to 200 over 2 seconds, a timer of 0.5 shows 100 + 0.25 × 100 =
            // 125. Mathf.Min keeps the fraction at most 1.
            numberText.text = headStr + method(from + (Mathf.Min(timer / time, 1) * (to - from)));
            yield return null;
        }
        // The last loop frame can stop short of the target, so the exact target is written before
        // the callback runs.
        numberText.text = headStr + method(to);
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    public static string FloatToIntString(float value)
    {
        // Casting truncates toward zero: 12.9 gives "12" and -1.5 gives "-1".
        return ((int)value).ToString();
    }
}

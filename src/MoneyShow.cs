/*
 * Shows a number in a UI Text and animates it from the displayed value to each new target. The
 * first value after enabling is written directly, and while an animation runs, new targets are
 * ignored. Subclasses supply the polling loop through DoUpdate, which runs from OnEnable until
 * OnDisable. moneyShow polls the user's money every half second in scaled or real time depending
 * on TimeManager.scale.
 */
using System;
using System.Collections;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class NumberShowWithAnim : UnityEngine.MonoBehaviour
{
    public Text text;

    int money = 232;

    bool firstEnter = true;
    public string changeSound = "GetReward";

    /// <summary>
    /// False while a count animation runs. FreashCoins ignores new targets until the animation's
    /// callback sets it back to true.
    /// </summary>
    bool FreshFlag = true;

    UnityEngine.Coroutine updateRoutine;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Resetting both flags makes the first value after each enable appear instantly instead of
    /// animating from a stale number.
    /// </summary>
    public virtual void OnEnable()
    {
        firstEnter = true;
        FreshFlag = true;
        StartUpdate();

        
    }

    public virtual void OnDisable()
    {
        StopUpdate();
    }

    public void StartUpdate()
    {
        updateRoutine = StartCoroutine(DoUpdate());

    }

    public void StopUpdate()
    {
        if (updateRoutine != null)
        {
            StopCoroutine(updateRoutine);
            updateRoutine = null;
        }

    }

    public virtual IEnumerator DoUpdate()
    {
        yield return null;
    }

    /// <summary>
    /// Waits on realtimeSinceStartup, so it keeps counting when the game's time scale is zero.
    /// </summary>
    public static class CoroutineUtil
    {
        public static IEnumerator WaitForRealSeconds(float time)
        {
            float start = UnityEngine.Time.realtimeSinceStartup;
            while (UnityEngine.Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Later targets animate over 1 second from whatever the Text shows now, so the Text must hold
    /// plain integer digits for int.Parse. Only one animation can run at a time, and a target that
    /// changes during it is skipped.
    /// </summary>
    public void FreashCoins(int targetNumber)
    {
        if (FreshFlag == false)
        {
            return;
        }

        if (firstEnter)
        {
            text.text = targetNumber.ToString();
            money = targetNumber;
            firstEnter = false;
        }
        if ( targetNumber != money)
        {
            FreshFlag = false;
            money = targetNumber;
            int from = int.Parse(text.text.ToString());
            StartCoroutine(DoAnim(text, from, targetNumber, 1 , delegate ()
            {
                FreshFlag = true;
            }));
            MasterAudio.PlaySound(changeSound);
        }
    }


    /// <summary>
    /// Uses unscaled time while TimeManager.scale is zero so the count still advances when paused.
    /// Example: from 100 to 200 over 1 s shows 125 at timer 0.25. Once the timer passes the
    /// duration, the exact target is written and the callback runs.
    /// </summary>
    public IEnumerator DoAnim(Text numberText , int from, int to, float time = 2 , Action callback = null )
    {
        float timer = 0;
        while (timer <= time)
        {
            
                if (TimeManager.scale == 0)
                {
                    timer += UnityEngine.Time.unscaledDeltaTime;
                }
                else
                {
                    timer += UnityEngine.Time.deltaTime;

                }
                numberText.text = ((int)(from + (timer / time) * (to - from))).ToString();
                yield return null;

            
        }
        numberText.text = to.ToString();
        if ( callback != null )
        {
            callback();
        }
    }

}

public class moneyShow : NumberShowWithAnim
{

    public enum moneyType
    {
        money,
    }

    public moneyType _moneyType;

    public override void OnEnable()
    {
        base.OnEnable();
    }


    public override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Shows the current money at once, then polls it every half second. It uses real-time waits
    /// when TimeManager.scale is zero, so polling continues while paused.
    /// </summary>
    public override IEnumerator DoUpdate()
    {
        FreashCoins(Main.Sington().GetUserData().money);
        while (true)
        {
            if (TimeManager.scale == 0)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
            }
            else
            {
                yield return new UnityEngine.WaitForSeconds(0.5f);
            }
            FreashCoins(Main.Sington().GetUserData().money);
        }
        
    }

}

/*
 * Counts time down, or up when forwardCounter is set, and drives the text, progress bars and
 * tweens from that count. StartClocks sets the range and activates the object. Update moves
 * nowTime toward targetTime every frame and calls StopClocks when it arrives, which deactivates
 * the object, so being active is the same as counting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using DG.Tweening;


public class SecondClock : MonoBehaviour
{
    public bool forwardCounter=false;
    public List<ProcessBar> nowTimeProcessList = new List<ProcessBar>();
    public List<ProcessBar> secondClickProcessList = new List<ProcessBar>();
    public List<Text> secondTextList = new List<Text>();
    public float secondCirlceProcess;


    public List<UITween> timeSceondShowTween = new List<UITween>();
    public List<UITween> timeSceondHideTween = new List<UITween>();

    bool init;

    public float totalTimeValue;

    public float targetTime;
    public float nowTime;
    public int preSecond;
    public int speedScale=1;
    public bool ignoreTimeScale;

    public AudioSource timeClickSound;


    /// <summary>
    /// The setter only changes the object when the value differs; deactivating it also stops
    /// Update.
    /// </summary>
    public bool inCounting
    {
        get
        {
            return gameObject.activeSelf;
        }
        private set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    public float targetDeltaTime
    {
       get
        {
            return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        }
    }


    void Start ()
	{
        SoundSetting.AdditionSoundAudio(timeClickSound, !ignoreTimeScale);
    }

	void Update ()
	{
        // speedScale multiplies the rate; for example, with speedScale 2 a five-second count ends
        // after 2.5 seconds.
        nowTime = Mathf.MoveTowards(nowTime, targetTime, targetDeltaTime*speedScale);
        FreshClock(nowTime);

        if (nowTime == targetTime)
        {
            StopClocks();
        }
    }

    void FreshClock(float time)
    {

        // The text and tweens update only when the shown second changes, or when init was cleared
        // by StopClocks, so a restart always redraws.
        if (!init || preSecond != RoundToInt(time))
        {
            preSecond = RoundToInt(time);
            string secondStr = preSecond.ToString();

            for (int i = 0; i < secondTextList.Count; i++)
            {
                secondTextList[i].text = secondStr;
            }

            init = true;
            UITween.ShowTween(timeSceondShowTween,true);
            UITween.HideTween(timeSceondHideTween,true);
        }
        
        // This is the fraction of the current second; at 4.3 the second bar is filled to about
        // 0.3.
        secondCirlceProcess = time - (int)time;
        ProcessBar.Fill(secondClickProcessList, secondCirlceProcess);
        // The fill is measured against the full duration; at 4.3 of 5 seconds it is 0.86.
        ProcessBar.Fill(nowTimeProcessList, time / totalTimeValue);
    }

    public int RoundToInt(float value)
    {
        if (forwardCounter)
        {
            return (int)value;
        }
        else
        {
            // Rounding up on a countdown shows 5 for 4.3 and reaches 0 only at the end; a forward
            // count truncates instead.
            return Mathf.CeilToInt(value);
        }
    }

    public void StartClocks(float time,bool forwardCounterFlag)
    {
        forwardCounter = forwardCounterFlag;
        totalTimeValue = time;
        targetTime = forwardCounter? time : 0;
        nowTime =forwardCounter? 0 : time;
        FreshClock(nowTime);
        inCounting = true;
        timeClickSound.Play();
    }


    public void StopClocks()
    {
        // Clearing init makes the next FreshClock refresh the text even when the second matches
        // the last one shown.
        init = false;
        timeClickSound.Stop();
        inCounting = false;
    }

}

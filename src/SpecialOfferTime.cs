/*
 * Cycles a special-offer button between a hidden waiting phase and a visible showing phase. The
 * deadlines persist in PlayerPrefs, so they survive restarts. Times are seconds counted as
 * DayOfYear*86400 plus the seconds elapsed today. SpecialOfferTimerShowFlag selects the phase: 0
 * counts down to _lastRemainTime, and 1 counts down to futureTime_30min. When either countdown
 * reaches zero, the flag flips and the next deadline is written.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class SpecialOfferTime : MonoBehaviour
{
	public const string lastRemainTime = "lastRemainTime";
	public const string futureTime_30min = "futureTime_30min";
	public const string SpecialOfferTimerShowFlag = "SpecialOfferTimerShowFlag";
	private double _lastRemainTime;
	private double futureTime_24Hour;
	public Text remainTime;
	public Text remainTime2;
	public Text remainShowTime;
	public GameObject special;
	
	public float waitTime = 3600;	//60min
	public float showTime = 1800;	//30min
	
	void Start()
	{
		special.GetComponent<milaTor.Widget.UITween>().SetHide();
		hideSpecialOffer();
		// On first launch only, the waiting phase is started, ending waitTime seconds from now.
		if( PlayerPrefs.GetInt("fristStart_SpecialOffer",0) == 0 ){
			PlayerPrefs.SetInt("fristStart_SpecialOffer",1);
			PlayerPrefs.SetInt(SpecialOfferTimerShowFlag,0);
			// For example, day 10 at 01:00 gives 10*86400 + 3600 = 867600, and adding the default
			// waitTime makes the deadline 871200.
			PlayerPrefs.SetString(lastRemainTime,(DateTime.Now.DayOfYear*86400 +DateTime.Now.TimeOfDay.TotalSeconds+waitTime).ToString());
			PlayerPrefs.SetString(futureTime_30min,(DateTime.Now.DayOfYear*86400 + DateTime.Now.TimeOfDay.TotalSeconds+showTime).ToString());
		}
		// The stored deadline is loaded, so a restart continues the same countdown.
		_lastRemainTime = double.Parse(PlayerPrefs.GetString(lastRemainTime));
	}
	
	void Update()
	{
		if(CanUpdateTime()){
			// 	计时阶段
			//*	计时阶段隐藏特价按钮
			hideSpecialOffer();
			float remainSec = (float)(_lastRemainTime-(DateTime.Now.DayOfYear*86400 +DateTime.Now.TimeOfDay.TotalSeconds));
			
			if( remainShowTime != null ){
				SetTime(remainShowTime,remainSec);
			}
			
			if( remainSec <= 0){
				PlayerPrefs.SetInt(SpecialOfferTimerShowFlag,1);
				// The next waiting deadline is set beyond the showing phase that starts now. With
				// the defaults, that is 1800 + 3600 = 5400 s from now, while the showing phase
				// ends after 1800 s.
				PlayerPrefs.SetString(lastRemainTime,(DateTime.Now.DayOfYear*86400 +DateTime.Now.TimeOfDay.TotalSeconds+showTime+waitTime).ToString());
				_lastRemainTime = double.Parse(PlayerPrefs.GetString(lastRemainTime));
				PlayerPrefs.SetString(futureTime_30min,(DateTime.Now.DayOfYear*86400 + DateTime.Now.TimeOfDay.TotalSeconds+showTime).ToString());
			}
		}
		else{
			// 	显示阶段
			//*	显示阶段启动特价按钮
			showSpecialOffer();
			// The showing deadline is re-read from PlayerPrefs every frame rather than being
			// cached.
			float	remainSec = (float)(double.Parse(PlayerPrefs.GetString(futureTime_30min)) - (DateTime.Now.DayOfYear*86400 +DateTime.Now.TimeOfDay.TotalSeconds));
			
			SetTime(remainTime,remainSec);
			SetTime(remainTime2,remainSec);
			
			if( remainSec <= 0){
				// Returning the flag to 0 resumes the waiting countdown toward the deadline
				// already stored when showing began.
				PlayerPrefs.SetInt(SpecialOfferTimerShowFlag,0);
				hideSpecialOffer();
			}
		}
	}
	public void OnShow(){
		special.GetComponent<milaTor.Widget.UITween>().ShowAllThisName();
	}
	public void OnClose(){
		special.GetComponent<milaTor.Widget.UITween>().HideAllThisName();
	}
	public bool CanUpdateTime(){
		if(PlayerPrefs.GetInt(SpecialOfferTimerShowFlag) == 1){
			return false;
		}
		return true;
	}
	public void showSpecialOffer(){
		// The scale is written only when it differs. As a result, hideSpecialOffer calls OnClose
		// only on the frame the button actually becomes hidden.
		if(transform.localScale != Vector3.one){
			transform.localScale = Vector3.one;
		}
	}
	public void hideSpecialOffer(){
		if(transform.localScale != Vector3.zero){
			transform.localScale = Vector3.zero;
			OnClose();
		}
	}

	public static void SetTime(Text text,float time){
		if( text != null ){
			text.text = GetTimeString(time);
		}
	}
	/// <summary>
	/// Null entries are logged as errors and skipped, and the rest are still filled.
	/// </summary>
	public static void SetTime(List<Text> timeText,float time){
		string formatTime = GetTimeString(time);
		for( int i = 0 ;i < timeText.Count ; i++){
			if( timeText[i] != null ){
				timeText[i].text = formatTime;
			}
			else{
				Debug.LogError("timeText list has Null object in element index "+i);
			}
		}
	}
	
	static string GetTimeString(float time){
		// Negative times show as zero. Under an hour the format is mm:ss, so 125 gives 02:05.
		// Otherwise it is hh:mm:ss from TimeSpan, whose Hours excludes whole days, so 90000 s
		// shows 01:00:00.
		if(time < 0) time = 0;
		
		string str = string.Empty;
		if(time < 3600){		//少于60分钟
			int min = (int)(time / 60);
			int sec = (int)(time - min * 60);
			str = string.Format("{0:D2}:{1:D2}",min,sec);
		}
		else{
			TimeSpan timeSpan = System.TimeSpan.FromSeconds(time);
			str = string.Format("{0:D2}:{1:D2}:{2:D2}",timeSpan.Hours,timeSpan.Minutes,timeSpan.Seconds);
		}
		return str;
	}
	
	/// <summary>
	/// Returns whole seconds since 1970-01-01 UTC. The epoch value is built on the first call and
	/// reused afterwards.
	/// </summary>
	public static int TotalSecondFormTimeStart(){
		if(!hasInitEpochStart){
			epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			hasInitEpochStart = true;
		}
		return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
	}
	private static System.DateTime epochStart;
	private static bool hasInitEpochStart = false;
}

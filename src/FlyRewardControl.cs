/*
 * Counts down a timer and, when it expires, flies a gift along a random spline and switches the
 * background music to a random gift playlist. The countdown pauses while a gift is showing.
 * ShowOver hides the gift, restores the earlier playlist and restarts the timer. Tapping the gift
 * opens a dialog offering a video; a successful view runs the configured events and ends the show,
 * and each step logs an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using DarkTonic.MasterAudio;
using UnityEngine.Events;

public class FlyRewardControl : MonoBehaviour {
	private string gameBGMusic;

	[SerializeField]
	private FlyFollowSpline _flyFollowSpline;

	/// <summary>
	/// Finds the follower among the children on first use if none was assigned.
	/// </summary>
	public FlyFollowSpline flyFollowSpline{
		get{
			CheckFlyFollowSpline();
			return _flyFollowSpline;
		}
	}
	[Header("")]
	public DialogPanel_FlyReward dialogPanel_FlyReward;

	public GameObject flyingGift;

	[Header("---出现时间间隔（单位：秒）")]
	public float intervalTime = 120;

	[Header("---当前剩余时间（单位：秒）")]
	public float nowTime = 120;
	private bool isShowing;

	[Header("---Gift背景音乐列表（随机）")]
	public List<string> giftBGMusics = new List<string>(){"GIFT"};

	[Header("---飞行曲线列表列表（随机）")]
	public List<CurvySplineBase> pathList = new List<CurvySplineBase>();

	public UnityEvent watchAdSucceedEvents = new UnityEvent();

	// Use this for initialization
	void Start () {
		Init();
	}

	void CheckFlyFollowSpline()
	{
		if(_flyFollowSpline == null)
		{
			_flyFollowSpline = GetComponentInChildren<FlyFollowSpline>();
		}
	}

	public void Init()
	{
		// Decrementing i after a removal rechecks the slot the next element shifted into: with A,
		// null, null, B, both nulls are removed and B is kept.
		for(int i = 0;i < pathList.Count;i++)
		{
			if(pathList[i] == null)
			{
				pathList.RemoveAt(i);
				i--;
			}
		}

		CheckFlyFollowSpline();

		flyingGift.gameObject.SetActive(false);

		nowTime = intervalTime;
	}

	// Update is called once per frame
	public void Update () {
		if(isShowing)
		{
			return;
		}

		// Example: with intervalTime 120, the gift appears about 120 scaled seconds after Init or
		// after the last show ended, because the timer is frozen while isShowing.
		if(nowTime <= 0)
		{
			StartShow();
		}
		else
		{
			nowTime -= Time.deltaTime;
		}
	}

	public void StartShow()
	{
		ChangeToGiftStateMusic();

		flyingGift.gameObject.SetActive(true);

		isShowing = true;

		flyFollowSpline.Spline = RandomGiftPath();

		flyFollowSpline.ReStart();

		GoogleAnalyticsLogEvent("Fly Git StartShow",Application.loadedLevelName,string.Empty,0);

		Debug.Log(gameObject.name + " StartShow " + flyFollowSpline.Spline.gameObject.name + " --> Time " + Time.time,gameObject);
	}

	public CurvySplineBase RandomGiftPath()
	{
		if(pathList.Count  == 0)
		{
			Debug.LogError("Empty Gift path",gameObject);
			return flyFollowSpline.Spline;
		}

		// Picks a uniform index: with three paths the range is 0 to 299, and the remainder is 0, 1
		// or 2.
		int index = Random.Range(0, pathList.Count * 100) % pathList.Count;
		return pathList[index];
	}

	public void ShowOver()
	{
	   Debug.Log(gameObject.name + " ShowOver --> Time " + Time.time,gameObject);
		flyingGift.gameObject.SetActive(false);
		nowTime = intervalTime;

		isShowing = false;

		ChangeToNormalMusic();
	}

	public void OnWatchAdSucceed()
	{
		if (watchAdSucceedEvents != null)
			watchAdSucceedEvents.Invoke();
		Close();

		Debug.Log("close");

		GoogleAnalyticsLogEvent("Fly Git OnWatchAdSucceed",Application.loadedLevelName,string.Empty,0);
	}

	public void Close()
	{
		ShowOver();
	}

	public void OnClickGift()
	{
		dialogPanel_FlyReward.ShowInfo("Get a gift by watching a short video!", null, false, OnWatchAdSucceed, OnNoAD);

		GoogleAnalyticsLogEvent("Fly Git On Click Gift",Application.loadedLevelName,string.Empty,0);
	}

	public void OnNoAD()
	{
		dialogPanel_FlyReward.ShowInfo("No Ad Available!\n PLEASE CHECK YOUR INTERNET CONNECTION");
	}

	//切换到音乐

	public void ChangeToGiftStateMusic()
	{
		// Remembers the controller's start playlist so ChangeToNormalMusic can restore it.
		gameBGMusic = DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController", true).startPlaylistName;
		string targetGiftMusic = RandomGiftBgMusic();

		DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", targetGiftMusic);
	}

	public string RandomGiftBgMusic()
	{
		List<string> randomMusicList = new List<string>();
		randomMusicList.AddRange(giftBGMusics);
		//清除旧的
		randomMusicList.Remove(gameBGMusic);

		// The current game playlist is removed so the gift music differs from it; if nothing is
		// left, the game playlist stays.
		if (randomMusicList.Count == 0)
		{
			return gameBGMusic;
		}

		int index = Random.Range(0, randomMusicList.Count * 100) % randomMusicList.Count;

		return randomMusicList[index];
	}

	public void ChangeToNormalMusic()
	{
		DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", gameBGMusic);
		gameBGMusic = string.Empty;
	}

	public static void GoogleAnalyticsLogEvent(string eventCategory,string eventAction,string eventLabel, long value)
	{
		// Logs only when the analytics instance exists.
		if(GoogleAnalyticsV4.getInstance() != null) GoogleAnalyticsV4.getInstance().LogEvent(eventCategory,eventAction,eventLabel,value);
	}
}

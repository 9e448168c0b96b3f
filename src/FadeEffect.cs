/*
 * Fades a full-screen Image from transparent to black and back, optionally loading a scene at the
 * black point. Static entry points create one "FadeCanvas" instance stored in single; only the
 * scene-changing variants keep it across loads. Tweens use SetUpdate(true), so they ignore
 * Time.timeScale. After the fade out, FadeOver2 sends mfun to mobj if one is set and destroys the
 * object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour {
	public Image fader;
	public GameObject mobj;
	public string mfun;
	public float ftime;
	public float keeptime;
	public static FadeEffect single;
	public string SceneName;
	public static string LastSceneName;
	void Start () {
	}
	void Update () {
	}
	
	void LoadSceneAndFadeOut()
	{
		Application.LoadLevel (SceneName);
	  // The fade out starts after keeptime, so the screen stays black that long after the load
	  // call.
	  fader.DOFade(0,ftime).SetEase(Ease.Linear).SetUpdate(true).OnComplete (FadeOver2).SetDelay(keeptime);
	}



	
	void FadeOver2()
	{
        if (mobj != null)
        {
            mobj.SendMessage(mfun);
        }
        Destroy(gameObject);
	}

	void FadeOver()
	{
		// With ftime 0.5 and keeptime 0.2, the image fades in over 0.5 s, stays black for 0.2 s,
		// then fades out over 0.5 s.
		fader.DOFade(0,ftime).SetEase(Ease.Linear).SetUpdate(true).OnComplete (FadeOver2).SetDelay(keeptime);
	}

	
	public void StartFade()
	{
		fader.color = new Color(0,0,0,0);
		fader.DOFade(1,ftime).SetEase(Ease.Linear).SetUpdate(true).OnComplete(FadeOver);
	}
	public void StartFadeChangeScene()
	{
		fader.color = new Color(0,0,0,0);
		fader.DOFade(1,ftime).SetEase(Ease.Linear).SetUpdate(true).OnComplete(LoadSceneAndFadeOut);
	}


	
	static public void DoFade(float ftime, GameObject messobj = null, string messfun = "", float keeptime = 0)
	{
		if (single == null) {
			single = (GameObject.Instantiate(Resources.Load("FadeCanvas")) as GameObject).GetComponent<FadeEffect>();
			single.ftime = ftime;
			single.keeptime = keeptime;
			single.mobj = messobj;
			single.mfun = messfun;
			single.StartFade();
		}
	}
	
	static public void BackLastScene(float ftime = 0.5f,float keeptime = 0.2f)
	{
		if (single == null) {
				single = (GameObject.Instantiate(Resources.Load("FadeCanvas")) as GameObject).GetComponent<FadeEffect>();
			GameObject.DontDestroyOnLoad(single);
			single.ftime = ftime;
			single.keeptime = keeptime;
			// Swaps the two names: it loads the stored previous scene and records the current one,
			// so repeated calls alternate between the two scenes.
			single.SceneName = LastSceneName;
			LastSceneName =  Application.loadedLevelName;
			single.StartFadeChangeScene();
		}
	}

	static public void DoChangeScene(string sceneName = "",float ftime=0.5f,float keeptime = 0.2f)
	{
		if (single == null)
		{
			single = (GameObject.Instantiate(Resources.Load("FadeCanvas")) as GameObject).GetComponent<FadeEffect>();
			GameObject.DontDestroyOnLoad(single);
			single.ftime = ftime;
			single.keeptime = keeptime;
			single.SceneName = sceneName;
			LastSceneName = Application.loadedLevelName;
			single.StartFadeChangeScene();
		}
	}
}

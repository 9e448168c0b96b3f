/*
 * Plays a show/hide UI tween transition around either a scene load or a callback. StartChange
 * creates one persistent "changerAnim" instance and calls StartAni, which picks the slider or
 * vehicle tween list and shows it. After the show duration plus delayActionTime, InvokeAction runs
 * the action and then either loads targetScene asynchronously or goes straight to hiding. After
 * the hide duration plus delayFinishAction, FinishAni runs the finish callback and deactivates the
 * object. inActioning is true from StartAni until FinishAni.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeSceneAnim : MonoBehaviour
{
    public bool debugLog = true;
    private float startTime;
    private float invokeActionTime;
    public bool inActioning = false;
    public float delayActionTime = 0;
    public float delayHideTweens = 0.5f;
    public float delayFinishAction = 0;
    public bool isLevelAnim;
    public ImageSpriteSizeSetter giftRender;
    public milaTor.Widget.UITweenList sliderTweens;
    public milaTor.Widget.UITweenList vehicleTweens;
    /// <summary>
    /// Level animations use sliderTweens and the rest use vehicleTweens; StartAni assigns
    /// isLevelAnim before this is read.
    /// </summary>
    milaTor.Widget.UITweenList targetTweens { get { return isLevelAnim ? sliderTweens : vehicleTweens; } }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    public AsyncOperation async;
    public string targetScene;
    public System.Action targetAction = null;
    public System.Action targetFinishAction = null;
    static ChangeSceneAnim changer = null;

    /// <summary>
    /// Overwrites the stored scene and callbacks; delayed steps read these fields only when they
    /// fire.
    /// </summary>
    public void StartAni(bool _isLevelAnim , string scene , System.Action action, System.Action finishAction)
    {
        if (debugLog)
        {
            Debug.Log(this.gameObject.name +"StartAni -> " + isLevelAnim + " -> Time " + Time.unscaledTime, this.gameObject);
        }
        this.startTime = Time.unscaledTime;
        this.isLevelAnim = _isLevelAnim;
        if (giftRender != null)
        {
            giftRender.SetSprite(Resources.Load<Sprite>(Main.Sington().nowPlayerData.icon));
        }
        UnlockTypePanel.ToggleOjectActive(sliderTweens.gameObject, isLevelAnim);
        UnlockTypePanel.ToggleOjectActive(vehicleTweens.gameObject, !isLevelAnim);
        this.gameObject.SetActive(true);
        targetScene = scene;
        targetAction = action;
        targetFinishAction = finishAction;
        inActioning = true;
        StartShowTweens();
    }

    public void StartShowTweens()
    {
        var time = targetTweens.ShowTweens();
        if (debugLog)
        {
            Debug.Log(this.gameObject.name +" -> StartTweens -> " + time + " -> Time " + Time.unscaledTime, this.gameObject);
        }
        // The action fires after the returned show duration plus delayActionTime; for example, a
        // 1.2 s show with delayActionTime 0 fires at 1.2 s.
        DOVirtual.DelayedCall(time+delayActionTime, InvokeAction);
    }

    public void InvokeAction()
    {
        invokeActionTime = Time.unscaledTime;
        if (debugLog)
        {
            Debug.Log(this.gameObject.name +"InvokeAction -> " + isLevelAnim + " use Time  " + (invokeActionTime - startTime) + " -> Time " + Time.unscaledTime, this.gameObject);
        }
        if (targetAction != null)
        {
            targetAction();
        }
        // The callback-only overload passes string.Empty, so no scene loads and hiding starts
        // after delayHideTweens.
        if (!string.IsNullOrEmpty(targetScene))
        {
            StartCoroutine(LoadScene());
        }
        else
        {
            DOVirtual.DelayedCall(delayHideTweens, StartHideTweens);
        }
    }

    private IEnumerator LoadScene()
    {
        yield return new WaitForEndOfFrame();
        async = Application.LoadLevelAsync(targetScene);
        // Activation is held back until progress reaches 0.9, the point where Unity has loaded the
        // scene and waits for allowSceneActivation; only then is it allowed and the hide
        // scheduled.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }
        async.allowSceneActivation = true;
        yield return new WaitForEndOfFrame();
        DOVirtual.DelayedCall(delayHideTweens, StartHideTweens);
    }

    private void StartHideTweens()
    {
        var time = targetTweens.HideTweens();
        if (debugLog)
        {
            Debug.Log(this.gameObject.name +" -> StartHideTweens -> " + time + " -> Time " + Time.unscaledTime, this.gameObject);
        }
        // FinishAni runs after the hide duration plus delayFinishAction.
        DOVirtual.DelayedCall(time+delayFinishAction, FinishAni);
    }

    public void FinishAni()
    {
        if (debugLog)
        {
            Debug.Log(this.gameObject.name +"InvokeAction -> " + isLevelAnim + " total use Time  " + (Time.unscaledTime - startTime) + " -> Time " + Time.unscaledTime, this.gameObject);
        }
        inActioning = false;
        if (targetFinishAction != null)
        {
            targetFinishAction();
        }
        // The object is deactivated rather than destroyed, so the static instance is reused by the
        // next StartChange.
        this.gameObject.SetActive(false);
    }

    public static void StartChange(bool isLevelAnim,string scene)
    {
        StartChange(isLevelAnim, scene, null, null);
    }

    public static void StartChange(bool isLevelAnim , System.Action action , System.Action finishAction = null)
    {
        StartChange(isLevelAnim, string.Empty, action, finishAction);
    }

    public static void StartChange(bool isLevelAnim,string scene, System.Action action, System.Action finishAction)
    {
        if (changer == null)
        {
            // Created only once and kept across loads. When InGameRule.Instance exists, its UI
            // canvas camera is copied to this canvas.
            changer = ((GameObject)GameObject.Instantiate(Resources.Load("changerAnim"))).GetComponent<ChangeSceneAnim>();
            GameObject.DontDestroyOnLoad(changer.gameObject);
            changer.name = "changerAnim";
            if (InGameRule.Instance != null)
            {
                changer.GetComponent<Canvas>().worldCamera = InGameRule.Instance.ui.GetComponent<Canvas>().worldCamera;
            }
        }
        changer.StartAni(isLevelAnim, scene, action, finishAction);
    }
}

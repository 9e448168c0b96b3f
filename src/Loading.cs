/*
 * Drives a loading screen: the target scene name is stored statically before the loading scene
 * opens, then an instance either loads it asynchronously while mirroring progress into text and
 * fill images, or counts down keepTime and hands off to FadeEffect. The static helpers reset
 * TimeManager.scale and start scene changes through transition animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PromotSystemLibrary;
using EnhancedUI.EnhancedScroller;

public class Loading : MonoBehaviour {
    //关卡进度条
    public static string loadName;          //加载的场景的名字,用于异步加载
    private AsyncOperation async;           //异步操作
    private int progress;					    //进度
    public float value;                     //进度条值
    public float keepTime;						//Loading的时间,如果是同步会用到
    public bool isAsync = true;             //加载的时候是否异步
    private float totleTime;						//总的keep的时间
    private bool isStart;						//是否使用异步的时候开始读条了

    public Text LoadingText;
    public Image LoadingImageProfession;
    public Image LoadingImageSchool;

    public GameObject bgGroupProfession;
    public GameObject bgGroupSchool;

    private static System.Action jr;

    void Awake() {
    }

    void Start() {
        TimeManager.scale = 1.0f;
        totleTime = keepTime;//进行时间赋值
        if( isAsync ) {
            // Called by name after one second, so the loading screen shows briefly before loading
            // begins.
            Invoke( "StartLoadScene" , 1);//开始加载场景
        }
    }

    void StartLoadScene() {
        // Set in the same call that starts the coroutine, whose first step assigns async before
        // yielding, so once isStart is true Update finds async assigned.
        isStart = true;
        StartCoroutine( loadScene() );
    }

    IEnumerator loadScene() {
        async = Application.LoadLevelAsync( loadName );
        yield return async;
    }

    void OnGUI() {
    }

    void Update() {
        if( isAsync ) {
            if( isStart ) {//如果开始加载了
                progress = (int)( async.progress * 100 );//班场景异步加载的进度直接传递给mprogress
                value = async.progress;
                if( LoadingText!=null ) {
                    LoadingText.text = progress.ToString() + "%";
                }
                LoadingImageProfession.fillAmount = async.progress;
                if( LoadingImageSchool !=null ) {
                    LoadingImageSchool.fillAmount = async.progress;
                }
            }
        } else {//如果进行同步加载
            // If keepTime starts at 0 this branch is taken at once, so the division below never
            // runs with totleTime at 0.
            if( keepTime <= 0 ) {//如果逻辑Loading时间已经为0
                /*** 把新场景加载到内存***/
                FadeEffect.DoChangeScene( loadName , 0.5f , 0.2f );
            } else {//逻辑时间不为0
                keepTime -= Time.deltaTime;
                // With keepTime 2, after 0.5 seconds keepTime is 1.5 and value is 1 - 1.5 / 2 =
                // 0.25, shown as 25%.
                value = 1 - keepTime / totleTime;
                if( LoadingText!=null ) {
                    LoadingText.text = (int)( value * 100 ) + "%";
                }
            }
        }
    }

    /// <summary>
    /// 异步加载场景，添加切场动画
    /// </summary>
    /// <param name="sceneName">要加载的场景名</param>
    /// <param name="loadingScene">加载场景的名称</param>
    public static void LoadScene( string sceneName , string loadingScene )
    {
        loadName = sceneName;
        ChangeScene.StartChange( loadingScene , 2 );
    }

    public static void LoadIngameScene(bool isLevelAnim)
    {
        TimeManager.scale = 1.0f;
        ChangeSceneAnim.StartChange(isLevelAnim, InGameRule.Instance.LoadLevelAfterAnim, InGameRule.Instance.ui.CheckStartGameInterstitialAd);
    }

    public static void LoadCoverScene()
    {
        TimeManager.scale = 1.0f;
        ChangeSceneAnim.StartChange(false, () => {
            milaTor.Widget.WidgetManager.Instance.Push(
                milaTor.Widget.WidgetName.Cover,
                true );
        } , null);
    }
}

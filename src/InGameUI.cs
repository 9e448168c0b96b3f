/*
 * Drives the in-game HUD and its pause, fail and win menus. Start refreshes the player button and
 * the medal unlock display, then Init hides every menu, and InitToLevelStart resets the per-level
 * counters and tweens. During play, AddEatItem counts collected items; that count later picks the
 * win title, the star tweens shown and the medals awarded. A death goes through ShowFailMenu,
 * which may offer a one-time save-me before the fail menu, and a finish goes through ShowWinMenu,
 * which records level stats and shows the win buttons after optional tip and rating steps.
 * ToggleMenu is the shared show and hide path, and it sets TimeManager.scale for pause and fail.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using milaTor.Widget;
using GameDataEditor;
using UnityEngine.UI;
using UnityEngine.Events;
using ptncnf;

public class InGameUI : SDKComponent {
    public Camera uiCamera;
    public InGameRule gameRule;
    public ParticleSystem skinChangeEffect;

    [Header("Player Button Infos")]
    public List<string> changePlayerTweens = new List<string>();
    public ImageSpriteSizeSetter playerButtonIcon;
    public PropertyDisplayer[] playerMedalUnlockProperty;
    public List<UITween> inGameStarTweens = new List<UITween>();
    // the sound would play when player add an star 
    public List<string> inGameStarAdditionSound = new List<string>();
    /// <summary>
    /// Reset to zero by InitToLevelStart and read by ShowWinMenu as this run's time for the
    /// best-time check and analytics; no code in this class advances it.
    /// </summary>
    public float gameTime = 0;

    [Header("Menu Infos")]
    public float menuShowDuration = 0.5f;
    public float menuHideDuration = 0.5f;
    public string failSound = "DeathItem";
    public List<string> winMenuTitleInfo = new List<string>();
    public List<UITween> winMenuStarTweens = new List<UITween>();


    [Header("Level Infos")]
    public int eatItemCount = 0;
    public string levelInfoTweenName;
    public UnityEngine.UI.Text levelText;
    public GameObject pauseMenu;
    public GameObject failMenu;
    public GameObject winMenu;
    public UITweenList winOverItemTween;
	public UnityEngine.UI.Text winMenuTitle;

    [Header("Saveme Infos")]
    public bool hasUseSaveMe;
    public bool inEditorTestSaveMeCount;
    /// <summary>
    /// Minimum collected items before save-me is offered. With the default -1 every count
    /// qualifies, so only the checkpoint and one-use rules apply.
    /// </summary>
    public int minEatItemCountToUseSaveme = -1;
    public SavemePanel savemepanel;
    private bool hasShowAd = false;
    /// <summary>
    /// Makes CheckStartGameInterstitialAd skip its first call on this instance without showing an
    /// ad.
    /// </summary>
    private bool ignoreFirstStartShow = true;

    public GDELevelDataData nowLevelData
    {
        get
        {
            return Main.Sington().level;
        }
    }

    /// <summary>
    /// Frash PlayerButtonState.
    /// </summary>
    /// <param name="playChangeEffect">If set to <c>true</c> play change effect.</param>
    public void FreshPlayerButtonState(bool playChangeEffect = false)
    {
        // Loads the icon for the currently selected player data. The effect plays only when asked
        // for and when a particle system is assigned.
        playerButtonIcon.SetSprite(UnlockTypePanel.GetIcon<GDEPlayerData>(Main.Sington().nowPlayerData));

        // set button anim state
        if (playChangeEffect && skinChangeEffect != null) skinChangeEffect.Play();
    }

    [ContextMenu("FreshPlayerAutoUnlockState")]
    public void FreshPlayerAutoUnlockState()
    {
        // Looks up the next player unlockable by medals; an empty result means nothing is left to
        // unlock, so the progress display is hidden.
        var nextUnlockablePlayer = Main.GetNextMedalUnlock();
        // set Unlock progress state
        if (!nextUnlockablePlayer.IsNullOrEmpty())
        {
            var medalCount = Main.Sington().GetMedalCount(nextUnlockablePlayer.unLockItem.needMedalType);
            //Medal System.
            PropertyDisplayer.SetFullValue(playerMedalUnlockProperty, nextUnlockablePlayer.unLockItem.needMedal);
            // The displayers get the medals required as their full value and the medals owned as
            // their fill, e.g. 7 of 10.
            PropertyDisplayer.Fill(playerMedalUnlockProperty, medalCount);
            UnlockTypePanel.ToggleOjectActive(true, playerMedalUnlockProperty);

            // change player button state
            // be sure to hide it and then show it again
            UITween.SetTweenHide(changePlayerTweens);
            
            // The change-player tween is shown again only when owned medals reach the requirement;
            // otherwise it stays hidden after the reset above.
            if (medalCount >= nextUnlockablePlayer.unLockItem.needMedal)
            {
                UITween.ShowTween("changePlayer");
            }
        }
        // hide it if all unlockable player have been unlock
        else
        {
            // change player button state
            UITween.SetTweenHide(changePlayerTweens);

            UnlockTypePanel.ToggleOjectActive(false, playerMedalUnlockProperty);
        }
    }
        
    public void AddEatItem()
    {
        // The count is clamped to the last index, so extra items reuse the final star tween and
        // sound. For example, with three tweens the fourth and fifth items both use index 2. The
        // tween list must not be empty. The counter rises only after both lookups have used the
        // old value.
        inGameStarTweens[Mathf.Clamp(eatItemCount, 0, inGameStarTweens.Count - 1)].Show();
        if (inGameStarAdditionSound.Count > 0)
        {
            SoundSetting.PlaySound(inGameStarAdditionSound[Mathf.Clamp(eatItemCount, 0, inGameStarAdditionSound.Count - 1)]);
        }
        ++eatItemCount;
    }

    /// <summary>
    /// The player button and unlock display are refreshed before Init deactivates the menus.
    /// </summary>
    void Start()
    {
        FreshPlayerButtonState();

        FreshPlayerAutoUnlockState();

        Init();
    }

    public void Init()
    {
        // The pause menu is optional, while the fail and win menus are used without a null check.
        // Killing tweens by the menu object also cancels any delayed hide queued by ToggleMenu, so
        // that hide cannot run later.
        if (pauseMenu != null)
        {
            pauseMenu.SetActive(false);
            DOTween.Kill(pauseMenu, false);
        }

        DOTween.Kill(failMenu, false);
        failMenu.SetActive(false);

        DOTween.Kill(winMenu, false);
        winMenu.SetActive(false);
    }

    public void InitToLevelStart(bool ignoreLevelInfoTween, float delayShow = 0)
    {
        // Clears the per-level time and item count and calls SetShow on every HUD and win star
        // tween before a level starts.
        gameTime = 0;
        eatItemCount = 0;
        for (int i = 0; i < inGameStarTweens.Count; ++i) inGameStarTweens[i].SetShow();
        levelText.text = nowLevelData.name;
        // When the level info tween is skipped it is set straight to its target; otherwise it is
        // prepared and then played after delayShow seconds.
        if (ignoreLevelInfoTween)UITween.SetTweenTarget(levelInfoTweenName);
        else
        {
            UITween.SetTweenShow(levelInfoTweenName);
            DOVirtual.DelayedCall(delayShow, ()=> 
            {
                UITween.ShowTween(levelInfoTweenName);
            });
        }
        for (int i = 0; i < winMenuStarTweens.Count; ++i)
        {
            winMenuStarTweens[i].SetShow();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool CanControlNow
    {
        get
        {
            // Control needs a running rule with a current level and player, and the player must be
            // neither finished nor dead.
            var player = gameRule.inRuning && gameRule.currentLevel != null && gameRule.currentLevel.player != null ? 
                gameRule.currentLevel.player : null;

            return player != null &&
                player.currentState != BeltPlayer.PlayerState.Finish &&
                player.currentState != BeltPlayer.PlayerState.Death;

        }
    }

    public void JumpItem()
    {
        if (CanControlNow)
        {
            gameRule.currentLevel.player.JumpItem();
        }
    }

    public void OnPause()
    {
        // Pausing stops the belt, requests an interstitial ad and opens the pause menu at once
        // with TimeManager.scale set to 0.
        if (CanControlNow && pauseMenu != null)
        {
            if (gameRule.currentLevel != null)
            {
                gameRule.currentLevel.ToggleBelt(false);
            }
            SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
            ToggleMenu(pauseMenu, "pause", true, 0, true);
        }
    }

    public void OnResume()
    {
        // Unlike OnPause, this does not check CanControlNow, so it also runs when
        // DetectAndHideMenu closes the pause menu. The menu is deactivated and the time scale
        // restored after menuHideDuration.
        if (pauseMenu != null)
        {
            if(gameRule.currentLevel)
            {
                gameRule.currentLevel.ToggleBelt(true);
            }
            ToggleMenu(pauseMenu, "pause", false, menuHideDuration, true);
        }
    }

    public void OnRestart()
    {
		Loading.LoadIngameScene(true);
    }

    public void OnNextLevel()
    {        
        // Advances the level index and reloads the game scene; on the last level it opens level
        // selection instead.
        if(Main.HasNextLevel())
        {
            Main.Sington().nowLevel++;            
			Loading.LoadIngameScene(true);
        }
        else
        {
            OnLevelSelect();
        }
    }

    public void OnLevelSelect()
    {
        WidgetManager.Instance.Push(WidgetName.LevelSelectPanel, true, true);
    }

    public void OnCoverLevelSelect()
    {        
        // The cover widget is pushed first so that level selection sits on top of it.
        WidgetManager.Instance.Push(WidgetName.Cover, true, true);
        WidgetManager.Instance.Push(WidgetName.LevelSelectPanel, true, true);
    }

    public void OnBackCover()
    {
		Loading.LoadCoverScene();
    }
		
    public void ShowFailMenu()
    {
        // The death count rises on every call, even when save-me is then offered. Save-me needs a
        // checkpoint, enough collected items and no earlier use. For example, with the default -1
        // minimum and a checkpoint set, only an earlier save-me blocks it.
        nowLevelData.deathCount++;
        var useSavemeFlag = gameRule.currentLevel.lastCheckPoint != null && eatItemCount >= minEatItemCountToUseSaveme;
        useSavemeFlag &= !hasUseSaveMe;
        if (useSavemeFlag)ShowSaveme();
        else ShowFailMenuWithoutCheck();
    }

    public void ShowSaveme()
    {
        // The panel is loaded from Resources and parented to this UI only on first use, then
        // reused; SetParent with false keeps its local layout. Success calls SaveMeSuccess, and
        // the other callback falls through to the fail menu.
        if (savemepanel == null)
        {
            var prefab = Resources.Load<GameObject>("UIPrefab/SavemePanel");
            var panelObj = Instantiate<GameObject>(prefab);
            panelObj.transform.SetParent(transform,false);
            savemepanel = panelObj.GetComponent<SavemePanel>();
        }
        SavemePanel.Show(savemepanel, SaveMeSuccess, ShowFailMenuWithoutCheck);
    }
    /// <summary>
    /// Marks save-me as used so ShowFailMenu stops offering it, returns the level to its last
    /// checkpoint and closes the panel. InitToLevelStart does not clear the flag.
    /// </summary>
    public void SaveMeSuccess()
    {
        AnalyticsEvent.LogItemSuccessEvent("UseSaveme " + Main.Sington().level.Key);
        hasUseSaveMe = true;
        gameRule.currentLevel.UseCheckPointState();
        WidgetManager.Instance.Pop(milaTor.Widget.WidgetName.SavemePanel, true);
    }
    void ShowFailMenuWithoutCheck()
    {
        CheckShowRewardAd();
        ToggleMenu(failMenu, "fail", true, 0, true);
    }
        
    void CheckShowRewardAd()
    {
        // Ads here follow only a used save-me. A ready reward ad is preferred, and an interstitial
        // is the fallback.
        if (hasUseSaveMe)
        {
            if (SDKManager.Instance().IsRewardAdReady())
            {
                SDKManager.Instance().WatchRewardAd(this);
            }
            else
            {
                SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
            }
        }
    }

    /// <summary>
    /// These ad-pacing counters are read and written through the user data object returned by
    /// GetUserData rather than stored on this component.
    /// </summary>
    private int totalCompleteCount
    {
        get
        {
            return Main.Sington().GetUserData().totalCompleteCount;
        }
    }

    private int preShowAdCount
    {
        get
        {
            return Main.Sington().GetUserData().preShowAdCount;
        }
        set
        {
            Main.Sington().GetUserData().preShowAdCount = value;
        }
    }

    private int adIntervalCount
    {
        get
        {
            return Main.Sington().GetUserData().adIntervalCount;
        }
    }

    private int tempPreshowAdCount
    {
        get
        {
            return Main.Sington().GetUserData().tempPreshowAdCount;
        }
        set
        {
            Main.Sington().GetUserData().tempPreshowAdCount = value;
        }
    }

    private int tempForceAdInterval
    {
        get
        {
            return Main.Sington().GetUserData().tempForceAdInterval;
        }
        set
        {
            Main.Sington().GetUserData().tempForceAdInterval = value;
        }
    }

    /// <summary>
    /// Shows a start-of-game interstitial only after two pacing windows have passed. Example: with
    /// 10 completions, preShowAdCount 5 and interval 3, the first check passes since 10 &gt;= 8. A
    /// tempPreshowAdCount of -1 becomes 5, and a temp interval of 2 passes since 10 &gt;= 7. If an
    /// ad is ready, preShowAdCount becomes 9 and tempPreshowAdCount becomes 11, so the next call
    /// with 10 completions stops at the first check.
    /// </summary>
    public void CheckStartGameInterstitialAd()
    {
        if (ignoreFirstStartShow)
        {
            ignoreFirstStartShow = false;
            Debug.LogError("Ignore First Start Show : -> Time " + Time.time);
            return;
        }
        if (totalCompleteCount < preShowAdCount + adIntervalCount)
        {
            Debug.LogError("Count Limit Ad Interval :" + adIntervalCount + " now total " + totalCompleteCount + " pre show " + preShowAdCount + " -> Time " + Time.time);
            return;
        }

        // A value of -1 marks the temporary baseline as unset, so it starts from the regular
        // baseline.
        if (tempPreshowAdCount == -1)
        {
            tempPreshowAdCount = preShowAdCount;
        }

        // Caps the temporary interval so the second check never waits longer than adIntervalCount
        // past its own baseline.
        if (tempForceAdInterval > adIntervalCount)
        {
            tempForceAdInterval = adIntervalCount;
        }
        if (totalCompleteCount < tempPreshowAdCount + tempForceAdInterval)
        {
            Debug.LogError("Temp Count Limit Ad Interval :" + tempForceAdInterval + " now total " + totalCompleteCount + " temp pre show " + tempPreshowAdCount + " -> Time " + Time.time);

            return;
        }

        if (SDKManager.Instance().IsInterstitialAdReady() || SDKManager.Instance().IsInterstitialHouseAdReady() || SDKManager.Instance().IsFullScreenInterstitialHouseAdReady())
        {
            Debug.LogError("Display Ad In totalCompleteCount:" + totalCompleteCount + " tempPreshowAdCount " + tempPreshowAdCount + " pre show " + preShowAdCount + " -> Time " + Time.time);

            SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
            preShowAdCount = preShowAdCount + adIntervalCount + 1;
            tempPreshowAdCount = totalCompleteCount + 1;
        }
        else
        {
            // When no ad is ready the counters are left unchanged, so a later call can try again.
            Debug.LogError("wait for Ad Ready to display In totalCompleteCount:" + totalCompleteCount + " tempPreshowAdCount " + tempPreshowAdCount + " pre show " + preShowAdCount + " -> Time " + Time.time);

        }
    }

    public void HideFailMenu()
    {
        ToggleMenu(failMenu, "fail", false, menuHideDuration);
    }
		
    [ContextMenu("ShowWinMenu")]
    public void ShowWinMenu()
    {
        // The completion is recorded before any UI: the level's complete flag, the global
        // completion count and the level's finish count are all updated on each call.
        nowLevelData.isComplete = true;
        Main.Sington().GetUserData().totalCompleteCount++;
        nowLevelData.finishCount++;
        // A best time of 0 or less counts as unset, so the first finish sets it.
        if (nowLevelData.bestTime <= 0 || nowLevelData.bestTime > gameTime)
        {
            nowLevelData.bestTime = gameTime;
        }
        AnalyticsEvent.LogEvent(string.Format(
            "Level:{0}, useTime:{1:f1}, BestTime:{2:f1}, Death:{3}, Finish:{4}", Main.Sington().nowLevel,
            gameTime, nowLevelData.bestTime, nowLevelData.deathCount, nowLevelData.finishCount));

        // The win menu passes false, so TimeManager.scale is left unchanged, unlike pause and
        // fail.
        ToggleMenu(winMenu, "win", true, 0, false);
        UITween.SetTweenShow("winOver");
        winOverItemTween.SetTweensInitShow();
        // Earned stars are first hidden and then shown one by one below, up to the number of star
        // tweens.
        for (int i = 0; i < eatItemCount && i < winMenuStarTweens.Count; ++i)
        {
            winMenuStarTweens[i].SetHide();
        }
		// The title list is indexed by the clamped item count, so counts beyond the list reuse its
		// last entry.
		winMenuTitle.text = winMenuTitleInfo[Mathf.Clamp(eatItemCount, 0, winMenuTitleInfo.Count - 1)];
        var eatItemInterval = 0.5f;
        var totalDelayShow = menuShowDuration;
        // Each earned star appears 0.5 s after the previous one, starting after menuShowDuration.
        // With 0.5 s and three items, the stars appear at 1.0, 1.5 and 2.0 s.
        for (int i = 0; i < eatItemCount && i < winMenuStarTweens.Count; ++i)
        {
            totalDelayShow += eatItemInterval;
            DOVirtual.DelayedCall(totalDelayShow, winMenuStarTweens[i].Show);
        }
        // Medals are added only when this run beats the level's stored medal count, passing the
        // old and new counts, and the stored value is then raised.
        if (nowLevelData.nowMedal < eatItemCount)
        {
            Main.Sington().AddMedal(nowLevelData.nowMedal, eatItemCount);
            nowLevelData.nowMedal = eatItemCount;
        }

        // Refreshes the unlock display so newly earned medals show at once.
        FreshPlayerAutoUnlockState();

        if (Main.HasNextLevel())
        {
            // Marks the following level's data as unlocked.
            Main.GetLevelData(Main.Sington().nowLevel + 1).isunlock = true;
        }

        ShowWinMenuWithCheckLastLevel();
    }

    public void ShowWinMenuWithCheckLastLevel()
    {
        // On the last level a tip widget is shown first, and the win flow continues from its
        // callback.
        if (!Main.HasNextLevel()) ItemsTipW.ShowItemsTipW(WidgetName.ChristmasTip, ShowWinMenuWithoutUnlockCheck);
        else ShowWinMenuWithoutUnlockCheck();
    }

    void ShowWinMenuWithoutUnlockCheck()
    {
        CheckShowRewardAd();
        // The win buttons appear only when the rating handler calls ShowWinMenuButton back.
        RatemeLevelHandler.Instance.CompleteLevel(Main.Sington().nowLevel.ToString(), ShowWinMenuButton);
    }

    public void ShowWinMenuButton()
    {
        UITween.ShowTween("winOver");
        winOverItemTween.ShowTweens();
    }

    public void HideWinMenu()
    {
        ToggleMenu(winMenu, "win", false, menuHideDuration, false);
    }
		
    /// <summary>
    /// Closes whichever menus are open and returns menuHideDuration if any was closed, otherwise 0,
    /// so a caller can wait for the hide to finish.
    /// </summary>
    public float DetectAndHideMenu()
    {
        var anyMenuHidden = false;
        if (pauseMenu != null && pauseMenu.activeSelf)
        {
            OnResume();
            anyMenuHidden = true;
        }
		
        if (failMenu.activeSelf)
        {
            HideFailMenu();
            anyMenuHidden = true;
        }

        if (winMenu.activeSelf)
        {
            HideWinMenu();
            anyMenuHidden = true;
        }

        return anyMenuHidden ? menuHideDuration : 0;
    }

    /// <summary>
    /// Opening kills any pending delayed hide tagged with this menu, sets TimeManager.scale to 0
    /// when asked, activates the menu and plays its tween. Closing plays the hide tween at once and
    /// deactivates the menu after inActivedelay, restoring the scale to 1 when asked. The delayed
    /// call ignores Unity's time scale and uses the menu as its id, so a later open or Init can
    /// cancel it.
    /// </summary>
    public static void ToggleMenu(GameObject menu, string tweenName, bool show, float inActivedelay, bool setTimeScale = true)
    {
        
        // delay show
        if (show)
        {
            DOTween.Kill(menu, false);
            if (setTimeScale) TimeManager.scale = 0;
            menu.SetActive(true);
            UITween.ShowTween(tweenName);
        }
        // use interval hide it
        else
        {
            DOVirtual.DelayedCall(inActivedelay, ()=> 
            { 
                if (setTimeScale)TimeManager.scale = 1; 
                menu.SetActive(false); 
            }, true).SetId(menu);
            UITween.HideTween(tweenName);
        }
    }

    public static string GetTimeText(float value)
    {
        // Splits seconds into whole minutes and seconds, truncating fractions. For example, 125.7
        // gives 2 and 5 and returns 02:05.
        var minutes = (int)(value / 60f);
        var seconds = (int)(value - minutes * 60);
        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }

}

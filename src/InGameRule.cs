/*
 * Runs the level flow as a scene singleton. Levels are loaded from Resources and placed at level ×
 * levelPositionOffset along x, and passed levels stay in preLevels until the camera is far enough
 * away. A level's belt starts only after a countdown, any auto-unlock display, and the camera's
 * arrival. Each frame Update also reacts to the player-select widget opening or closing by moving
 * the camera to a preview rig and pausing the belt, fails a jumping player who leaves the screen,
 * and accumulates game time.
 */
using milaTor.Widget;
using milaTor.Widget.Addition;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class InGameRule : MonoBehaviour
{
    static private InGameRule _instance;

    public float levelPositionOffset;

    /// <summary>
    /// True from LoadLevelAfterAnim until the auto-unlock callback returns; Update will not start
    /// the belt meanwhile.
    /// </summary>
    private bool inDisplayPlayerAutoUnlock = false;

    public bool inRuning = false;
    public BeltLevel currentLevel;
    public List<BeltLevel> preLevels = new List<BeltLevel>();
    public InGameUI ui;
    public GameCamera cameraFollow;

    public PlayerSelect playerSelect;
    public EasyPrefabNode playerSelectPrefabLoader;
    public Transform playerSelectPlayerStartPosition;
    public float playerLevelUpOffset = 100;
    public CheckExitGame checkExitGame;
    public bool inChangingPlayer = false;
    public bool preInChangingPlayer = false;

    public float additionControlDelay = 1;
    /// <summary>
    /// Countdown Update runs before the belt may start; reset by level loads and by preview camera
    /// switches when previewCameraTweenDuration is positive.
    /// </summary>
    public float checkInRuningDelay = .1f;

    public string levelCameraName = "LevelCamera";
    public float previewCameraTweenDuration = .5f;
    public string playerCameraName = "PlayerCamera";
    

    public List<UITween> hideInPlayerSelectTweens = new List<UITween>();

    public static InGameRule Instance { get { return _instance; } }

    public void CheckPreLevels()
    {
        for (int i = 0; i < preLevels.Count; i++)
        {
            if (preLevels[i] == null)
            {
                // Destroyed entries are dropped; the i-- keeps the loop from skipping the element
                // that shifts into this slot.
                preLevels.RemoveAt(i);
                i--;
                continue;
            }
            // With levelPositionOffset 20 the limit is 17: a level at x 60 is removed once the
            // camera reaches x 80.
            if (Mathf.Abs(preLevels[i].transform.position.x - cameraFollow.transform.position.x) > levelPositionOffset * .85f)
            {
                // Deactivated first because Destroy only takes effect at the end of the frame.
                preLevels[i].gameObject.SetActive(false);
                Destroy(preLevels[i].gameObject);
                preLevels.RemoveAt(i);
                i--;
            }
        }
    }

    public void LoadLevelAfterAnim()
    {
        WidgetPopAndCacheButton.ClearWidgets();
        Instance.ui.Init();
        LoadNowLevel();

        inDisplayPlayerAutoUnlock = true;
        DOVirtual.DelayedCall(additionControlDelay,DisplayPlayerAutoLevelEnterUnlock);
    }

    public void DisplayPlayerAutoLevelEnterUnlock()
    {
        Main.CheckAndShowLevelEnterAutoUnlock(Main.Sington().nowLevel, EndDisplayPlayerAutoLevelEnterUnlock);
    }

    public void EndDisplayPlayerAutoLevelEnterUnlock(int index)
    {
        inDisplayPlayerAutoUnlock = false;

        // Any index other than -1 switches the current player to that entry's key and reloads the
        // level's player with it.
        if(index != -1)
        {
            Main.Sington().nowPlayer = Main.Sington().playerDatas[index].Key;
            if(currentLevel != null && currentLevel.player != null)
            {
                currentLevel.player.LoadNowData(true);
            }
            ui.FreshPlayerButtonState(true);
        }
    }

    public void LoadNowLevel()
    {
        if (currentLevel != null)
        {
            // Unlike LoadNextLevel, the old level is destroyed outright rather than kept in
            // preLevels.
            Destroy(currentLevel.gameObject);
        }
        ui.InitToLevelStart(true, 0);
        currentLevel = LoadLevel(Main.Sington().nowLevel);
        cameraFollow.ChangeCamera(currentLevel.transform, true);
        checkInRuningDelay = additionControlDelay;
        inRuning = false;
    }

    public void LoadNextLevel(float delay)
    {
        if (!Main.HasNextLevel())
            return;
        if (currentLevel != null)
        {
            preLevels.Add(currentLevel);
        }
        Main.Sington().nowLevel++;
        ui.InitToLevelStart(false, delay);
        currentLevel = LoadLevel(Main.Sington().nowLevel);
        // The camera starts travelling only after delay, so the belt waits delay plus
        // additionControlDelay and then the camera's arrival; 1 s and 1 s give at least 2 s.
        DOVirtual.DelayedCall(delay,() =>
        {
            cameraFollow.ChangeCamera(currentLevel.transform);
        });
        checkInRuningDelay = delay + additionControlDelay;
        inRuning = false;
    }

    BeltLevel LoadLevel(int level)
    {
        var theGameObject = Instantiate(Resources.Load("Level/" + Main.GetLevelKey(level)),
           level * Vector3.right * levelPositionOffset, Quaternion.identity) as GameObject;
        BeltLevel theLevel = theGameObject.GetComponent<BeltLevel>();
        theLevel.LoadLevel();
        ui.hasUseSaveMe = false;

        NextLevelIsUnlock.CheckShowSkipButton();    // 下關是否解鎖
        NextLevelAvailableCheck.CheckShowSkipButton(); // 解鎖下關
        return theLevel;
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        InitPush();
    }

    public void InitPush()
    {
        WidgetManager.Instance.Push(WidgetName.Cover, true, true, false, false, true);
    }

    public void InChangePlayer()
    {
        if(checkExitGame != null)
        {
            // Exit checking runs only while some widget is on the stack.
            checkExitGame.enabled = WidgetManager.Instance.nowStackSize > 0;
        }
        if (currentLevel == null)
            return;
        inChangingPlayer = WidgetManager.Instance.CheckWidget(WidgetName.PlayerSelect);
        // Only the transition matters: the camera and belt are switched once when the select
        // widget appears or disappears, not every frame.
        if (preInChangingPlayer != inChangingPlayer)
        {
            preInChangingPlayer = inChangingPlayer;
            if (inChangingPlayer)
            {
                if(playerSelect == null)
                {
                    // Found from the top widget on first open; the start position is reparented
                    // under the prefab loader so moving the loader carries it along.
                    playerSelect = WidgetManager.Instance.GetTopWidget().GetComponentInChildren<PlayerSelect>();
                    playerSelect.InitItems();
                    playerSelect.playerStartPosition.transform.parent = playerSelect.prefabLoader.transform;
                }
                // The preview sits playerLevelUpOffset above the level with its own camera
                // configuration; a non-positive tween duration snaps the camera.
                playerSelect.prefabLoader.transform.position = currentLevel.transform.position + Vector3.up * playerLevelUpOffset;
                cameraFollow.ChangeCamera(playerSelect.prefabLoader.transform, playerCameraName, previewCameraTweenDuration <= 0);
                inRuning = false;
                currentLevel.ToggleBelt(false);
            }
            else
            {
                // Closing does not set inRuning; it was cleared on opening, so the Update
                // countdown and camera check restart the belt.
                cameraFollow.ChangeCamera(currentLevel.transform, levelCameraName, previewCameraTweenDuration <= 0);
                DOVirtual.DelayedCall(.5f, () =>
                {
                    ui.FreshPlayerAutoUnlockState();
                });
            }
            if(previewCameraTweenDuration > 0)
            {
                checkInRuningDelay = previewCameraTweenDuration;
            }
            UITween.ToggleToState(hideInPlayerSelectTweens, !inChangingPlayer, true, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        InChangePlayer();
        CheckPreLevels();
        if (currentLevel != null && !inRuning && !inChangingPlayer)
        {
            if (checkInRuningDelay > 0)
            {
                checkInRuningDelay -= Time.deltaTime;
            }
            else if(!inDisplayPlayerAutoUnlock && cameraFollow.CheckFinishMoving())
            {
                inRuning = true;
                currentLevel.ToggleBelt(true);
            }
        }
        if(currentLevel != null && inRuning)
        {
            currentLevel.player.inScreenNow = cameraFollow.IsInScreen(currentLevel.player);
            // LevelFail sets Death, taking the player out of InJumpping, so this does not repeat
            // on the following frames unless something sets InJumpping again.
            if(currentLevel.player.currentState == BeltPlayer.PlayerState.InJumpping && !currentLevel.player.inScreenNow)
            {
                LevelFail();
            }
        }
        if (!inChangingPlayer && ui.CanControlNow)
        {
            // Game time counts only while the select widget is closed and the UI allows control.
            ui.gameTime += Time.deltaTime;
        }
    }

    public void LevelFail(bool requirePlaySound = true)
    {
        currentLevel.player.currentState = BeltPlayer.PlayerState.Death;
        currentLevel.ToggleBelt(false);
        if (requirePlaySound)
        {
            SoundSetting.PlaySound(ui.failSound);
        }
        ui.ShowFailMenu();
    }

    public void LevelComplete()
    {
        currentLevel.player.currentState = BeltPlayer.PlayerState.Finish;
        currentLevel.ToggleBelt(false);
        ui.ShowWinMenu();
    }
}

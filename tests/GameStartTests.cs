using System.Linq;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The game from its start: the cover, Play, pause, level-enter unlocks, skipping a level, scene changes.
public class GameStartTests : World
{
    static InGameRule Rule { get { return InGameRule.Instance; } }
    /// <summary>
    /// World position of the current level's player; only usable while a level is loaded, since
    /// currentLevel is null on the cover.
    /// </summary>
    static Vector3 PlayerPosition { get { return Rule.currentLevel.player.transform.position; } }

    /// <summary>
    /// Asserts the object exists and that UIInput.Click accepted it, with the path as the failure
    /// message, then runs one frame so the click's handlers have taken effect before the caller
    /// asserts.
    /// </summary>
    static void Click(string path)
    {
        var target = GameObject.Find(path);
        Assert.True(target != null, path);
        Assert.True(UIInput.Click(target), path);
        Engine.RunFrames(1);
    }

    // A death past the checkpoint, the save-me offer declined: the fail menu.
    static void Fail()
    {
        Rule.LevelFail(false);
        Engine.RunFrames(1);
        // The panel is found by type because it is not under a fixed path; the click on its
        // NoThanks child declines the offer.
        UIInput.Click(Object.FindObjectOfType<SavemePanel>().transform.Find("NoThanks").gameObject);
        Engine.RunSeconds(1);
        Assert.True(Rule.ui.failMenu.activeSelf);
    }

    // The host's start: the first scene, a second of the cover.
    static void StartGame()
    {
        Engine.LoadFirstScene();
        Engine.RunSeconds(1);
    }

    // Play on the cover, then the overlay and the camera settling.
    static void PlayLevel()
    {
        Click("Canvas/Widgets/Cover/Play");
        Engine.RunSeconds(3);
    }

    /// <summary>
    /// True only when the widget is the top of WidgetManager's stack, not merely open below
    /// another.
    /// </summary>
    static bool Top(WidgetName id)
    {
        return WidgetManager.Instance.CheckTopWidget(id);
    }

    [Fact]
    public void StartShowsTheCoverOverTheSavedGameWithItsPreviewRunning()
    {
        StartGame();
        // Money saved in a first run must come back after Restart and a second start, which shows
        // the cover reads the saved game.
        Main.Sington().GetUserData().money = 777;
        Restart();
        StartGame();
        Assert.Equal("Cover", Engine.CurrentScene);
        Assert.True(Top(WidgetName.Cover));
        Assert.Equal(777, Main.Sington().GetUserData().money);
        // The cover runs its own belt level as a preview: its movers are enabled and carry its
        // player within half a second, while InGameRule has no level at all.
        var preview = Object.FindObjectOfType<Cover>().coverBeltLevel;
        Assert.NotEmpty(preview.moverList);
        Assert.All(preview.moverList, mover => Assert.True(mover.enabled));
        var start = preview.player.transform.position;
        Engine.RunSeconds(0.5f);
        Assert.NotEqual(start, preview.player.transform.position);
        Assert.Null(Rule.currentLevel);
    }

    [Fact]
    public void PlayLoadsTheLevelBehindTheOverlayAndItsBeltsCarryThePlayer()
    {
        StartGame();
        Click("Canvas/Widgets/Cover/Play");
        var overlay = Object.FindObjectOfType<ChangeSceneAnim>();
        // Right after the click the overlay is animating and no level exists yet; the level is
        // built behind it.
        Assert.True(overlay.inActioning);
        Assert.Null(Rule.currentLevel);
        Engine.RunSeconds(3);
        Assert.False(overlay.gameObject.activeSelf);
        Assert.Equal(0, WidgetManager.Instance.nowStackSize);
        // Level 1 is placed at x 100; the skip test finds level 2 at x 200.
        Assert.Equal(100f, Rule.currentLevel.transform.position.x);
        Assert.Equal(Main.Sington().level.name, Rule.ui.levelText.text);
        Assert.Null(GameObject.Find("Canvas/HUD/LevelSelectButton"));
        Assert.True(Rule.inRuning);
        Assert.Equal(BeltPlayer.PlayerState.InBelt, Rule.currentLevel.player.currentState);
        Assert.All(Rule.currentLevel.moverList, mover => Assert.True(mover.enabled));
        var start = PlayerPosition;
        var time = Rule.ui.gameTime;
        Engine.RunSeconds(0.5f);
        Assert.NotEqual(start, PlayerPosition);
        // Game time follows real time: 0.5 s of play gives a difference of 0.45 to 0.55.
        Assert.InRange(Rule.ui.gameTime - time, 0.45f, 0.55f);
        // set up on the player camera, it stands at that camera's offset
        var camera = Object.FindObjectOfType<GameCamera>();
        camera.Init(Rule.currentLevel.transform, "PlayerCamera");
        Assert.Equal(Rule.currentLevel.transform.position + new Vector3(0, 0, -10), camera.transform.position);
    }

    [Fact]
    public void PauseStopsGameTimeBeltsAndShakeUntilResume()
    {
        StartGame();
        PlayLevel();
        var camera = Object.FindObjectOfType<GameCamera>();
        // The shake is started and given 5 frames so it is in progress when pause is pressed;
        // after resume the shake transform must be back at zero.
        camera.BigShake();
        Engine.RunFrames(5);
        Click("Canvas/HUD/PauseButton");
        Assert.Equal(0f, TimeManager.scale);
        Assert.True(Rule.ui.pauseMenu.activeSelf);
        // Pausing also shows one interstitial.
        Assert.Equal(1, SDKManager.InterstitialsShown);
        var time = Rule.ui.gameTime;
        var position = PlayerPosition;
        Engine.RunSeconds(1);
        // With TimeManager.scale at 0, a full second changes neither game time nor the player's
        // position, and every mover is disabled.
        Assert.Equal(time, Rule.ui.gameTime);
        Assert.Equal(position, PlayerPosition);
        Assert.All(Rule.currentLevel.moverList, mover => Assert.False(mover.enabled));
        Click("Canvas/PauseMenu/Resume");
        Engine.RunSeconds(0.6f);
        Assert.Equal(1f, TimeManager.scale);
        Assert.False(Rule.ui.pauseMenu.activeSelf);
        Assert.Equal(Vector3.zero, camera.cameraTransfrom.localPosition);
        Engine.RunSeconds(0.5f);
        Assert.True(Rule.ui.gameTime > time);
        Assert.NotEqual(position, PlayerPosition);
    }

    [Fact]
    public void EnteringALevelThatUnlocksAPlayerShowsTheClaimDialogAndMakesItCurrent()
    {
        StartGame();
        // Entering level 3 unlocks the player at index 6, named "player7", and stops the level
        // from running until the claim dialog is answered.
        Main.Sington().nowLevel = 3;
        PlayLevel();
        Assert.True(Top(WidgetName.PlayerClaimDialog));
        Assert.True(Main.Sington().playerDatas[6].isunlock);
        Assert.Equal("player1", Main.Sington().nowPlayer);
        Assert.False(Rule.inRuning);
        Click("Canvas/Widgets/PlayerClaimDialog/Claim");
        Engine.RunSeconds(3);
        Assert.Equal("player7", Main.Sington().nowPlayer);
        Assert.Equal(0, WidgetManager.Instance.nowStackSize);
        Assert.True(Rule.inRuning);
        // entered again, the level has nothing left to unlock
        Click("Canvas/HUD/PauseButton");
        Click("Canvas/PauseMenu/Restart");
        Engine.RunSeconds(3);
        Assert.Equal(0, WidgetManager.Instance.nowStackSize);
        Assert.True(Rule.inRuning);
    }

    [Fact]
    public void SkipLevelByAdUnlocksAndLoadsTheNextLevel()
    {
        StartGame();
        PlayLevel();
        Fail();
        // Scale one means the skip button is offered; the next test hides it by scale zero.
        Assert.Equal(Vector3.one, GameObject.Find("Canvas/FailMenu/SkipLevel").transform.localScale);
        Click("Canvas/FailMenu/SkipLevel");
        Engine.RunSeconds(3);
        Assert.Equal(1, SDKManager.RewardAdsWatched);
        // Watching the reward ad unlocks level 2 and loads it in place of the fail menu.
        Assert.True(Main.GetLevelData(2).isunlock);
        Assert.Equal(2, Main.Sington().nowLevel);
        Assert.Equal(200f, Rule.currentLevel.transform.position.x);
        Assert.False(Rule.ui.failMenu.activeSelf);
        Assert.True(Rule.inRuning);
    }

    [Fact]
    public void SkipShowsOnlyForALockedNextLevelWithAnAdReady()
    {
        StartGame();
        PlayLevel();
        SDKManager.RewardAdReady = false;
        Fail();
        // Without a ready reward ad the button stays in the hierarchy but at scale zero.
        Assert.Equal(Vector3.zero, GameObject.Find("Canvas/FailMenu/SkipLevel").transform.localScale);
        // the next level already open: no skip
        Main.GetLevelData(2).isunlock = true;
        Click("Canvas/FailMenu/Restart");
        Engine.RunSeconds(3);
        Fail();
        // GameObject.Find returns only active objects, so null here means the button is inactive
        // or gone.
        Assert.Null(GameObject.Find("Canvas/FailMenu/SkipLevel"));
        // the last level: no skip, and the win menu has no next level
        Main.Sington().nowLevel = Main.Sington().levelDatas.Count;
        Click("Canvas/FailMenu/Restart");
        Engine.RunSeconds(3);
        Fail();
        Assert.Null(GameObject.Find("Canvas/FailMenu/SkipLevel"));
        // The fail menu is hidden first so LevelComplete can show the win menu, where LastLevel
        // replaces NextLevel.
        Rule.ui.HideFailMenu();
        Rule.LevelComplete();
        Engine.RunFrames(2);
        Assert.Null(GameObject.Find("Canvas/WinMenu/Buttons/NextLevel"));
        Assert.NotNull(GameObject.Find("Canvas/WinMenu/Buttons/LastLevel"));
    }

    // Each start of a level after the first may show an interstitial, paced by the completed levels: after the
    // first show (preShowAdCount, tempPreshowAdCount move on) the next waits for adIntervalCount+1 more.
    [Fact]
    public void StartOfLevelInterstitialsArePacedByCompletedLevels()
    {
        StartGame();
        var user = Main.Sington().GetUserData();
        user.totalCompleteCount = 5;
        PlayLevel();
        Assert.Equal(0, SDKManager.InterstitialsShown);
        // Paired per round: the completed count set before a fail and restart, and the total
        // interstitials expected after it. Traced: 5 gives the first show; 5 again and 8 give
        // none; 9 gives the second; at 20 no ad is ready (i < 4 fails at i = 4), so the total
        // stays at 2.
        var completed = new[] { 5, 5, 8, 9, 20 };
        var shown = new[] { 1, 1, 1, 2, 2 };
        for (int i = 0; i < completed.Length; i++)
        {
            user.totalCompleteCount = completed[i];
            SDKManager.InterstitialAdReady = i < 4;
            Fail();
            Click("Canvas/FailMenu/Restart");
            Engine.RunSeconds(3);
            Assert.Equal(shown[i], SDKManager.InterstitialsShown);
        }
        // The pacing counters keep the values left by the show at 9 completed.
        Assert.Equal(8, user.preShowAdCount);
        Assert.Equal(10, user.tempPreshowAdCount);
    }

    [Fact]
    public void LoadSceneFadesThroughTheLoadingSceneToTheTarget()
    {
        StartGame();
        Loading.LoadScene("Cover", "Loading");
        Engine.RunSeconds(0.6f);
        Assert.Equal("Loading", Engine.CurrentScene);
        // The scene being left is recorded as lastSceneName.
        Assert.Equal("Cover", ChangeScene.lastSceneName);
        var loading = Object.FindObjectOfType<Loading>();
        // The text stays empty until the loading screen's first progress update.
        while (loading.LoadingText.text == "")
            Engine.RunFrames(1);
        // The percentage is value times 100, truncated: a value of 0.456 shows "45%", and the
        // bar's fill equals the raw value.
        Assert.Equal((int)(loading.value * 100) + "%", loading.LoadingText.text);
        Assert.Equal(loading.value, loading.LoadingImageProfession.fillAmount);
        Engine.RunSeconds(1);
        Assert.Equal("Cover", Engine.CurrentScene);
        // The transition object is gone once the target scene is shown.
        Assert.Null(GameObject.Find("changer"));
        Assert.True(Top(WidgetName.Cover));
    }

    [Fact]
    public void BackToCoverFromALevelPushesTheCoverBehindTheOverlay()
    {
        StartGame();
        PlayLevel();
        Click("Canvas/HUD/PauseButton");
        Click("Canvas/PauseMenu/Home");
        // Home restores normal time at once, even though pausing set the scale to 0.
        Assert.Equal(1f, TimeManager.scale);
        Engine.RunSeconds(2);
        Assert.True(Top(WidgetName.Cover));
        Assert.Equal("Cover", Engine.CurrentScene);
    }

    [Fact]
    public void FadeEffectFadesToAnotherSceneBackAndOverATarget()
    {
        StartGame();
        Loading.loadName = "Cover";
        FadeEffect.DoChangeScene("Loading", 0.5f, 0.2f);
        Engine.RunSeconds(0.6f);
        Assert.Equal("Loading", Engine.CurrentScene);
        // The scene that was left is recorded so BackLastScene can return to it.
        Assert.Equal("Cover", FadeEffect.LastSceneName);
        Engine.RunSeconds(0.8f);
        // Unity's overloaded == reports destroyed objects as null, so this checks the fade has
        // removed itself.
        Assert.True(FadeEffect.single == null);
        FadeEffect.BackLastScene();
        Engine.RunSeconds(0.6f);
        Assert.Equal("Cover", Engine.CurrentScene);
        Engine.RunSeconds(0.8f);
        Assert.True(FadeEffect.single == null);
        // a plain fade goes black and back, and frees its canvas; with a target it also sends the message
        var target = Build.Add<UITween>("Target");
        for (int i = 0; i < 2; i++)
        {
            // Round 0 fades with no target; round 1 targets the UITween, whose SetHide message
            // leaves it at scale zero by the end of the test.
            FadeEffect.DoFade(0.5f, i == 0 ? null : target.gameObject, "SetHide", 0.5f);
            var fader = FadeEffect.single.fader;
            Engine.RunSeconds(0.75f);
            // Fully opaque at 0.75 s; 0.8 s later the fader and the singleton are destroyed.
            Assert.Equal(1f, fader.color.a);
            Engine.RunSeconds(0.8f);
            Assert.True(fader == null);
            Assert.True(FadeEffect.single == null);
        }
        Assert.Equal(Vector3.zero, target.transform.localScale);
    }
}

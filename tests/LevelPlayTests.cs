/*
 * Plays level 1, and in two tests other levels, from the cover, and drives the player with taps on
 * the jump area. Because the player's timing depends on belt motion, tests poll conditions frame
 * by frame with RunUntil instead of waiting fixed times. Local measures the player from the
 * level's origin, so positions such as the spike at (0.7, -6) hold wherever the level is placed.
 * The helpers stack: Play leads to JumpAfterStar and Win, or to RideIntoTheSpike, each leaving the
 * level in a known state. The last tests build a BeltMover and a SecondClock directly with
 * Build.Add, and Near comes from the static Tool import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using FluffyUnderware.Curvy;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Tool;
using State = BeltPlayer.PlayerState;

// Level 1 played from the cover: the player rides the lowest belt, a tap on the jump area jumps.
public class LevelPlayTests : World
{
    static InGameRule Rule { get { return InGameRule.Instance; } }
    static BeltPlayer Player { get { return Rule.currentLevel.player; } }
    /// <summary>
    /// Player position relative to the level's origin; level 1 sits at x 100, so world coordinates
    /// would shift every expected value.
    /// </summary>
    static Vector3 Local { get { return Player.transform.position - Rule.currentLevel.transform.position; } }
    static InGameUI Ui { get { return Rule.ui; } }
    static bool WinButtonsShown { get { return Ui.winOverItemTween.GetComponent<UITween>().isShow; } }

    /// <summary>
    /// The first active object with that name anywhere in the engine; LINQ's First throws if there
    /// is none, which fails the test.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.Objects.First(o => o.name == name && o.activeInHierarchy);
    }

    /// <summary>
    /// Unlike GameStartTests' Click, this runs no frame, so anything asserted straight after it
    /// must happen within the click itself.
    /// </summary>
    static void Click(GameObject go)
    {
        Assert.True(go.activeInHierarchy);
        Assert.True(UIInput.Click(go));
    }

    static void Click(GameObject root, string path)
    {
        Click(root.transform.Find(path).gameObject);
    }

    static void RunUntil(Func<bool> done, float seconds = 20)
    {
        // Checks the condition before each frame, counting 60 frames per second: the default 20 s
        // allows 1200 frames, and 0.5 s allows 30.
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Engine.RunFrames(1);
        Assert.True(done());
    }

    static void Play()
    {
        Engine.LoadFirstScene();
        Engine.RunSeconds(1);
        Click(Find("Play"));
        RunUntil(() => Rule.inRuning);
    }

    // Taps jump once the player, with this many stars, rides a belt's top right of its middle.
    static void JumpAfterStar(int stars)
    {
        // up.y above 0.99 means the player stands within about 8 degrees of upright (cos 8° ≈
        // 0.990), so it is on a belt's top rather than turning round an end.
        RunUntil(() => Ui.eatItemCount == stars && Local.x > 0.2f && Player.transform.up.y > 0.99f);
        Click(Find("JumpArea"));
    }

    static void Win()
    {
        Play();
        // Jumping after the first and after the second star is a route that ends at the finish,
        // which the win test reports as "Perfect" with 3 medals.
        JumpAfterStar(1);
        JumpAfterStar(2);
        RunUntil(() => Ui.winMenu.activeSelf);
    }

    static void RideIntoTheSpike()
    {
        Play();
        RunUntil(() => Player.currentState == State.Death);
        // The spike lies within 0.2 of local (0.7, -6) on the lowest belt.
        Near(new Vector3(0.7f, -6, 0), Local, 0.2f);
    }

    [Fact]
    public void JumpLeavesTheBeltTurnsLandsOnTheBeltAboveAndFlyingOffScreenFails()
    {
        Play();
        JumpAfterStar(1);
        Assert.Equal(State.InJumpping, Player.currentState);
        // Mid-jump the player follows no mover.
        Assert.Null(Player.beltFollowItem.nowMover);
        float x = Local.x;
        RunUntil(() => Player.inRotating, 1);
        RunUntil(() => Player.currentState == State.InBelt, 2);
        Assert.Equal("Belt2", Player.beltFollowItem.nowMover.transform.parent.name);
        // It lands on Belt2 at the same x it jumped from, one unit below the level's origin,
        // upside down (up.y below -0.99), and that belt then carries it left by more than a unit
        // in half a second.
        Near(new Vector3(x, -1, 0), new Vector3(Local.x, Local.y, 0), 0.2f);
        Assert.True(Player.transform.up.y < -0.99f);
        Engine.RunSeconds(0.5f);
        Assert.True(Local.x < x - 1);

        // up.x below -0.99 is the moment the player points left while rounding the belt's end, so
        // the jump flies off the left of the screen.
        RunUntil(() => Player.transform.up.x < -0.99f);
        Player.rotationParticle = null;
        Click(Find("JumpArea"));
        Assert.Equal(State.InJumpping, Player.currentState);
        RunUntil(() => Player.currentState == State.Death, 3);
        Assert.False(Player.inScreenNow);
        Assert.True(Local.x < -3.9f);
        // Flying off the screen counts as a death in the level's saved data.
        Assert.Equal(1, Main.GetLevelData(1).deathCount);
    }

    [Fact]
    public void StarsFillTheHudWithTheirSoundsAndTheCheckpointCachesThePlayer()
    {
        Play();
        var level = Rule.currentLevel;
        RunUntil(() => level.lastCheckPoint != null);
        // The checkpoint is passed before the first star. It hides its view and caches the
        // player's state and position, which a save-me later restores.
        Assert.Equal("CheckPoint", level.lastCheckPoint.name);
        Assert.False(level.lastCheckPoint.view.activeSelf);
        Assert.Equal(State.InBelt, level.lastCheckPoint.cacheState);
        Near(Player.transform.position, level.lastCheckPoint.cachePosition, 0.2f);
        Assert.Equal(0, Ui.eatItemCount);

        RunUntil(() => Ui.eatItemCount == 1, 1);
        var star = level.transform.Find("Star1").GetComponent<EatItem>();
        Assert.False(star.enabled);
        Assert.False(star.skinRoot.gameObject.activeSelf);
        // Only the first of the HUD's star tweens is shown after one star.
        Assert.True(Ui.inGameStarTweens[0].isShow);
        Assert.False(Ui.inGameStarTweens[1].isShow);
        Assert.Contains("EatItem", MasterAudio.SoundsPlayed);
        Assert.Contains("Star1", MasterAudio.SoundsPlayed);
    }

    [Fact]
    public void FinishShowsTheWinMenuSavesMedalsAndBestTimeAndNextLevelLoads()
    {
        Win();
        Assert.Equal(State.Finish, Player.currentState);
        Assert.Equal("Perfect", Ui.winMenuTitle.text);
        Assert.True(WinButtonsShown);
        Assert.False(MessageBoxPart("Dialog").activeSelf);
        float time = Ui.gameTime;
        // The expected finish time of this route is between 8 and 14 seconds.
        Assert.InRange(time, 8, 14);
        Engine.RunSeconds(2);
        Assert.True(Ui.winMenuStarTweens.All(star => star.isShow));

        Click(Find("NextLevel"));
        RunUntil(() => Rule.inRuning && Rule.currentLevel.name.StartsWith("level2"));
        Assert.Equal(2, Main.Sington().nowLevel);

        // After Restart the saved data holds the win: 3 medals, one finish, the best time equal to
        // this run's time, level 2 unlocked, and the user's medal totals.
        Restart();
        var level = Main.GetLevelData(1);
        Assert.True(level.isComplete);
        Assert.Equal(3, level.nowMedal);
        Assert.Equal(1, level.finishCount);
        Assert.Equal(time, level.bestTime);
        Assert.True(Main.GetLevelData(2).isunlock);
        var user = Main.Sington().GetUserData();
        Assert.Equal(1, user.medal1st);
        Assert.Equal(3, user.totalMedal);
        Assert.Equal(1, user.totalCompleteCount);
    }

    static GameObject MessageBoxPart(string path)
    {
        return PromotSystem.MessageBox.Instance().transform.Find(path).gameObject;
    }

    [Fact]
    public void RatemePromptAfterItsLevelIntervalHoldsTheWinButtonsUntilAnswered()
    {
        // The saved levels are set before the win, and answering Yes appends the finished level:
        // "5,6" becomes "5,6,1" under the other key.
        PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, "5,6");
        Win();
        Engine.RunSeconds(1);
        Assert.True(MessageBoxPart("Dialog").activeSelf);
        // While the rating dialog is open the win buttons stay hidden; the Yes click shows them at
        // once.
        Assert.False(WinButtonsShown);

        Click(MessageBoxPart("Dialog/Yes"));
        Assert.True(WinButtonsShown);
        Assert.True(MessageBoxPart("RatePanel").activeSelf);
        Assert.Equal("5,6,1", PlayerPrefs.GetString(RatemeLevelHandler.preLevelPrefsKey));
    }

    [Fact]
    public void LastLevelShowsTheChristmasTipBeforeTheWinButtons()
    {
        // Starts at the last level, which loads as level40.
        Main.Sington().nowLevel = LevelAssets.LevelCount;
        Win();
        Assert.StartsWith("level40", Rule.currentLevel.name);
        Assert.True(WidgetManager.Instance.CheckWidget(WidgetName.ChristmasTip));
        Assert.False(WinButtonsShown);
        // The tip delays the win buttons for up to 10 seconds and is closed by the time they show.
        RunUntil(() => WinButtonsShown, 10);
        Assert.False(WidgetManager.Instance.CheckWidget(WidgetName.ChristmasTip));
    }

    [Fact]
    public void SpikeOffersSavemeAndCoinsResumeAtTheCheckpointFlashing()
    {
        RideIntoTheSpike();
        var panel = Ui.savemepanel;
        var count = panel.secondClock.secondTextList[0];
        Assert.True(panel.gameObject.activeSelf);
        Assert.False(Ui.failMenu.activeSelf);
        // The save-me offer stops game time; its countdown still goes from "5" to "4" in 1.2 s, so
        // the clock does not depend on the game's time scale.
        Assert.Equal(0, TimeManager.scale);
        Assert.Equal("5", count.text);
        Engine.RunSeconds(1.2f);
        Assert.Equal("4", count.text);

        Click(panel.gameObject, "UnlockType/Coin");
        // The coin save-me leaves 900, then restores time, the cached InBelt state and the
        // checkpoint position.
        Assert.Equal(900, Main.Sington().GetUserData().money);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1, TimeManager.scale);
        Assert.Equal(State.InBelt, Player.currentState);
        Near(Rule.currentLevel.lastCheckPoint.cachePosition, Player.transform.position, 0.2f);
        Engine.RunFrames(1);
        // The flashing starts one frame after the resume.
        Assert.True(Player.inFlashing);
        Assert.True(Ui.hasUseSaveMe);

        // Local y below -5.9 and x below -0.5 puts the player past the spike's position, still on
        // the belt, and the death count stays at 1.
        RunUntil(() => Local.y < -5.9f && Local.x < -0.5f, 6);
        Assert.Equal(State.InBelt, Player.currentState);
        Assert.Equal(1, Main.GetLevelData(1).deathCount);
    }

    [Fact]
    public void TimedOutOrDeclinedSavemeLeavesThePausedFailMenuWhoseButtonsWork()
    {
        RideIntoTheSpike();
        // After 5.2 s the countdown has ended and the panel is gone; the fail menu follows about
        // half a second later, with time still stopped.
        Engine.RunSeconds(5.2f);
        Assert.False(Ui.savemepanel.gameObject.activeSelf);
        Assert.False(Ui.failMenu.activeSelf);
        Engine.RunSeconds(0.5f);
        Assert.True(Ui.failMenu.activeSelf);
        Assert.Equal(0, TimeManager.scale);

        var first = Rule.currentLevel;
        Click(Ui.failMenu, "Restart");
        // Restart builds a new level object, so waiting for a different currentLevel skips the old
        // one, and the player starts at local (-2.5, -4).
        RunUntil(() => Rule.inRuning && Rule.currentLevel != first);
        Assert.False(Ui.failMenu.activeSelf);
        Assert.Equal(1, TimeManager.scale);
        Near(new Vector3(-2.5f, -4, 0), Local, 0.2f);

        RunUntil(() => Player.currentState == State.Death);
        // Declining shows the fail menu in the same click and counts the second death.
        Click(Ui.savemepanel.gameObject, "NoThanks");
        Assert.True(Ui.failMenu.activeSelf);
        Assert.Equal(0, TimeManager.scale);
        Assert.Equal(2, Main.GetLevelData(1).deathCount);

        // LevelSelect pushes its panel; Home then returns to the cover and restores normal time.
        Click(Ui.failMenu, "LevelSelect");
        Assert.True(WidgetManager.Instance.CheckWidget(WidgetName.LevelSelectPanel));
        Click(Ui.failMenu, "Home");
        RunUntil(() => WidgetManager.Instance.CheckWidget(WidgetName.Cover), 5);
        Assert.Equal(1, TimeManager.scale);
    }

    [Fact]
    public void SavemeByAdPausesTheCountdownOnTheClickAndIsOfferedOncePerLife()
    {
        RideIntoTheSpike();
        var clock = Ui.savemepanel.secondClock;
        Click(Ui.savemepanel.gameObject, "UnlockType/WatchAd");
        // The click disables the clock at once, so the countdown cannot end the offer while the ad
        // plays.
        Assert.False(clock.enabled);
        RunUntil(() => Player.currentState == State.InBelt, 0.5f);
        Assert.Equal(1, SDKManager.RewardAdsWatched);
        Engine.RunFrames(1);
        Assert.True(Player.inFlashing);

        RunUntil(() => Player.currentState == State.Death, 15);
        // The second death shows no save-me offer and goes straight to the fail menu; the ad
        // counter has reached 2 by then.
        Assert.False(Ui.savemepanel.gameObject.activeSelf);
        Assert.True(Ui.failMenu.activeSelf);
        Assert.Equal(2, SDKManager.RewardAdsWatched);
    }

    [Fact]
    public void WithoutAdsOrCoinsTheFailMenuShowsAtOnce()
    {
        SDKManager.RewardAdReady = false;
        // 50 coins is less than the 100 the coin save-me takes, and no reward ad is ready, so no
        // offer is shown.
        Main.Sington().GetUserData().money = 50;
        RideIntoTheSpike();
        Assert.False(Ui.savemepanel.gameObject.activeSelf);
        Assert.True(Ui.failMenu.activeSelf);
        Assert.Equal(0, TimeManager.scale);
        // the offer declined at once gives the time back before its cancel runs
        float scale = 0;
        Ui.savemepanel.Show(null, () => scale = TimeManager.scale);
        Assert.Equal(1, scale);
    }

    [Fact]
    public void NearestBeltIsTheMoverOfTheNearestPathWhenEmptyPathsAreSkipped()
    {
        var belt = Resources.Load<GameObject>("LevelParts/Belt");
        var empty = Build.Add<BeltMover>("Empty");
        empty.movePathSpline = Build.Add<CurvySpline>("EmptyPath");
        var low = UnityEngine.Object.Instantiate(belt).GetComponentInChildren<BeltMover>();
        var high = UnityEngine.Object.Instantiate(belt, new Vector3(0, 10, 0), Quaternion.identity).GetComponentInChildren<BeltMover>();
        // The empty path is skipped. high sits 10 units above low, so (1, 10, 2) picks high and
        // (1, 0, 2) picks low, whatever the list order.
        Assert.Same(high, BeltMover.GetNearstBelt(new List<BeltMover> { empty, low, high }, new Vector3(1, 10, 2)));
        Assert.Same(low, BeltMover.GetNearstBelt(new List<BeltMover> { empty, high, low }, new Vector3(1, 0, 2)));
    }

    [Fact]
    public void ClockStartedForwardCountsUp()
    {
        var clock = Build.Add<SecondClock>("Clock");
        // The clock is given the sound source and count text it uses, since it is built without a
        // prefab.
        clock.timeClickSound = clock.gameObject.AddComponent<AudioSource>();
        clock.secondTextList.Add(Build.Add<Text>("Count"));
        // Counting forward from "0", it shows "1" after 1.1 s and stops counting once the 2
        // seconds are up.
        clock.StartClocks(2, true);
        Assert.Equal("0", clock.secondTextList[0].text);
        Engine.RunSeconds(1.1f);
        Assert.Equal("1", clock.secondTextList[0].text);
        Engine.RunSeconds(1);
        Assert.False(clock.inCounting);
    }
}

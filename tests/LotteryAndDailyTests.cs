/*
 * Drives the shop's daily spin wheel, a hand-built frame-move lottery, the daily bonus tab and the
 * flying gift through the game's own scenes and UI. Each test checks both what the player sees and
 * what lands in the saved user and unlock data. Helpers load the first scene, open a tab from the
 * top bar, click through UIInput and advance the simulated engine by frames or seconds so tweens
 * and coroutines get time to run. Tests that change unlock stock call LoadDatas, and some also
 * call CheckAvailable, before they inspect the wheel. The static OnGetReward handler is removed in
 * a finally block so it cannot count rewards in another test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DarkTonic.MasterAudio;
using GameDataEditor;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The daily spin wheel, the frame-move lottery, the daily bonus and the flying gift.
public class LotteryAndDailyTests : World
{
    /// <summary>
    /// Reads the coin balance from the user data on every access, so a before-and-after difference
    /// measures a single grant.
    /// </summary>
    static int Money { get { return Main.Sington().GetUserData().money; } }

    /// <summary>
    /// Lets one simulated second pass after the load so the scene's startup has run before any test
    /// clicks.
    /// </summary>
    static void StartGame()
    {
        Engine.LoadFirstScene();
        Engine.RunSeconds(1);
    }

    /// <summary>
    /// Fails with the object's name if UIInput reports that the click did not land, then runs one
    /// frame so the click's handlers act before the next assertion.
    /// </summary>
    static void Click(GameObject target)
    {
        Assert.True(UIInput.Click(target), target.name);
        Engine.RunFrames(1);
    }

    /// <summary>
    /// Finds a child by a path under parent; a wrong path makes Transform.Find return null, and the
    /// gameObject access then throws.
    /// </summary>
    static void Click(Component parent, string path)
    {
        Click(parent.transform.Find(path).gameObject);
    }

    // The spin tab of the shop, opened from the top bar.
    static DailyLotteryReward OpenSpin()
    {
        StartGame();
        Click(GameObject.Find("Canvas/TopBar/SpinButton"));
        // Half a second lets the tab open before the panel is looked up.
        Engine.RunSeconds(0.5f);
        return Object.FindObjectOfType<DailyLotteryReward>();
    }

    /// <summary>
    /// Returns the unlock record for a data key; tests lower its goodCount to make a prize sold
    /// out.
    /// </summary>
    static GDEUnLockItemData Item(string key)
    {
        return GDEDataExtensions.TryGetCustom<GDEUnLockItemData>(key);
    }

    static bool PlayerUnlocked(string unlockKey)
    {
        // First throws if no player entry has an unlock item with this key.
        return Main.Sington().playerDatas.First(p => p.unLockItem.Key == unlockKey).isunlock;
    }

    static string Yesterday()
    {
        // Uses the invariant culture so the text is the same in every locale; the daily keys in
        // these tests are written in this yyyy-MM-dd form.
        return DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The wheel's eight slices each fill 0.125 of the circle and sit 45 degrees apart going
    /// backwards: slice i is at -45*i, so slice 1 is at 315 and slice 2 at 270. The first spin ever
    /// must land on slice 2.
    /// </summary>
    [Fact]
    public void TheFreeSpinTurnsTheWheelOntoTheFirstPrizeWithTicksAndItIsGrantedOnClaim()
    {
        var panel = OpenSpin();
        var wheel = (LotteryWheelControl)panel.lotteryControl;
        var slices = wheel.items.Cast<LotteryWheelElement>().ToList();
        Assert.Equal(new[] { "300 Cash", "100 Cash", "Player 6", "No Ads", "50 Diamonds", "5000 Cash", "Player 24", "Player 4" },
            slices.Select(s => s.nameText.text));
        Assert.Equal(new[] { 0f, 315, 270, 225, 180, 135, 90, 45 }, slices.Select(s => Mathf.Round(s.transform.localEulerAngles.z)));
        Assert.All(slices, s => Assert.Equal(0.125f, s.bgFills[0].fillAmount));
        Assert.Equal(new[] { Color.red, Color.yellow, Color.red }, slices.Take(3).Select(s => s.bgFills[0].color));
        Assert.Equal("player6", slices[2].iconImage.image.sprite.name);
        // ticks counts knot events, one for each slice that passes the selector while the wheel
        // turns.
        int ticks = 0;
        wheel.callbackEvents.knotItemEvent.AddListener(e => ticks++);

        // After Spin the wheel is turning and the Spin button is hidden; a second StartAction
        // during the turn only logs a wait message.
        Click(panel, "Spin");
        Engine.RunSeconds(1);
        Assert.True(wheel.inAction);
        Assert.False(panel.transform.Find("Spin").gameObject.activeSelf);
        wheel.StartAction();
        Assert.Contains(Engine.LogLines, l => l.Contains("Please Wait for finish Action"));
        Engine.RunSeconds(1.5f);

        // the first-ever spin gives slice 2: two extra rounds, 8 + 8 + 2 slices pass the selector
        Assert.False(wheel.inAction);
        // The root stops at 90 degrees, which cancels slice 2's own 270, so that slice ends at 0
        // under the selector.
        Assert.Equal(90, wheel.rotationRoot.localEulerAngles.z, 2);
        Assert.Equal(18, ticks);
        Assert.Same(wheel.callbackEvents.knotClips[0], wheel.callbackEvents.knotAuduioSource.lastOneShotClip);
        // The dialog names the prize. The player unlock is written only when Claim is clicked, not
        // when the wheel stops.
        Assert.True(panel.claimDialog.gameObject.activeSelf);
        Assert.Equal("Player 6", panel.claimDialog.infoText.text);
        Assert.False(PlayerUnlocked("playerUnlock6"));
        Click(panel.claimDialog, "Claim");
        Assert.False(panel.claimDialog.gameObject.activeSelf);
        Assert.True(PlayerUnlocked("playerUnlock6"));
        Assert.True(DailyLotteryReward.HasUsedNormalLottery);
    }

    /// <summary>
    /// Once the free spin is claimed, Spin stays hidden and WatchAd is offered instead. A watched
    /// rewarded ad spins the wheel again.
    /// </summary>
    [Fact]
    public void AfterTheFreeSpinAWatchedAdSpinsAgain()
    {
        var panel = OpenSpin();
        var wheel = panel.lotteryControl;
        Click(panel, "Spin");
        Engine.RunSeconds(3);
        Click(panel.claimDialog, "Claim");
        Assert.False(panel.transform.Find("Spin").gameObject.activeSelf);
        var ad = panel.transform.Find("WatchAd").gameObject;
        Assert.True(ad.activeSelf);

        Click(ad);
        Engine.RunSeconds(3);
        Assert.Equal(1, SDKManager.RewardAdsWatched);
        // Later spins are random, so the expected prize is read from the element that ended under
        // the pointer.
        var prize = wheel.GetCurrentPointElement().data;
        Assert.True(panel.claimDialog.gameObject.activeSelf);
        Assert.Equal(prize.info, panel.claimDialog.infoText.text);
        Click(panel.claimDialog, "Claim");
        Assert.False(panel.claimDialog.gameObject.activeSelf);
        // WatchAd is still shown after this claim, so another ad spin can follow.
        Assert.True(ad.activeSelf);
    }

    [Fact]
    public void TheDrawIsWeightedAmongAvailablePrizesAndUnavailableOnesSwapToTheirBackup()
    {
        var panel = OpenSpin();
        var wheel = panel.lotteryControl;
        Item("playerUnlock6").goodCount = 0;
        Item("playerUnlock24").goodCount = 0;
        // LoadDatas reloads the view data so that the lowered stock of the two player prizes is
        // seen.
        panel.LoadDatas();
        // no item of the data has the item type RemoveAd, so the "No Ads" prize gets it here
        wheel.viewDatas[3].unLockItem.itemType = new GDEItemTypeData("RemoveAd");
        wheel.CheckAvailable();
        // Slice 2 (Player 6, sold out) now shows its 300 Cash backup, while slice 6 (Player 24)
        // gets weight 0, is marked unavailable and has a zero entry in the rate list.
        Assert.Equal(new[] { 1f, 3, 0.5f, 0.5f, 1, 0.2f, 0, 0.5f }, wheel.viewDatas.Select(d => d.probability));
        Assert.Equal("300 Cash", wheel.items[2].infoText.text);
        Assert.False(wheel.items[6].isAvailable);
        Assert.Equal(0, wheel.actionRateList[6].z);

        // With the interstitial flag off, the No Ads slice at index 3 swaps to its 100 Cash backup
        // and is still available.
        SDKManager.Instance().isAdmobInterstitialOpen = false;
        wheel.CheckAvailable();
        Assert.Equal("100 Cash", wheel.items[3].infoText.text);
        Assert.True(wheel.items[3].isAvailable);

        // In 2000 draws, slice 6 with weight 0 is never picked. Slice 1 with weight 3 out of a
        // total of 6.7 (1+3+0.5+0.5+1+0.2+0+0.5) wins most often, within 0.05 of 3/6.7, about
        // 0.448.
        var counts = new int[8];
        for (int i = 0; i < 2000; i++)
            counts[wheel.GetRandomActionListIndex()]++;
        Assert.Equal(0, counts[6]);
        Assert.Equal(1, Array.IndexOf(counts, counts.Max()));
        Assert.InRange(counts[1] / 2000f, 3 / 6.7f - 0.05f, 3 / 6.7f + 0.05f);
    }

    /// <summary>
    /// When the fixed first prize, slice 2 (Player 6), is sold out, the first spin draws another
    /// slice. isFirstLottery still reads 1, either unset or still set.
    /// </summary>
    [Fact]
    public void AnUnavailableFirstPrizeWaitsWhileTheDrawIsRandom()
    {
        var panel = OpenSpin();
        var wheel = panel.lotteryControl;
        Item("playerUnlock6").goodCount = 0;
        Item("LotteryChanceUnlock").goodCount = 0;
        panel.LoadDatas();
        Click(panel, "Spin");
        Assert.NotEqual(2, wheel.targetElementIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstLottery", 1));
    }

    // A frame lottery laid out as a designer does: eight tiles on a ring of markers and a highlight frame.
    static LotteryFrameMoveControl FrameLottery()
    {
        // A 400 by 400 control whose frame starts 100 units up, over the top marker.
        var control = Build.Ui<LotteryFrameMoveControl>("FrameLottery", null, 400, 400);
        control.frameCanvasGroup = Build.Ui<CanvasGroup>("Frame", control.transform);
        control.frameCanvasGroup.transform.localPosition = new Vector3(0, 100, 0);
        control.frameShowTweenDuration = 0.1f;
        control.additionRoundCount = 1;
        var markers = Build.Ui("Markers", control.transform);
        // Marker i sits i*45 degrees clockwise from the top on a ring of radius 100: marker 0 at
        // (0,100), marker 2 at (100,0), marker 4 at (0,-100).
        for (int i = 0; i < 8; i++)
            Build.Ui("Marker" + i, markers).localPosition = new Vector3(100 * Mathf.Sin(i * Mathf.PI / 4), 100 * Mathf.Cos(i * Mathf.PI / 4), 0);
        control.itemPositionParents.Add(markers);
        // GetItemPositions reads the markers, so it runs only after all eight exist.
        control.GetItemPositions();
        control.itemsParent = Build.Ui("Tiles", control.transform);
        var tile = Build.Ui<LotteryFrameMoveElement>("Tile", control.itemsParent);
        tile.iconImage = Build.Ui<Image>("Icon", tile.transform).gameObject.AddComponent<ImageSpriteSizeSetter>();
        // The one built tile is the prefab for the tiles made from the data.
        control.itemPrefab = tile;
        control.tweenAnimationCurve = AnimationCurve.Linear(0, 0.05f, 1, 0.2f);
        control.duration = 0.5f;
        // One frame lets the new components start before any data is set.
        Engine.RunFrames(1);
        var datas = new List<LotteryBaseElement.ViewData>();
        // CheckDatas fills the list from the lottery data, and SetDatas turns that list into
        // tiles.
        LotteryBaseElement.ViewData.CheckDatas(ref datas, GDEDataExtensions.GetDataList<GDELotteryData>());
        control.SetDatas(datas);
        return control;
    }

    /// <summary>
    /// With playerUnlock24 sold out and clockwise off, StartAction(3) moves backwards from tile 0.
    /// It hops to 7, skips the unavailable 6, then goes on to 5 and 4, and stops on tile 3, which
    /// is rewarded. The frame then fades back to alpha 0.
    /// </summary>
    [Fact]
    public void TheFrameHopsTileByTileCounterClockwiseSkippingUnavailableTilesAndStopsOnTheDrawnOne()
    {
        Item("playerUnlock24").goodCount = 0;
        var control = FrameLottery();
        control.clockwise = false;
        var hops = new List<int>();
        LotteryBaseElement won = null;
        control.callbackEvents.knotItemEvent.AddListener(e => hops.Add(control.items.IndexOf(e)));
        control.callbackEvents.rewardItemEvent.AddListener(e => won = e);
        // Tile 0 sits on marker 0 at the top, where the frame starts.
        Assert.Equal(new Vector3(0, 100, 0), control.items[0].transform.localPosition);

        control.StartAction(3);
        // the frame first fades in on the start tile, then hops
        Engine.RunFrames(3);
        Assert.True(control.frameCanvasGroup.alpha > 0.3f);
        Assert.Equal(0, control.GetCurrentPointElementIndex());
        Engine.RunSeconds(10);
        Assert.False(control.inAction);
        Assert.Same(control.items[3], won);
        Assert.Equal(new[] { 7, 5, 4, 3 }, hops);
        Assert.Equal(0, control.frameCanvasGroup.alpha);
        // ClampElementIndex wraps negative indices into 0..7: -3 becomes 5, and -16, two whole
        // turns, becomes 0.
        Assert.Equal(5, control.ClampElementIndex(-3));
        Assert.Equal(0, control.ClampElementIndex(-16));
    }

    /// <summary>
    /// Freezing time leaves timeScale at 0, yet the draw still finishes on tile 5, so the lottery's
    /// motion runs without scaled time.
    /// </summary>
    [Fact]
    public void TheFrameLotteryFinishesWhileTimeIsFrozen()
    {
        var control = FrameLottery();
        LotteryBaseElement won = null;
        control.callbackEvents.rewardItemEvent.AddListener(e => won = e);
        TimeManager.FreezeTime(control.gameObject);
        control.StartAction(5);
        Engine.RunSeconds(10);
        Assert.Equal(0, Time.timeScale);
        Assert.Same(control.items[5], won);
    }

    // The daily tab of the shop, opened from the top bar.
    static DailyBonusControl OpenDaily()
    {
        StartGame();
        Click(GameObject.Find("Canvas/TopBar/DailyButton"));
        Engine.RunSeconds(0.5f);
        return Object.FindObjectOfType<DailyBonusControl>();
    }

    /// <summary>
    /// Claim pays today's 100 coins and fires OnGetReward once. A second GetReward call pays
    /// nothing. A watched ad then pays the same amount again and hides WatchAd. The saved day
    /// number stays 0 because today is the first cell.
    /// </summary>
    [Fact]
    public void TodaysRewardIsClaimedOnceAndAWatchedAdGivesItOnceMore()
    {
        int rewards = 0;
        Action counter = () => rewards++;
        // The handler is static, so it must be removed in finally even when an assertion fails.
        DailyBonusControl.OnGetReward += counter;
        try
        {
            var daily = OpenDaily();
            int money = Money;
            var claim = daily.transform.Find("Claim").gameObject;
            Click(claim);
            Assert.Equal(money + 100, Money);
            Assert.Equal(1, rewards);
            Assert.False(claim.activeSelf);
            Assert.True(daily.transform.Find("Claimed").gameObject.activeSelf);
            Assert.True(daily.dayRewards[0].gotItems[0].activeSelf);
            daily.GetReward();
            Assert.Equal(money + 100, Money);

            Assert.False(DailyBonusControl.HasGotAdsReward());
            Click(daily, "WatchAd");
            // Two frames let the ad callback run before the balance is checked.
            Engine.RunFrames(2);
            Assert.Equal(money + 200, Money);
            Assert.Equal(2, rewards);
            Assert.True(DailyBonusControl.HasGotAdsReward());
            Assert.False(daily.transform.Find("WatchAd").gameObject.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt(DailyBonusControl.DayNumberKey));
        }
        finally
        {
            DailyBonusControl.OnGetReward -= counter;
        }
    }

    /// <summary>
    /// Saved state: day 2 was reached and claimed yesterday. Opening today moves nowDay to 3, marks
    /// cell 3 as today and cell 2 as got, and cell 3's reward reads 400.
    /// </summary>
    [Fact]
    public void ANewDayMovesToTheNextCellOnlyAfterAClaimAndTheRowScrollsToIt()
    {
        PlayerPrefs.SetInt(DailyBonusControl.DayNumberKey, 2);
        PlayerPrefs.SetString(DailyBonusControl.DayDateKey, Yesterday());
        PlayerPrefs.SetString(DailyBonusControl.RewardDateKey, Yesterday());
        var daily = OpenDaily();
        Assert.Equal(3, daily.nowDay);
        Assert.True(daily.dayRewards[3].todayItems[0].activeSelf);
        Assert.False(daily.dayRewards[3].gotItems[0].activeSelf);
        Assert.True(daily.dayRewards[2].gotItems[0].activeSelf);
        Assert.Equal("400", daily.dayRewards[3].countText.text);
        Engine.RunSeconds(1.5f);
        // Once the row's scroll has settled, after 1.5 seconds, its container sits at x = -525.
        Assert.Equal(-525, ((RectTransform)daily.dayList[0].transform.parent).anchoredPosition.x, 1);
        Click(daily, "Claim");
        // Claiming writes the new day, 3, as the saved day number.
        Assert.Equal(3, PlayerPrefs.GetInt(DailyBonusControl.DayNumberKey));

        // An old reward date means yesterday's cell was not claimed, so CheckNewDay(7) keeps the
        // day at 3 instead of moving on.
        PlayerPrefs.SetString(DailyBonusControl.DayDateKey, Yesterday());
        PlayerPrefs.SetString(DailyBonusControl.RewardDateKey, "2000-01-01");
        DailyBonusControl.CheckNewDay(7);
        Assert.Equal(3, PlayerPrefs.GetInt(DailyBonusControl.DayNumberKey));
        // Day 6 claimed yesterday in a cycle of 7 days: the next day wraps to 0.
        PlayerPrefs.SetInt(DailyBonusControl.DayNumberKey, 6);
        PlayerPrefs.SetString(DailyBonusControl.DayDateKey, Yesterday());
        PlayerPrefs.SetString(DailyBonusControl.RewardDateKey, Yesterday());
        DailyBonusControl.CheckNewDay(7);
        Assert.Equal(0, PlayerPrefs.GetInt(DailyBonusControl.DayNumberKey));
    }

    /// <summary>
    /// Names the playlist the game's PlaylistController plays; the tests use it to see the music
    /// switch to the gift and back.
    /// </summary>
    static string Playlist { get { return PlaylistController.InstanceByName("PlaylistController").PlaylistName; } }

    /// <summary>
    /// Times after StartGame's second: the gift is hidden at 28 s and shown by 29.5 s with the GIFT
    /// playlist, moving along one of the spline paths. By 36.5 s it is hidden with the Cover music
    /// back, it is still hidden at 56.5 s, and it is shown again by 66.5 s.
    /// </summary>
    [Fact]
    public void AGiftFliesAfterItsIntervalWithTheGiftMusicAndHidesWhenItsFlightEnds()
    {
        StartGame();
        Assert.Equal("Cover", Playlist);
        var fly = Object.FindObjectOfType<FlyRewardControl>();
        var gift = fly.flyingGift;
        Engine.RunSeconds(28);
        Assert.False(gift.activeSelf);
        Engine.RunSeconds(1.5f);
        Assert.True(gift.activeSelf);
        Assert.Equal("GIFT", Playlist);
        // The spline being followed is one of the control's pathList entries.
        Assert.Contains(fly.flyFollowSpline.Spline, fly.pathList);
        var start = gift.transform.position;
        Engine.RunSeconds(1);
        Assert.NotEqual(start, gift.transform.position);

        Engine.RunSeconds(6);
        Assert.False(gift.activeSelf);
        Assert.Equal("Cover", Playlist);
        Engine.RunSeconds(20);
        Assert.False(gift.activeSelf);
        Engine.RunSeconds(10);
        Assert.True(gift.activeSelf);
    }

    // The gift flying, tapped: the dialog offering a reward for an ad.
    static DialogPanel_FlyReward TapGift(FlyRewardControl fly)
    {
        // Zeroing nowTime and running one second brings the gift out so it can be tapped.
        fly.nowTime = 0;
        Engine.RunSeconds(1);
        Click(fly.flyingGift);
        Engine.RunSeconds(0.2f);
        return fly.dialogPanel_FlyReward;
    }

    /// <summary>
    /// Tapping freezes time while the dialog is open. A watched ad pays 100, 200 or 300 coins,
    /// closes the dialog, hides the gift and unfreezes time.
    /// </summary>
    [Fact]
    public void TappingTheGiftFreezesTimeAndAWatchedAdGivesOneOfItsRewards()
    {
        StartGame();
        var fly = Object.FindObjectOfType<FlyRewardControl>();
        int money = Money;
        var dialog = TapGift(fly);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Get a gift by watching a short video!", dialog.info.text);
        Assert.True(TimeManager.IsTimeFreeze);

        Click(dialog, "WatchAd");
        Engine.RunFrames(2);
        Assert.Contains(Money - money, new[] { 100, 200, 300 });
        Assert.False(dialog.gameObject.activeSelf);
        Assert.False(fly.flyingGift.activeSelf);
        Assert.False(TimeManager.IsTimeFreeze);
    }

    /// <summary>
    /// With isRelative on, pressing grows animRoot from its own scale of 2 to 2.2, a tenth more,
    /// and releasing brings it back to 2.
    /// </summary>
    [Fact]
    public void TheGiftDialogsScaleTweenGrowsItsRootRelativeToTheRootsOwnScale()
    {
        StartGame();
        var dialog = TapGift(Object.FindObjectOfType<FlyRewardControl>());
        var tween = dialog.yes.AddComponent<ButtonScaleTween_FlyReward>();
        tween.isRelative = true;
        tween.animRoot = dialog.title.transform;
        tween.animRoot.localScale = new Vector3(2, 2, 2);
        UIInput.PointerDown(dialog.yes);
        Engine.RunSeconds(0.5f);
        Assert.Equal(2.2f, tween.animRoot.localScale.x, 3);
        UIInput.PointerUp();
        Engine.RunSeconds(0.5f);
        Assert.Equal(2f, tween.animRoot.localScale.x, 3);
    }

    /// <summary>
    /// With neither a rewarded nor an interstitial ad ready, WatchAd turns the dialog into an
    /// Error. The dialog stays open with the no-ad tip and an ok button, and ok closes it without
    /// paying while the gift keeps flying.
    /// </summary>
    [Fact]
    public void WithoutAnAdTheGiftDialogTellsSoAndGivesNothing()
    {
        StartGame();
        var fly = Object.FindObjectOfType<FlyRewardControl>();
        int money = Money;
        var dialog = TapGift(fly);
        SDKManager.RewardAdReady = false;
        SDKManager.InterstitialAdReady = false;
        Engine.RunFrames(1);
        Click(dialog, "WatchAd");
        Engine.RunSeconds(0.2f);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.StartsWith("No Ad Available!", dialog.info.text);
        Assert.Equal("Error", dialog.title.text);
        Assert.True(dialog.transform.Find("NoAdTip").gameObject.activeSelf);
        Assert.True(dialog.ok.activeSelf);
        Click(dialog.ok);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Equal(money, Money);
        Assert.True(fly.flyingGift.activeSelf);
    }
}

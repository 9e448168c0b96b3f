/*
 * Drives the Cover scene's top bar, shop tabs, first-purchase offer, settings toggles, back button
 * and sound helpers through simulated clicks and engine time. StartGame loads Cover. Click asserts
 * that the click landed and then runs engine time, 0.1 s by default. OpenTab reports the tab of
 * the top widget. Widget state is read from WidgetManager's stack size and top widget, money from
 * the user data, and purchases from SDKManager's recorded bill requests and its
 * TestPaysForPurchases switch. Played levels are seeded through the RatemeLevelHandler preference
 * before the scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The top bar, the shop widget and its tabs, the first purchase, the settings, the back button and the sounds.
public class ShopTests : World
{
    static TopBarW Bar { get { return TopBarW.instance; } }
    static WidgetManager Widgets { get { return WidgetManager.Instance; } }
    /// <summary>
    /// The balance is read again on each access, so it reflects earnings after clicks.
    /// </summary>
    static int Money { get { return Main.Sington().GetUserData().money; } }

    static void StartGame()
    {
        Engine.LoadScene("Cover");
        Engine.RunSeconds(1);
    }

    static void Click(Component item, float seconds = 0.1f)
    {
        // The item's name is the failure message.
        Assert.True(UIInput.Click(item.gameObject), item.name);
        Engine.RunSeconds(seconds);
    }

    static T Find<T>(string name) where T : Component
    {
        // Only active objects are searched, and First throws if no object of that type has the
        // name.
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    // The open tab of the shop widget on top of the stack (None when the shop is not on top).
    static WidgetName OpenTab()
    {
        // The as-cast gives null when the top widget isn't a CompositieWidget, which yields None,
        // as does an empty stack.
        var top = Widgets.GetTopWidget() as CompositieWidget;
        return top != null && top.currentTab != null ? top.currentTab.Id : WidgetName.None;
    }

    static void PlayedLevels(int count)
    {
        // For count 3, this stores the strings "1", "2" and "3" through List2String under the
        // played-levels key.
        PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, RatemeLevelHandler.List2String(Enumerable.Range(1, count).Select(i => i.ToString()).ToList()));
    }

    static List<BuyCashButton> Packs(string tab)
    {
        // The packs come back in the tab's hierarchy order, which is the order the shop lists
        // them.
        return Find<Widget>(tab).GetComponentsInChildren<BuyCashButton>().ToList();
    }

    [Fact]
    public void TopBarButtonsOpenTheirTabsAndPressedAgainGoBack()
    {
        StartGame();
        Click(Bar.dailyButton);
        Assert.Equal(WidgetName.DailyPanel, OpenTab());
        // Each tab button marks itself chosen and shows its selected object; opening another tab
        // clears the mark on the one before.
        Assert.True(Bar.dailyButton.choosed && Bar.dailyButton.selectedObj.activeSelf);

        Click(Bar.dailySpinButton);
        Assert.Equal(WidgetName.SpinPrizeWheelPanel, OpenTab());
        Assert.False(Bar.dailyButton.choosed);
        Assert.True(Bar.dailySpinButton.choosed);
        Click(Bar.outletsButton);
        Assert.Equal(WidgetName.OutletsPanel, OpenTab());

        var gear = Bar.settingButton.GetComponentInChildren<UITween>();
        Click(Bar.settingButton, 1);
        Assert.Equal(WidgetName.SettingPanel, OpenTab());
        // The gear turns to -90: localEulerAngles.z reads 270, and 270 - 360 gives -90.
        Assert.Equal(-90, gear.transform.localEulerAngles.z - 360, 1);
        // Switching tabs keeps a single widget on the stack instead of pushing another one.
        Assert.Equal(1, Widgets.nowStackSize);

        // Pressing the setting button a second time pops the widget, clears its chosen mark and
        // turns the gear back to 0.
        Click(Bar.settingButton, 1);
        Assert.Equal(0, Widgets.nowStackSize);
        Assert.False(Bar.settingButton.choosed);
        Assert.Equal(0, gear.transform.localEulerAngles.z, 1);

        Click(Bar.golaButton);
        Assert.Equal(WidgetName.GoldShopPanel, OpenTab());
        Click(Bar.cashButton);
        Assert.Equal(WidgetName.ShopPanle, OpenTab());
        Assert.Equal(1, Widgets.nowStackSize);
    }

    [Fact]
    public void RedPointsFollowTheDailyBonusTheFreeSpinAndTheAd()
    {
        StartGame();
        Assert.True(Bar.dailyButton.redPoint.gameObject.activeSelf);
        Assert.True(Bar.dailySpinButton.redPoint.gameObject.activeSelf);

        Click(Bar.dailyButton);
        // The red point stays on for the first second after the ad is watched and is gone 3
        // seconds later.
        Click(Find<DailyBonusControl>("DailyPanel").transform.Find("WatchAd"), 1);
        Assert.True(Bar.dailyButton.redPoint.gameObject.activeSelf);
        Engine.RunSeconds(3);
        Assert.False(Bar.dailyButton.redPoint.gameObject.activeSelf);

        // Each single frame lets the spin button recheck its red point: it stays on while the free
        // lottery is used up but an ad is ready, and turns off once no reward ad is ready.
        DailyLotteryReward.HasUsedNormalLottery = true;
        Engine.RunFrames(1);
        Assert.True(Bar.dailySpinButton.redPoint.gameObject.activeSelf);
        SDKManager.RewardAdReady = false;
        Engine.RunFrames(1);
        Assert.False(Bar.dailySpinButton.redPoint.gameObject.activeSelf);
    }

    [Fact]
    public void CashShopListsThePacksInOrderAndOnlyAPaidPurchaseAddsCoins()
    {
        // Orders for pack1 to pack5 are 2, -1, 0, 1 and -1; the two packs set to -1 are left out
        // and the rest are sorted ascending, giving pack3, pack4, pack1.
        var orders = new[] { 2, -1, 0, 1, -1 };
        for (int i = 0; i < orders.Length; i++)
            PlayerPrefs.SetInt("pack" + (i + 1) + "_listOrder", orders[i]);
        StartGame();
        var adder = Find<UITween>("CoinAdder");
        Click(Bar.cashButton, 1);
        Assert.Equal(WidgetName.ShopPanle, OpenTab());
        // The coin adder is scaled to zero while the cash shop is open and back to one after the
        // shop closes.
        Assert.Equal(Vector3.zero, adder.transform.localScale);

        var packs = Packs("ShopPanle");
        Assert.Equal(new[] { "pack3", "pack4", "pack1" }, packs.Select(p => p.name));
        Assert.Equal("$ 0.99", packs[0].realMoneyText.text);
        Assert.Equal("5000", packs[0].addCoinText.text);
        Assert.Equal(new[] { false, false, true }, packs.Select(p => p.hotImage.gameObject.activeSelf));

        // An unpaid click only records the "cashpack1" request, and the balance stays 1000.
        Click(packs[0], 1);
        Assert.Equal(new[] { "cashpack1" }, SDKManager.BillRequests);
        Assert.Equal(1000, Money);

        Click(Find<MainBackButton>("MainBackButton"), 1);
        Assert.Equal(0, Widgets.nowStackSize);
        Assert.Equal(Vector3.one, adder.transform.localScale);

        SDKManager.TestPaysForPurchases = true;
        Click(adder);
        // Once payment is on, buying the third listed pack raises the balance from 1000 to 6000.
        Click(Packs("ShopPanle")[2], 1);
        Assert.Equal(6000, Money);
    }

    [Fact]
    public void FirstPurchaseIsOfferedAfterThreeLevelsAndRewardedOnce()
    {
        // With two played levels the first-purchase button is hidden, and its tab hides itself and
        // leaves the cash tab open when clicked.
        PlayedLevels(2);
        StartGame();
        Assert.Equal(Vector3.zero, Bar.firstPuechaseButton.transform.localScale);
        Click(Bar.cashButton);
        var tab = Find<Button>("FirstPurchasePanelTab");
        Click(tab);
        Assert.Equal(WidgetName.ShopPanle, OpenTab());
        Assert.False(tab.gameObject.activeSelf);

        PlayedLevels(3);
        StartGame();
        Assert.Equal(Vector3.one, Bar.firstPuechaseButton.transform.localScale);
        Click(Bar.firstPuechaseButton);
        Assert.Equal(WidgetName.FirstPurchasePanel, OpenTab());

        // RewardObserver counts the PurchaseRewardEvent notifications sent during the reward.
        var observer = new GameObject("Observer").AddComponent<RewardObserver>();
        NotificationCenter.DefaultCenter.AddObserver(observer, "PurchaseRewardEvent");
        SDKManager.TestPaysForPurchases = true;
        // The paid pack brings the balance to 6000 and shows the FirstPurchaseTipW, while the gift
        // players are still locked; the offer button hides at once.
        Click(Packs("FirstPurchasePanel")[0], 2);
        Assert.Equal(6000, Money);
        Assert.True(Widgets.GetTopWidget() is FirstPurchaseTipW);
        Assert.Equal(Vector3.zero, Bar.firstPuechaseButton.transform.localScale);
        var gifts = Main.Sington().playerDatas.Where(p => p.unLockItem.unlockType.Key == "Gift").ToList();
        Assert.NotEmpty(gifts);
        Assert.DoesNotContain(gifts, p => p.isunlock);

        // After 7 s the extra reward has arrived: 6000 + 100000 = 106000, every gift player is
        // unlocked, exactly one notification was sent, and the tip is gone.
        Engine.RunSeconds(7);
        Assert.Equal(106000, Money);
        Assert.All(gifts, p => Assert.True(p.isunlock));
        Assert.Equal(1, observer.count);
        Assert.False(Widgets.GetTopWidget() is FirstPurchaseTipW);

        // After Restart the offer stays hidden, and a normal pack adds only its coins: 106000 +
        // 5000 = 111000, with no tip.
        Restart();
        StartGame();
        Assert.Equal(Vector3.zero, Bar.firstPuechaseButton.transform.localScale);
        SDKManager.TestPaysForPurchases = true;
        Click(Bar.cashButton);
        Click(Packs("ShopPanle")[0], 8);
        Assert.Equal(111000, Money);
        Assert.Null(Object.FindObjectOfType<FirstPurchaseTipW>());
    }

    [Fact]
    public void SoundAndMusicTogglesMuteAndPersist()
    {
        StartGame();
        var effect = new GameObject("Effect").AddComponent<AudioSource>();
        // The effect source is registered in a SoundSetting_AudioSource, and the song in one
        // flagged as the music list, so the toggles reach both.
        effect.gameObject.AddComponent<SoundSetting_AudioSource>().items.Add(effect);
        var song = new GameObject("Song").AddComponent<AudioSource>();
        var music = song.gameObject.AddComponent<SoundSetting_AudioSource>();
        music.isMusicList = true;
        music.items.Add(song);
        MasterAudio.StartPlaylist("Cover");
        var click = SoundSetting.PlaySoundWithReturn("Click");
        Click(Bar.settingButton);
        var sound = Find<Toggle>("Sound");
        Assert.True(sound.isOn);

        Click(sound);
        Click(Find<Toggle>("Music"));
        // Turning both toggles off mutes the registered sources and the returned Click sound,
        // shows the ONOFF off state and pauses the playlist.
        Assert.True(effect.mute && click.mute && song.mute);
        Assert.False(sound.GetComponent<ONOFF>().on.gameObject.activeSelf);
        Assert.True(sound.GetComponent<ONOFF>().off.gameObject.activeSelf);
        Assert.Equal(PlaylistController.PlaylistStates.Paused, MasterAudio.OnlyPlaylistController.PlaylistState);

        // The settings survive Restart: both toggles load off, new sounds start muted, and
        // switching Sound back on unmutes the next Click.
        Restart();
        StartGame();
        Click(Bar.settingButton);
        sound = Find<Toggle>("Sound");
        Assert.False(sound.isOn || Find<Toggle>("Music").isOn);
        Assert.True(sound.GetComponent<ONOFF>().off.gameObject.activeSelf);
        Assert.True(SoundSetting.PlaySoundWithReturn("Click").mute);
        Click(sound);
        Assert.False(SoundSetting.PlaySoundWithReturn("Click").mute);
    }

    [Fact]
    public void BackButtonPopsTheTopWidgetThroughTheTransitionBackToTheCover()
    {
        StartGame();
        var back = Find<MainBackButton>("MainBackButton");
        Assert.True(Widgets.CheckTopWidget(WidgetName.Cover));
        Click(Find<WidgetButton>("CoinAdder"));
        Assert.Equal(WidgetName.ShopPanle, OpenTab());
        Click(back);
        // The back button starts a scene transition, and the shop stays on top until it finishes;
        // 2 s later only the Cover widget is left.
        Assert.True(Object.FindObjectOfType<ChangeSceneAnim>().inActioning);
        Assert.Equal(WidgetName.ShopPanle, OpenTab());
        Engine.RunSeconds(2);
        Assert.True(Widgets.CheckTopWidget(WidgetName.Cover));
        Assert.Equal(1, Widgets.nowStackSize);

        Click(Bar.settingButton, 1);
        Click(back, 1);
        Assert.Equal(0, Widgets.nowStackSize);
        Assert.False(Bar.settingButton.choosed);
        Assert.Equal(0, Bar.settingButton.GetComponentInChildren<UITween>().transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void BackButtonRestoresCachedWidgetsClosesTheOfferIgnoresQuickClicksAndShowsWhenNeeded()
    {
        StartGame();
        var back = Find<MainBackButton>("MainBackButton");
        // A WidgetPopAndCacheButton is built beside the back button, and one frame lets it start
        // before use.
        var cache = Build.Button("Cache", back.transform.parent).gameObject.AddComponent<WidgetPopAndCacheButton>();
        cache.button = cache.GetComponent<Button>();
        Engine.RunFrames(1);
        Click(Bar.golaButton);
        // Caching pops the gold shop off the stack, and the back button restores it.
        Click(cache);
        Assert.Equal(0, Widgets.nowStackSize);
        Click(back);
        Assert.Equal(WidgetName.GoldShopPanel, OpenTab());

        // A back click right after the previous one pops nothing; after a second's wait the next
        // click pops the widget.
        Click(back);
        Assert.Equal(1, Widgets.nowStackSize);
        Engine.RunSeconds(1);
        Click(back, 1);
        Assert.Equal(0, Widgets.nowStackSize);

        var offer = Object.FindObjectOfType<SpecialOfferScroll>();
        Click(Find<Button>("OfferTimer"), 1);
        Assert.True(offer.inShowingItems);
        // While the special offer is showing its items, the back button closes them.
        Click(back, 1);
        Assert.False(offer.inShowingItems);

        // With checkifNeedItem and no back scene, the button is scaled to zero while there's
        // nothing to pop and shown while a widget is open.
        back.checkifNeedItem = true;
        back.backSceneName = "";
        Engine.RunFrames(1);
        Assert.Equal(Vector3.zero, back.transform.localScale);
        Click(Bar.cashButton);
        Assert.Equal(Vector3.one, back.transform.localScale);
        Click(back, 1);
        Assert.Equal(Vector3.zero, back.transform.localScale);

        // With a back scene set, the button goes through the "Loading" scene to reach Cover.
        back.backSceneName = "Cover";
        Click(back);
        Engine.RunSeconds(0.5f);
        Assert.Equal("Loading", Engine.CurrentScene);
        Engine.RunSeconds(3);
        Assert.Equal("Cover", Engine.CurrentScene);
    }

    [Fact]
    public void MoneyCounterCountsToTheNewBalanceWithItsSound()
    {
        StartGame();
        var counter = Bar.cashButton.GetComponentInChildren<moneyShow>().text;
        Assert.Equal("1000", counter.text);
        // Earning 600 counts the display up from 1000 instead of jumping: after 0.9 s it shows a
        // value strictly between the two balances and the GetReward sound has played, and 1 s
        // later it reads 1600.
        Main.EarnMoney(600, false);
        Engine.RunSeconds(0.9f);
        Assert.InRange(int.Parse(counter.text), 1001, 1599);
        Assert.Contains("GetReward", MasterAudio.SoundsPlayed);
        Engine.RunSeconds(1);
        Assert.Equal("1600", counter.text);
    }

    [Fact]
    public void GarageTipFollowsItsTargetAndOpensTheFirstPurchaseTab()
    {
        PlayedLevels(3);
        StartGame();
        var tip = Object.FindObjectOfType<GarageTip>();
        var gift = Bar.firstPuechaseButton.GetComponentInChildren<UiAnimation>();
        var copy = tip.targetButton.GetComponentInChildren<UiAnimation>();
        // After 0.15 s the tip's copy of the gift animation has followed the gift's new position
        // and shares its sprite, but the copy's own animation stays off.
        gift.transform.position = new Vector3(50, 700, 0);
        Engine.RunSeconds(0.15f);
        Assert.Equal(gift.transform.position, copy.transform.position);
        Assert.Same(gift.shower.sprite, copy.shower.sprite);
        Assert.False(copy.enabled);

        tip.worldCamera = new GameObject("Camera").AddComponent<Camera>();
        tip.worldItem = new GameObject("Car").transform;
        tip.worldItem.position = new Vector3(1, 2, 10);
        Engine.RunFrames(1);
        var screen = tip.worldCamera.WorldToScreenPoint(tip.worldItem.position);
        // With a world camera and item set, the target button moves to the item's screen point,
        // and only x and y are compared.
        Assert.Equal(new Vector2(screen.x, screen.y), (Vector2)tip.targetButton.transform.position);

        Click(tip.targetButton);
        Assert.Equal(WidgetName.FirstPurchasePanel, OpenTab());
        Assert.True(Bar.firstPuechaseButton.choosed);
        // Unity's == treats a destroyed object as null, so this confirms the tip destroyed itself
        // after opening the first-purchase tab.
        Assert.True(tip == null);
    }

    [Fact]
    public void SoundsPlayStopAndFadeAndPlaylistsStartUnlessPlaying()
    {
        StartGame();
        Click(Bar.outletsButton);
        Assert.Contains("Click", MasterAudio.SoundsPlayed);
        new GameObject("Eat").AddComponent<SoundEffectItem>().PlayEffect();
        Assert.Contains("EatItem", MasterAudio.SoundsPlayed);

        var win = SoundSetting.PlaySoundWithReturn("Win");
        SoundSetting.StopSound("Win");
        Assert.False(win.isPlaying);
        SoundSetting.PlaySound("Win");
        // The one-second fade leaves the sound playing at about half volume after 0.5 s and stops
        // it by 1.1 s.
        SoundSetting.FadeOutAllOfSound("Win", 1);
        Engine.RunSeconds(0.5f);
        Assert.True(win.isPlaying);
        Assert.InRange(win.volume, 0.3f, 0.7f);
        Engine.RunSeconds(0.6f);
        Assert.False(win.isPlaying);

        SoundSetting.PlayMusic("Game");
        // PlayMusic switches playlists after a delay, not on the same call.
        Assert.NotEqual("Game", MasterAudio.OnlyPlaylistController.PlaylistName);
        Engine.RunSeconds(0.6f);
        Assert.Equal("Game", MasterAudio.OnlyPlaylistController.PlaylistName);
        new GameObject("Bgm").AddComponent<BGMStayCtrl>();
        Engine.RunSeconds(0.2f);
        // A BGMStayCtrl switches back to the Cover playlist.
        Assert.Equal("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
        new GameObject("Bgm2").AddComponent<BGMStayCtrl>();
        Engine.RunSeconds(0.2f);
        // Counting log lines checks how often Cover was reported playing; a second BGMStayCtrl,
        // added while Cover already plays, must not push the count past two.
        Assert.Equal(2, Engine.LogLines.Count(l => l.Contains("playlist Cover playing")));
    }

    static AudioSource Source(string name)
    {
        // Each source is registered in its own SoundSetting_AudioSource.
        var source = new GameObject(name).AddComponent<AudioSource>();
        source.gameObject.AddComponent<SoundSetting_AudioSource>().items.Add(source);
        return source;
    }

    [Fact]
    public void AudioSourcesTakeTheMuteStateOfTheMixerAndTheTimeFreeze()
    {
        var fx = Source("Fx");
        var register = fx.GetComponent<SoundSetting_AudioSource>();
        // With autoDetectSelfChild, the AudioSource of a child added later is picked up within a
        // frame and muted along with the parent.
        register.autoDetectSelfChild = true;
        Engine.RunFrames(1);
        SoundSetting.MixerMuted = true;
        var spark = new GameObject("Spark").AddComponent<AudioSource>();
        spark.transform.SetParent(fx.transform);
        Engine.RunFrames(1);
        Assert.True(fx.mute && spark.mute);
        // the children seen are recorded, so they are not scanned again
        var seen = (List<Transform>)typeof(SoundSetting_AudioSource).GetField("childTransforms", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(register);
        Assert.Equal(new[] { spark.transform }, seen);
        SoundSetting.MixerMuted = false;
        // Unmuting the mixer takes effect without running a frame.
        Assert.False(fx.mute || spark.mute);

        // During a time freeze, existing sources and sources created later are muted, except one
        // whose muteInTimeFreeze is false; unfreezing unmutes them.
        TimeManager.FreezeTime(fx.gameObject);
        Engine.RunFrames(1);
        Assert.True(fx.mute);
        var late = Source("Late");
        var always = Source("Always");
        always.GetComponent<SoundSetting_AudioSource>().muteInTimeFreeze = false;
        Engine.RunFrames(1);
        Assert.True(late.mute);
        Assert.False(always.mute);
        TimeManager.UnFreezeTime(fx.gameObject);
        Engine.RunFrames(1);
        Assert.False(fx.mute || late.mute);
    }

    /// <summary>
    /// The private method name matches the "PurchaseRewardEvent" name passed to AddObserver, and
    /// count records how many times it was called.
    /// </summary>
    class RewardObserver : MonoBehaviour
    {
        public int count;

        void PurchaseRewardEvent()
        {
            count++;
        }
    }
}

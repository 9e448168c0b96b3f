/*
 * Tests the special-offer rotation in the Cover scene and the shop's outlets tab, then builds the
 * offer button, the offer timer, two watch-ad components and the addition result reward from
 * scratch, wired as in a scene. Scene reloads Cover and returns the SpecialOfferScroll singleton;
 * the Find, Text and Active helpers resolve paths under it. Purchases and ads go through
 * SDKManager's test flags: a buy only records a bill request until TestPaysForPurchases is set,
 * and clearing RewardAdReady drives the no-ad branches. ResultPanel assembles a two-sided result
 * screen whose watch-ad button chains the addition reward, the right side and the finish through
 * persistent listeners.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using GameDataEditor;
using milaTor.Widget;
using PromotSystem;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Special offers in the game scene and the shop tab; the offer, watch-ad and result-reward components as a designer sets them up.
public class OfferTests : World
{
    static GDEUserData User { get { return Main.Sington().GetUserData(); } }

    static UITween Tween(string name, Transform parent, string tweenName)
    {
        var tween = Build.Ui<UITween>(name, parent);
        tween.tweenName = tweenName;
        return tween;
    }

    // The game scene, loaded anew (as at a level load).
    static SpecialOfferScroll Scene()
    {
        Engine.LoadScene("Cover");
        Engine.RunFrames(2);
        return SpecialOfferScroll.Instance;
    }

    static GameObject Find(string path)
    {
        return SpecialOfferScroll.Instance.transform.Find(path).gameObject;
    }

    static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    static bool Active(string path)
    {
        return Find(path).activeInHierarchy;
    }

    /// <summary>
    /// Unlike the other path helpers, this one resolves the path from the scene root, and one
    /// second lets the click's transitions finish.
    /// </summary>
    static void Click(string path)
    {
        Assert.True(UIInput.Click(GameObject.Find(path)), path);
        Engine.RunSeconds(1);
    }

    /// <summary>
    /// offer1 shows first, for three minutes: its timer reads 02:59 and its panel stays at scale 0
    /// until the timer is clicked. After 179 more seconds offer2 takes its turn, first waiting
    /// three minutes with the timer hidden and WaitTime counting, and then its timer appears. Both
    /// offers use Layout2 for their two items.
    /// </summary>
    [Fact]
    public void OffersTakeTurnsByTheirShowAndWaitTimesAndShowTheirItemsAndPrices()
    {
        var scroll = Scene();
        Assert.Equal("offer1", scroll.currentOffsetData.Key);
        Assert.True(Active("OfferTimer"));
        Assert.Equal("02:59", Text("OfferTimer/Time"));
        Assert.Equal(Vector3.zero, Find("OfferPanel").transform.localScale);

        UIInput.Click(Find("OfferTimer"));
        Engine.RunSeconds(1);
        Assert.Equal(Vector3.one, Find("OfferPanel").transform.localScale);
        Assert.Equal("02:58", Text("OfferPanel/Time"));
        Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(n => Active("OfferPanel/Layout" + n)));
        // The $5.98 old price at 50% off gives the $2.99 price.
        Assert.Equal(new[] { "5000 Cash", "50 Diamonds", "$ 5.98", "50% OFF", "$ 2.99" },
            new[] { "Layout2/Info0", "Layout2/Info1", "Layout2/OldPrice", "Layout2/Off", "UnlockPanel/Buy/Price" }.Select(p => Text("OfferPanel/" + p)));
        Assert.Equal("cash", Find("OfferPanel/Layout2/Icon0").GetComponent<Image>().sprite.name);

        Engine.RunSeconds(179);
        Assert.Equal("offer2", scroll.currentOffsetData.Key);
        Assert.False(Active("OfferTimer"));
        Assert.Equal("02:59", Text("WaitTime"));
        Engine.RunSeconds(180);
        Assert.True(Active("OfferTimer"));
        Assert.Equal("02:59", Text("OfferTimer/Time"));
        UIInput.Click(Find("OfferTimer"));
        Engine.RunSeconds(1);
        Assert.Equal(new[] { "Player 10", "Player 11" }, new[] { "Info0", "Info1" }.Select(p => Text("OfferPanel/Layout2/" + p)));
        Assert.Equal("$ 3.98", Text("OfferPanel/Layout2/OldPrice"));
        Assert.Equal("25% OFF", Text("OfferPanel/Layout2/Off"));

        UIInput.Click(Find("OfferPanel/Close"));
        Engine.RunSeconds(1);
        Assert.False(scroll.inShowingItems);
        Assert.Equal(Vector3.zero, Find("OfferPanel").transform.localScale);
    }

    /// <summary>
    /// A level load keeps the running offer and its time left, so 60 seconds gone leaves 01:59. A
    /// restart begins a new run, which starts offer2 with its full time.
    /// </summary>
    [Fact]
    public void ALevelLoadGoesOnWithTheRunningOfferAndANewRunStartsWithTheNext()
    {
        Scene();
        Engine.RunSeconds(60);
        var scroll = Scene();
        Assert.Equal("offer1", scroll.currentOffsetData.Key);
        Assert.Equal("01:59", Text("OfferTimer/Time"));

        Restart();
        scroll = Scene();
        Assert.Equal("offer2", scroll.currentOffsetData.Key);
        Assert.Equal("02:59", Text("OfferTimer/Time"));
    }

    /// <summary>
    /// The first Buy only sends a specialoffer bill request: no coins, and offer1 stays. Once
    /// purchases pay, the buy grants 5000 coins and 50 gold (1000+5000 and 20+50). Then offer2,
    /// which holds Player 10, is skipped as sold out, and offer3 begins a ten-minute wait.
    /// </summary>
    [Fact]
    public void BuyingAnOfferGoesToTheStoreAndWhenPaidGrantsEveryItemAndSkipsSoldOutOffers()
    {
        Scene();
        UIInput.Click(Find("OfferTimer"));
        Engine.RunSeconds(1);
        UIInput.Click(Find("OfferPanel/UnlockPanel/Buy"));
        Engine.RunFrames(2);
        Assert.Equal(new[] { "specialoffer" }, SDKManager.BillRequests);
        Assert.Equal(1000, User.money);
        Assert.Equal("offer1", SpecialOfferScroll.Instance.currentOffsetData.Key);

        GDEUnLockItemData player10;
        Assert.True("playerUnlock10".TryGetCustom(out player10));
        player10.goodCount = 0;
        SDKManager.TestPaysForPurchases = true;
        UIInput.Click(Find("OfferPanel/UnlockPanel/Buy"));
        Engine.RunFrames(2);
        Assert.Equal(6000, User.money);
        Assert.Equal(70, User.gold);
        Assert.Equal("offer3", SpecialOfferScroll.Instance.currentOffsetData.Key);
        Assert.False(Active("OfferTimer"));
        Assert.Equal("09:59", Text("WaitTime"));
    }

    /// <summary>
    /// While offer1 shows, the outlets button opens the outlets tab with the same offer and its
    /// price and timer. After 180 seconds the offer is over, so the button opens the shop tab and
    /// the outlets tab button is hidden.
    /// </summary>
    [Fact]
    public void TheShopsOutletsTabShowsTheOfferOnlyWhileOneShows()
    {
        Scene();
        Click("Canvas/TopBar/OutletsButton");
        var tab = Object.FindObjectOfType<SpecialOfferLayoutW>();
        Assert.Same(tab, Object.FindObjectOfType<CompositieWidget>().currentTab);
        Assert.True(tab.gameObject.activeInHierarchy);
        Assert.Equal("5000 Cash", tab.transform.Find("Layout2/Info0").GetComponent<Text>().text);
        Assert.Equal("$ 2.99", tab.transform.Find("UnlockPanel/Buy/Price").GetComponent<Text>().text);
        Assert.Equal("02:58", tab.remainTimeText[0].text);

        Click("Canvas/MainBackButton");
        Engine.RunSeconds(180);
        Click("Canvas/TopBar/OutletsButton");
        var shops = Object.FindObjectOfType<CompositieWidget>();
        Assert.Equal(WidgetName.ShopPanle, shops.currentTab.Id);
        Assert.False(shops.tabButtons[shops.tabWidgets.FindIndex(t => t.Id == WidgetName.OutletsPanel)].activeSelf);
    }

    /// <summary>
    /// During play the back button only closes the open offer. The timer stays visible, the scene
    /// is still Cover, and a level is still loaded.
    /// </summary>
    [Fact]
    public void TheBackButtonHidesAShowingOffer()
    {
        Scene();
        Click("Canvas/Widgets/Cover/Play");
        Engine.RunSeconds(2);
        UIInput.Click(Find("OfferTimer"));
        Engine.RunSeconds(1);
        Assert.True(SpecialOfferScroll.Instance.inShowingItems);

        Click("Canvas/MainBackButton");
        Assert.False(SpecialOfferScroll.Instance.inShowingItems);
        Assert.Equal(Vector3.zero, Find("OfferPanel").transform.localScale);
        Assert.True(Active("OfferTimer"));
        Assert.Equal("Cover", Engine.CurrentScene);
        Assert.NotNull(InGameRule.Instance.currentLevel);
    }

    /// <summary>
    /// With the promotion off only noObject shows. Once enablePromot is on, hasObject shows
    /// instead, and over 8 seconds of 60 frames each the animation is seen starting twice.
    /// </summary>
    [Fact]
    public void MoreGamesShowsThePromotionButtonWhileOnAndPlaysItsAnimationEveryInterval()
    {
        Scene();
        var more = Object.FindObjectOfType<MoreGameAnimation>();
        Assert.False(more.hasObject.activeSelf);
        Assert.True(more.noObject.activeSelf);

        PromotSystemManagers.Instance().enablePromot = true;
        int plays = 0;
        for (int frame = 0; frame < 60 * 8; frame++)
        {
            var before = more.yoAnimation.shower.sprite;
            Engine.RunFrames(1);
            // A play is counted when the sprite changes to yo1 on this frame.
            if (before != more.yoAnimation.shower.sprite && more.yoAnimation.shower.sprite.name == "yo1")
                plays++;
        }
        Assert.True(more.hasObject.activeSelf);
        Assert.False(more.noObject.activeSelf);
        Assert.Equal(2, plays);
    }

    /// <summary>
    /// Unpaid, the click only sends the bill request, leaving the coins and the panel as they were.
    /// Paid, 3000 coins are added to the 1000, and the panel with the SpecialPanel tween shrinks to
    /// scale 0.
    /// </summary>
    [Fact]
    public void SpecialOfferButtonGivesItsCoinsAndHidesThePanelOnlyWhenBought()
    {
        var panel = Tween("SpecialPanel", null, "SpecialPanel");
        var button = Build.Button("Buy", panel.transform);
        var offer = button.gameObject.AddComponent<SpecialOfferButton>();
        offer.key = "specialoffer";
        offer.AddCoin = 3000;
        button.onClick.AddPersistentListener(offer, "ClickBuy");
        Engine.RunFrames(1);

        UIInput.Click(button.gameObject);
        Engine.RunSeconds(1);
        Assert.Equal(new[] { "specialoffer" }, SDKManager.BillRequests);
        Assert.Equal(1000, User.money);
        Assert.Equal(Vector3.one, panel.transform.localScale);

        SDKManager.TestPaysForPurchases = true;
        UIInput.Click(button.gameObject);
        Engine.RunSeconds(1);
        Assert.Equal(4000, User.money);
        Assert.Equal(Vector3.zero, panel.transform.localScale);
    }

    /// <summary>
    /// A timer with a 7200 s wait, shown counting down from 01:59:59, and a 600 s show, shown from
    /// 10:00.
    /// </summary>
    static SpecialOfferTime OfferTime()
    {
        var time = Build.Ui<SpecialOfferTime>("SpecialOfferTime", null);
        time.special = Tween("SpecialPanel", null, "SpecialPanel").gameObject;
        time.remainShowTime = Build.Text("Wait", null);
        time.remainTime = Build.Text("Time", time.transform);
        time.waitTime = 7200;
        time.showTime = 600;
        Engine.RunFrames(2);
        return time;
    }

    /// <summary>
    /// The timer button stays at scale 0 while the wait counts down on remainShowTime. Its show
    /// state and times are kept in PlayerPrefs, so the test steers them across a restart by writing
    /// those keys.
    /// </summary>
    [Fact]
    public void SpecialOfferTimeWaitsThenShowsTheButtonWithItsTimerOnItsSavedKeys()
    {
        var time = OfferTime();
        Assert.Equal(Vector3.zero, time.transform.localScale);
        Assert.Matches("^01:59:5[89]$", time.remainShowTime.text);

        // a later run after the wait: the button shows with the show time left, and opens its panel
        PlayerPrefs.SetString(SpecialOfferTime.lastRemainTime, "0");
        Restart();
        time = OfferTime();
        // SpecialOfferTimerShowFlag is saved as 1 while the button shows.
        Assert.Equal(1, PlayerPrefs.GetInt(SpecialOfferTime.SpecialOfferTimerShowFlag));
        Assert.Equal(Vector3.one, time.transform.localScale);
        Assert.Matches("^(10:00|09:59)$", time.remainTime.text);
        UIInput.Click(Build.Button("Open", time.transform, time, "OnShow").gameObject);
        Engine.RunSeconds(1);
        Assert.Equal(Vector3.one, time.special.transform.localScale);

        // the show is over: hidden again, waiting
        PlayerPrefs.SetString(SpecialOfferTime.futureTime_30min, "0");
        Engine.RunSeconds(1);
        Assert.Equal(0, PlayerPrefs.GetInt(SpecialOfferTime.SpecialOfferTimerShowFlag));
        Assert.Equal(Vector3.zero, time.transform.localScale);
        Assert.Equal(Vector3.zero, time.special.transform.localScale);
    }

    /// <summary>
    /// After a frame, the two state objects reflect RewardAdReady. A click with an ad ready
    /// rewards, and a click without one fires onNoAvailable. allowInterstitialAd makes the button
    /// available again and lets it reward through the interstitial.
    /// </summary>
    [Fact]
    public void WatchAdButtonWithTwoStatesFollowsTheAdsAndRewardsOrFallsBack()
    {
        var button = Build.Button("WatchAd", null);
        var watch = button.gameObject.AddComponent<WatchAdButtonWithTwoStates>();
        watch.availableObject = Build.Ui("Ad", button.transform).gameObject;
        watch.noAvailableObject = Build.Ui("NoAd", button.transform).gameObject;
        button.onClick.AddPersistentListener(watch, "OnClickWatchVideo");
        int rewards = 0, noAds = 0;
        watch.OnReward.AddListener(() => rewards++);
        watch.onNoAvailable.AddListener(() => noAds++);
        Engine.RunFrames(1);
        Assert.True(watch.availableObject.activeSelf);
        Assert.False(watch.noAvailableObject.activeSelf);

        UIInput.Click(button.gameObject);
        Engine.RunFrames(2);
        Assert.Equal(1, SDKManager.RewardAdsWatched);
        Assert.Equal(1, rewards);

        SDKManager.RewardAdReady = false;
        Engine.RunFrames(1);
        Assert.False(watch.availableObject.activeSelf);
        Assert.True(watch.noAvailableObject.activeSelf);
        UIInput.Click(button.gameObject);
        Engine.RunFrames(2);
        Assert.Equal(1, noAds);
        Assert.Equal(1, rewards);

        // an interstitial stands in for the rewarded ad where the button allows it
        watch.allowInterstitialAd = true;
        Engine.RunFrames(1);
        Assert.True(watch.availableObject.activeSelf);
        UIInput.Click(button.gameObject);
        Engine.RunFrames(2);
        Assert.Equal(2, rewards);
    }

    /// <summary>
    /// The available or unavailable text and sprite follow the ad state. With an ad, the click goes
    /// through availableActionButton and ends in finishWatchAdAction. Without one it calls
    /// noAvailableAction, and the FWindow info window shows the check-internet text.
    /// </summary>
    [Fact]
    public void RewardWatchAdButtonItemFollowsTheAdsAndCallsBackOrShowsTheNoAdDialog()
    {
        Scene();
        var button = Build.Button("WatchAd", GameObject.Find("Canvas").transform);
        var item = button.gameObject.AddComponent<RewardWatchAdButtonItem>();
        item.adStateAvailableText = Build.Text("Watch", button.transform);
        item.adStateNoAvailableText = Build.Text("NoAd", button.transform);
        item.adStateImage = button.GetComponent<Image>();
        item.availableSprite = Resources.Load<Sprite>("Ad/available");
        item.noAvailableSprite = Resources.Load<Sprite>("Ad/noAvailable");
        button.onClick.AddPersistentListener(item, "OnClickWatchVideo");
        int finished = 0, noAds = 0;
        // The button passes itself to WatchRewardAd.
        item.availableActionButton = b => SDKManager.Instance().WatchRewardAd(b);
        item.finishWatchAdAction = () => finished++;
        item.noAvailableAction = () => noAds++;
        Engine.RunFrames(1);
        Assert.True(item.adStateAvailableText.gameObject.activeSelf);
        Assert.False(item.adStateNoAvailableText.gameObject.activeSelf);
        Assert.Same(item.availableSprite, item.adStateImage.sprite);

        UIInput.Click(button.gameObject);
        Engine.RunFrames(2);
        Assert.Equal(1, finished);

        SDKManager.RewardAdReady = false;
        Engine.RunFrames(1);
        Assert.True(item.adStateNoAvailableText.gameObject.activeSelf);
        Assert.Same(item.noAvailableSprite, item.adStateImage.sprite);
        UIInput.Click(button.gameObject);
        Engine.RunFrames(1);
        Assert.Equal(1, noAds);
        Assert.Equal(1, finished);
        Assert.Equal(InfoWindowsCtrl.notAdCheckInternet, GameObject.Find("Canvas/FWindow").GetComponentInChildren<InfoWindowsCtrl>().info.text);
    }

    // A result panel: left (normal) and right (×N) sides, each with a reward line, and a watch-ad button for the ×N side.
    class ResultPanel
    {
        public AdditionResultReward reward;
        public ResultInfoDetail normal, addition;
        public Button watch;
        public bool finished;

        /// <summary>
        /// The ad's OnReward calls GetAdditionReward, ShowRightSide and Finish on the reward
        /// through persistent listeners, passing 0.5 to the first and 1.5 to the last. The watch
        /// button is listed among the items hidden when no ad is available.
        /// </summary>
        public ResultPanel()
        {
            reward = Build.Ui<AdditionResultReward>("Result", null);
            reward.leftTweenId = "ResultLeft";
            reward.rightTweenId = "ResultRight";
            reward.tweenList = reward.gameObject.AddComponent<UITweenList>();
            normal = Line(Side("ResultLeft", -150), reward.normalInfoDetail);
            addition = Line(Side("ResultRight", 150), reward.additionRewardInfoDetail);
            var response = Build.Ui<RewardResponses>("Response", reward.transform);
            response.cashAnim = Build.Ui<GetRewardAnim>("CashAnim", response.transform).gameObject;
            response.cashAnimText = Build.Text("Cash", response.cashAnim.transform);
            response.additionTargetText.Add(addition.rewardInfo);
            response.TargetMultiText = addition.ratioInfo;
            reward.additionRewardResponse = response;
            watch = Build.Button("Watch", addition.transform.parent);
            var ad = watch.gameObject.AddComponent<WatchAdButtonWithTwoStates>();
            watch.onClick.AddPersistentListener(ad, "OnClickWatchVideo");
            ad.OnReward.AddPersistentListener(reward, "GetAdditionReward", 0.5f);
            ad.OnReward.AddPersistentListener(reward, "ShowRightSide");
            ad.OnReward.AddPersistentListener(reward, "Finish", 1.5f);
            reward.hideInNoAvaliableItems.Add(watch.gameObject);
            Engine.RunFrames(1);
        }

        /// <summary>
        /// Position tween that shows from x, rests at 0 and hides to ten times x, so the right side
        /// leaves to 1500 and the left to -1500.
        /// </summary>
        Transform Side(string id, float x)
        {
            var side = Tween(id, reward.transform, id);
            side.tweenType = UITween.TweenType.Position;
            side.showFromValue = new Vector3(x, 0, 0);
            side.targetValue = Vector3.zero;
            side.hideToValue = new Vector3(x * 10, 0, 0);
            return side.transform;
        }

        /// <summary>
        /// Builds a TotalReward line with all four texts and a check-flag tween whose count
        /// animates by itself over one second. Its appear tween goes into the panel's tween list as
        /// a separate element.
        /// </summary>
        ResultInfoDetail Line(Transform side, System.Collections.Generic.List<ResultInfoDetail> list)
        {
            var line = Build.Ui<ResultInfoDetail>("Coins", side);
            line.infoType = ResultInfoDetailType.TotalReward;
            line.numberAnimDuration = 1;
            line.autoPlayNumAnim = true;
            line.labelInfo = Build.Text("Label", line.transform);
            line.countInfo = Build.Text("Count", line.transform);
            line.ratioInfo = Build.Text("Ratio", line.transform);
            line.rewardInfo = Build.Text("Reward", line.transform);
            line.checkFlagTween = Tween("Check", line.transform, "");
            var appear = Tween("Appear", line.transform, "");
            reward.tweenList.elementList.Add(new UITweenList.TweenElement { items = { appear } });
            list.Add(line);
            return line;
        }

        /// <summary>
        /// Runs the result sequence in order: Init, then the label, the check flag and its sound,
        /// then the count and ratio, and finally Show with a callback that sets finished.
        /// </summary>
        public void Show(int count, float ratio)
        {
            reward.Init();
            reward.ShowInfo(ResultInfoDetailType.TotalReward, "Coins");
            reward.SetCheckFlag(ResultInfoDetailType.TotalReward, true);
            reward.PlayCheckFlagSound();
            reward.ShowInfo(ResultInfoDetailType.TotalReward, count, ratio);
            reward.Show(true, () => finished = true);
        }
    }

    static string[] Texts(ResultInfoDetail line)
    {
        return new[] { line.labelInfo.text, line.countInfo.text, line.ratioInfo.text, line.rewardInfo.text };
    }

    /// <summary>
    /// With 100 at ratio 2, the left side reads x2 and 200 after the one-second count-up, and the
    /// right side doubles the ratio to x4 and 400. The sides rest at -150 and 150, and the panel
    /// waits for the ad without finishing. After the ad the cash animation shows +200, the
    /// difference 400 - 200, and 0.6 s later the coins reach 1200, the right side is centred and
    /// finished is set.
    /// </summary>
    [Fact]
    public void ResultRewardCountsUpBothSidesAndCreditsTheAdditionAfterTheAdAndTheFlight()
    {
        var panel = new ResultPanel();
        panel.Show(100, 2);
        Engine.RunSeconds(0.5f);
        int counting = int.Parse(panel.normal.countInfo.text);
        Assert.InRange(counting, 1, 99);
        Engine.RunSeconds(1);
        Assert.Equal(new[] { "Coins", "100", "x2", "200" }, Texts(panel.normal));
        Assert.Equal(new[] { "Coins", "100", "x4", "400" }, Texts(panel.addition));
        Assert.True(panel.normal.checkFlagTween.gameObject.activeSelf);
        Assert.Contains("ToNeedTarget", MasterAudio.SoundsPlayed);
        Assert.Contains("ScoreLoop", MasterAudio.SoundsPlayed);
        Assert.Equal(-150, panel.normal.transform.parent.localPosition.x);
        Assert.Equal(150, panel.addition.transform.parent.localPosition.x);
        Assert.True(panel.watch.gameObject.activeSelf);
        Engine.RunSeconds(3);
        Assert.False(panel.finished);

        UIInput.Click(panel.watch.gameObject);
        Engine.RunSeconds(1);
        Assert.Equal(1000, User.money);
        Assert.Equal("+200", panel.reward.additionRewardResponse.cashAnimText.text);
        Engine.RunSeconds(0.6f);
        Assert.Equal(1200, User.money);
        Assert.Equal(0, panel.addition.transform.parent.localPosition.x);
        Assert.True(panel.finished);
    }

    /// <summary>
    /// With no ad ready, the watch button hides, the left side centres, the right side leaves to
    /// 1500, and the panel finishes within 2 s. With showRewardNumberAnim on, the right side reads
    /// x2 until the ad, is credited 200 coins as before, and then counts up to x4 and 400.
    /// </summary>
    [Fact]
    public void ResultRewardWithoutAnAdShowsOneSideAndFinishesAndTheNumberAnimModeMultipliesTheShownReward()
    {
        SDKManager.RewardAdReady = false;
        var panel = new ResultPanel();
        panel.Show(100, 2);
        Engine.RunSeconds(0.5f);
        Assert.False(panel.watch.gameObject.activeSelf);
        Assert.Equal(0, panel.normal.transform.parent.localPosition.x);
        Assert.Equal(1500, panel.addition.transform.parent.localPosition.x);
        Assert.False(panel.finished);
        Engine.RunSeconds(1.5f);
        Assert.True(panel.finished);

        SDKManager.RewardAdReady = true;
        Object.Destroy(panel.reward.gameObject);
        panel = new ResultPanel();
        panel.reward.showRewardNumberAnim = true;
        panel.Show(100, 2);
        Engine.RunSeconds(1.5f);
        Assert.Equal("x2", panel.addition.ratioInfo.text);
        UIInput.Click(panel.watch.gameObject);
        Engine.RunSeconds(1);
        Assert.Equal(1200, User.money);
        Engine.RunSeconds(2);
        Assert.Equal("400", panel.addition.rewardInfo.text);
        Assert.Equal("x4", panel.addition.ratioInfo.text);
    }
}

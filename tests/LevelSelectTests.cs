/*
 * Opens the level-select map from the cover and checks its page layout, paging, unlocking,
 * end-of-level rewards, the unlock-all purchase and starting a level. Open starts the game, clicks
 * the cover's LevelSelect button, runs two frames and returns the LevelSelect. Tests change saved
 * data before Open because the map is laid out from it when it opens. Part reaches a level icon's
 * unlock-type panel for its Coin and WatchAd buttons. Restart followed by the saved data or a
 * second Open checks what the save kept.
 */
using System.Linq;
using GameDataEditor;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LevelSelectTests : World
{
    // The game's start, then the cover's level-select button.
    static LevelSelect Open()
    {
        Engine.LoadFirstScene();
        Engine.RunSeconds(1);
        Assert.True(UIInput.Click(GameObject.Find("Canvas/Widgets/Cover/LevelSelect")));
        // Two frames let the panel open before the LevelSelect is looked up by type.
        Engine.RunFrames(2);
        return Object.FindObjectOfType<LevelSelect>();
    }

    static GameObject Part(LevelIcon icon, string name)
    {
        return icon.unlockTypePanel.transform.Find(name).gameObject;
    }

    [Fact]
    public void OpenLaysOutTheMapOnThePageOfTheNextLevel()
    {
        var user = Main.Sington().GetUserData();
        // The medal total shows as "5/120", with 120 being 40 levels times 3 medals; level 1 with
        // 2 medals lights its first two stars.
        user.totalMedal = 5;
        user.nowlevel = 14;
        Main.GetLevelData(14).isunlock = true;
        Main.GetLevelData(1).nowMedal = 2;

        var select = Open();
        Engine.RunSeconds(2);

        Assert.Equal(40, select.levels.Count);
        var headers = Object.FindObjectsOfType<LevelPage>().OrderBy(p => p.name).Select(p => p.pageHeader.text);
        // Twelve levels per page: 40 levels give four pages, the last holding 37 to 40.
        Assert.Equal(new[] { "1 - 12", "13 - 24", "25 - 36", "37 - 40" }, headers);
        Assert.False(select.levels[0].lockimage.activeSelf);
        Assert.Equal(new[] { true, true, false }, select.levels[0].starImages.Select(s => s.gameObject.activeSelf));
        Assert.True(select.levels[1].lockimage.activeSelf);
        Assert.Equal("2", select.levels[1].levelText.text);
        Assert.Equal("5/120", select.medalInfoProperty.currentInfoText.text);
        // Pages count from 0: the next level, 14, is on page 1, so the content is shifted left by
        // one screen width.
        Assert.Equal(1, select.pageSelect.nowPage);
        Assert.Equal(-Screen.width, select.pageSelect.content.anchoredPosition.x, 1);
    }

    [Fact]
    public void DraggingFlickingAndPageButtonsTurnThePages()
    {
        var map = Open().pageSelect;
        var points = Object.FindObjectOfType<PagePoint1>();
        var moving = Object.FindObjectOfType<PageSeelctStates>().pageMovingActiveItems[0];
        var prev = Object.FindObjectOfType<PageSeelctButtons>().prePageButtons[0];
        var next = Object.FindObjectOfType<PageSeelctButtons>().nextPageButtons[0];
        Engine.RunSeconds(0.5f);
        Assert.False(prev.interactable);
        Assert.Equal("1/4", points.pageIndex.text);

        // A 500-unit drag over 0.5 s turns one page, and the moving indicator shows until the
        // scroll settles.
        UIInput.Drag(map.gameObject, new Vector2(-500, 0), 0.5f);
        Assert.Equal(1, map.nowPage);
        Engine.RunFrames(1);
        Assert.True(moving.activeSelf);
        Engine.RunSeconds(2);
        Assert.False(moving.activeSelf);
        Assert.Equal(-Screen.width, map.content.anchoredPosition.x, 1);

        // A 100-unit flick in 0.1 s turns a page, but the same distance over 0.5 s does not.
        UIInput.Drag(map.gameObject, new Vector2(-100, 0), 0.1f);
        Assert.Equal(2, map.nowPage);
        UIInput.Drag(map.gameObject, new Vector2(-100, 0), 0.5f);
        Assert.Equal(2, map.nowPage);

        UIInput.Click(next.gameObject);
        Engine.RunSeconds(2);
        Assert.Equal(3, map.nowPage);
        // On the last page the next button is disabled, the index reads "4/4" and only the fourth
        // point uses the chosen sprite; the content sits three screen widths left.
        Assert.False(next.interactable);
        Assert.True(prev.interactable);
        Assert.Equal("4/4", points.pageIndex.text);
        Assert.Same(points.choosePoint, points.points[3].sprite);
        Assert.Same(points.noChoosePoint, points.points[0].sprite);
        Assert.Equal(-3 * Screen.width, map.content.anchoredPosition.x, 1);

        UIInput.Click(prev.gameObject);
        // The previous button changes nowPage at once, before any scroll has run.
        Assert.Equal(2, map.nowPage);

        // Looping, a flick on from the last page wraps to the first and reports a forward step.
        map.loop = true;
        int direction = 0;
        map.pageEndDragEvnet.AddListener(d => direction = d);
        UIInput.Click(next.gameObject);
        Engine.RunSeconds(2);
        UIInput.Drag(map.gameObject, new Vector2(-100, 0), 0.1f);
        Assert.Equal(0, map.nowPage);
        Assert.Equal(1, direction);
    }

    [Fact]
    public void PayingCoinsOrWatchingAnAdUnlocksTheNextLevel()
    {
        var select = Open();
        // Only the icon at index 1 (level 2), the locked level after the unlocked level 1, offers
        // unlocking.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 40).Where(i => select.levels[i].unlockTypePanel.gameObject.activeSelf));

        UIInput.Click(Part(select.levels[1], "Coin"));
        // Paying coins leaves 700, unlocks level 2 and moves the offer on to index 2.
        Assert.Equal(700, Main.Sington().GetUserData().money);
        Assert.False(select.levels[1].lockimage.activeSelf);
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 40).Where(i => select.levels[i].unlockTypePanel.gameObject.activeSelf));

        UIInput.Click(Part(select.levels[2], "WatchAd"));
        Engine.RunFrames(2);
        Assert.Equal(1, SDKManager.RewardAdsWatched);
        Assert.False(select.levels[2].lockimage.activeSelf);
        Assert.True(select.levels[3].unlockTypePanel.gameObject.activeSelf);

        Main.Sington().GetUserData().money = 100;
        UIInput.Click(Part(select.levels[3], "Coin"));
        // With only 100 coins the price cannot be paid: the info window asks to buy cash and the
        // level stays locked.
        Assert.Equal("Not enough cash!\nDo you want to buy some?", Object.FindObjectOfType<InfoWindowsCtrl>().info.text);
        Assert.True(select.levels[3].lockimage.activeSelf);

        Restart();
        Assert.True(Main.GetLevelData(2).isunlock && Main.GetLevelData(3).isunlock);
        Assert.False(Main.GetLevelData(4).isunlock);
        // After Restart both unlocks and the 100 coins remain, and level 4 is still locked.
        Assert.Equal(100, Main.Sington().GetUserData().money);
    }

    [Fact]
    public void CompletedLevelsHandOutTheirRewardsOnceAfterTheFlight()
    {
        // A completed level's rewards are offered when the map opens, and its own unlock is set as
        // well.
        Main.GetLevelData(10).isComplete = true;
        var select = Open();
        var claim = Object.FindObjectOfType<LotteryItemClaimDialog>();
        var user = Main.Sington().GetUserData();
        Assert.True(claim.gameObject.activeSelf);
        Assert.Equal("100 Cash", claim.infoText.text);
        Assert.True(Main.GetLevelData(10).isunlock);

        UIInput.Click(claim.transform.Find("Claim").gameObject);
        Engine.RunSeconds(0.5f);
        var flying = Object.FindObjectsOfType<GetRewardAnim>().Single().transform;
        var counter = select.transform.Find("MoneyTarget").position;
        var distance = Vector3.Distance(flying.position, counter);
        Engine.RunSeconds(0.4f);
        // The flying reward covers more than half its distance to the money counter in 0.4 s.
        // Money still reads 1000 during the flight and 1100 once it lands.
        Assert.True(Vector3.Distance(flying.position, counter) < distance / 2);
        Assert.Equal(1000, user.money);
        Engine.RunSeconds(0.6f);
        Assert.Equal(1100, user.money);
        // The next reward of the same level follows in the same dialog, and the dialog closes
        // after the last one.
        Assert.Equal("50 Diamonds", claim.infoText.text);

        UIInput.Click(claim.transform.Find("Claim").gameObject);
        Engine.RunSeconds(1.5f);
        Assert.Equal(70, user.gold);
        Assert.False(claim.gameObject.activeSelf);

        Restart();
        Open();
        Engine.RunSeconds(1);
        // After Restart the rewards are not offered again and the cash stays paid out.
        Assert.False(Object.FindObjectOfType<LotteryItemClaimDialog>(true).gameObject.activeSelf);
        Assert.Equal(1100, Main.Sington().GetUserData().money);
    }

    [Fact]
    public void UnlockAllLevelsIsBoughtThroughTheStoreAndRestoredLater()
    {
        var select = Open();
        var buy = select.unlockAllDatas.transform.Find("Buy").gameObject;
        UIInput.Click(buy);
        Engine.RunFrames(2);
        Assert.Equal(new[] { "unlockalllevels" }, SDKManager.BillRequests);
        // Without test payment the purchase only records a store request and unlocks nothing.
        Assert.False(Main.GetLevelData(2).isunlock);

        SDKManager.TestPaysForPurchases = true;
        var shared = Main.Sington().levelDatas;
        UIInput.Click(buy);
        Engine.RunFrames(2);
        // The purchase updates the level list in place: the same list still holds 40 levels, and
        // the current level is still the first icon's data.
        Assert.Equal(40, shared.Count);
        Assert.Same(Main.Sington().level, select.levels[0].data);
        Assert.All(Main.Sington().levelDatas, l => Assert.True(l.isunlock));
        Assert.All(select.levels, i => Assert.False(i.lockimage.activeSelf));
        Assert.False(buy.activeInHierarchy);
        // The purchase is stored under this PlayerPrefs key, which the next Open uses to re-unlock
        // level 40 without a new store request.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockAllItemType:Levels", 0));

        Restart();
        Main.GetLevelData(40).isunlock = false;
        select = Open();
        Assert.True(Main.GetLevelData(40).isunlock);
        Assert.False(select.levels[39].lockimage.activeSelf);
        Assert.Empty(SDKManager.BillRequests);
    }

    [Fact]
    public void NextLevelToPlayAndUnlockPanelsFollowTheSavedProgress()
    {
        Main.Sington().GetUserData().nowlevel = 12;
        Main.GetLevelData(12).isComplete = true;
        Main.GetLevelData(13).isunlock = true;
        Main.GetLevelData(20).isunlock = true;
        var select = Open();
        Engine.RunSeconds(2);
        // Level 12 is complete and 13 unlocked, so 13 is next and the map opens on page 1. Offers
        // sit at indices 1, 13 and 20, each the locked level right after an unlocked one.
        Assert.Equal(13, LevelSelect.GetTargetPlayNext());
        Assert.Equal(1, select.pageSelect.nowPage);
        Assert.Equal(new[] { 1, 13, 20 }, Enumerable.Range(0, 40).Where(i => select.levels[i].unlockTypePanel.gameObject.activeSelf));

        Main.GetLevelData(13).isComplete = true;
        // Once 13 is also complete the result goes back to 12, the saved level; with level 40
        // saved and complete it stays 40.
        Assert.Equal(12, LevelSelect.GetTargetPlayNext());
        Main.Sington().GetUserData().nowlevel = 40;
        Main.GetLevelData(40).isComplete = true;
        Assert.Equal(40, LevelSelect.GetTargetPlayNext());
    }

    [Fact]
    public void OtherItemsAreGrantedAfterTheirTipAndUnavailableOnesSwappedForTheBackup()
    {
        // With no goods left the player unlock is unavailable, so the level rewards its backup,
        // "Player 22", instead.
        GDEDataExtensions.TryGetCustom<GDEUnLockItemData>("playerUnlock12").goodCount = 0;
        Main.GetLevelData(6).isComplete = true;
        Main.GetLevelData(15).isComplete = true;
        Open();
        var claim = Object.FindObjectOfType<LotteryItemClaimDialog>();
        Assert.Equal("100 Cash", claim.infoText.text);
        UIInput.Click(claim.transform.Find("Claim").gameObject);
        Engine.RunSeconds(1.5f);
        Assert.Equal(1100, Main.Sington().GetUserData().money);
        Assert.Equal("Player 22", claim.infoText.text);

        UIInput.Click(claim.transform.Find("Claim").gameObject);
        // A player reward goes through the player claim dialog; the player at index 21 is unlocked
        // only after that dialog's Claim.
        Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.PlayerClaimDialog));
        Assert.False(Main.Sington().playerDatas[21].isunlock);
        UIInput.Click(GameObject.Find("Canvas/Widgets/PlayerClaimDialog/Claim"));
        Engine.RunSeconds(3);
        Assert.True(Main.Sington().playerDatas[21].isunlock);
        Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.LevelSelectPanel));

        Restart();
        var level = Main.GetLevelData(6);
        // After the swap the saved level keeps no backup key, lists only the null placeholder item
        // and is marked rewarded.
        Assert.Equal("", level.backupRewardItemKey);
        Assert.Equal(new[] { "IgnoreNullUnlockItem" }, level.levelRewardItems.Select(i => i.Key));
        Assert.True(level.hadRewarded);
    }

    [Fact]
    public void ClickingAnUnlockedLevelPlaysItAndALockedOneDoesNothing()
    {
        Main.GetLevelData(2).isunlock = true;
        var select = Open();

        // Index 4 is locked: the click plays the menu sound but the level stays 1 and the panel
        // stays on top.
        UIInput.Click(select.levels[4].gameObject);
        Engine.RunSeconds(3);
        Assert.Equal(new[] { "Menu_Click01" }, DarkTonic.MasterAudio.MasterAudio.SoundsPlayed.Where(n => n == "Menu_Click01"));
        Assert.Equal(1, Main.Sington().nowLevel);
        Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.LevelSelectPanel));

        // Index 1 was unlocked before Open, so the click loads level 2 with the widget stack
        // empty, and the level survives Restart.
        UIInput.Click(select.levels[1].gameObject);
        Engine.RunSeconds(3);
        Assert.Equal(2, DarkTonic.MasterAudio.MasterAudio.SoundsPlayed.Count(n => n == "Menu_Click01"));
        Assert.Equal(0, WidgetManager.Instance.nowStackSize);
        Assert.Equal("Level 2", InGameRule.Instance.ui.levelText.text);
        Assert.True(InGameRule.Instance.inRuning);
        Restart();
        Assert.Equal(2, Main.Sington().nowLevel);
    }
}

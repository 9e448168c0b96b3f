/*
 * Runs level 1's player-select screen through simulated clicks, drags and engine time, and checks
 * the list, the preview, the unlock ways and the level state around the screen. Each test calls
 * Open, which loads the first scene, taps Play and then the HUD player button, with waits between
 * the taps. The helpers mix two numbering schemes. Player takes a 1-based player number, while
 * Show and Cell take 0-based data indexes, so Show(select, 1), Cell(select, 1) and Player(2) all
 * mean player2. In these tests a purchase through SDKManager only records a bill request until
 * TestPaysForPurchases is set.
 */
using DarkTonic.MasterAudio;
using GameDataEditor;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PlayerSelectTests : World
{
    // Plays level 1 from the cover, then taps the HUD's player button.
    PlayerSelect Open()
    {
        // State a test sets before calling Open, such as nowPlayer or totalMedal, is what the
        // screen reads when it opens.
        Engine.LoadFirstScene();
        Engine.RunSeconds(1);
        UIInput.Click(GameObject.Find("Play"));
        Engine.RunSeconds(3);
        UIInput.Click(GameObject.Find("PlayerButton"));
        Engine.RunSeconds(1);
        // FindObjectOfType returns null if no PlayerSelect is active yet.
        return Object.FindObjectOfType<PlayerSelect>();
    }

    static void Press(Component root, string path)
    {
        // The path is the assertion message, so a click that doesn't land names its target; a path
        // Find can't resolve gives null and fails on .gameObject.
        Assert.True(UIInput.Click(root.transform.Find(path).gameObject), path);
        Engine.RunSeconds(1);
    }

    // Shows the player of that index with the Next arrow.
    static void Show(PlayerSelect select, int index)
    {
        // No engine time runs inside the loop, so it relies on each click changing nowIndex at
        // once; the index must be one the arrows can reach, 0 to 23 for 24 players.
        while (select.nowIndex != index)
            UIInput.Click(select.transform.Find("Next").gameObject);
        Engine.RunSeconds(1);
    }

    static PlayerListElement Cell(PlayerSelect select, int index)
    {
        // The data index is 0-based, and the cast expects every cell view in this list to be a
        // PlayerListElement.
        return (PlayerListElement)select.playerScrollList.scroller.GetCellViewAtDataIndex(index);
    }

    static string Preview(PlayerSelect select)
    {
        // Gives the preview skin's object name, for example "Player/player4(Clone)".
        return select.playerPreview.beltFollowItem.skinItem.name;
    }

    static GDEPlayerData Player(int n)
    {
        // n is 1-based: Player(1) reads playerDatas[0].
        return Main.Sington().playerDatas[n - 1];
    }

    static GDEUserData User
    {
        get { return Main.Sington().GetUserData(); }
    }

    [Fact]
    public void OpeningShowsTheListAndThePreviewBeltAndClosingResumesTheLevel()
    {
        // Set before opening, so the list starts on player3: the text reads "3 / 24" while the
        // selected cell is data index 2.
        User.nowPlayer = "player3";
        var select = Open();
        var rule = InGameRule.Instance;
        var scroller = select.playerScrollList.scroller;

        Engine.RunSeconds(2);
        Assert.Equal(24, scroller.NumberOfCells);
        Assert.Equal("3 / 24", select.playerIndex.text);
        Assert.True(Cell(select, 2).selectedStateItems[0].activeSelf);
        Assert.False(Cell(select, 1).selectedStateItems[0].activeSelf);
        // The expected position is data index times 200, so index 2 gives 400; the drag below
        // moves by the same step.
        Assert.Equal(2 * 200, scroller.ScrollPosition, 1);
        Assert.True(rule.inChangingPlayer);
        Assert.False(rule.inRuning);
        // While the player is being chosen, the level is not running and every mover is disabled.
        Assert.All(rule.currentLevel.moverList, m => Assert.False(m.enabled));
        var loader = rule.playerSelectPrefabLoader.transform.position;
        // The prefab loader sits playerLevelUpOffset above the level, and the camera takes the
        // player camera's offset from that point.
        Assert.Equal(rule.currentLevel.transform.position + Vector3.up * rule.playerLevelUpOffset, loader);
        var camera = rule.cameraFollow;
        Assert.Equal(loader + camera.GetCameraData(rule.playerCameraName).positionOffset, camera.cameraTransfrom.position);

        // The preview jumps onto its belt and rides it also while the game time stands still.
        Press(select, "Next");
        var preview = select.playerPreview;
        Assert.Equal(BeltPlayer.PlayerState.InBelt, preview.currentState);
        Assert.NotNull(preview.beltFollowItem.nowMover);
        var position = preview.transform.position;
        // With the time scale at 0, the preview still moves more than 0.5 units in 0.5 s, so its
        // belt movement doesn't depend on scaled time; the scale is set back to 1 for the closing
        // steps.
        Time.timeScale = 0;
        Engine.RunSeconds(0.5f);
        Assert.True(Vector3.Distance(position, preview.transform.position) > 0.5f);
        Time.timeScale = 1;

        // A second tap on the same HUD button closes the screen and restores the level camera, the
        // movers and the running flag.
        UIInput.Click(GameObject.Find("PlayerButton"));
        Engine.RunSeconds(3);
        Assert.Null(Object.FindObjectOfType<PlayerSelect>());
        Assert.False(rule.inChangingPlayer);
        Assert.True(rule.inRuning);
        Assert.All(rule.currentLevel.moverList, m => Assert.True(m.enabled));
        Assert.Equal(rule.currentLevel.transform.position + camera.GetCameraData(rule.levelCameraName).positionOffset, camera.cameraTransfrom.position);
    }

    [Fact]
    public void ArrowsDragAndTapsBrowseThePlayers()
    {
        var select = Open();
        // Prev from the first player wraps to the last one, 24; two Nexts then go 24 → 1 → 2.
        Press(select, "Prev");
        Assert.Equal("24 / 24", select.playerIndex.text);
        Assert.Equal("Player/player24(Clone)", Preview(select));
        Press(select, "Next");
        Press(select, "Next");
        Assert.Equal("2 / 24", select.playerIndex.text);

        // Dragging 200 to the left advances one player, from 2 to 3.
        UIInput.Drag(select.playerScrollList.gameObject, new Vector2(-200, 0), 1);
        Engine.RunSeconds(2);
        Assert.Equal("3 / 24", select.playerIndex.text);
        Assert.True(Cell(select, 2).selectedStateItems[0].activeSelf);

        var cell = Cell(select, 3);
        // Tapping a cell selects its player: data index 3 shows "4 / 24", moves the highlight and
        // loads player4's preview and rotation sprite.
        Assert.True(UIInput.Click(cell.gameObject));
        Engine.RunSeconds(1);
        Assert.Equal("4 / 24", select.playerIndex.text);
        Assert.True(cell.selectedStateItems[0].activeSelf);
        Assert.False(Cell(select, 2).selectedStateItems[0].activeSelf);
        Assert.Equal("Player/player4(Clone)", Preview(select));
        Assert.Equal("player4_1", select.playerPreview.rotationEffectRenderer.sprite.name);
        Assert.Equal("player4", cell.icon.image.sprite.name);
        // Selecting player4 leaves its locked mark on, so selecting a player doesn't unlock it.
        Assert.True(cell.lockedStateItems[0].activeSelf);
    }

    [Fact]
    public void AnUnlockedPlayerIsChosenALockedOneOnlyPreviewed()
    {
        // Player 2 is unlocked before opening, so browsing onto it can choose it.
        Player(2).isunlock = true;
        var select = Open();
        var level = InGameRule.Instance.currentLevel;
        var button = InGameRule.Instance.ui.playerButtonIcon.image;

        // Showing an unlocked player also makes it the user's player, and swaps the level player's
        // skin and the HUD button icon.
        Press(select, "Next");
        Assert.Equal("player2", User.nowPlayer);
        Assert.Equal("Player/player2(Clone)", level.player.beltFollowItem.skinItem.name);
        Assert.Equal("player2", button.sprite.name);

        // A locked player changes only the preview; the chosen player, the level skin and the icon
        // stay player2.
        Press(select, "Next");
        Assert.Equal("Player/player3(Clone)", Preview(select));
        Assert.Equal("player2", User.nowPlayer);
        Assert.Equal("Player/player2(Clone)", level.player.beltFollowItem.skinItem.name);
        Assert.Equal("player2", button.sprite.name);

        // The choice is read again after Restart to check it was kept.
        Restart();
        Assert.Equal("player2", User.nowPlayer);
    }

    [Fact]
    public void PayingCoinsUnlocksAndChoosesThePlayer()
    {
        var select = Open();
        Show(select, 1);
        Assert.Equal("500", select.unlockType.coinPriceText.text);
        Assert.False(select.unlockType.goldUnlockRoot.activeSelf);
        // Cleared so the next check sees only sounds from the purchase.
        MasterAudio.SoundsPlayed.Clear();

        Press(select.unlockType, "Types/Coin");
        // Paying the 500 shown above takes the balance from 1000 to 500, unlocks and chooses
        // player2, and hides the unlock options.
        Assert.Equal(500, User.money);
        Assert.Contains("Buy", MasterAudio.SoundsPlayed);
        Assert.True(Player(2).isunlock);
        Assert.Equal("player2", User.nowPlayer);
        Assert.False(select.unlockType.unlockTypesRoot.activeSelf);
        Assert.False(Cell(select, 1).lockedStateItems[0].activeSelf);

        // Both the unlock and the lower balance are still there after Restart.
        Restart();
        Assert.True(Player(2).isunlock);
        Assert.Equal(500, User.money);
    }

    [Fact]
    public void GoldAdAndDollarUnlockTheirPlayers()
    {
        var select = Open();
        Show(select, 2);
        // Player3 is unlocked with gold, which leaves 10.
        Press(select.unlockType, "Types/Gold");
        Assert.Equal(10, User.gold);
        Assert.True(Player(3).isunlock);

        Show(select, 3);
        // Watching one rewarded ad unlocks player4.
        Press(select.unlockType, "Types/WatchAd");
        Assert.Equal(1, SDKManager.RewardAdsWatched);
        Assert.True(Player(4).isunlock);

        Show(select, 4);
        Assert.Equal("$ 0.99", select.unlockType.dollarPrice.text);
        // Without a completed payment, the first press only records a "player5" bill request; once
        // TestPaysForPurchases is on, pressing again unlocks player5 and chooses it.
        Press(select.unlockType, "Types/Dollar");
        Assert.Contains("player5", SDKManager.BillRequests);
        Assert.False(Player(5).isunlock);
        SDKManager.TestPaysForPurchases = true;
        Press(select.unlockType, "Types/Dollar");
        Assert.True(Player(5).isunlock);
        Assert.Equal("player5", User.nowPlayer);
    }

    [Fact]
    public void ShortMoneyAsksToBuyAndGiftLevelAndMedalWaysShowTheirWay()
    {
        // Stores the played levels as the comma-separated list "1,2,3" before the screen opens.
        PlayerPrefs.SetString(RatemeLevelHandler.nowLevelPrefsKey, "1,2,3");
        var select = Open();
        Show(select, 20);
        // Too little gold unlocks nothing, leaves gold and cash at 20 and 1000, and asks through
        // an InfoWindowsCtrl dialog whether to buy more.
        Press(select.unlockType, "Types/Gold");
        Assert.False(Player(21).isunlock);
        Assert.Equal(20, User.gold);
        Assert.Equal(1000, User.money);
        Assert.Equal("Not enough diamond!\nDo you want to buy some?", Object.FindObjectOfType<InfoWindowsCtrl>().info.text);

        Show(select, 19);
        Press(select.unlockType, "Types/Coin");
        Assert.False(Player(20).isunlock);
        var dialog = Object.FindObjectOfType<InfoWindowsCtrl>();
        Assert.Equal("Not enough cash!\nDo you want to buy some?", dialog.info.text);
        // "Yes" on the cash dialog opens the shop panel; Pop(false) closes it again before the
        // next step.
        Press(dialog, "Yes");
        Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.ShopPanle));
        WidgetManager.Instance.Pop(false);
        Engine.RunSeconds(1);

        Show(select, 5);
        // A gift-unlock player opens the first-purchase panel instead of unlocking.
        Press(select.unlockType, "Types/Gift");
        Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.FirstPurchasePanel));
        Assert.False(Player(6).isunlock);
        WidgetManager.Instance.Pop(false);
        Engine.RunSeconds(1);

        Show(select, 6);
        // Player7 shows its level requirement and hides the coin way; player8 shows its medal
        // requirement, and the level roots are hidden again.
        Assert.True(select.unlockType.levelUnlockRoots[0].activeSelf);
        Assert.Equal("Lv3", select.unlockType.levelRequireText.text);
        Assert.Equal("item will auto unlock after Lv3", select.unlockType.levelRequireTipText.text);
        Assert.False(select.unlockType.coinUnlockRoot.activeSelf);
        Show(select, 7);
        Assert.True(select.unlockType.medalUnlockRoots[0].activeSelf);
        Assert.Equal("3", select.unlockType.medalRequireText.text);
        Assert.False(select.unlockType.levelUnlockRoots[0].activeSelf);
    }

    [Fact]
    public void EnoughMedalsUnlockTheMedalPlayerOnOpening()
    {
        // With 3 medals, player8 unlocks as the screen opens, and a claim dialog appears.
        User.totalMedal = 3;
        var select = Open();
        Engine.RunSeconds(1);
        Assert.True(Player(8).isunlock);
        Assert.Equal("3/120", select.medalInfoProperty.currentInfoText.text);
        var claim = Object.FindObjectOfType<PlayerClaimDialog>();
        Assert.NotNull(claim);
        // Claiming closes the dialog, moves the list to player8 and chooses that player.
        Press(claim, "Claim");
        Engine.RunSeconds(4);
        Assert.Null(Object.FindObjectOfType<PlayerClaimDialog>());
        Assert.Equal("8 / 24", select.playerIndex.text);
        Assert.Equal("player8", User.nowPlayer);

        // After the screen closes, the HUD's medal-unlock text shows the next requirement's
        // progress.
        UIInput.Click(GameObject.Find("PlayerButton"));
        Engine.RunSeconds(2);
        Assert.Equal("0/2", InGameRule.Instance.ui.playerMedalUnlockProperty[0].currentInfoText.text);
        Restart();
        Assert.True(Player(8).isunlock);
    }

    [Fact]
    public void UnlockingAllPlayersNeedsAPaidPurchase()
    {
        var select = Open();
        // The unlock-all panel has its own dollar price and Buy button.
        var all = select.unlockAllPlayers;
        Assert.Equal("$ 4.99", all.unlockTypePanel.dollarPrice.text);
        // An unpaid request records "unlockallplayers" and leaves player2 locked.
        Press(all, "Buy");
        Assert.Contains("unlockallplayers", SDKManager.BillRequests);
        Assert.False(Player(2).isunlock);
        Assert.True(Cell(select, 1).lockedStateItems[0].activeSelf);

        SDKManager.TestPaysForPurchases = true;
        // A paid purchase unlocks all the players, clears the locked marks and hides the
        // unlock-all panel.
        Press(all, "Buy");
        Assert.All(Main.Sington().playerDatas, p => Assert.True(p.isunlock));
        Assert.False(Cell(select, 1).lockedStateItems[0].activeSelf);
        Assert.False(all.gameObject.activeSelf);

        // Player24 being unlocked after Restart shows that the purchase was kept.
        Restart();
        Assert.True(Player(24).isunlock);
    }
}

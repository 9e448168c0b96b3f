/*
 * Exercises Main's money, medal, stock and level helpers against the game's starting data, which
 * in these tests holds 1000 coins and 20 gold. Item looks up an unlock record by key and fails the
 * test if the key is missing. Restart shows which changes are saved across a new run and that a
 * reset brings a value back to the data file's.
 */
using DarkTonic.MasterAudio;
using GameDataEditor;
using UnityEngine;
using Xunit;

// The data jobs through Main, as the game's screens call them.
public class MainDataTests : World
{
    static GDEUserData User { get { return Main.Sington().GetUserData(); } }

    static GDEUnLockItemData Item(string key)
    {
        GDEUnLockItemData item;
        // TryGetCustom returns false for an unknown key, and this assertion turns that into a
        // failed test.
        Assert.True(key.TryGetCustom(out item));
        return item;
    }

    /// <summary>
    /// Coins and gold are separate balances. Paying 1001 of 1000 coins is refused and leaves the
    /// balance alone, while paying 600 leaves 400 and plays Buy. Calls with the last flag set work
    /// on gold only: 21 of 20 gold is refused, and a player's gold price leaves the 400 coins
    /// untouched.
    /// </summary>
    [Fact]
    public void PayingIsRefusedWhenShortAndCoinsAndGoldAreSeparate()
    {
        Assert.Equal(1000, User.money);
        Assert.Equal(20, User.gold);

        Assert.False(Main.PayMoeny(1001));
        Assert.Equal(1000, User.money);
        Assert.True(Main.PayMoeny(600));
        Assert.Equal(400, User.money);
        Assert.Contains("Buy", MasterAudio.SoundsPlayed);

        Assert.False(Main.PayMoeny(21, false, true));
        Assert.True(Main.PayMoeny(Item("playerUnlock3"), false, true));
        Assert.Equal(20 - Item("playerUnlock3").gold, User.gold);
        Assert.Equal(400, User.money);

        Main.EarnMoney(50, true, true);
        Assert.Contains("GoldBuy", MasterAudio.SoundsPlayed);
        Assert.True(Main.CheckEnoughtMoney(Item("playerUnlock2")) == (User.money >= Item("playerUnlock2").coin));
    }

    /// <summary>
    /// Earned coins and the current level come back after a restart. Reset_money sets coins back to
    /// the data file's 1000, a second restart keeps that, and the level stays 5.
    /// </summary>
    [Fact]
    public void SavedChangesSurviveARestartAndResetRestoresTheDataFile()
    {
        Main.EarnMoney(234, false);
        Main.Sington().nowLevel = 5;
        Restart();
        Assert.Equal(1234, User.money);
        Assert.Equal(5, Main.Sington().nowLevel);

        User.Reset_money();
        Assert.Equal(1000, User.money);
        Restart();
        Assert.Equal(1000, User.money);
        Assert.Equal(5, Main.Sington().nowLevel);
    }

    /// <summary>
    /// After the three AddMedal calls, the three named medal keys count 1, 2 and 2, and the empty
    /// key gives their total, 5. RecaculateMedal rebuilds the counts from the level data, where the
    /// key total also reads 5.
    /// </summary>
    [Fact]
    public void MedalsCountByThresholdAndRecalculateFromTheLevels()
    {
        var main = Main.Sington();
        main.AddMedal(0, 3);
        main.AddMedal(0, 1);
        main.AddMedal(1, 2);
        Assert.Equal(1, main.GetMedalCount("金"));
        Assert.Equal(2, main.GetMedalCount("银"));
        Assert.Equal(2, main.GetMedalCount("铜"));
        Assert.Equal(5, main.GetMedalCount(""));

        Main.GetLevelData(1).nowMedal = 2;
        Main.GetLevelData(2).nowMedal = 3;
        main.RecaculateMedal();
        Assert.Equal(1, main.GetMedalCount("金"));
        Assert.Equal(2, main.GetMedalCount("银"));
        Assert.Equal(5, main.GetMedalCount("total"));
    }

    /// <summary>
    /// A goodCount of -1 means unlimited: selling the cash pack leaves -1 and it stays available.
    /// The player's stock counts down to 0 and it becomes unavailable, with LotteryRemoveAdUnlock
    /// also at 0. Selling again at 0 does not go below 0 and logs sell out.
    /// </summary>
    [Fact]
    public void StockIsUnlimitedCountedDownAndSoldWithItsFirstPurchaseItem()
    {
        var pack = Item("cashPackUnlock1");
        Main.SellUnlockItems(pack);
        Assert.Equal(-1, pack.goodCount);
        Assert.True(Main.CheckUnlockItemsAvailable(pack));

        var player = Item("playerUnlock5");
        Main.SellUnlockItems(player);
        Assert.Equal(0, player.goodCount);
        Assert.False(Main.CheckUnlockItemsAvailable(player));
        Assert.Equal(0, Item("LotteryRemoveAdUnlock").goodCount);

        Main.SellUnlockItems(player);
        Assert.Equal(0, player.goodCount);
        Assert.Contains(UnityEngine.StandIn.Engine.LogLines, l => l.Contains("sell out"));
    }

    /// <summary>
    /// Level 40 is the last one. Skipping from level 1 is allowed only while level 2 is still
    /// locked.
    /// </summary>
    [Fact]
    public void NextLevelExistsUntilTheLastAndSkipsOnlyToALockedOne()
    {
        Assert.True(Main.HasNextLevel(1));
        Assert.False(Main.HasNextLevel(40));
        Assert.True(Main.CanSkipToNextLevel(1));
        Main.GetLevelData(2).isunlock = true;
        Assert.False(Main.CanSkipToNextLevel(1));
        Assert.False(Main.CanSkipToNextLevel(40));
    }
}

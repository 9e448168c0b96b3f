/*
 * Declares key enums and single-property interfaces for game data items: item categories, ways an
 * item can be unlocked, and fields such as coin, level, icon and purchase id. Each IGDEProperty
 * interface exposes one get/set property, so code can read or write that field on any data class
 * implementing it without knowing the concrete class. Every enum here starts at None = 0, which
 * makes None the default value of each.
 */
namespace GameDataEditor {
    /// <summary>
    /// Values run contiguously from 0 to 11, so each stored integer in that range maps to exactly
    /// one category.
    /// </summary>
    public enum GDEItemTypeDataKeys {
        None = 0,
        Vehicle = 1,
        Wheel = 2,
        Board = 3,
        Paint = 4,
        Scene = 5,
        CashPack = 6,
        GameMode = 7,
        LotteryChance = 8,
        SpecialOffer = 9,
        RemoveAd = 10,
        GoldPack = 11,
    }

    /// <summary>
    /// Values 3 to 8 repeat the names and numbers of GDEUnlockTypeDataKeys, but 1 and 2 differ, so
    /// casting between the two enums only keeps the name in that shared range.
    /// </summary>
    public enum GDEUnLockItemDataKeys {
        None = 0,
        IgnoreNullUnlockItem = 1,
        LotteryChanceUnlock = 2,
        WatchAd = 3,
        CoinAndDollar = 4,
        CoinAndWatchAd = 5,
        WatchAdAndDollar = 6,
        Gift = 7,
        Tip = 8,
    }

    /// <summary>
    /// Values are sequential, not bit flags, so a combined option such as CoinAndDollar = 4 cannot
    /// be found by masking with Coin = 1 and Dollar = 2, since 1 | 2 = 3, which is WatchAd.
    /// </summary>
    public enum GDEUnlockTypeDataKeys {
        None = 0,
        Coin = 1,
        Dollar = 2,
        WatchAd = 3,
        CoinAndDollar = 4,
        CoinAndWatchAd = 5,
        WatchAdAndDollar = 6,
        Gift = 7,
        Tip = 8,
        RemoveAd = 9,
        Gold = 10,
        GoldAndCoin = 11,
        GoldAndWatchAd = 12,
        GoldAndDollar = 13,
        LevelEnter = 14,
        Medal = 15,
        MedalAndWatchAd = 16,
    }

    public interface IGDEPropertyAvailable { bool available { get; set; } }
    public interface IGDEPropertyBackupRewardItemKey { string backupRewardItemKey { get; set; } }
    public interface IGDEPropertyBackupUnlockItemKey { string backupUnlockItemKey { get; set; } }
    public interface IGDEPropertyBestTime { float bestTime { get; set; } }
    public interface IGDEPropertyCoin { int coin { get; set; } }
    public interface IGDEPropertyDeathCount { int deathCount { get; set; } }
    public interface IGDEPropertyFinishCount { int finishCount { get; set; } }
    public interface IGDEPropertyFirstPurchaseIcon { string firstPurchaseIcon { get; set; } }
    public interface IGDEPropertyFirstPurchaseListOrder { int firstPurchaseListOrder { get; set; } }
    public interface IGDEPropertyFirstPurchaseUnlock { string firstPurchaseUnlock { get; set; } }
    public interface IGDEPropertyGoodCount { int goodCount { get; set; } }
    public interface IGDEPropertyHadRewarded { bool hadRewarded { get; set; } }
    public interface IGDEPropertyHotFlag { bool hotFlag { get; set; } }
    public interface IGDEPropertyIcon { string icon { get; set; } }
    public interface IGDEPropertyInfo { string info { get; set; } }
    public interface IGDEPropertyIsComplete { bool isComplete { get; set; } }
    public interface IGDEPropertyIsunlock { bool isunlock { get; set; } }
    /// <summary>
    /// Typed as GDEItemTypeData rather than the GDEItemTypeDataKeys enum, as unLockItem and
    /// unlockType below also use their own data types.
    /// </summary>
    public interface IGDEPropertyItemType { GDEItemTypeData itemType { get; set; } }
    public interface IGDEPropertyLevel { int level { get; set; } }
    public interface IGDEPropertyListOrder { int listOrder { get; set; } }
    public interface IGDEPropertyLotteryListOrder { int lotteryListOrder { get; set; } }
    public interface IGDEPropertyName { string name { get; set; } }
    public interface IGDEPropertyNeedMedal { int needMedal { get; set; } }
    public interface IGDEPropertyNeedMedalType { string needMedalType { get; set; } }
    public interface IGDEPropertyNormalWaitTime { int normalWaitTime { get; set; } }
    public interface IGDEPropertyNowMedal { int nowMedal { get; set; } }
    public interface IGDEPropertyOutletsPurchaseListOrder { int outletsPurchaseListOrder { get; set; } }
    public interface IGDEPropertyProbability { float probability { get; set; } }
    public interface IGDEPropertyPurchaseId { string purchaseId { get; set; } }
    public interface IGDEPropertyPurchaseWaitTime { int purchaseWaitTime { get; set; } }
    public interface IGDEPropertyResource { string resource { get; set; } }
    public interface IGDEPropertyShowDuration { int showDuration { get; set; } }
    public interface IGDEPropertyShowName { string showName { get; set; } }
    public interface IGDEPropertyUnLockItem { GDEUnLockItemData unLockItem { get; set; } }
    public interface IGDEPropertyUnlockType { GDEUnlockTypeData unlockType { get; set; } }
    public interface IGDEPropertyUsd { string usd { get; set; } }
}

/*
 * Holds the game's session state in a singleton that is created on first access and kept across
 * scene loads: the save record, cached player and level record lists, and the current player and
 * level looked up from them. It tallies medals into per-tier counts and unlocks players
 * automatically when medal counts or an entered level meet their conditions. It also moves coin
 * and gold balances and consumes stock of unlockable items. Accessors reload a cache when it is
 * empty or when its key no longer matches the selection stored in the save.
 */
using UnityEngine;
using System.Linq;
using TelvaVik;
using System;
using System.Collections.Generic;

using DG.Tweening;
using GameDataEditor;
using DarkTonic.MasterAudio;

public class Main : MonoBehaviour
{
    private static Main _sington;

    /// <summary>
    /// Reads and writes go straight to the save record, so this is the saved current level.
    /// </summary>
    public int nowLevel
    {
        set
        {
            GetUserData().nowlevel = value;
        }
        get
        {
            return GetUserData().nowlevel;
        }
    }

    /// <summary>
    /// Setting the current player also refreshes the cached player record, so nowPlayerData matches
    /// at once.
    /// </summary>
    public string nowPlayer
    {
        set
        {
            GetUserData().nowPlayer = value;
            ForceFreshNowPlayerData();
        }
        get
        {
            return GetUserData().nowPlayer;
        }
    }
    public string sceneName
    {
        set
        {
            GetUserData().nowScene = value;
        }
        get
        {
            return GetUserData().nowScene;
        }
    }


    #region playerConfig
    [SerializeField]
    private GDEUserData _userData;
    [SerializeField]    // 当前使用的角色
    private GDEPlayerData _nowPlayerData;
    [SerializeField]    // 角色库存, 缓存起来的数据, 做成key value 的访问方式
    private List<GDEPlayerData> _playerDatas;
    [SerializeField]    // 当前使用的关卡
    private GDELevelDataData _level;
    [SerializeField]    // 关卡库存, 缓存起来的数据, 做成key value 的访问方式
    private List<GDELevelDataData> _levelDatas;
    #endregion

    #region Awake&Start
    void Awake()
    {
    }

    private void Init()
    {
    }
    #endregion

    void Update()
    {
    }

    /// <summary>
    /// The first call creates a new GameObject carrying Main; its Start then marks it
    /// DontDestroyOnLoad so later scenes keep the same instance.
    /// </summary>
    public static Main Sington()
    {
        if (_sington == null)
        {
            _sington = new GameObject("Main").AddComponent<Main>();
            _sington.Init();
            return _sington;
        }

        return _sington;
    }

    [ContextMenu("ReloadScene")]
    public void ReloadScene()
    {
        Loading.LoadIngameScene(false);

    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);

    }

    #region 控制用户操作
    /// <summary>
    /// Rebuilds all medal tallies from scratch by zeroing them and replaying every LevelData record
    /// as a rise from zero to its current medal count.
    /// </summary>
    [ContextMenu("RecaculateMedal")]
    public void RecaculateMedal()
    {
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema("LevelData", out keys);
        GetUserData().medal1st = 0;
        GetUserData().medal2st = 0;
        GetUserData().medal3st = 0;
        GetUserData().totalMedal = 0;

        for (int i = 0; i < keys.Count; i++)
        {
            GDELevelDataData levelData;
            keys[i].TryGetCustom<GDELevelDataData>(out levelData);
            AddMedal(0, levelData.nowMedal);
        }
    }

    /// <summary>
    /// Tier counters count levels that have reached a tier: medal1st needs 3, medal2st 2, medal3st
    /// 1. Going from 1 to 3 medals adds one to medal1st and medal2st, leaves medal3st (already
    /// counted) and adds 2 to totalMedal.
    /// </summary>
    public void AddMedal(int oldMedal, int nowMedal)
    {
        if (nowMedal >= 3 && oldMedal < 3)
            GetUserData().medal1st++;
        if (nowMedal >= 2 && oldMedal < 2)
            GetUserData().medal2st++;
        if (nowMedal >= 1 && oldMedal < 1)
            GetUserData().medal3st++;
        GetUserData().totalMedal += nowMedal - oldMedal;
    }

    /// <summary>
    /// Maps the three tier name strings to their counters; any other string, empty included, yields
    /// totalMedal.
    /// </summary>
    public int GetMedalCount(string needMedalType)
    {
        if (needMedalType == "金")
        {
            return GetUserData().medal1st;
        }

        if (needMedalType == "银")
        {
            return GetUserData().medal2st;
        }

        if (needMedalType == "铜")
        {
            return GetUserData().medal3st;
        }

        return GetUserData().totalMedal;
    }

    /// 当前存档
    public GDEUserData GetUserData()
    {
        // Loads the record stored under the key UserData only while the cached one is null or
        // empty, then keeps returning that same instance.
        if (_userData.IsNullOrEmpty())
        {
            "UserData".TryGetCustom<GDEUserData>(out _userData);
        }
        return _userData;
    }
    #endregion

    #region 控制角色数据
    /// 获取当前角色的数据, 为了数据同步, 每次读取都要判断一下
    public GDEPlayerData nowPlayerData
    {
        get
        {
            // Refetched when empty or when the save's nowPlayer key no longer matches the cached
            // record.
            if (_nowPlayerData.IsNullOrEmpty() || _nowPlayerData.Key != nowPlayer)
            {
                ForceFreshNowPlayerData();
            }
            return _nowPlayerData;
        }
    }

    /// 刷新角色数据
    public void ForceFreshNowPlayerData()
    {
        _nowPlayerData = playerDatas.TryGetCustom<GDEPlayerData>(nowPlayer);
    }

    /// 所有的角色数据, 为了数据同步, 每次读取都要判断一下
    public List<GDEPlayerData> playerDatas
    {
        get
        {
            if (_playerDatas == null || _playerDatas.Count == 0)
            {
                ForceFreshPlayerDatas();
            }
            return _playerDatas;
        }
    }

    /// 刷新所有的角色数据,数量有变化则必须要刷新
    public void ForceFreshPlayerDatas()
    {
        // A reloaded list makes the old current-player record stale, so it is fetched again from
        // the new list.
        _playerDatas = GDEDataExtensions.GetDataList<GDEPlayerData>(); ;
        ForceFreshNowPlayerData();
    }
    #endregion

    #region 奖章角色管理

    /// <summary>
    /// Also reports the candidate's index in playerDatas when current medals already suffice to
    /// unlock it, and -1 otherwise.
    /// </summary>
    public static GDEPlayerData GetNextMedalUnlock(ref int canAutoUnlockIndex)
    {
        GDEPlayerData nextPlayer = GetNextMedalUnlock();
        canAutoUnlockIndex = CheckCanAutoUnlockByMedal(nextPlayer) ? Sington().playerDatas.GetElementIndex<GDEPlayerData>(nextPlayer) : -1;
        return nextPlayer;

    }

    /// <summary>
    /// The order of playerDatas decides which candidate is next; players with needMedal of zero are
    /// not medal unlocks and are skipped.
    /// </summary>
    public static GDEPlayerData GetNextMedalUnlock()
    {
        List<GDEPlayerData> players = Sington().playerDatas;
        for (int i = 0; i < players.Count; i++)
        {
            // 如果还没有解锁
            if (!players[i].isunlock && players[i].unLockItem.needMedal > 0)
            {
                return players[i];
            }
        }
        return null;

    }

    /// <summary>
    /// Unlocks every locked player whose medal requirement is met and consumes one stock of each
    /// one's unlock item. Their icons go into a single dialog after delayTip seconds, and the
    /// callback is handed to that dialog. When nothing unlocks, the callback runs at once.
    /// </summary>
    public static void CheckAndShowMedalAutoUnlock(Action callback = null, float delayTip = 0.5f)
    {
        List<Sprite> results = new List<Sprite>();
        List<GDEPlayerData> players = Sington().playerDatas;
        for (int i = 0; i < players.Count; i++)
        {
            // 如果还没有解锁

            if (CheckCanAutoUnlockByMedal(players[i]))
            {
                // 解锁怪物, 并购买
                players[i].isunlock = true;
                SellUnlockItems(players[i]);
                results.Add(UnlockTypePanel.GetIcon(players[i]));
            }
        }

        if (results.Count > 0)
        {
            DOVirtual.DelayedCall(delayTip, () =>
            {
                PlayerClaimDialog.ShowItemsTipW(callback, results.ToArray(), false);
            });
        }
        else
        {
            if (callback != null)
                callback();
        }
    }

    public static bool CheckCanAutoUnlockByMedal(GDEPlayerData targetData)
    {
        bool canUnlock = false;
        if (targetData.IsNullOrEmpty())
        {
            return canUnlock;
        }
        if (!targetData.isunlock && targetData.unLockItem.needMedal > 0)
        {
            // Compares against the tier named by needMedalType: needMedal 5 with 6 medals counted
            // in that tier passes.
            int medalCount = Sington().GetMedalCount(targetData.unLockItem.needMedalType);
            if (medalCount >= targetData.unLockItem.needMedal)
            {
                canUnlock = true;
            }
        }
        return canUnlock;
    }

    ///检查并在特定关卡解锁怪兽
    public static void CheckAndShowLevelEnterAutoUnlock(int currentLevel, Action<int> callback)
    {
        int autoUnlockIndex = -1;
        List<Sprite> results = new List<Sprite>();
        List<GDEPlayerData> players = Sington().playerDatas;
        for (int i = 0; i < players.Count; i++)
        {
            //如果还没有解锁且符合条件
            if (!players[i].isunlock && UnlockTypePanel.UnlockTypeAvailable(players[i].unLockItem.unlockType, GDEUnlockTypeDataKeys.LevelEnter) && currentLevel == players[i].unLockItem.level)
            {
                // Only the first match is recorded, so later matches in the same pass leave the
                // reported index unchanged.
                if (autoUnlockIndex == -1)
                {
                    autoUnlockIndex = i;
                }

                // 解锁怪物, 并购买
                players[i].isunlock = true;
                SellUnlockItems(players[i]);
                results.Add(UnlockTypePanel.GetIcon(players[i]));
            }
        }

        if (results.Count > 0)
        {
            PlayerClaimDialog.ShowItemsTipW(() =>
            {
                if (callback != null)
                    callback(autoUnlockIndex);
            }, results.ToArray(), true);
        }
        else
        {
            if (callback != null)
                callback(autoUnlockIndex);
        }
    }
    #endregion

    #region 控制关卡数据
    public GDELevelDataData level
    {
        set
        {
            _level = value;
        }
        get
        {
            // Reloaded whenever nowLevel no longer matches the cached key; nowLevel 4 needs the
            // key level4.
            if (_level.IsNullOrEmpty() || _level.Key != GetLevelKey(nowLevel))
            {
                _level = GetLevelData(nowLevel); ;
            }
            return _level;
        }

    }

    public static GDELevelDataData GetLevelData(int level)
    {
        return Sington().levelDatas.TryGetCustom(GetLevelKey(level));
    }

    public static bool HasNextLevel()
    {
        return HasNextLevel(Sington().nowLevel);
    }
    public static bool HasNextLevel(int nowLevel)
    {
        // The next level's existence is a key lookup, so a gap in numbering ends the sequence:
        // with level4 missing, HasNextLevel(3) is false.
        return Sington().levelDatas.GetElementIndex<GDELevelDataData>(GetLevelKey(nowLevel + 1)) != -1;
    }

    public static bool CanSkipToNextLevel()
    {
        return CanSkipToNextLevel(Sington().nowLevel);
    }
    public static bool CanSkipToNextLevel(int level)
    {
        GDELevelDataData nextLevelData = GetLevelData(level + 1);
        // Skipping is offered only when a next level exists and is still locked.
        return !nextLevelData.IsNullOrEmpty() && !nextLevelData.isunlock;
    }

    public static string GetLevelKey(int level)
    {
        return "level" + level;
    }
    public List<GDELevelDataData> levelDatas
    {
        get
        {
            if (_levelDatas == null || _levelDatas.Count == 0)
            {
                ForceFreshLevelDatas();
            }
            return _levelDatas;
        }
    }

    void ForceFreshLevelDatas()
    {
        _levelDatas = GDEDataExtensions.GetDataList<GDELevelDataData>(); ;
    }
    #endregion

    #region 商店管理
    public static bool CheckEnoughtMoney(GDEUnLockItemData item, bool isGoldMoney = false)
    {
        // Picks the item's gold or coin price according to the currency flag.
        return CheckEnoughtMoney(isGoldMoney ? item.gold : item.coin, isGoldMoney);
    }

    public static bool CheckEnoughtMoney(int count, bool isGoldMoney = false)
    {

        return (isGoldMoney ? Sington().GetUserData().gold : Sington().GetUserData().money) >= count;
    }

    public static void EarnMoney(int count, bool playSoundEffect = true, bool isGoldMoney = false)
    {
        AdjustMoney(count, playSoundEffect, isGoldMoney);
    }

    public static bool PayMoeny(GDEUnLockItemData item, bool playSoundEffect = true, bool isGoldMoney = false)
    {
        return PayMoeny(isGoldMoney ? item.gold : item.coin, playSoundEffect, isGoldMoney);
    }

    /// <summary>
    /// Negating the price turns it into a debit for AdjustMoney.
    /// </summary>
    public static bool PayMoeny(int count, bool playSoundEffect = true, bool isGoldMoney = false)
    {
        return AdjustMoney(-count, playSoundEffect, isGoldMoney);
    }

    /// <summary>
    /// A zero or positive offset is always applied. A debit applies only when the balance covers
    /// it: money 30 with offset -50 changes nothing and returns false, while money 50 with -50
    /// leaves 0. The sound plays only when the change is applied.
    /// </summary>
    public static bool AdjustMoney(int countOffset, bool playSoundEffect, bool isGoldMoney)
    {
        if (countOffset >= 0 || CheckEnoughtMoney(-countOffset, isGoldMoney))
        {
            if (isGoldMoney)
            {
                Sington().GetUserData().gold += countOffset;
            }
            else
            {
                Sington().GetUserData().money += countOffset;
            }

            if (playSoundEffect)
            {
                MasterAudio.PlaySound(isGoldMoney ? "GoldBuy" : "Buy");
            }

            return true;
        }
        return false;
    }

    public static bool CheckUnlockItemsAvailable(GDEUnLockItemData item)
    {
        // A goodCount of 0 means sold out; -1 and positive counts both count as available.
        if (item.goodCount == 0)
        {
            return false;
        }

        return true;
    }

    public static void SellUnlockItems<T>(T item) where T : IGDEPropertyUnLockItem
    {
        SellUnlockItems(item.unLockItem);
    }

    /// <summary>
    /// A goodCount of -1 is left untouched. A positive count drops by one, and if
    /// firstPurchaseUnlock names another item, that item is sold too, recursively. Zero or any
    /// other negative count only logs an error.
    /// </summary>
    public static void SellUnlockItems(GDEUnLockItemData item)
    {
        if (item == null)
        {
            Debug.LogError("GDEUnLockItemData Item is null");
            return;
        }

        if (item.goodCount == -1)
        {
            return;
        }

        if (item.goodCount > 0)
        {
            item.goodCount--;

            if (!string.IsNullOrEmpty(item.firstPurchaseUnlock))
            {
                GDEUnLockItemData unitem;
                item.firstPurchaseUnlock.TryGetCustom<GDEUnLockItemData>(out unitem);
                SellUnlockItems(unitem);
            }
        }
        else
        {
            Debug.LogError(item.Key + " --> Good have been sell out. Shouldn't be selled again");
        }
    }
    #endregion
}

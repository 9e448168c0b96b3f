/*
 * Holds the data for one prize and draws it as one tile. ViewData is built from a lottery record
 * and can swap once to a backup unlock item, using the record's own info and icon when those are
 * set. An element keeps a reference to its ViewData and redraws it in FreshItem. When an element
 * is marked unavailable, that data's weight is set to zero. The static helpers keep a list of
 * elements index-aligned with a data list: CreateViews reuses or instantiates elements and hides
 * the extra ones, FreshViews shows the data rotated by an offset, and ToggleSelect lights up all
 * elements or a single one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 輪盤元素
/// LotteryBaseElement.cs
/// </summary>
public class LotteryBaseElement : MonoBehaviour {
    public Text nameText;
    public Text infoText;
    public ImageSpriteSizeSetter iconImage;

    [Header("Info State Position Adjust")]
    public Vector3 normalInfoIconPosition;
    public Vector3 emptyInfoIconPosition;

    [Header("Info State Bg Adjust")]
    public Image infoBgState;
    public Sprite normalInfoBgSprite;
    public Sprite emptyInfoBgSprite;

    
    

    /// <summary>
    /// 輪盤元素數據
    /// </summary>
    [System.Serializable]
    public class ViewData
    {
        /// <summary>
        /// Matches the lottery record's Key; CheckAndGetTargetData uses it to find existing
        /// entries.
        /// </summary>
        public string key;                                  // 抽獎key
        public string showName;                             // 抽獎名稱
        public string info;                                 // 抽獎說明
        public Sprite iconSprite;                           // 抽獎图示
        /// <summary>
        /// A relative weight, not a percentage; LotteryBaseControl normalizes it, and SetAvailable
        /// sets it to zero when the prize is unavailable.
        /// </summary>
        public float probability;                           // 抽獎機率
        public GameDataEditor.GDEUnLockItemData unLockItem; // 解鎖道具
        /// <summary>
        /// Unlock item key used when unLockItem is unavailable; a key equal to unLockItem.Key means
        /// no swap happens.
        /// </summary>
        public string backupUnlockItemKey;                  // 如果解鎖道具未開放使用替換道具

        public GameDataEditor.GDELotteryData lotteryData;


        public void SetViewData<T>(T gdeData) where T : GameDataEditor.GDELotteryData
        {
            // Keeps the source record so that a later backup swap can prefer its own info and
            // icon.
            lotteryData = gdeData;
            key = gdeData.Key;
            showName = UnlockTypePanel.GetShowName(gdeData);
            unLockItem = gdeData.unLockItem;
            info = UnlockTypePanel.GetInfo(gdeData);
            iconSprite = UnlockTypePanel.GetIcon(gdeData);
            backupUnlockItemKey = gdeData.backupUnlockItemKey;
            probability = gdeData.probability;
        }

        public bool CheckUseBackupUnlockItem()
        {
            // Swaps at most once, because after the swap the keys are equal and later calls return
            // false.
            if (unLockItem.Key != backupUnlockItemKey)
            {
                unLockItem = GDEDataExtensions.TryGetCustom<GameDataEditor.GDEUnLockItemData>(backupUnlockItemKey);
                // The record's info and icon win when set; otherwise those of the backup unlock
                // item are used.
                info = string.IsNullOrEmpty(lotteryData.info) ? unLockItem.info : lotteryData.info;
                iconSprite = UnlockTypePanel.GetIcon(string.IsNullOrEmpty(lotteryData.icon) ? unLockItem.firstPurchaseIcon : lotteryData.icon);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear search that returns the first entry with the key, or null.
        /// </summary>
        static ViewData GetTargetData(List<ViewData> datas, string key)
        {
            ViewData data = null;
            for (int i = 0; i < datas.Count; i++)
            {
                var tempData = datas[i];
                if (tempData.key == key)
                {
                    data = tempData;
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// Merges records into datas by key and never removes entries that are absent from
        /// gdeDatas.
        /// </summary>
        public static void CheckDatas<T>(ref List<ViewData> datas, List<T> gdeDatas) where T: GameDataEditor.GDELotteryData
        {
            for (int i = 0; i < gdeDatas.Count; i++)
            {
                CheckAndGetTargetData(ref datas, gdeDatas[i]);
            }
        }

        public static ViewData CheckAndGetTargetData<T>(ref List<ViewData> datas, T gdeData) where T: GameDataEditor.GDELotteryData
        {
            var data = GetTargetData(datas, gdeData.Key);
            if (data == null)
            {
                data = new ViewData();
                data.SetViewData(gdeData);
                datas.Add(data);
            }
            else
            {
                // An existing entry only gets its unlock item refreshed; name, weight, info and
                // icon stay as they were, including values changed earlier by a backup swap.
                data.unLockItem = gdeData.unLockItem;
            }

            return data;
        }

        public string ToString()
        {
            // Comma-joined fields; a missing icon gives an empty field.
            return key + "," +
                showName + "," +
                info + "," +
                (iconSprite != null ? iconSprite.name : string.Empty) + "," +
                probability + "," +
                unLockItem.Key;
        }
    }

    public ViewData data = new ViewData();                    // 抽獎獎項結構
    /// <summary>
    /// Objects that are shown only while this element is selected.
    /// </summary>
    public List<GameObject> selectFlagItems = new List<GameObject>();

    public bool isAvailable = true;
    /// <summary>
    /// availableFlags are shown while the prize is available and noAvailableFlags while it is not;
    /// SetAvailable switches them.
    /// </summary>
    public List<GameObject> availableFlags = new List<GameObject>();
    public List<GameObject> noAvailableFlags = new List<GameObject>();


    /// <summary>
    /// 切換選中狀態
    /// </summary>
    /// <param name="selected"></param>
    public void ToggleSelectFlag(bool selected)
    {
        UnlockTypePanel.ToggleOjectActive(selectFlagItems, selected);
    }

    /// <summary>
    /// 設定道具是否可用
    /// </summary>
    /// <param name="available"></param>
    public void SetAvailable(bool available)
    {
        isAvailable = available;
        UnlockTypePanel.ToggleOjectActive(availableFlags, isAvailable);
        UnlockTypePanel.ToggleOjectActive(noAvailableFlags, !isAvailable);
        // Setting the weight on the shared ViewData to zero removes the prize from the next
        // FreshProbabilityList; SetAvailable(true) does not restore it, only newly assigned data
        // does.
        if(isAvailable == false)
        {
            data.probability = 0;
        }

    }

    /// <summary>
    /// 設定物件內部資訊
    /// </summary>
    /// <param name="_data"></param>
    public void SetData(ViewData _data)
    {
        // Stores the reference, not a copy, so this element and the caller's list share one
        // ViewData.
        data = _data;

       
        FreshItem();
    }


    /// <summary>
    /// 更新物件外觀
    /// </summary>
    public void FreshItem()
    {
        // An empty key keeps the object's existing name.
        if (!string.IsNullOrEmpty(data.key))
        {
            gameObject.name = data.key;
        }

        iconImage.SetSprite(data.iconSprite);

        // The icon object is hidden when there is no sprite, and SetActive is only called when the
        // state really changes.
        bool useIcon = data.iconSprite != null;
        if (iconImage.gameObject.activeSelf != useIcon)
        {
            iconImage.gameObject.SetActive(useIcon);
        }

        // Empty info selects the empty variants of both the icon position and the background
        // sprite.
        iconImage.rectTransform.localPosition = string.IsNullOrEmpty(data.info) ? emptyInfoIconPosition : normalInfoIconPosition;

        if (infoBgState != null)
        {
            infoBgState.sprite = string.IsNullOrEmpty(data.info) ? emptyInfoBgSprite : normalInfoBgSprite;
        }
        if(nameText != null)
        {
            nameText.text = data.showName;
        }
        if (infoText != null)
        {
            infoText.text = data.info;
        }
        
    }


    /// <summary>
    /// 生成物件 (輪盤flag)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="itemParent"></param>
    /// <param name="prefab"></param>
    /// <param name="datas"></param>
    public static void CreateViews<T>(ref List<T> list, Transform itemParent, T prefab, List<ViewData> datas) where T : LotteryBaseElement
    {
        // Index i of list always matches index i of datas; missing or destroyed slots are filled
        // with new instances.
        for (int i = 0; i < datas.Count; i++)
        {
            T item = null;
            // 如果旗子物件不存在
            if(list.Count <= i || list[i] == null)
            {
                // 顯示原物件
                UnlockTypePanel.ToggleOjectActive(prefab, true);

                // 實體化新的物件
                item = GameObject.Instantiate(prefab);

                // 設定物件階層
                item.transform.SetParent(itemParent);

                // 設定初始參數
                item.transform.localScale = prefab.transform.localScale;
                // New items copy the prefab's local scale and position after being parented under
                // itemParent.
                item.transform.localPosition = prefab.transform.localPosition;

                // 新增至清單
                if (list.Count <= i)
                {
                    list.Add(item);
                }
                else
                {
                    list[i] = item;
                }
            }
            // 如果存在直接取用
            else
            {
                item = list[i];
            }
            
            // A reused item may have been hidden by an earlier call with fewer datas, so each one
            // is shown again.
            UnlockTypePanel.ToggleOjectActive(list[i], true);
            item.SetData(datas[i]);
        }
        // 隱藏多餘的物件
        for(int i=datas.Count; i < list.Count; i++)
        {
            // Extra items are hidden, not destroyed, so they can be reused when the data grows
            // again.
            UnlockTypePanel.ToggleOjectActive(list[i], false);
        }

        // 如果原始預製物件放置於界面下則隱藏
        if(prefab.transform.parent == itemParent)
        {
            // A prefab kept under the same parent serves as a template; it was activated for
            // cloning and is hidden again here.
            UnlockTypePanel.ToggleOjectActive(prefab, false);
        }
                
    }

    /// <summary>
    /// 更新物件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="datas"></param>
    /// <param name="dataOffset"></param>
    public static void FreshViews<T>(List<T> list, List<ViewData> datas, int dataOffset = 0) where T: LotteryBaseElement
    {
        // Brings the offset into 0..count-1, e.g. with 5 datas -1 becomes 4 and 7 becomes 2; list
        // must hold at least datas.Count elements.
        while (dataOffset < 0 && datas.Count > 0)
        {
            dataOffset += datas.Count;
        }

        if (dataOffset >= datas.Count && datas.Count > 0)
        {
            dataOffset %= datas.Count;
        }

        for (int i = 0; i < datas.Count; i++)
        {
            // Element i shows data i plus the offset, wrapping around, so the offset rotates which
            // data each element shows.
            list[i].SetData(datas[(i + dataOffset) % datas.Count]);
        }
    }

    /// <summary>
    /// 切換選中道具
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="datas"></param>
    /// <param name="selected"></param>
    /// <param name="specialSelectIndex"></param>
    public static void ToggleSelect<T>(List<T> list, List<ViewData> datas, bool selected, int specialSelectIndex) where T: LotteryBaseElement
    {
        for(int i=0; i<datas.Count; i++)
        {
            var item = list[i];
            
            bool toggleFlag = selected;

            if(toggleFlag)
            {
              // A non-negative index limits selection to one element, wrapped by datas.Count, e.g.
              // 7 with 5 datas selects element 2; selected false clears all elements.
              if (specialSelectIndex >= 0) {
                if (i != specialSelectIndex % datas.Count)
                {
                  toggleFlag = false;
                }
              }
            }

            item.ToggleSelectFlag(toggleFlag);
        }
    }


}

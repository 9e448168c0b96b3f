/*
 * Holds one game-data entry: a set of numeric and text fields plus two nested type objects, kept
 * in step with GDEDataManager's saved store. LoadFromDict first fills the fields from the entry's
 * default dictionary, then LoadFromSavedData lays saved values on top of them. Saved values live
 * under keys made of the entry key, an underscore and the field's key. Each property setter writes
 * a changed value back to that same saved key. The reset methods clear the saved values, reset the
 * two nested objects as well, and reload the defaults.
 */
namespace GameDataEditor
{
    using System.Collections.Generic;
    
    /// <summary>
    /// The price and content of one thing the player can get. A new item holds empty strings and
    /// empty item and unlock types, as an inline serialized item does.
    /// </summary>
    [System.Serializable]
    public class GDEUnLockItemData : IGDEData, IGDEPropertyCoin, IGDEPropertyGold, IGDEPropertyUsd, IGDEPropertyPurchaseId, IGDEPropertyGoodCount, IGDEPropertyInfo, IGDEPropertyFirstPurchaseIcon, IGDEPropertyFirstPurchaseUnlock, IGDEPropertyLevel, IGDEPropertyNeedMedal, IGDEPropertyNeedMedalType, IGDEPropertyItemType, IGDEPropertyUnlockType
    {
        [UnityEngine.SerializeField]
        private int _coin;

        [UnityEngine.SerializeField]
        private int _gold;

        [UnityEngine.SerializeField]
        private string _usd = System.String.Empty;

        [UnityEngine.SerializeField]
        private string _purchaseId = System.String.Empty;

        [UnityEngine.SerializeField]
        private int _goodCount;

        [UnityEngine.SerializeField]
        private string _info = System.String.Empty;

        [UnityEngine.SerializeField]
        private string _firstPurchaseIcon = System.String.Empty;

        [UnityEngine.SerializeField]
        private string _firstPurchaseUnlock = System.String.Empty;

        [UnityEngine.SerializeField]
        private int _level;

        [UnityEngine.SerializeField]
        private int _needMedal;

        [UnityEngine.SerializeField]
        private string _needMedalType = System.String.Empty;

        /// <summary>
        /// Starts as a fresh object, so the field has a value before any load. LoadFromDict looks
        /// it up again through the reference key held in the default dictionary.
        /// </summary>
        [UnityEngine.SerializeField]
        private GDEItemTypeData _itemType = new GDEItemTypeData();

        [UnityEngine.SerializeField]
        private GDEUnlockTypeData _unlockType = new GDEUnlockTypeData();

        /// <summary>
        /// A keyless instance; LoadFromDict or LoadFromSavedData sets _key later. Until then the
        /// setters store under keys that begin with the bare underscore, such as "_coin".
        /// </summary>
        public GDEUnLockItemData()
        {
            _key = System.String.Empty;
        }
        
        /// <summary>
        /// The key becomes the prefix of every saved-data key this instance reads and writes.
        /// </summary>
        public GDEUnLockItemData(string key)
        {
            _key = key;
        }

        /// <summary>
        /// These names serve both as field names in the default dictionary and as suffixes of saved
        /// keys. For example, with _key "item1", coin is saved under "item1_coin".
        /// </summary>
        static string coinKey = "coin";
        static string goldKey = "gold";
        static string usdKey = "usd";
        static string purchaseIdKey = "purchaseId";
        static string goodCountKey = "goodCount";
        static string infoKey = "info";
        static string firstPurchaseIconKey = "firstPurchaseIcon";
        static string firstPurchaseUnlockKey = "firstPurchaseUnlock";
        static string levelKey = "level";
        static string needMedalKey = "needMedal";
        static string needMedalTypeKey = "needMedalType";
        static string itemTypeKey = "itemType";
        static string unlockTypeKey = "unlockType";
        
        public int coin
        {
            get { return _coin; }
            set
            {
                // An unchanged value is not written, so assigning the same value again makes no
                // store call. Every property below follows the same pattern.
                if (_coin != value)
                {
                    _coin = value;
                    GDEDataManager.SetInt(_key + "_" + coinKey, _coin);
                }
            }
        }
        
        public int gold
        {
            get { return _gold; }
            set
            {
                if (_gold != value)
                {
                    _gold = value;
                    GDEDataManager.SetInt(_key + "_" + goldKey, _gold);
                }
            }
        }
        
        public string usd
        {
            get { return _usd; }
            set
            {
                if (_usd != value)
                {
                    _usd = value;
                    GDEDataManager.SetString(_key + "_" + usdKey, _usd);
                }
            }
        }
        
        public string purchaseId
        {
            get { return _purchaseId; }
            set
            {
                if (_purchaseId != value)
                {
                    _purchaseId = value;
                    GDEDataManager.SetString(_key + "_" + purchaseIdKey, _purchaseId);
                }
            }
        }
        
        public int goodCount
        {
            get { return _goodCount; }
            set
            {
                if (_goodCount != value)
                {
                    _goodCount = value;
                    GDEDataManager.SetInt(_key + "_" + goodCountKey, _goodCount);
                }
            }
        }
        
        public string info
        {
            get { return _info; }
            set
            {
                if (_info != value)
                {
                    _info = value;
                    GDEDataManager.SetString(_key + "_" + infoKey, _info);
                }
            }
        }
        
        public string firstPurchaseIcon
        {
            get { return _firstPurchaseIcon; }
            set
            {
                if (_firstPurchaseIcon != value)
                {
                    _firstPurchaseIcon = value;
                    GDEDataManager.SetString(_key + "_" + firstPurchaseIconKey, _firstPurchaseIcon);
                }
            }
        }
        
        public string firstPurchaseUnlock
        {
            get { return _firstPurchaseUnlock; }
            set
            {
                if (_firstPurchaseUnlock != value)
                {
                    _firstPurchaseUnlock = value;
                    GDEDataManager.SetString(_key + "_" + firstPurchaseUnlockKey, _firstPurchaseUnlock);
                }
            }
        }
        
        public int level
        {
            get { return _level; }
            set
            {
                if (_level != value)
                {
                    _level = value;
                    GDEDataManager.SetInt(_key + "_" + levelKey, _level);
                }
            }
        }
        
        public int needMedal
        {
            get { return _needMedal; }
            set
            {
                if (_needMedal != value)
                {
                    _needMedal = value;
                    GDEDataManager.SetInt(_key + "_" + needMedalKey, _needMedal);
                }
            }
        }
        
        public string needMedalType
        {
            get { return _needMedalType; }
            set
            {
                if (_needMedalType != value)
                {
                    _needMedalType = value;
                    GDEDataManager.SetString(_key + "_" + needMedalTypeKey, _needMedalType);
                }
            }
        }
        
        public GDEItemTypeData itemType
        {
            get { return _itemType; }
            set
            {
                // A changed nested object is saved whole through SetCustom under this item's key.
                // The default dictionary, by contrast, holds only a reference key that points to
                // the object.
                if (_itemType != value)
                {
                    _itemType = value;
                    GDEDataManager.SetCustom<GDEItemTypeData>(_key + "_" + itemTypeKey, _itemType);
                }
            }
        }
        
        public GDEUnlockTypeData unlockType
        {
            get { return _unlockType; }
            set
            {
                if (_unlockType != value)
                {
                    _unlockType = value;
                    GDEDataManager.SetCustom<GDEUnlockTypeData>(_key + "_" + unlockTypeKey, _unlockType);
                }
            }
        }
        
        /// <summary>
        /// Loads this entry under dataKey: defaults from dict when one is given, then saved values
        /// on top of them.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            
            // With no default dictionary, only saved values are read, using the current field
            // values as fallbacks.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
            }
            else
            {

                // TryGet writes the defaults straight into the backing fields and skips the
                // setters, so loading writes nothing back to the store.
                dict.TryGetInt(coinKey, out _coin);
                dict.TryGetInt(goldKey, out _gold);
                dict.TryGetString(usdKey, out _usd);
                dict.TryGetString(purchaseIdKey, out _purchaseId);
                dict.TryGetInt(goodCountKey, out _goodCount);
                dict.TryGetString(infoKey, out _info);
                dict.TryGetString(firstPurchaseIconKey, out _firstPurchaseIcon);
                dict.TryGetString(firstPurchaseUnlockKey, out _firstPurchaseUnlock);
                dict.TryGetInt(levelKey, out _level);
                dict.TryGetInt(needMedalKey, out _needMedal);
                dict.TryGetString(needMedalTypeKey, out _needMedalType);
                // The nested type is stored in the dictionary as the key of another entry. That
                // key is then resolved in DataDictionary to get the object itself.
                string ItemTypeRefKey;
                dict.TryGetString(itemTypeKey, out ItemTypeRefKey);
                GDEDataManager.DataDictionary.TryGetCustom(ItemTypeRefKey, out _itemType);
                string UnlockTypeRefKey;
                dict.TryGetString(unlockTypeKey, out UnlockTypeRefKey);
                GDEDataManager.DataDictionary.TryGetCustom(UnlockTypeRefKey, out _unlockType);
                // Runs last so that saved values win over the defaults just read. A field with
                // nothing saved keeps its default.
                LoadFromSavedData(dataKey);
            }
        }

        /// <summary>
        /// Sets _key and reads every field from the saved store. Nothing is written back.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            // Each read passes the current field as its fallback, so a missing saved key leaves
            // the field as it was. For example, a coin of 5 from the defaults stays 5 if
            // "item1_coin" was never saved.
            _coin = GDEDataManager.GetInt(_key + "_" + coinKey, _coin);
            _gold = GDEDataManager.GetInt(_key + "_" + goldKey, _gold);
            _usd = GDEDataManager.GetString(_key + "_" + usdKey, _usd);
            _purchaseId = GDEDataManager.GetString(_key + "_" + purchaseIdKey, _purchaseId);
            _goodCount = GDEDataManager.GetInt(_key + "_" + goodCountKey, _goodCount);
            _info = GDEDataManager.GetString(_key + "_" + infoKey, _info);
            _firstPurchaseIcon = GDEDataManager.GetString(_key + "_" + firstPurchaseIconKey, _firstPurchaseIcon);
            _firstPurchaseUnlock = GDEDataManager.GetString(_key + "_" + firstPurchaseUnlockKey, _firstPurchaseUnlock);
            _level = GDEDataManager.GetInt(_key + "_" + levelKey, _level);
            _needMedal = GDEDataManager.GetInt(_key + "_" + needMedalKey, _needMedal);
            _needMedalType = GDEDataManager.GetString(_key + "_" + needMedalTypeKey, _needMedalType);
            // The nested objects are read with GetCustom under the same key scheme, again falling
            // back to the object already held.
            _itemType = GDEDataManager.GetCustom<GDEItemTypeData>(_key + "_" + itemTypeKey, _itemType);
            _unlockType = GDEDataManager.GetCustom<GDEUnlockTypeData>(_key + "_" + unlockTypeKey, _unlockType);
            
        }

        /// <summary>
        /// Returns itemType to its default and clears the nested object's own saved values.
        /// </summary>
        public void Reset_itemType()
        {
            // Clears the saved override first, so the steps below start from the default object.
            GDEDataManager.ResetToDefault(_key, itemTypeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string ItemTypeRefKey;
            // The same reference-key lookup as in LoadFromDict, refreshing _itemType from the
            // entry's default dictionary.
            dict.TryGetString(itemTypeKey, out ItemTypeRefKey);
            GDEDataManager.DataDictionary.TryGetCustom(ItemTypeRefKey, out _itemType);
            // Assigning through the property writes the result back with SetCustom whenever it
            // differs from the field just looked up.
            itemType = GDEDataManager.GetCustom<GDEItemTypeData>(_key + "_" + itemTypeKey, _itemType);
            // Resets the nested object's own fields only after it has been swapped in, so the
            // object this item actually holds is the one that is reset.
            itemType.ResetAll();
        }
        
        /// <summary>
        /// Mirrors Reset_itemType for unlockType: clear the saved value, look up the default by
        /// reference key, reassign, then reset the nested object.
        /// </summary>
        public void Reset_unlockType()
        {
            GDEDataManager.ResetToDefault(_key, unlockTypeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string UnlockTypeRefKey;
            dict.TryGetString(unlockTypeKey, out UnlockTypeRefKey);
            GDEDataManager.DataDictionary.TryGetCustom(UnlockTypeRefKey, out _unlockType);
            unlockType = GDEDataManager.GetCustom<GDEUnlockTypeData>(_key + "_" + unlockTypeKey, _unlockType);
            unlockType.ResetAll();
        }
        
        /// <summary>
        /// Brings the whole entry back to its defaults, both in the saved store and in the fields.
        /// </summary>
        public void ResetAll()
        {
            // Removes each field's saved override by its key. The defaults stay untouched in the
            // default dictionary.
            GDEDataManager.ResetToDefault(_key, coinKey);
            GDEDataManager.ResetToDefault(_key, goldKey);
            GDEDataManager.ResetToDefault(_key, usdKey);
            GDEDataManager.ResetToDefault(_key, purchaseIdKey);
            GDEDataManager.ResetToDefault(_key, goodCountKey);
            GDEDataManager.ResetToDefault(_key, infoKey);
            GDEDataManager.ResetToDefault(_key, firstPurchaseIconKey);
            GDEDataManager.ResetToDefault(_key, firstPurchaseUnlockKey);
            GDEDataManager.ResetToDefault(_key, levelKey);
            GDEDataManager.ResetToDefault(_key, needMedalKey);
            GDEDataManager.ResetToDefault(_key, needMedalTypeKey);
            GDEDataManager.ResetToDefault(_key, itemTypeKey);
            GDEDataManager.ResetToDefault(_key, unlockTypeKey);
            // The nested objects are reset before the reload, so their own saved state is cleared
            // as well.
            Reset_itemType();
            Reset_unlockType();
            
            // Reloading through LoadFromDict refills every field from the default dictionary now
            // that the saved overrides are gone. The setters are skipped, so the reload writes
            // nothing back.
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}

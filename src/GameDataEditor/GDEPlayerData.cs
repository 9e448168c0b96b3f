/*
 * Holds one player record: an unlock flag, icon and resource strings, and the unlock item that
 * sells the player. The dictionary stores that item as a key string, which is resolved through the
 * manager's data dictionary to get the item object. Saved data then overlays every field under
 * "<key>_<field>". The setters save only on a change, and ResetAll clears the saved entries,
 * resets the unlock item and reloads the record.
 */
namespace GameDataEditor
{
    using System.Collections.Generic;
    
    [System.Serializable]
    public class GDEPlayerData : IGDEData, IGDEPropertyIcon, IGDEPropertyIsunlock, IGDEPropertyResource, IGDEPropertyUnLockItem
    {
        [UnityEngine.SerializeField]
        private bool _isunlock;

        [UnityEngine.SerializeField]
        private string _icon;

        [UnityEngine.SerializeField]
        private string _resource;

        /// <summary>
        /// FirstPurchaseControl.UnlockOwners compares this item's Key with a granted item's Key.
        /// When they match, it sets isunlock on this player.
        /// </summary>
        [UnityEngine.SerializeField]
        private GDEUnLockItemData _unLockItem;

        public GDEPlayerData()
        {
            _key = System.String.Empty;
        }
        
        public GDEPlayerData(string key)
        {
            _key = key;
        }

        static string isunlockKey = "isunlock";
        static string iconKey = "icon";
        static string resourceKey = "resource";
        static string unLockItemKey = "unLockItem";
        
        public bool isunlock
        {
            get { return _isunlock; }
            set
            {
                if (_isunlock != value)
                {
                    _isunlock = value;
                    GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
                }
            }
        }
        
        public string icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    GDEDataManager.SetString(_key + "_" + iconKey, _icon);
                }
            }
        }
        
        public string resource
        {
            get { return _resource; }
            set
            {
                if (_resource != value)
                {
                    _resource = value;
                    GDEDataManager.SetString(_key + "_" + resourceKey, _resource);
                }
            }
        }
        
        public GDEUnLockItemData unLockItem
        {
            get { return _unLockItem; }
            set
            {
                if (_unLockItem != value)
                {
                    _unLockItem = value;
                    GDEDataManager.SetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
                }
            }
        }
        
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
            }
            else
            {

                dict.TryGetBool(isunlockKey, out _isunlock);
                dict.TryGetString(iconKey, out _icon);
                dict.TryGetString(resourceKey, out _resource);
                // The dictionary holds only the unlock item's key. TryGetCustom resolves that key
                // against the loaded data to get the item object.
                string UnLockItemRefKey;
                dict.TryGetString(unLockItemKey, out UnLockItemRefKey);
                GDEDataManager.DataDictionary.TryGetCustom(UnLockItemRefKey, out _unLockItem);
                LoadFromSavedData(dataKey);
            }
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
            _icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
            _resource = GDEDataManager.GetString(_key + "_" + resourceKey, _resource);
            // The saved entry is read with the item resolved from the dictionary as its fallback.
            _unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
            
        }

        /// <summary>
        /// Follows the same order as LoadFromDict: clear the saved entry, resolve the default item
        /// from the dictionary key, and read saved data over it. It then resets that item's own
        /// values.
        /// </summary>
        public void Reset_unLockItem()
        {
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string UnLockItemRefKey;
            dict.TryGetString(unLockItemKey, out UnLockItemRefKey);
            GDEDataManager.DataDictionary.TryGetCustom(UnLockItemRefKey, out _unLockItem);
            // Goes through the property setter, so a result that differs from the resolved default
            // is written back as a saved entry.
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
            unLockItem.ResetAll();
        }
        
        /// <summary>
        /// Clears all saved entries and resets the unlock item before reloading, so the reload
        /// reads only the dictionary defaults.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, isunlockKey);
            GDEDataManager.ResetToDefault(_key, iconKey);
            GDEDataManager.ResetToDefault(_key, resourceKey);
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            Reset_unLockItem();
            
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}

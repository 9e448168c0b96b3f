/*
 * Holds one special offer record: an availability flag, three integer timings, an icon, a single
 * unlock item and a list of unlock items. Scalar and single-item properties write a changed value
 * to GDEDataManager under "<key>_<field>". The public items list has no setter, so edits to it are
 * stored only when Set_items is called. Loading reads the record dictionary first, resolving the
 * unlock item through its stored reference key and the list through TryGetCustomList, and then
 * calls LoadFromSavedData. ResetAll resets every field key, then resets the unlock item and each
 * list element before reloading.
 */
namespace GameDataEditor
{
    using System.Collections.Generic;
    
    [System.Serializable]
    public class GDESpecialOfferData : IGDEData, IGDEPropertyAvailable, IGDEPropertyIcon, IGDEPropertyNormalWaitTime, IGDEPropertyPurchaseWaitTime, IGDEPropertyShowDuration, IGDEPropertyUnLockItem
    {
        [UnityEngine.SerializeField]
        private bool _available;
        /// <summary>
        /// Public with no write-through: adding, removing or editing elements changes only memory
        /// until Set_items stores the list.
        /// </summary>
        public List<GDEUnLockItemData> items;
        
        [UnityEngine.SerializeField]
        private int _showDuration;

        [UnityEngine.SerializeField]
        private int _normalWaitTime;

        [UnityEngine.SerializeField]
        private int _purchaseWaitTime;

        [UnityEngine.SerializeField]
        private string _icon;

        [UnityEngine.SerializeField]
        private GDEUnLockItemData _unLockItem;

        /// <summary>
        /// An empty key makes saved keys look like "_available" until a load assigns the real key.
        /// </summary>
        public GDESpecialOfferData()
        {
            _key = System.String.Empty;
        }
        
        public GDESpecialOfferData(string key)
        {
            _key = key;
        }

        /// <summary>
        /// These serve as dictionary lookup keys and as saved-key suffixes; for a record keyed
        /// "offer1", showDuration is saved as "offer1_showDuration" and the list as "offer1_items".
        /// </summary>
        static string availableKey = "available";
        static string showDurationKey = "showDuration";
        static string normalWaitTimeKey = "normalWaitTime";
        static string purchaseWaitTimeKey = "purchaseWaitTime";
        static string iconKey = "icon";
        static string unLockItemKey = "unLockItem";
        static string itemsKey = "items";
        
        public bool available
        {
            get { return _available; }
            set
            {
                // The store call happens only when the new value differs, so assigning the same
                // value again does not touch saved data.
                if (_available != value)
                {
                    _available = value;
                    GDEDataManager.SetBool(_key + "_" + availableKey, _available);
                }
            }
        }
        
        public int showDuration
        {
            get { return _showDuration; }
            set
            {
                if (_showDuration != value)
                {
                    _showDuration = value;
                    GDEDataManager.SetInt(_key + "_" + showDurationKey, _showDuration);
                }
            }
        }
        
        public int normalWaitTime
        {
            get { return _normalWaitTime; }
            set
            {
                if (_normalWaitTime != value)
                {
                    _normalWaitTime = value;
                    GDEDataManager.SetInt(_key + "_" + normalWaitTimeKey, _normalWaitTime);
                }
            }
        }
        
        public int purchaseWaitTime
        {
            get { return _purchaseWaitTime; }
            set
            {
                if (_purchaseWaitTime != value)
                {
                    _purchaseWaitTime = value;
                    GDEDataManager.SetInt(_key + "_" + purchaseWaitTimeKey, _purchaseWaitTime);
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
        
        /// <summary>
        /// Writes the whole list under "&lt;key&gt;_items"; call it after changing items or their
        /// order, because no property setter covers the list.
        /// </summary>
        public void Set_items()
        {
            GDEDataManager.SetCustomList<GDEUnLockItemData>(_key + "_" + itemsKey, items);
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

                dict.TryGetBool(availableKey, out _available);
                dict.TryGetInt(showDurationKey, out _showDuration);
                dict.TryGetInt(normalWaitTimeKey, out _normalWaitTime);
                dict.TryGetInt(purchaseWaitTimeKey, out _purchaseWaitTime);
                dict.TryGetString(iconKey, out _icon);
                string UnLockItemRefKey;
                dict.TryGetString(unLockItemKey, out UnLockItemRefKey);
                // The record keeps only a reference key for the unlock item; the object comes from
                // GDEDataManager.DataDictionary.
                GDEDataManager.DataDictionary.TryGetCustom(UnLockItemRefKey, out _unLockItem);
                dict.TryGetCustomList<GDEUnLockItemData>(itemsKey, out items);
                // Called after the dictionary reads because LoadFromSavedData passes the fields'
                // current values, including items, into each Get call.
                LoadFromSavedData(dataKey);
            }
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _available = GDEDataManager.GetBool(_key + "_" + availableKey, _available);
            _showDuration = GDEDataManager.GetInt(_key + "_" + showDurationKey, _showDuration);
            _normalWaitTime = GDEDataManager.GetInt(_key + "_" + normalWaitTimeKey, _normalWaitTime);
            _purchaseWaitTime = GDEDataManager.GetInt(_key + "_" + purchaseWaitTimeKey, _purchaseWaitTime);
            _icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
            _unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
            // items is reassigned from the returned list, with the list just read passed as the
            // second argument.
            items = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key + "_" + itemsKey, items);
            
            
        }

        public void Reset_available()
        {
            // ResetToDefault receives the record key and the field name separately, not the joined
            // saved key.
            GDEDataManager.ResetToDefault(_key, availableKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(availableKey,out _available);
        }
        
        public void Reset_showDuration()
        {
            GDEDataManager.ResetToDefault(_key, showDurationKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(showDurationKey,out _showDuration);
        }
        
        public void Reset_normalWaitTime()
        {
            GDEDataManager.ResetToDefault(_key, normalWaitTimeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(normalWaitTimeKey,out _normalWaitTime);
        }
        
        public void Reset_purchaseWaitTime()
        {
            GDEDataManager.ResetToDefault(_key, purchaseWaitTimeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(purchaseWaitTimeKey,out _purchaseWaitTime);
        }
        
        public void Reset_icon()
        {
            GDEDataManager.ResetToDefault(_key, iconKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(iconKey,out _icon);
        }
        
        public void Reset_unLockItem()
        {
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string UnLockItemRefKey;
            dict.TryGetString(unLockItemKey, out UnLockItemRefKey);
            GDEDataManager.DataDictionary.TryGetCustom(UnLockItemRefKey, out _unLockItem);
            // Set through the property, so a differing item is stored with SetCustom before its
            // ResetAll runs.
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
            unLockItem.ResetAll();
        }
        
        public void Reset_items()
        {
            GDEDataManager.ResetToDefault(_key, itemsKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            // First takes the list from the record dictionary, then passes it as the second
            // argument to GetCustomList, whose result replaces it.
            dict.TryGetCustomList<GDEUnLockItemData>(itemsKey,out items);
            items = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key + "_" + itemsKey, items);
            // Each element's ResetAll runs, so the fields of every listed unlock item are reset
            // too.
            items.ForEach(x=>{x.ResetAll();});
        }
        
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, iconKey);
            GDEDataManager.ResetToDefault(_key, availableKey);
            GDEDataManager.ResetToDefault(_key, itemsKey);
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            GDEDataManager.ResetToDefault(_key, showDurationKey);
            GDEDataManager.ResetToDefault(_key, normalWaitTimeKey);
            GDEDataManager.ResetToDefault(_key, purchaseWaitTimeKey);
            // These two re-resolve the unlock item and the list and call ResetAll on each object
            // they hold, after the key-level resets above.
            Reset_unLockItem();
            Reset_items();
            
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // The final reload applies dictionary and then saved values to every field, items
            // included.
            LoadFromDict(_key, dict);
        }
    }
}

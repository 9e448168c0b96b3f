/*
 * Holds one shop record's hot flag, list order, icon and unlock item in memory, and each property
 * setter writes a changed value to GDEDataManager under a per-record key. LoadFromDict first takes
 * values from a record dictionary, resolving the unlock item through the reference key stored
 * there, and then runs LoadFromSavedData. With a null dictionary, only LoadFromSavedData runs. The
 * Reset_ methods and ResetAll call GDEDataManager.ResetToDefault and then reread the record. So
 * _key must be set, by a constructor or a load, before any setter or reset is used.
 */
namespace GameDataEditor
{
    using System.Collections.Generic;
    
    [System.Serializable]
    public class GDEShopData : IGDEData, IGDEPropertyHotFlag, IGDEPropertyIcon, IGDEPropertyListOrder, IGDEPropertyUnLockItem
    {
        [UnityEngine.SerializeField]
        private bool _hotFlag;

        [UnityEngine.SerializeField]
        private int _listOrder;

        [UnityEngine.SerializeField]
        private string _icon;

        [UnityEngine.SerializeField]
        private GDEUnLockItemData _unLockItem;

        /// <summary>
        /// Leaves the key empty until LoadFromDict or LoadFromSavedData assigns one; a setter used
        /// before that would store under a key such as "" + "_" + "hotFlag" = "_hotFlag".
        /// </summary>
        public GDEShopData()
        {
            _key = System.String.Empty;
        }
        
        public GDEShopData(string key)
        {
            _key = key;
        }

        /// <summary>
        /// These names are lookup keys in the record dictionary and suffixes of saved keys; for a
        /// record keyed "shop1", hotFlag is saved as "shop1_hotFlag".
        /// </summary>
        static string hotFlagKey = "hotFlag";
        static string listOrderKey = "listOrder";
        static string iconKey = "icon";
        static string unLockItemKey = "unLockItem";
        
        public bool hotFlag
        {
            get { return _hotFlag; }
            set
            {
                // Writes only on a real change, so assigning the current value again makes no
                // store call.
                if (_hotFlag != value)
                {
                    _hotFlag = value;
                    GDEDataManager.SetBool(_key + "_" + hotFlagKey, _hotFlag);
                }
            }
        }
        
        public int listOrder
        {
            get { return _listOrder; }
            set
            {
                if (_listOrder != value)
                {
                    _listOrder = value;
                    GDEDataManager.SetInt(_key + "_" + listOrderKey, _listOrder);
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
                    // The item is stored as one custom value under "<key>_unLockItem", not as a
                    // scalar.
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

                dict.TryGetBool(hotFlagKey, out _hotFlag);
                dict.TryGetInt(listOrderKey, out _listOrder);
                dict.TryGetString(iconKey, out _icon);
                // The record dictionary holds only a reference key for the unlock item; the object
                // itself is looked up in GDEDataManager.DataDictionary.
                string UnLockItemRefKey;
                dict.TryGetString(unLockItemKey, out UnLockItemRefKey);
                GDEDataManager.DataDictionary.TryGetCustom(UnLockItemRefKey, out _unLockItem);
                // Runs after the dictionary reads because LoadFromSavedData passes each field's
                // current value into its Get call.
                LoadFromSavedData(dataKey);
            }
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            // Each read passes the field's current value as the second argument, which is how
            // values read from the dictionary reach these calls.
            _hotFlag = GDEDataManager.GetBool(_key + "_" + hotFlagKey, _hotFlag);
            _listOrder = GDEDataManager.GetInt(_key + "_" + listOrderKey, _listOrder);
            _icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
            _unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
            
        }

        public void Reset_hotFlag()
        {
            // ResetToDefault takes the record key and the field name separately, while setters and
            // loads use the joined "<key>_<field>" form.
            GDEDataManager.ResetToDefault(_key, hotFlagKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(hotFlagKey,out _hotFlag);
        }
        
        public void Reset_listOrder()
        {
            GDEDataManager.ResetToDefault(_key, listOrderKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(listOrderKey,out _listOrder);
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
            // Assigning through the property rather than the field means a differing item is
            // written back with SetCustom before its own ResetAll is called.
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
            unLockItem.ResetAll();
        }
        
        
        
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, iconKey);
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            GDEDataManager.ResetToDefault(_key, hotFlagKey);
            GDEDataManager.ResetToDefault(_key, listOrderKey);
            // Runs after the four key resets so the unlock item is re-resolved and its own
            // ResetAll runs before the final reload.
            Reset_unLockItem();
            
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // Reloads every field through the same dictionary-then-saved-data path as the first
            // load.
            LoadFromDict(_key, dict);
        }
    }
}

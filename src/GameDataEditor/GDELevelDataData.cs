/*
 * Holds one level record with its progress values, a kept reward-item key and a list of reward
 * items. LoadFromDict fills each private field from the record's dictionary, and then
 * LoadFromSavedData overlays it with the entry saved under "<key>_<field>", passing the dictionary
 * value as the fallback. The scalar properties write their entry as soon as their value changes.
 * The reward list is a plain public field, stored only when Set_levelRewardItems is called.
 * ResetAll clears every saved entry, resets each reward item, and loads the record again, so the
 * fields end up with the dictionary defaults.
 */
namespace GameDataEditor
{
    using System.Collections.Generic;
    
    [System.Serializable]
    public class GDELevelDataData : IGDEData, IGDEPropertyBackupRewardItemKey, IGDEPropertyBestTime, IGDEPropertyDeathCount, IGDEPropertyFinishCount, IGDEPropertyHadRewarded, IGDEPropertyIsComplete, IGDEPropertyIsunlock, IGDEPropertyName, IGDEPropertyNowMedal
    {
        [UnityEngine.SerializeField]
        private string _name;

        [UnityEngine.SerializeField]
        private bool _isunlock;

        [UnityEngine.SerializeField]
        private bool _isComplete;

        [UnityEngine.SerializeField]
        private int _nowMedal;

        [UnityEngine.SerializeField]
        private float _bestTime;

        [UnityEngine.SerializeField]
        private int _deathCount;

        [UnityEngine.SerializeField]
        private int _finishCount;

        [UnityEngine.SerializeField]
        private bool _hadRewarded;

        [UnityEngine.SerializeField]
        private string _backupRewardItemKey;

        /// <summary>
        /// A public field, not a property: adding to, removing from or replacing this list saves
        /// nothing by itself, so call Set_levelRewardItems afterwards to write it.
        /// </summary>
        public List<GDEUnLockItemData> levelRewardItems;

        public GDELevelDataData()
        {
            // With the empty key, entry names have no record prefix (for example "_name") until
            // LoadFromDict or LoadFromSavedData sets the key.
            _key = System.String.Empty;
        }
        
        public GDELevelDataData(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Field names used as suffixes of saved entries: for record key "L", nowMedal is saved as
        /// "L_nowMedal" and bestTime as "L_bestTime".
        /// </summary>
        static string nameKey = "name";
        static string isunlockKey = "isunlock";
        static string isCompleteKey = "isComplete";
        static string nowMedalKey = "nowMedal";
        static string bestTimeKey = "bestTime";
        static string deathCountKey = "deathCount";
        static string finishCountKey = "finishCount";
        static string hadRewardedKey = "hadRewarded";
        static string backupRewardItemKeyKey = "backupRewardItemKey";
        static string levelRewardItemsKey = "levelRewardItems";
        
        public string name
        {
            get { return _name; }
            set
            {
                // Each setter writes only when the value differs, so re-assigning an unchanged
                // value causes no save. The setters below follow the same pattern, each with the
                // Set call for its own type.
                if (_name != value)
                {
                    _name = value;
                    GDEDataManager.SetString(_key + "_" + nameKey, _name);
                }
            }
        }
        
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
        
        public bool isComplete
        {
            get { return _isComplete; }
            set
            {
                if (_isComplete != value)
                {
                    _isComplete = value;
                    GDEDataManager.SetBool(_key + "_" + isCompleteKey, _isComplete);
                }
            }
        }
        
        public int nowMedal
        {
            get { return _nowMedal; }
            set
            {
                if (_nowMedal != value)
                {
                    _nowMedal = value;
                    GDEDataManager.SetInt(_key + "_" + nowMedalKey, _nowMedal);
                }
            }
        }
        
        public float bestTime
        {
            get { return _bestTime; }
            set
            {
                // An exact float comparison, so any change to the best time, however small, is
                // saved.
                if (_bestTime != value)
                {
                    _bestTime = value;
                    GDEDataManager.SetFloat(_key + "_" + bestTimeKey, _bestTime);
                }
            }
        }
        
        public int deathCount
        {
            get { return _deathCount; }
            set
            {
                if (_deathCount != value)
                {
                    _deathCount = value;
                    GDEDataManager.SetInt(_key + "_" + deathCountKey, _deathCount);
                }
            }
        }
        
        public int finishCount
        {
            get { return _finishCount; }
            set
            {
                if (_finishCount != value)
                {
                    _finishCount = value;
                    GDEDataManager.SetInt(_key + "_" + finishCountKey, _finishCount);
                }
            }
        }
        
        public bool hadRewarded
        {
            get { return _hadRewarded; }
            set
            {
                if (_hadRewarded != value)
                {
                    _hadRewarded = value;
                    GDEDataManager.SetBool(_key + "_" + hadRewardedKey, _hadRewarded);
                }
            }
        }
        
        public string backupRewardItemKey
        {
            get { return _backupRewardItemKey; }
            set
            {
                if (_backupRewardItemKey != value)
                {
                    _backupRewardItemKey = value;
                    GDEDataManager.SetString(_key + "_" + backupRewardItemKeyKey, _backupRewardItemKey);
                }
            }
        }
        
        /// <summary>
        /// Writes the whole current list under "&lt;key&gt;_levelRewardItems". Call it after any
        /// edit to levelRewardItems, because the field has no setter that saves it.
        /// </summary>
        public void Set_levelRewardItems()
        {
            GDEDataManager.SetCustomList<GDEUnLockItemData>(_key + "_" + levelRewardItemsKey, levelRewardItems);
        }
        
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            
            // Without a dictionary, only saved entries are read, each falling back to the value
            // already in its field.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
            }
            else
            {

                dict.TryGetString(nameKey, out _name);
                dict.TryGetBool(isunlockKey, out _isunlock);
                dict.TryGetBool(isCompleteKey, out _isComplete);
                dict.TryGetInt(nowMedalKey, out _nowMedal);
                dict.TryGetFloat(bestTimeKey, out _bestTime);
                dict.TryGetInt(deathCountKey, out _deathCount);
                dict.TryGetInt(finishCountKey, out _finishCount);
                dict.TryGetBool(hadRewardedKey, out _hadRewarded);
                dict.TryGetString(backupRewardItemKeyKey, out _backupRewardItemKey);
                // The reward list comes from the dictionary like the scalar values, as a list of
                // custom records.
                dict.TryGetCustomList<GDEUnLockItemData>(levelRewardItemsKey, out levelRewardItems);
                // Runs after all the dictionary reads, so each saved entry is read with the
                // dictionary value as its fallback.
                LoadFromSavedData(dataKey);
            }
        }

        /// <summary>
        /// Also called on its own; it sets the key first, so that every entry name below carries
        /// this record's prefix.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
            _isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
            _isComplete = GDEDataManager.GetBool(_key + "_" + isCompleteKey, _isComplete);
            _nowMedal = GDEDataManager.GetInt(_key + "_" + nowMedalKey, _nowMedal);
            _bestTime = GDEDataManager.GetFloat(_key + "_" + bestTimeKey, _bestTime);
            _deathCount = GDEDataManager.GetInt(_key + "_" + deathCountKey, _deathCount);
            _finishCount = GDEDataManager.GetInt(_key + "_" + finishCountKey, _finishCount);
            _hadRewarded = GDEDataManager.GetBool(_key + "_" + hadRewardedKey, _hadRewarded);
            _backupRewardItemKey = GDEDataManager.GetString(_key + "_" + backupRewardItemKeyKey, _backupRewardItemKey);
            // The list is read with the same fallback rule: the current list is passed as the
            // default for the saved entry.
            levelRewardItems = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key + "_" + levelRewardItemsKey, levelRewardItems);
            
        }

        /// <summary>
        /// Clears the saved list, reads the default list from the record's dictionary, then reads
        /// the saved list with that default as fallback. It finally resets every item in the
        /// resulting list.
        /// </summary>
        public void Reset_levelRewardItems()
        {
            GDEDataManager.ResetToDefault(_key, levelRewardItemsKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetCustomList<GDEUnLockItemData>(levelRewardItemsKey,out levelRewardItems);
            levelRewardItems = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key + "_" + levelRewardItemsKey, levelRewardItems);
            // Calls ResetAll on each reward item, so the items' own values go back to their
            // defaults as well as the list itself.
            levelRewardItems.ForEach(x=>{x.ResetAll();});
        }
        
        /// <summary>
        /// Order matters here: every saved entry is cleared first, then the reward items are reset,
        /// and only then LoadFromDict reloads the fields from the dictionary defaults.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, nameKey);
            GDEDataManager.ResetToDefault(_key, isunlockKey);
            GDEDataManager.ResetToDefault(_key, isCompleteKey);
            GDEDataManager.ResetToDefault(_key, nowMedalKey);
            GDEDataManager.ResetToDefault(_key, bestTimeKey);
            GDEDataManager.ResetToDefault(_key, deathCountKey);
            GDEDataManager.ResetToDefault(_key, finishCountKey);
            GDEDataManager.ResetToDefault(_key, hadRewardedKey);
            GDEDataManager.ResetToDefault(_key, backupRewardItemKeyKey);
            GDEDataManager.ResetToDefault(_key, levelRewardItemsKey);
            // Runs after the list entry is cleared, so the list it rebuilds and resets is the
            // default one.
            Reset_levelRewardItems();
            
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}

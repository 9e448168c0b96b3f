/// Auto-generated GameDataEditor Class File
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

#pragma warning disable 219
#pragma warning disable 414

namespace GameDataEditor
{
    /// <summary>
    /// Holds one TypeName string for a record identified by _key, keeping the field in memory and
    /// mirroring every change to GDEDataManager under a key built from the record key plus the
    /// field name.
    /// </summary>
    [System.Serializable]
    public class GDEUnlockTypeData : IGDEData , IGDEPropertyTypeName
    {
        /// <summary>
        /// The loaders and Reset_TypeName assign this backing field directly rather than through
        /// the TypeName setter, so loading or resetting never writes a value back to
        /// GDEDataManager.
        /// </summary>
        [SerializeField]
        private string _TypeName;
        				/// <summary>
        				/// This name is both the field name read from the record dictionary and the
        				/// suffix of the saved key; for a record keyed "Coin" the saved entry is
        				/// "Coin_TypeName".
        				/// </summary>
        				private static string TypeNameKey = "TypeName";
				public string TypeName 
				{ 
					get { return _TypeName; } 
					set
					{
                        // Assigning the value already held does nothing, so repeated assignments
                        // cost no GDEDataManager writes.
                        if (_TypeName != value)
                        {
                            _TypeName = value;
                            // The field is updated before the save call, so the getter already
                            // returns the new value while the save runs.
                            GDEDataManager.SetString(_key + "_" + TypeNameKey, _TypeName);
                        }
					}
				}

        /// <summary>
        /// Parameterless constructor that satisfies the new() constraint used by the
        /// GDEDataExtensions lookups; the record has no key until LoadFromDict or LoadFromSavedData
        /// assigns one.
        /// </summary>
        public GDEUnlockTypeData ()
        {
            _key = string.Empty;
        }

        /// <summary>
        /// Stores only the key; TypeName keeps its default until one of the Load methods runs.
        /// </summary>
        public GDEUnlockTypeData (string key)
        {
            _key = key;
        }

        /// <summary>
        /// Load the Data from dictionary.<para />
        /// </summary>
        public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
        {
            // The key is set first because LoadFromSavedData, the setter and the Reset methods all
            // build saved keys from _key.
            _key = dataKey;
            // With no dictionary, only the saved value is read, and the field's current content is
            // what gets passed to GetString.
            if (dict == null)
            {
                LoadFromSavedData (dataKey);
                return;
            }
            // The dictionary value goes into the field before the saved lookup, so
            // LoadFromSavedData receives it as the second argument of GetString.
            dict.TryGetString(TypeNameKey, out _TypeName);
            LoadFromSavedData (dataKey);
        }

        /// <summary>
        /// Load the Data from GDEDataManager saved.<para />
        /// </summary>
        public override void LoadFromSavedData (string dataKey)
        {
            // Reassigning _key here keeps the key consistent when this method is called directly
            // rather than through LoadFromDict.
            _key = dataKey;

			// The current field is passed as the second argument; when called from LoadFromDict
			// that is the value just read from the dictionary.
			_TypeName = GDEDataManager.GetString (_key + "_" + TypeNameKey, _TypeName);
        }

        public void Reset_TypeName()
        {
			// Resets the stored entry for this one field, then re-reads the record's dictionary
			// and copies only TypeName back into the field.
			GDEDataManager.ResetToDefault (_key, TypeNameKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(TypeNameKey, out _TypeName);
        }

        public void ResetAll()
        {
			// Resets every field key (here just TypeName) and then reloads the whole record
			// through LoadFromDict, which in turn runs LoadFromSavedData.
			GDEDataManager.ResetToDefault (_key, TypeNameKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
        }
}

namespace GameDataEditor {
    /// <summary>
    /// Player-progress record with twelve int fields and two string fields, all following the same
    /// pattern: a serialized backing field, a static field-name key, a setter that saves only on
    /// change, and per-field and full reset methods.
    /// </summary>
    [System.Serializable]
    public class GDEUserData : IGDEData , IGDEPropertyAdIntervalCount, IGDEPropertyGold, IGDEPropertyMedal1st, IGDEPropertyMedal2st, IGDEPropertyMedal3st, IGDEPropertyMoney, IGDEPropertyNowlevel, IGDEPropertyNowPlayer, IGDEPropertyNowScene, IGDEPropertyPreShowAdCount, IGDEPropertyTempForceAdInterval, IGDEPropertyTempPreshowAdCount, IGDEPropertyTotalCompleteCount, IGDEPropertyTotalMedal
    {
        /// <summary>
        /// Like every backing field below, this is written directly by the loaders and Reset
        /// methods, bypassing the setter, so loading never triggers a save.
        /// </summary>
        [SerializeField]
        private int _money;
        [SerializeField]
        private int _gold;
        [SerializeField]
        private int _nowlevel;
        [SerializeField]
        private int _totalMedal;
        [SerializeField]
        private int _medal1st;
        [SerializeField]
        private int _medal2st;
        [SerializeField]
        private int _medal3st;
        [SerializeField]
        private int _totalCompleteCount;
        [SerializeField]
        private int _preShowAdCount;
        [SerializeField]
        private int _adIntervalCount;
        [SerializeField]
        private int _tempPreshowAdCount;
        [SerializeField]
        private int _tempForceAdInterval;
        [SerializeField]
        private string _nowPlayer;
        [SerializeField]
        private string _nowScene;
        				/// <summary>
        				/// For a record keyed "User" the saved entry for this property is
        				/// "User_money"; every property below builds its saved key the same way.
        				/// </summary>
        				private static string moneyKey = "money";
				public int money 
				{ 
					get { return _money; } 
					set
					{
                        // The setter writes to GDEDataManager only when the value actually
                        // changes, so assigning the same amount twice produces a single save.
                        if (_money != value)
                        {
                            _money = value;
                            GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
                        }
					}
				}
				/// <summary>
				/// The key string must match the field name in the record dictionary exactly, since
				/// the same string is used for the dictionary read and for the saved key.
				/// </summary>
				private static string goldKey = "gold";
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
				/// <summary>
				/// Spelled "nowlevel" in lower case; renaming it would change both the dictionary
				/// field and the saved key, so previously saved values would no longer be found.
				/// </summary>
				private static string nowlevelKey = "nowlevel";
				public int nowlevel 
				{ 
					get { return _nowlevel; } 
					set
					{
                        if (_nowlevel != value)
                        {
                            _nowlevel = value;
                            GDEDataManager.SetInt(_key + "_" + nowlevelKey, _nowlevel);
                        }
					}
				}
				private static string totalMedalKey = "totalMedal";
				public int totalMedal 
				{ 
					get { return _totalMedal; } 
					set
					{
                        if (_totalMedal != value)
                        {
                            _totalMedal = value;
                            GDEDataManager.SetInt(_key + "_" + totalMedalKey, _totalMedal);
                        }
					}
				}
				private static string medal1stKey = "medal1st";
				public int medal1st 
				{ 
					get { return _medal1st; } 
					set
					{
                        if (_medal1st != value)
                        {
                            _medal1st = value;
                            GDEDataManager.SetInt(_key + "_" + medal1stKey, _medal1st);
                        }
					}
				}
				/// <summary>
				/// The literal "medal2st" is the stored name; changing its spelling would orphan
				/// data already saved under the old key.
				/// </summary>
				private static string medal2stKey = "medal2st";
				public int medal2st 
				{ 
					get { return _medal2st; } 
					set
					{
                        if (_medal2st != value)
                        {
                            _medal2st = value;
                            GDEDataManager.SetInt(_key + "_" + medal2stKey, _medal2st);
                        }
					}
				}
				private static string medal3stKey = "medal3st";
				public int medal3st 
				{ 
					get { return _medal3st; } 
					set
					{
                        if (_medal3st != value)
                        {
                            _medal3st = value;
                            GDEDataManager.SetInt(_key + "_" + medal3stKey, _medal3st);
                        }
					}
				}
				private static string totalCompleteCountKey = "totalCompleteCount";
				public int totalCompleteCount 
				{ 
					get { return _totalCompleteCount; } 
					set
					{
                        if (_totalCompleteCount != value)
                        {
                            _totalCompleteCount = value;
                            GDEDataManager.SetInt(_key + "_" + totalCompleteCountKey, _totalCompleteCount);
                        }
					}
				}
				/// <summary>
				/// The four ad-related counters below use the same change-only save as the currency
				/// fields.
				/// </summary>
				private static string preShowAdCountKey = "preShowAdCount";
				public int preShowAdCount 
				{ 
					get { return _preShowAdCount; } 
					set
					{
                        if (_preShowAdCount != value)
                        {
                            _preShowAdCount = value;
                            GDEDataManager.SetInt(_key + "_" + preShowAdCountKey, _preShowAdCount);
                        }
					}
				}
				private static string adIntervalCountKey = "adIntervalCount";
				public int adIntervalCount 
				{ 
					get { return _adIntervalCount; } 
					set
					{
                        if (_adIntervalCount != value)
                        {
                            _adIntervalCount = value;
                            GDEDataManager.SetInt(_key + "_" + adIntervalCountKey, _adIntervalCount);
                        }
					}
				}
				private static string tempPreshowAdCountKey = "tempPreshowAdCount";
				public int tempPreshowAdCount 
				{ 
					get { return _tempPreshowAdCount; } 
					set
					{
                        if (_tempPreshowAdCount != value)
                        {
                            _tempPreshowAdCount = value;
                            GDEDataManager.SetInt(_key + "_" + tempPreshowAdCountKey, _tempPreshowAdCount);
                        }
					}
				}
				private static string tempForceAdIntervalKey = "tempForceAdInterval";
				public int tempForceAdInterval 
				{ 
					get { return _tempForceAdInterval; } 
					set
					{
                        if (_tempForceAdInterval != value)
                        {
                            _tempForceAdInterval = value;
                            GDEDataManager.SetInt(_key + "_" + tempForceAdIntervalKey, _tempForceAdInterval);
                        }
					}
				}
				private static string nowPlayerKey = "nowPlayer";
				/// <summary>
				/// String setters compare by value, so assigning an equal string of different
				/// identity does not save.
				/// </summary>
				public string nowPlayer 
				{ 
					get { return _nowPlayer; } 
					set
					{
                        if (_nowPlayer != value)
                        {
                            _nowPlayer = value;
                            GDEDataManager.SetString(_key + "_" + nowPlayerKey, _nowPlayer);
                        }
					}
				}
				private static string nowSceneKey = "nowScene";
				public string nowScene 
				{ 
					get { return _nowScene; } 
					set
					{
                        if (_nowScene != value)
                        {
                            _nowScene = value;
                            GDEDataManager.SetString(_key + "_" + nowSceneKey, _nowScene);
                        }
					}
				}

        /// <summary>
        /// Parameterless constructor required by the new() constraint in GDEDataExtensions; the
        /// record key is assigned later by a Load method.
        /// </summary>
        public GDEUserData ()
        {
            _key = string.Empty;
        }

        /// <summary>
        /// Stores only the key; all fields keep their defaults until LoadFromDict or
        /// LoadFromSavedData runs.
        /// </summary>
        public GDEUserData (string key)
        {
            _key = key;
        }

        /// <summary>
        /// Load the Data from dictionary.<para />
        /// </summary>
        public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
        {
            // Set before anything else because LoadFromSavedData and every setter build saved keys
            // from _key.
            _key = dataKey;
            // Without a dictionary only saved values are read, each passed the field's current
            // content as the second argument.
            if (dict == null)
            {
                LoadFromSavedData (dataKey);
                return;
            }
            // All fourteen fields are read from the dictionary first, so the saved-value pass that
            // follows receives them as its second arguments.
            dict.TryGetInt(moneyKey, out _money);
            dict.TryGetInt(goldKey, out _gold);
            dict.TryGetInt(nowlevelKey, out _nowlevel);
            dict.TryGetInt(totalMedalKey, out _totalMedal);
            dict.TryGetInt(medal1stKey, out _medal1st);
            dict.TryGetInt(medal2stKey, out _medal2st);
            dict.TryGetInt(medal3stKey, out _medal3st);
            dict.TryGetInt(totalCompleteCountKey, out _totalCompleteCount);
            dict.TryGetInt(preShowAdCountKey, out _preShowAdCount);
            dict.TryGetInt(adIntervalCountKey, out _adIntervalCount);
            dict.TryGetInt(tempPreshowAdCountKey, out _tempPreshowAdCount);
            dict.TryGetInt(tempForceAdIntervalKey, out _tempForceAdInterval);
            dict.TryGetString(nowPlayerKey, out _nowPlayer);
            dict.TryGetString(nowSceneKey, out _nowScene);
            // Runs after the dictionary reads; each GetInt or GetString call gets the dictionary
            // value just stored in its field.
            LoadFromSavedData (dataKey);
        }

        /// <summary>
        /// Load the Data from GDEDataManager saved.<para />
        /// </summary>
        public override void LoadFromSavedData (string dataKey)
        {
            // Reassigned so a direct call with a new key reads that record's saved entries.
            _key = dataKey;

			// Each line reads one saved entry keyed "<record key>_<field name>", passing the
			// current field value as the second argument.
			_money = GDEDataManager.GetInt (_key + "_" + moneyKey, _money);
			_gold = GDEDataManager.GetInt (_key + "_" + goldKey, _gold);
			_nowlevel = GDEDataManager.GetInt (_key + "_" + nowlevelKey, _nowlevel);
			_totalMedal = GDEDataManager.GetInt (_key + "_" + totalMedalKey, _totalMedal);
			_medal1st = GDEDataManager.GetInt (_key + "_" + medal1stKey, _medal1st);
			_medal2st = GDEDataManager.GetInt (_key + "_" + medal2stKey, _medal2st);
			_medal3st = GDEDataManager.GetInt (_key + "_" + medal3stKey, _medal3st);
			_totalCompleteCount = GDEDataManager.GetInt (_key + "_" + totalCompleteCountKey, _totalCompleteCount);
			_preShowAdCount = GDEDataManager.GetInt (_key + "_" + preShowAdCountKey, _preShowAdCount);
			_adIntervalCount = GDEDataManager.GetInt (_key + "_" + adIntervalCountKey, _adIntervalCount);
			_tempPreshowAdCount = GDEDataManager.GetInt (_key + "_" + tempPreshowAdCountKey, _tempPreshowAdCount);
			_tempForceAdInterval = GDEDataManager.GetInt (_key + "_" + tempForceAdIntervalKey, _tempForceAdInterval);
			// The two string fields are read with GetString; the rest use GetInt.
			_nowPlayer = GDEDataManager.GetString (_key + "_" + nowPlayerKey, _nowPlayer);
			_nowScene = GDEDataManager.GetString (_key + "_" + nowSceneKey, _nowScene);
        }

        public void Reset_money()
        {
			// Resets the stored money entry, then re-reads the record dictionary and copies only
			// money back; all other fields keep their in-memory values.
			GDEDataManager.ResetToDefault (_key, moneyKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(moneyKey, out _money);
        }
        public void Reset_gold()
        {
			// Same single-field reset as Reset_money, applied to gold.
			GDEDataManager.ResetToDefault (_key, goldKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(goldKey, out _gold);
        }
        public void Reset_nowlevel()
        {
			// Single-field reset for nowlevel; other fields are untouched.
			GDEDataManager.ResetToDefault (_key, nowlevelKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(nowlevelKey, out _nowlevel);
        }
        public void Reset_totalMedal()
        {
			// Single-field reset for totalMedal; the three separate medal counters are not reset
			// with it.
			GDEDataManager.ResetToDefault (_key, totalMedalKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(totalMedalKey, out _totalMedal);
        }
        public void Reset_medal1st()
        {
			// Single-field reset for medal1st.
			GDEDataManager.ResetToDefault (_key, medal1stKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(medal1stKey, out _medal1st);
        }
        public void Reset_medal2st()
        {
			GDEDataManager.ResetToDefault (_key, medal2stKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(medal2stKey, out _medal2st);
        }
        public void Reset_medal3st()
        {
			GDEDataManager.ResetToDefault (_key, medal3stKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(medal3stKey, out _medal3st);
        }
        public void Reset_totalCompleteCount()
        {
			// Single-field reset for totalCompleteCount.
			GDEDataManager.ResetToDefault (_key, totalCompleteCountKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(totalCompleteCountKey, out _totalCompleteCount);
        }
        public void Reset_preShowAdCount()
        {
			// Each ad counter has its own reset, so one counter can be restored without touching
			// the others.
			GDEDataManager.ResetToDefault (_key, preShowAdCountKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(preShowAdCountKey, out _preShowAdCount);
        }
        public void Reset_adIntervalCount()
        {
			GDEDataManager.ResetToDefault (_key, adIntervalCountKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(adIntervalCountKey, out _adIntervalCount);
        }
        public void Reset_tempPreshowAdCount()
        {
			GDEDataManager.ResetToDefault (_key, tempPreshowAdCountKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(tempPreshowAdCountKey, out _tempPreshowAdCount);
        }
        public void Reset_tempForceAdInterval()
        {
			GDEDataManager.ResetToDefault (_key, tempForceAdIntervalKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(tempForceAdIntervalKey, out _tempForceAdInterval);
        }
        public void Reset_nowPlayer()
        {
			// The string fields are restored with TryGetString instead of TryGetInt.
			GDEDataManager.ResetToDefault (_key, nowPlayerKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nowPlayerKey, out _nowPlayer);
        }
        public void Reset_nowScene()
        {
			GDEDataManager.ResetToDefault (_key, nowSceneKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nowSceneKey, out _nowScene);
        }

        public void ResetAll()
        {
			// Every one of the fourteen field keys is reset before the single reload below, so the
			// reload sees all of them at once.
			GDEDataManager.ResetToDefault (_key, moneyKey);
			GDEDataManager.ResetToDefault (_key, goldKey);
			GDEDataManager.ResetToDefault (_key, nowlevelKey);
			GDEDataManager.ResetToDefault (_key, nowPlayerKey);
			GDEDataManager.ResetToDefault (_key, nowSceneKey);
			GDEDataManager.ResetToDefault (_key, totalMedalKey);
			GDEDataManager.ResetToDefault (_key, medal1stKey);
			GDEDataManager.ResetToDefault (_key, medal2stKey);
			GDEDataManager.ResetToDefault (_key, medal3stKey);
			GDEDataManager.ResetToDefault (_key, totalCompleteCountKey);
			GDEDataManager.ResetToDefault (_key, preShowAdCountKey);
			GDEDataManager.ResetToDefault (_key, adIntervalCountKey);
			GDEDataManager.ResetToDefault (_key, tempPreshowAdCountKey);
			GDEDataManager.ResetToDefault (_key, tempForceAdIntervalKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // LoadFromDict copies every field from the dictionary and then runs LoadFromSavedData,
            // so the whole record is refreshed in one call.
            LoadFromDict(_key, dict);
        }
        }
}

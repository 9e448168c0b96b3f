// Stand-in for Game Data Editor's IGDEData (GameDataEditor): base class of the generated record classes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// A record loaded from the data file: its key, and how it fills itself from the record's
    /// field dictionary and then from the saved overrides.
    /// </summary>
    [Serializable]
    public abstract class IGDEData
    {
        [SerializeField]
        protected string _key;

        public string Key
        {
            get { return _key; }
        }

        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);

        public abstract void LoadFromSavedData(string dataKey);
    }

    /// <summary>
    /// Marks a field shown read-only in the inspector; no effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}

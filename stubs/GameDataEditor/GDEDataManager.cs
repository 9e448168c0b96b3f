// Stand-in for Game Data Editor's runtime GDEDataManager (GameDataEditor): loads the data file, hands out records, keeps saved values.
//
// Data file format (a TextAsset in Resources, e.g. "gde_data"; plain JSON, UTF-8):
//   {
//     "<recordKey>": { "_gdeSchema": "<SchemaName>", "<field>": <value>, ... },
//     ...
//   }
// - One JSON object; each member is a record: its name is the record key, its value an object holding the
//   schema name under "_gdeSchema" and the record's fields. Records keep file order: GetAllDataKeysBySchema
//   returns the keys of a schema in the order they appear in the file.
// - Field values: true/false (bool), numbers (int, or float with a fraction), strings.
//   A custom (reference) field holds the key of the target record as a string ("" or absent = none).
//   A list field is a JSON array; a custom list is an array of record keys.
// - Comments and trailing commas are allowed. Encrypted files are not supported.
//
// Saved values (changes made by the game) live in PlayerPrefs under "<recordKey>_<field>", as the
// generated classes build them; ResetToDefault deletes that entry, so the file value shows again.
// Bool is saved as int 0/1, a custom reference as the record key, a custom list as a JSON array of keys.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.StandIn;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        static Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
        static readonly List<string> recordOrder = new List<string>();
        static readonly Dictionary<string, string> recordSchemas = new Dictionary<string, string>();
        static string loadedFileName;
        static bool reloadPending;

        static GDEDataManager()
        {
            // The data file is an asset: after a reset it is read again on the next use.
            Engine.OnReset += () => { reloadPending = loadedFileName != null; };
        }

        /// <summary>
        /// Every record key mapped to that record's field dictionary (Dictionary&lt;string, object&gt;).
        /// </summary>
        public static Dictionary<string, object> DataDictionary
        {
            get
            {
                if (reloadPending)
                {
                    reloadPending = false;
                    Load(loadedFileName);
                }
                return dataDictionary;
            }
        }

        /// <summary>
        /// Loads the data file from Resources; false when it is missing, encrypted or not valid JSON.
        /// </summary>
        public static bool Init(string filePath, bool encrypted = false)
        {
            if (encrypted)
            {
                Debug.LogError("GDEDataManager: encrypted data files are not supported (" + filePath + ")");
                return false;
            }
            reloadPending = false;
            return Load(filePath);
        }

        static bool Load(string filePath)
        {
            dataDictionary = new Dictionary<string, object>();
            recordOrder.Clear();
            recordSchemas.Clear();
            loadedFileName = null;
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            TextAsset asset = Resources.Load<TextAsset>(filePath);
            string text = asset != null ? asset.text : null;
            if (string.IsNullOrEmpty(text))
            {
                Debug.LogError("GDEDataManager: no data in " + filePath);
                return false;
            }
            try
            {
                JsonDocumentOptions options = new JsonDocumentOptions();
                options.AllowTrailingCommas = true;
                options.CommentHandling = JsonCommentHandling.Skip;
                using (JsonDocument doc = JsonDocument.Parse(text, options))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        Debug.LogError("GDEDataManager: " + filePath + " is not a JSON object");
                        return false;
                    }
                    foreach (JsonProperty record in doc.RootElement.EnumerateObject())
                    {
                        Dictionary<string, object> fields = ToValue(record.Value) as Dictionary<string, object>;
                        if (fields == null)
                        {
                            continue;
                        }
                        if (!dataDictionary.ContainsKey(record.Name))
                        {
                            recordOrder.Add(record.Name);
                        }
                        dataDictionary[record.Name] = fields;
                        object schema;
                        fields.TryGetValue("_gdeSchema", out schema);
                        recordSchemas[record.Name] = schema as string ?? string.Empty;
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogError("GDEDataManager: " + filePath + " is not valid JSON: " + e.Message);
                dataDictionary = new Dictionary<string, object>();
                recordOrder.Clear();
                recordSchemas.Clear();
                return false;
            }
            loadedFileName = filePath;
            return true;
        }

        static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in element.EnumerateObject())
                    {
                        dict[p.Name] = ToValue(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement e in element.EnumerateArray())
                    {
                        list.Add(ToValue(e));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    int i;
                    if (element.TryGetInt32(out i))
                    {
                        return i;
                    }
                    long l;
                    if (element.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return (float)element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Keys of the records of one schema, in data-file order; always a list (empty when none).
        /// </summary>
        public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
        {
            dataKeys = new List<string>();
            // Touching the data reloads it first when a reset is pending.
            if (DataDictionary.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < recordOrder.Count; i++)
            {
                string schemaName;
                if (recordSchemas.TryGetValue(recordOrder[i], out schemaName) && schemaName == schema)
                {
                    dataKeys.Add(recordOrder[i]);
                }
            }
            return dataKeys.Count > 0;
        }

        /// <summary>
        /// The record's field dictionary as read from the file (null when the key is unknown).
        /// </summary>
        public static bool Get(string key, out Dictionary<string, object> data)
        {
            data = null;
            object value;
            if (key != null && DataDictionary.TryGetValue(key, out value))
            {
                data = value as Dictionary<string, object>;
            }
            return data != null;
        }

        /// <summary>
        /// Forgets the saved value of one field of a record.
        /// </summary>
        public static void ResetToDefault(string recordKey, string fieldName)
        {
            PlayerPrefs.DeleteKey(recordKey + "_" + fieldName);
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key, bool defaultVal)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, 0) != 0 : defaultVal;
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key, int defaultVal)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, defaultVal) : defaultVal;
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key, float defaultVal)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key, defaultVal) : defaultVal;
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value ?? string.Empty);
        }

        public static string GetString(string key, string defaultVal)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, defaultVal) : defaultVal;
        }

        /// <summary>
        /// Saves the referenced record's key.
        /// </summary>
        public static void SetCustom<T>(string key, T value) where T : IGDEData
        {
            PlayerPrefs.SetString(key, value == null ? string.Empty : value.Key ?? string.Empty);
        }

        /// <summary>
        /// The saved reference loaded as a record; null when an empty reference was saved, the
        /// default when nothing is saved or the saved key is unknown.
        /// </summary>
        public static T GetCustom<T>(string key, T defaultVal) where T : IGDEData, new()
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultVal;
            }
            string recordKey = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(recordKey))
            {
                return null;
            }
            T value;
            return DataDictionary.TryGetCustom(recordKey, out value) ? value : defaultVal;
        }

        /// <summary>
        /// Saves the keys of the list's records as a JSON array.
        /// </summary>
        public static void SetCustomList<T>(string key, List<T> value) where T : IGDEData
        {
            List<string> keys = new List<string>();
            if (value != null)
            {
                for (int i = 0; i < value.Count; i++)
                {
                    keys.Add(value[i] == null ? string.Empty : value[i].Key ?? string.Empty);
                }
            }
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(keys));
        }

        /// <summary>
        /// The saved list loaded as records (keys that do not resolve are left out); the default
        /// when nothing is saved.
        /// </summary>
        public static List<T> GetCustomList<T>(string key, List<T> defaultVal) where T : IGDEData, new()
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultVal;
            }
            List<string> keys;
            try
            {
                keys = JsonSerializer.Deserialize<List<string>>(PlayerPrefs.GetString(key, "[]"));
            }
            catch (JsonException)
            {
                Debug.LogError("GDEDataManager: saved list " + key + " is not readable");
                return defaultVal;
            }
            return GDEDictionaryExtensions.ResolveKeys<T>(keys);
        }
    }
}

/*
 * Static helpers that lazily initialise GDEDataManager from "gde_data" and then look up records by
 * key, by schema, or within an in-memory list. Every dictionary access goes through
 * GetDataDictionary, which runs the one-time initialisation first. GetDataList<T> derives a schema
 * name from the type name, collects that schema's keys, and builds a record for each key that
 * resolves. The list helpers match records by their Key and log errors for empty keys or entries.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

public static class GDEDataExtensions
{
    /// <summary>
    /// Starts true and is cleared after the first initialisation attempt, even when Init fails, so
    /// a failed initialisation is not retried.
    /// </summary>
    static bool initDataFlag = true;
    public static void InitGDEDataManager()
    {
        if (initDataFlag)
        {
            if (!GDEDataManager.Init("gde_data", false))
            {
                Debug.LogError("Error initializing!");
            }
            initDataFlag = false;
        }
    }

    /// <summary>
    /// Calls InitGDEDataManager on every access, so callers never need to initialise first.
    /// </summary>
    public static Dictionary<string, object> GetDataDictionary()
    {
        InitGDEDataManager();
        return GDEDataManager.DataDictionary;
    }

    public static bool TryGetCustom<T>(this string key, out T value) where T : IGDEData, new()
    {
        return GetDataDictionary().TryGetCustom(key, out value);
    }
    /// <summary>
    /// Returns null instead of throwing when the key does not resolve to a T.
    /// </summary>
    public static T TryGetCustom<T>(string key) where T : IGDEData, new()
    {
        T value = default(T);
        if (GetDataDictionary().TryGetCustom(key, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Searches a list already in memory rather than the data dictionary; returns true only when a
    /// matching entry is found.
    /// </summary>
    public static bool TryGetCustom<T>(List<T> dataList, string key, out T value) where T : IGDEData, new()
    {
        value = TryGetCustom(dataList, key);
        if (value != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// GetElementIndex returns -1 for an empty key or no match, and both cases give null here.
    /// </summary>
    public static T TryGetCustom<T>(this List<T> dataList, string key) where T : IGDEData, new()
    {
        int index = GetElementIndex(dataList, key);
        if (index != -1)
        {
            return dataList[index];
        }
        return null;
    }

    public static List<T> GetDataList<T>() where T : IGDEData, new()
    {
        List<string> dataKeys = GetKeysList<T>();
        return GetDataList<T>(dataKeys);
    }
    public static List<T> GetDataList<T>(string schema) where T : IGDEData, new()
    {
        List<string> dataKeys = GetKeysList(schema);
        return GetDataList<T>(dataKeys);
    }
    /// <summary>
    /// Keys that do not resolve are skipped, so the result can be shorter than dataKeys.
    /// </summary>
    public static List<T> GetDataList<T>(List<string> dataKeys) where T : IGDEData, new()
    {
        List<T> dataList = new List<T>();
        for (int i = 0; i < dataKeys.Count; i++)
        {
            T userData = TryGetCustom<T>(dataKeys[i]);
            if (userData != null)
            {
                dataList.Add(userData);
            }
        }
        return dataList;
    }
    public static List<string> GetKeysList<T>() where T : IGDEData
    {
        // For GameDataEditor.GDEUserData the dot is at index 14, so the cut starts at 15 + 3 = 18,
        // leaving "UserData"; dropping the last four characters gives "User". With no dot, the cut
        // starts at 0 + 3.
        string schema = typeof(T).ToString();
        schema = schema.Substring(Mathf.Clamp(schema.LastIndexOf(".") + 1, 0, schema.Length-1) + 3);
        schema = schema.Substring(0, schema.Length - 4);
        return GetKeysList(schema);
    }
    public static List<string> GetKeysList(string schema)
    {
        List<string> values = null;
        // Called only so that initialisation happens before the schema query.
        GetDataDictionary();
        GDEDataManager.GetAllDataKeysBySchema(schema, out values);
        return values;
    }

    public static List<string> GetKeysList<T>(List<T> dataValues) where T : IGDEData
    {
        List<string> dictKeys = new List<string>();
        for (int i = 0; i < dataValues.Count; i++)
        {
            dictKeys.Add(dataValues[i].Key);
        }
        return dictKeys;
    }
    public static int GetElementIndex<T>(this List<T> list, T data) where T : IGDEData, new()
    {
        // A null or keyless record becomes an empty target key, which the next overload rejects
        // with -1.
        string targetKey = IsNullOrEmpty(data) ? string.Empty : data.Key;
        return GetElementIndex(list, targetKey);
    }
    public static int GetElementIndex<T>(this List<T> list, string targetKey) where T : IGDEData, new()
    {
        int targetIndex = -1;
        // An empty target logs an error and returns -1 without scanning.
        if (string.IsNullOrEmpty(targetKey))
        {
            Debug.LogError("Data Key is null");
            return targetIndex;
        }
        if (!string.IsNullOrEmpty(targetKey))
        {
            // Linear scan where the first match wins; null or keyless entries are logged and
            // skipped rather than stopping the search.
            for (int i = 0; i < list.Count; i++)
            {
                if (!IsNullOrEmpty(list[i]))
                {
                    if (targetKey == list[i].Key)
                    {
                        targetIndex = i;
                        break;
                    }
                }
                else if (IsNullOrEmpty(list[i]))
                {
                    Debug.LogError("Error : list[" + i + "] is null!");
                }
            }
        }
        else
        {
            Debug.LogError(string.Format("Error data of {0} is null!", targetKey));
        }
        return targetIndex;
    }

    public static bool IsNullOrEmpty<T>(this T value) where T : IGDEData, new()
    {
        // A record with an empty Key counts as empty even when the object exists.
        if (value == null || string.IsNullOrEmpty(value.Key))
        {
            return true;
        }
        return false;
    }
    public static bool ExistKey(string key)
    {
        // Logs an error when the key is absent, and still returns the presence result to the
        // caller.
        bool exists = GetDataDictionary().ContainsKey(key);
        if(!exists)
        {
            Debug.LogError("Null Item Of Target Key:" + key);
        }
        return exists;
    }
}

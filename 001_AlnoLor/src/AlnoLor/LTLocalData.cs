/*
 * Wraps Unity PlayerPrefs as a lazily created singleton that reads and writes ints, bools, longs,
 * strings and JSON-serialized objects by key. The save methods only set values; SaveAll writes
 * them to disk, and ClearAll removes every stored key.
 */
using LitJson;
using System;
using UnityEngine;

namespace AlnoLor
{
	public class LTLocalData
    {
        private static LTLocalData _instance = null;
        public static LTLocalData instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LTLocalData();
                }
                return _instance;
            }
        }
        private LTLocalData()
        {
        }

        /// <summary>
        /// PlayerPrefs has no long type, so longs are stored as decimal strings. A missing or empty
        /// key returns defaultData, but text that does not parse returns 0, because TryParse
        /// overwrites defaultData with 0 on failure.
        /// </summary>
        public long GetLong(string key, long defaultData = 0)
        {
            string result = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(result))
            {
                return defaultData;
            }
            long.TryParse(result, out defaultData);
            return defaultData;
        }

        public void SaveLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        public int GetInt(string key, int defaultData = 0)
        {
            return PlayerPrefs.GetInt(key, defaultData);
        }

        public void SaveInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public bool GetBool(string key, bool defaultData = false)
        {
            // Bools are stored as 1 or 0, and any other stored int reads as false.
            return PlayerPrefs.GetInt(key, defaultData ? 1 : 0) == 1;
        }

        public void SaveBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public void SaveObj<T>(string key, T o) where T : class
        {
            string json = JsonMapper.ToJson(o);
            SaveStr(key, json);
        }

        /// <summary>
        /// Returns null when the key is missing or empty, or when parsing throws, in which case the
        /// exception is logged.
        /// </summary>
        public T GetObj<T>(string key) where T : class
        {
            T obj = default(T);
            string json = GetStr(key);
            if (string.IsNullOrEmpty(json))
            {
                return obj;
            }
            try
            {
                obj = JsonMapper.ToObject<T>(json);
            }
            catch (Exception e)
            {
                LTDebug.LogException(e);
            }
            return obj;
        }

        public string GetStr(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SaveStr(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void SaveAll()
        {
            PlayerPrefs.Save();
        }

        public void ClearAll()
        {
            // Deletes every PlayerPrefs key, including ones not written through this class.
            PlayerPrefs.DeleteAll();
        }
    }
}

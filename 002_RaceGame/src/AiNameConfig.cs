// TinyClass Code Generator
// file: AiNameConfig.cs
// GENERATED AUTOMATICALLY, DO NOT MODIFY.
using System.Collections;
using System.Collections.Generic;
using System;
namespace RaceGame
{
    /// <summary>
    /// Read-only dictionary view of AiName rows keyed by id. Every reading member goes through
    /// _configMap, which stays null until Init runs, so any read before Init throws
    /// NullReferenceException.
    /// </summary>
    public class AiNameConfig : AlnoLor.IConfig, IDictionary<int, AiName>
    {
        public const string CONFIG_PATH = "Assets/_data/config/AiName.json";
        /// <summary>
        /// Init reads its rows from this list. Rows added to or removed from it after Init do not
        /// appear in the map until Init runs again.
        /// </summary>
        public List<RaceGame.AiName> dataList;
        public const string KEY_NAME = "AiName";
        private Dictionary<int, RaceGame.AiName> _configMap;
        public ICollection<int> Keys
        {
            get
            {
                return _configMap.Keys;
            }
        }
        public ICollection<RaceGame.AiName> Values
        {
            get
            {
                return _configMap.Values;
            }
        }
        public int Count
        {
            get
            {
                return _configMap.Count;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The getter throws KeyNotFoundException for a missing id, where GetConfigById returns
        /// null instead. The setter always throws, in line with IsReadOnly.
        /// </summary>
        public RaceGame.AiName this[int key]
        {
            get
            {
                return _configMap[key];
            }
            set
            {
                throw new System.Exception("配置表只能读取,不能修改");
            }
        }
        /// <summary>
        /// Builds a new map on every call. A null dataList leaves the map empty. Repeated ids keep
        /// the last row: rows with ids 1, 2, 1 give two entries, with the second id-1 row stored
        /// under 1. A null row throws when data.id is read.
        /// </summary>
        public void Init()
        {
            _configMap = new Dictionary<int, RaceGame.AiName>();
            if(dataList == null)
            {
                    return;
            }
            foreach(var data in dataList)
            {
                _configMap[data.id] = data;
            }
        }
        	/// <summary>
        	/// TryGetValue leaves value at null for an absent id, so a missing id comes back as
        	/// null rather than an exception.
        	/// </summary>
        	public RaceGame.AiName GetConfigById(int id)
        {
            RaceGame.AiName value = null;
            _configMap.TryGetValue(id, out value);
            return value;
        }
        public string GetKeyName()
        {
            return KEY_NAME;
        }
        public string GetLoadPath() {
        	return CONFIG_PATH;
        }
        public void Add(int key, RaceGame.AiName value)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public bool ContainsKey(int key)
        {
            return _configMap.ContainsKey(key);
        }
        public bool Remove(int key)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public bool TryGetValue(int key, out RaceGame.AiName value)
        {
            return _configMap.TryGetValue(key, out value);
        }
        public void Add(KeyValuePair<int, RaceGame.AiName> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// The cast reaches Contains and CopyTo, which Dictionary only implements explicitly. A
        /// pair matches only when both its key and its value are equal under the default comparer.
        /// </summary>
        public bool Contains(KeyValuePair<int, RaceGame.AiName> item)
        {
            return ((IDictionary<int, RaceGame.AiName>)_configMap).Contains(item);
        }
        public void CopyTo(KeyValuePair<int, RaceGame.AiName>[] array, int arrayIndex)
        {
            ((IDictionary<int, RaceGame.AiName>)_configMap).CopyTo(array, arrayIndex);
        }
        public bool Remove(KeyValuePair<int, RaceGame.AiName> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public IEnumerator<KeyValuePair<int, RaceGame.AiName>> GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.AiName>)_configMap).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.AiName>)_configMap).GetEnumerator();
        }
    }
}

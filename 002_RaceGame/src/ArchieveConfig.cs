// TinyClass Code Generator
// file: ArchieveConfig.cs
// GENERATED AUTOMATICALLY, DO NOT MODIFY.
using System.Collections;
using System.Collections.Generic;
using System;
namespace RaceGame
{
    /// <summary>
    /// One achievement row. id is the key that ArchieveConfigConfig indexes rows by; the other
    /// fields are carried as they are, with no checks.
    /// </summary>
    public class ArchieveConfig
    {
        public int id;
        public int level;
        public string name;
        public string intro;
        public int mission_type;
        public int complete_count;
        public int reward_type;
        public int reward_count;
        public int jump_type;
    }
    /// <summary>
    /// Dictionary interface over ArchieveConfig rows: reads pass through to _configMap, and writes
    /// throw System.Exception. Init must run first, because _configMap is null until then.
    /// </summary>
    public class ArchieveConfigConfig : AlnoLor.IConfig, IDictionary<int, ArchieveConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/ArchieveConfig.json";
        /// <summary>
        /// Init copies these rows into the map. The map holds references to the same objects, so
        /// editing a row's fields after Init shows up in lookups.
        /// </summary>
        public List<RaceGame.ArchieveConfig> dataList;
        public const string KEY_NAME = "ArchieveConfig";
        private Dictionary<int, RaceGame.ArchieveConfig> _configMap;
        public ICollection<int> Keys
        {
            get
            {
                return _configMap.Keys;
            }
        }
        public ICollection<RaceGame.ArchieveConfig> Values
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
        /// For a missing key the getter throws KeyNotFoundException, whereas GetConfigById gives
        /// null.
        /// </summary>
        public RaceGame.ArchieveConfig this[int key]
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
        /// Replaces the map each time it runs. A null dataList gives an empty map with Count 0.
        /// With duplicate ids the later row wins: rows {id 5, level 1} and {id 5, level 2} leave id
        /// 5 with level 2. A null row throws NullReferenceException.
        /// </summary>
        public void Init()
        {
            _configMap = new Dictionary<int, RaceGame.ArchieveConfig>();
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
        	/// Lookup that returns null for an absent id instead of throwing.
        	/// </summary>
        	public RaceGame.ArchieveConfig GetConfigById(int id)
        {
            RaceGame.ArchieveConfig value = null;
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
        public void Add(int key, RaceGame.ArchieveConfig value)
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
        public bool TryGetValue(int key, out RaceGame.ArchieveConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }
        public void Add(KeyValuePair<int, RaceGame.ArchieveConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Values are compared with default equality. ArchieveConfig defines no Equals, so this is
        /// reference equality, and a copy of a row with equal fields returns false.
        /// </summary>
        public bool Contains(KeyValuePair<int, RaceGame.ArchieveConfig> item)
        {
            return ((IDictionary<int, RaceGame.ArchieveConfig>)_configMap).Contains(item);
        }
        /// <summary>
        /// Copies Count pairs starting at arrayIndex. The standard collection checks throw on a
        /// null array, a negative index or too little room.
        /// </summary>
        public void CopyTo(KeyValuePair<int, RaceGame.ArchieveConfig>[] array, int arrayIndex)
        {
            ((IDictionary<int, RaceGame.ArchieveConfig>)_configMap).CopyTo(array, arrayIndex);
        }
        public bool Remove(KeyValuePair<int, RaceGame.ArchieveConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Enumeration follows the map's order, which is not promised to match dataList.
        /// </summary>
        public IEnumerator<KeyValuePair<int, RaceGame.ArchieveConfig>> GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.ArchieveConfig>)_configMap).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.ArchieveConfig>)_configMap).GetEnumerator();
        }
    }
}

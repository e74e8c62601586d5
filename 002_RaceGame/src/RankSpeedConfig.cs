/*
 * Declares RankSpeedConfig, an id paired with a float add_value, and RankSpeedConfigConfig, which
 * maps each id to its row through a read-only IDictionary. Init must run first: it turns dataList
 * into _configMap, which then backs every lookup, count and enumeration. The IConfig methods give
 * the JSON asset path and the key name, and all mutators throw.
 */
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class RankSpeedConfig
    {
        public int id;
        public float add_value;
    }

    public class RankSpeedConfigConfig : IConfig, IDictionary<int, RankSpeedConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/RankSpeedConfig.json";
        public List<RankSpeedConfig> dataList;
        public const string KEY_NAME = "RankSpeedConfig"; 
        /// <summary>
        /// Filled only by Init; no other member changes it afterwards, because the write members
        /// all throw.
        /// </summary>
        private Dictionary<int, RankSpeedConfig> _configMap;
        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<RankSpeedConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        /// <summary>
        /// Returns true so generic collection code can tell in advance that writes will fail.
        /// </summary>
        public bool IsReadOnly => true;

        /// <summary>
        /// Reading this[7] when no row has id 7 throws KeyNotFoundException, so use TryGetValue or
        /// GetConfigById when the id may be absent.
        /// </summary>
        public RankSpeedConfig this[int key] { get => _configMap[key]; set => throw new System.Exception("配置表只能读取,不能修改"); }

        public void Init()
        {
            _configMap = new Dictionary<int, RankSpeedConfig>();
            if (dataList == null)
            {
                return;
            }
            foreach(var config in dataList )
            {
                // With a dataList of ids 1, 2, 2, the second id-2 row replaces the first, leaving
                // Count at 2 rather than 3.
                _configMap[config.id] = config;
            }
        }
        public RankSpeedConfig GetConfigById(int id)
        {
            _configMap.TryGetValue(id, out var data);
            return data;
        }

        public string GetKeyName()
        {
            return KEY_NAME;
        }

        public string GetLoadPath()
        {
            return CONFIG_PATH;
        }

        public void Add(int key, RankSpeedConfig value)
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

        public bool TryGetValue(int key, out RankSpeedConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, RankSpeedConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, RankSpeedConfig> item)
        {
            // A match needs both the key and the same RankSpeedConfig instance, because the class
            // keeps default reference equality.
            return ((ICollection<KeyValuePair<int, RankSpeedConfig>>)_configMap).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, RankSpeedConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, RankSpeedConfig>>)_configMap).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, RankSpeedConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public IEnumerator<KeyValuePair<int, RankSpeedConfig>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<int, RankSpeedConfig>>)_configMap).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_configMap).GetEnumerator();
        }
    }
}

/*
 * Declares LoadConfig, a row with an id and a notice string, and LoadConfigConfig, a read-only
 * table of those rows keyed by id. Rows arrive in the public dataList. Init copies them into
 * _configMap, and from then on GetConfigById, TryGetValue, the indexer and enumeration all read
 * that map. The IConfig members return the JSON path and the key name, and every mutating member
 * throws.
 */
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class LoadConfig
    {
        public int id;
        public string notice_str;
    }

    public class LoadConfigConfig : IConfig, IDictionary<int, LoadConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/LoadConfig.json";
        public List<LoadConfig> dataList;
        public const string KEY_NAME = "LoadConfig"; 
        private Dictionary<int, LoadConfig> _configMap;
        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<LoadConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        public bool IsReadOnly => true;

        public LoadConfig this[int key] { get => _configMap[key]; set => throw new System.Exception("配置表只能读取,不能修改"); }

        /// <summary>
        /// Each call creates a fresh map, so running Init again picks up edits to dataList. Changes
        /// made to dataList after Init are not seen until Init runs again.
        /// </summary>
        public void Init()
        {
            _configMap = new Dictionary<int, LoadConfig>();
            if (dataList == null)
            {
                return;
            }
            foreach(var config in dataList )
            {
                _configMap[config.id] = config;
            }
        }
        /// <summary>
        /// Returns null for an unknown id instead of throwing, unlike this[key], which throws
        /// KeyNotFoundException.
        /// </summary>
        public LoadConfig GetConfigById(int id)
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

        public void Add(int key, LoadConfig value)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool ContainsKey(int key)
        {
            return _configMap.ContainsKey(key);
        }

        /// <summary>
        /// Throws rather than returning false, so code that treats this as an ordinary IDictionary
        /// must check IsReadOnly first.
        /// </summary>
        public bool Remove(int key)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool TryGetValue(int key, out LoadConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, LoadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, LoadConfig> item)
        {
            return ((ICollection<KeyValuePair<int, LoadConfig>>)_configMap).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, LoadConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, LoadConfig>>)_configMap).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, LoadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        /// <summary>
        /// Enumeration follows the dictionary, whose order is not guaranteed to match the order of
        /// dataList.
        /// </summary>
        public IEnumerator<KeyValuePair<int, LoadConfig>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<int, LoadConfig>>)_configMap).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_configMap).GetEnumerator();
        }
    }
}

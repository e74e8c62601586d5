/*
 * Indexes a list of AiConfig records, loaded from the JSON path it reports, as a read-only
 * dictionary keyed by id. Init must run before any lookup, because every read member goes through
 * _configMap, which is null until then. Every mutating member throws, including the indexer
 * setter.
 */
using System;
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class AiConfigConfig : IConfig, IDictionary<int, AiConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/AiConfig.json";
        /// <summary>
        /// Filled from the config data. Init turns it into the lookup map.
        /// </summary>
        public List<AiConfig> dataList;
        public const string KEY_NAME = "AiConfig";

        /// <summary>
        /// Null until Init runs.
        /// </summary>
        private Dictionary<int, AiConfig> _configMap = null;

        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<AiConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        /// <summary>
        /// Reporting read-only lets IDictionary callers check before attempting a write.
        /// </summary>
        public bool IsReadOnly => true;

        public AiConfig this[int key]
        {
            get { return _configMap[key]; }
            set { throw new Exception("配置表只能读取,不能修改"); }
        }

        public void Init()
        {
            _configMap = new Dictionary<int, AiConfig>();
            // With no list the map stays empty rather than null, so lookups find nothing instead
            // of failing.
            if (dataList == null) return;
            foreach (var config in dataList)
            {
                // When ids are duplicated, the later record replaces the earlier one without an
                // error.
                _configMap[config.id] = config;
            }
        }

        /// <summary>
        /// Returns null for an unknown id, whereas the indexer throws KeyNotFoundException.
        /// </summary>
        public AiConfig GetConfigById(int id)
        {
            AiConfig config = null;
            _configMap.TryGetValue(id, out config);
            return config;
        }

        public string GetKeyName()
        {
            return KEY_NAME;
        }

        public string GetLoadPath()
        {
            return CONFIG_PATH;
        }

        public void Add(int key, AiConfig value)
        {
            throw new Exception("配置表只能读取,不能修改");
        }

        public bool ContainsKey(int key)
        {
            return _configMap.ContainsKey(key);
        }

        public bool Remove(int key)
        {
            throw new Exception("配置表只能读取,不能修改");
        }

        public bool TryGetValue(int key, out AiConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, AiConfig> item)
        {
            throw new Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, AiConfig> item)
        {
            // Matches on both key and value, through the interface Dictionary implements
            // explicitly.
            return ((ICollection<KeyValuePair<int, AiConfig>>) _configMap).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, AiConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, AiConfig>>) _configMap).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, AiConfig> item)
        {
            throw new Exception("配置表只能读取,不能修改");
        }

        public IEnumerator<KeyValuePair<int, AiConfig>> GetEnumerator()
        {
            return _configMap.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _configMap.GetEnumerator();
        }
    }
}

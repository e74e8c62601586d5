/*
 * Wraps a list of HeadConfig rows as a read-only dictionary keyed by id. Init copies dataList into
 * _configMap, and every lookup, count and enumeration then reads that map. The IConfig methods
 * report the JSON path and the key name. Every member that would change the table throws instead,
 * so the only way to rebuild it is to refill dataList and call Init again.
 */
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class HeadConfigConfig : IConfig, IDictionary<int, HeadConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/HeadConfig.json";
        public List<HeadConfig> dataList;
        public const string KEY_NAME = "HeadConfig"; 
        /// <summary>
        /// Null until Init runs, so Keys, Count, the indexer and the other read members throw
        /// NullReferenceException if used before Init.
        /// </summary>
        private Dictionary<int, HeadConfig> _configMap;
        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<HeadConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        public bool IsReadOnly => true;

        /// <summary>
        /// A missing key throws KeyNotFoundException here, whereas GetConfigById returns null;
        /// assigning through the indexer always throws.
        /// </summary>
        public HeadConfig this[int key] { get => _configMap[key]; set => throw new System.Exception("配置表只能读取,不能修改"); }

        public void Init()
        {
            _configMap = new Dictionary<int, HeadConfig>();
            if (dataList == null)
            {
                return;
            }
            foreach(var config in dataList )
            {
                // Assigning rather than calling Add means a repeated id keeps the last row: for
                // ids 3, 5, 3 the map holds two entries and Count is 2. A null row throws
                // NullReferenceException on config.id.
                _configMap[config.id] = config;
            }
        }
        public HeadConfig GetConfigById(int id)
        {
            // The bool from TryGetValue is ignored; on a miss data stays at its default, so
            // callers get null.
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

        public void Add(int key, HeadConfig value)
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

        public bool TryGetValue(int key, out HeadConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, HeadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, HeadConfig> item)
        {
            return ((ICollection<KeyValuePair<int, HeadConfig>>)_configMap).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, HeadConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, HeadConfig>>)_configMap).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, HeadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public IEnumerator<KeyValuePair<int, HeadConfig>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<int, HeadConfig>>)_configMap).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_configMap).GetEnumerator();
        }
    }
}

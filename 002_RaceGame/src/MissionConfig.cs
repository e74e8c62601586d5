/*
 * Declares MissionConfig, a mission row of ids, counts and type codes, and MissionConfigConfig,
 * which exposes the rows as a read-only dictionary keyed by id. The rows sit in dataList. Init
 * builds _configMap from them, and every read member depends on that map existing. GetLoadPath and
 * GetKeyName report the JSON path and the table key to IConfig callers. Writes through Add,
 * Remove, Clear or the indexer throw System.Exception.
 */
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class MissionConfig
    {
        /// <summary>
        /// Init keys the table on this id, so it must be unique across rows, or later rows replace
        /// earlier ones.
        /// </summary>
        public int id;
        public int gen_type;
        public string name;
        public string intro;
        public int mission_type;
        public int complete_count;
        public int reward_type;
        public int reward_count;
        public int jump_type;
    }

    public class MissionConfigConfig : IConfig, IDictionary<int, MissionConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/MissionConfig.json";
        public List<MissionConfig> dataList;
        public const string KEY_NAME = "MissionConfig"; 
        private Dictionary<int, MissionConfig> _configMap;
        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<MissionConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        public bool IsReadOnly => true;

        public MissionConfig this[int key] { get => _configMap[key]; set => throw new System.Exception("配置表只能读取,不能修改"); }

        public void Init()
        {
            _configMap = new Dictionary<int, MissionConfig>();
            if (dataList == null)
            {
                return;
            }
            foreach(var config in dataList )
            {
                // Rows are stored by reference, so lookups return the same objects held in
                // dataList. Changing a returned row's fields changes it for every reader, even
                // though IsReadOnly is true.
                _configMap[config.id] = config;
            }
        }
        public MissionConfig GetConfigById(int id)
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

        public void Add(int key, MissionConfig value)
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

        public bool TryGetValue(int key, out MissionConfig value)
        {
            // Returns false and a null value for a missing id. Before Init it throws
            // NullReferenceException, because _configMap is still null.
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, MissionConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, MissionConfig> item)
        {
            return ((ICollection<KeyValuePair<int, MissionConfig>>)_configMap).Contains(item);
        }

        /// <summary>
        /// Follows ICollection rules: it throws if array is null, if arrayIndex is negative, or if
        /// fewer than Count slots remain after arrayIndex.
        /// </summary>
        public void CopyTo(KeyValuePair<int, MissionConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, MissionConfig>>)_configMap).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, MissionConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public IEnumerator<KeyValuePair<int, MissionConfig>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<int, MissionConfig>>)_configMap).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_configMap).GetEnumerator();
        }
    }
}

/*
 * Declares ItemConfig, one row of item data held in plain public fields, and ItemConfigConfig,
 * which indexes those rows by id behind a read-only IDictionary. dataList holds the rows, and Init
 * must run before any read to turn them into _configMap. All lookups, Keys, Values and enumeration
 * then use that map. GetLoadPath and GetKeyName give IConfig the JSON asset path and the table
 * name. Add, Remove, Clear and indexer assignment throw System.Exception.
 */
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class ItemConfig
    {
        /// <summary>
        /// This id is the key Init uses in _configMap; if two rows share an id, only the later one
        /// is kept.
        /// </summary>
        public int id;
        public string name;
        public int item_type;
        public int is_good;
        public float item_width;
        public string model_path;
        public float[] gen_xpos;
        public float[] pre_gen_distance;
        public float gen_height;
        public float param_01;
        public float param_02;
        public float param_03;
        public float param_04;
    }

    public class ItemConfigConfig : IConfig, IDictionary<int, ItemConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/ItemConfig.json";
        public List<ItemConfig> dataList;
        public const string KEY_NAME = "ItemConfig"; 
        private Dictionary<int, ItemConfig> _configMap;
        /// <summary>
        /// Keys and Values return the dictionary's own views rather than copies, so a view taken
        /// before a second Init keeps showing the old map.
        /// </summary>
        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<ItemConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        public bool IsReadOnly => true;

        public ItemConfig this[int key] { get => _configMap[key]; set => throw new System.Exception("配置表只能读取,不能修改"); }

        public void Init()
        {
            _configMap = new Dictionary<int, ItemConfig>();
            // A null dataList yields an empty table: Count is 0 and GetConfigById returns null for
            // every id.
            if (dataList == null)
            {
                return;
            }
            foreach(var config in dataList )
            {
                _configMap[config.id] = config;
            }
        }
        public ItemConfig GetConfigById(int id)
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

        public void Add(int key, ItemConfig value)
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

        public bool TryGetValue(int key, out ItemConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, ItemConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, ItemConfig> item)
        {
            // Matching a pair compares the value with default equality. ItemConfig does not
            // override Equals, so only the exact instance stored under that key matches.
            return ((ICollection<KeyValuePair<int, ItemConfig>>)_configMap).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, ItemConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, ItemConfig>>)_configMap).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, ItemConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public IEnumerator<KeyValuePair<int, ItemConfig>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<int, ItemConfig>>)_configMap).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_configMap).GetEnumerator();
        }
    }
}

/*
 * Declares RoadConfig, a road row of scalar settings, int arrays and scene strings, and
 * RoadConfigConfig, a read-only table of those rows keyed by id. The table keeps rows in the
 * public dataList until Init copies them into _configMap. Every read member then goes through that
 * map. GetLoadPath and GetKeyName give IConfig the JSON path and the key, and every member that
 * would change the table throws System.Exception.
 */
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class RoadConfig
    {
        public int id;
        public string name;
        public int road_type;
        public float start_safe_distance;
        public float end_safe_distance;
        /// <summary>
        /// No member of this class checks the array fields, so their lengths are whatever the
        /// loaded data provides.
        /// </summary>
        public int[] item_ids;
        public int[] item_weights;
        public int[] car_ids;
        public int[] car_weights;
        public int[] ai_ids;
        public int[] ai_weights;
        public int[] reward_coins;
        public string start_scene;
        public string end_scene;
        public int[] split_ids;
    }

    public class RoadConfigConfig : IConfig, IDictionary<int, RoadConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/RoadConfig.json";
        public List<RoadConfig> dataList;
        public const string KEY_NAME = "RoadConfig"; 
        /// <summary>
        /// Held privately, so callers reach rows only through the read-only members. Before Init it
        /// is null, and every read fails.
        /// </summary>
        private Dictionary<int, RoadConfig> _configMap;
        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<RoadConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        public bool IsReadOnly => true;

        public RoadConfig this[int key] { get => _configMap[key]; set => throw new System.Exception("配置表只能读取,不能修改"); }

        public void Init()
        {
            _configMap = new Dictionary<int, RoadConfig>();
            // Returning early still leaves an empty, non-null map, so later reads succeed and
            // simply find nothing.
            if (dataList == null)
            {
                return;
            }
            foreach(var config in dataList )
            {
                _configMap[config.id] = config;
            }
        }
        public RoadConfig GetConfigById(int id)
        {
            // On a miss, data stays at its default, so the method returns null instead of
            // throwing.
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

        public void Add(int key, RoadConfig value)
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

        public bool TryGetValue(int key, out RoadConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, RoadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, RoadConfig> item)
        {
            return ((ICollection<KeyValuePair<int, RoadConfig>>)_configMap).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, RoadConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, RoadConfig>>)_configMap).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<int, RoadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public IEnumerator<KeyValuePair<int, RoadConfig>> GetEnumerator()
        {
            // Yields KeyValuePair entries straight from the map; their order is not guaranteed to
            // follow dataList.
            return ((IEnumerable<KeyValuePair<int, RoadConfig>>)_configMap).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_configMap).GetEnumerator();
        }
    }
}

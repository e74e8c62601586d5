// TinyClass Code Generator
// file: CarConfig.cs
// GENERATED AUTOMATICALLY, DO NOT MODIFY.
using System.Collections;
using System.Collections.Generic;
using System;
namespace RaceGame
{
    /// <summary>
    /// One car row keyed by id. Fields are stored exactly as loaded: the float arrays
    /// kingpoint_pos, kingpoint_rot and kingpoint_scale have unchecked lengths, strings may be
    /// null, and pairs such as min_calc_speed and max_calc_speed are not checked for order.
    /// </summary>
    public class CarConfig
    {
        public int id;
        public string name;
        public int level;
        /// <summary>
        /// Holds another row's id. Nothing here checks that the id exists, so looking it up through
        /// GetConfigById may return null.
        /// </summary>
        public int next_id;
        public int car_type;
        public float[] kingpoint_pos;
        public float[] kingpoint_rot;
        public float[] kingpoint_scale;
        public int unlock_type;
        public int unlock_value;
        public int skill_id;
        public float floor_height;
        public bool can_try;
        public int try_get_count;
        public int try_weight;
        public string rank_icon;
        public string fly_rotate_curve;
        public string intro;
        public string icon_path;
        public string model_path;
        public string wheel_path;
        public float max_calc_speed;
        public float min_calc_speed;
        public float max_move_speed;
        public float min_move_speed;
        public float add_speed_default;
        public float add_speed_in_drift;
        public float add_speed_in_climb;
        public float add_speed_in_downhill;
        public float add_speed_in_hitboard;
        public float fly_turnspeed;
        public float fly_up_speed;
        public float fly_down_addspeed;
        public int speed_display;
        public int weight_display;
        public int control_display;
        public int energy_display;
        public int speed;
        public int weight;
        public int control;
        public int hit_value;
        public float n2_collect_speed_drift;
        public float n2_collect_speed_normal;
        public float n2_continue_time;
        public float n2_add_speed;
    }
    /// <summary>
    /// Dictionary facade over CarConfig rows keyed by id. Reading members delegate to _configMap,
    /// and writing members throw System.Exception. Only Init creates _configMap, so Init must run
    /// before any read.
    /// </summary>
    public class CarConfigConfig : AlnoLor.IConfig, IDictionary<int, CarConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/CarConfig.json";
        /// <summary>
        /// Init keeps references to these same objects, so later edits to a row's fields show
        /// through the table. Rows added to the list only appear after another Init.
        /// </summary>
        public List<RaceGame.CarConfig> dataList;
        public const string KEY_NAME = "CarConfig";
        private Dictionary<int, RaceGame.CarConfig> _configMap;
        public ICollection<int> Keys
        {
            get
            {
                return _configMap.Keys;
            }
        }
        public ICollection<RaceGame.CarConfig> Values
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
        /// The getter throws KeyNotFoundException for an absent id; the setter always throws.
        /// </summary>
        public RaceGame.CarConfig this[int key]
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
        /// Each call swaps in a new dictionary built from dataList, and a null list gives an empty
        /// table. When rows share an id the later one replaces the earlier: ids 10, 11, 10 give
        /// Count 2, with the third row under 10. A null row throws when its id is read.
        /// </summary>
        public void Init()
        {
            _configMap = new Dictionary<int, RaceGame.CarConfig>();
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
        	/// Returns null for ids that were not loaded instead of throwing.
        	/// </summary>
        	public RaceGame.CarConfig GetConfigById(int id)
        {
            RaceGame.CarConfig value = null;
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
        public void Add(int key, RaceGame.CarConfig value)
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
        public bool TryGetValue(int key, out RaceGame.CarConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }
        public void Add(KeyValuePair<int, RaceGame.CarConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Matches only when the key maps to the same CarConfig instance, since CarConfig has no
        /// Equals of its own. The cast reaches Dictionary's explicit implementation.
        /// </summary>
        public bool Contains(KeyValuePair<int, RaceGame.CarConfig> item)
        {
            return ((IDictionary<int, RaceGame.CarConfig>)_configMap).Contains(item);
        }
        public void CopyTo(KeyValuePair<int, RaceGame.CarConfig>[] array, int arrayIndex)
        {
            ((IDictionary<int, RaceGame.CarConfig>)_configMap).CopyTo(array, arrayIndex);
        }
        public bool Remove(KeyValuePair<int, RaceGame.CarConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Yields pairs from the current map. A later Init replaces the map, so an enumerator that
        /// is already running keeps walking the old one.
        /// </summary>
        public IEnumerator<KeyValuePair<int, RaceGame.CarConfig>> GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.CarConfig>)_configMap).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.CarConfig>)_configMap).GetEnumerator();
        }
    }
}

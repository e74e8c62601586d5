// TinyClass Code Generator
// file: CameraConfig.cs
// GENERATED AUTOMATICALLY, DO NOT MODIFY.
using System.Collections;
using System.Collections.Generic;
using System;
namespace RaceGame
{
    /// <summary>
    /// A camera setting row keyed by id. Nothing here checks the lengths of the pos_vec and rot_vec
    /// arrays; smooth_time is a single float.
    /// </summary>
    public class CameraConfig
    {
        public int id;
        public string name;
        public float[] pos_vec;
        public float[] rot_vec;
        public float smooth_time;
    }
    /// <summary>
    /// Lookup table of CameraConfig rows by id. It refuses writes by throwing, and it needs Init
    /// before any read because _configMap starts null.
    /// </summary>
    public class CameraConfigConfig : AlnoLor.IConfig, IDictionary<int, CameraConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/CameraConfig.json";
        /// <summary>
        /// Init reads this list. It may be null, which gives an empty table.
        /// </summary>
        public List<RaceGame.CameraConfig> dataList;
        public const string KEY_NAME = "CameraConfig";
        private Dictionary<int, RaceGame.CameraConfig> _configMap;
        public ICollection<int> Keys
        {
            get
            {
                return _configMap.Keys;
            }
        }
        public ICollection<RaceGame.CameraConfig> Values
        {
            get
            {
                return _configMap.Values;
            }
        }
        /// <summary>
        /// Counts distinct ids after Init, which can be fewer than dataList.Count when ids repeat:
        /// three rows with ids 1, 2, 2 give a Count of 2.
        /// </summary>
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
        public RaceGame.CameraConfig this[int key]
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
        /// Allocates a new map and fills it by id through indexer assignment, so the last row with
        /// a given id is kept. Calling it again rebuilds from the current dataList. A null entry in
        /// dataList throws NullReferenceException.
        /// </summary>
        public void Init()
        {
            _configMap = new Dictionary<int, RaceGame.CameraConfig>();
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
        	/// Returns null for an unknown id, for example 99 when only ids 1 and 2 were loaded;
        	/// the indexer would throw instead.
        	/// </summary>
        	public RaceGame.CameraConfig GetConfigById(int id)
        {
            RaceGame.CameraConfig value = null;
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
        public void Add(int key, RaceGame.CameraConfig value)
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
        public bool TryGetValue(int key, out RaceGame.CameraConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }
        public void Add(KeyValuePair<int, RaceGame.CameraConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public bool Contains(KeyValuePair<int, RaceGame.CameraConfig> item)
        {
            return ((IDictionary<int, RaceGame.CameraConfig>)_configMap).Contains(item);
        }
        /// <summary>
        /// Writes the pairs into array starting at arrayIndex. It throws ArgumentException when
        /// fewer than Count slots remain.
        /// </summary>
        public void CopyTo(KeyValuePair<int, RaceGame.CameraConfig>[] array, int arrayIndex)
        {
            ((IDictionary<int, RaceGame.CameraConfig>)_configMap).CopyTo(array, arrayIndex);
        }
        public bool Remove(KeyValuePair<int, RaceGame.CameraConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Enumerates the map's pairs. The map is never edited while this runs: every mutator here
        /// throws, and a later Init replaces the map rather than changing it.
        /// </summary>
        public IEnumerator<KeyValuePair<int, RaceGame.CameraConfig>> GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.CameraConfig>)_configMap).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.CameraConfig>)_configMap).GetEnumerator();
        }
    }
}

// TinyClass Code Generator
// file: AudioConfig.cs
// GENERATED AUTOMATICALLY, DO NOT MODIFY.
using System.Collections;
using System.Collections.Generic;
using System;
namespace RaceGame
{
    /// <summary>
    /// A row pairing an id with model_path. The id is the lookup key.
    /// </summary>
    public class AudioConfig
    {
        public int id;
        public string model_path;
    }
    /// <summary>
    /// Read-only keyed access to AudioConfig rows. Every reading member goes through _configMap,
    /// which Init builds; before Init it is null and reads throw NullReferenceException.
    /// </summary>
    public class AudioConfigConfig : AlnoLor.IConfig, IDictionary<int, AudioConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/AudioConfig.json";
        /// <summary>
        /// Init's input. The map records which rows exist at the moment Init runs.
        /// </summary>
        public List<RaceGame.AudioConfig> dataList;
        public const string KEY_NAME = "AudioConfig";
        private Dictionary<int, RaceGame.AudioConfig> _configMap;
        public ICollection<int> Keys
        {
            get
            {
                return _configMap.Keys;
            }
        }
        public ICollection<RaceGame.AudioConfig> Values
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
        /// <summary>
        /// Always true. Add, Remove, Clear and the indexer setter throw System.Exception rather
        /// than NotSupportedException.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }
        public RaceGame.AudioConfig this[int key]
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
        /// Starts from a fresh dictionary, so a second call drops entries that are no longer in
        /// dataList. A null list gives Count 0. For ids 7, 7 the second row overwrites the first
        /// instead of Add throwing. A null row throws NullReferenceException.
        /// </summary>
        public void Init()
        {
            _configMap = new Dictionary<int, RaceGame.AudioConfig>();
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
        	/// For a missing id this returns null, where the indexer throws KeyNotFoundException.
        	/// </summary>
        	public RaceGame.AudioConfig GetConfigById(int id)
        {
            RaceGame.AudioConfig value = null;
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
        public void Add(int key, RaceGame.AudioConfig value)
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
        /// <summary>
        /// Gives the same row as GetConfigById but also reports whether the id was found.
        /// </summary>
        public bool TryGetValue(int key, out RaceGame.AudioConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }
        public void Add(KeyValuePair<int, RaceGame.AudioConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Value equality here is reference equality, since AudioConfig defines no Equals. The cast
        /// is needed because Dictionary implements this member explicitly.
        /// </summary>
        public bool Contains(KeyValuePair<int, RaceGame.AudioConfig> item)
        {
            return ((IDictionary<int, RaceGame.AudioConfig>)_configMap).Contains(item);
        }
        public void CopyTo(KeyValuePair<int, RaceGame.AudioConfig>[] array, int arrayIndex)
        {
            ((IDictionary<int, RaceGame.AudioConfig>)_configMap).CopyTo(array, arrayIndex);
        }
        public bool Remove(KeyValuePair<int, RaceGame.AudioConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public IEnumerator<KeyValuePair<int, RaceGame.AudioConfig>> GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.AudioConfig>)_configMap).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IDictionary<int, RaceGame.AudioConfig>)_configMap).GetEnumerator();
        }
    }
}

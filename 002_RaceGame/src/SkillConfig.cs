/*
 * Declares SkillConfig, a skill row of name, icon path, type code, intro and generic float and
 * string parameters, and SkillConfigConfig, which serves those rows by id as a read-only
 * dictionary. dataList holds the raw rows. Init builds _configMap from them and must run before
 * any read, since every lookup, count and enumeration uses that map. The IConfig members return
 * the JSON path and the key name, and every write member throws.
 */
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    public class SkillConfig
    {
        /// <summary>
        /// This is the key Init files the row under; if an id is repeated, only the last such row
        /// can be reached.
        /// </summary>
        public int id;
        public string name;
        public string icon_path;
        public int skill_type;
        public string intro;
        public float float_param01;
        public float float_param02;
        public float float_param03;
        public string string_param01;
    }

    public class SkillConfigConfig : IConfig, IDictionary<int, SkillConfig>
    {
        public const string CONFIG_PATH = "Assets/_data/config/SkillConfig.json";
        public List<SkillConfig> dataList;
        public const string KEY_NAME = "SkillConfig"; 
        private Dictionary<int, SkillConfig> _configMap;
        public ICollection<int> Keys => _configMap.Keys;

        public ICollection<SkillConfig> Values => _configMap.Values;

        public int Count => _configMap.Count;

        public bool IsReadOnly => true;

        /// <summary>
        /// The getter throws KeyNotFoundException for an unknown id; the setter always throws, even
        /// for an existing key.
        /// </summary>
        public SkillConfig this[int key] { get => _configMap[key]; set => throw new System.Exception("配置表只能读取,不能修改"); }

        public void Init()
        {
            // Each call builds a new map and discards the old one, so Init can be run again after
            // dataList changes.
            _configMap = new Dictionary<int, SkillConfig>();
            if (dataList == null)
            {
                return;
            }
            foreach(var config in dataList )
            {
                // A null element in dataList throws NullReferenceException here and stops the
                // build partway, leaving a partial map.
                _configMap[config.id] = config;
            }
        }
        public SkillConfig GetConfigById(int id)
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

        public void Add(int key, SkillConfig value)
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

        public bool TryGetValue(int key, out SkillConfig value)
        {
            return _configMap.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<int, SkillConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public bool Contains(KeyValuePair<int, SkillConfig> item)
        {
            return ((ICollection<KeyValuePair<int, SkillConfig>>)_configMap).Contains(item);
        }

        public void CopyTo(KeyValuePair<int, SkillConfig>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, SkillConfig>>)_configMap).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Always throws, even when the pair is absent, rather than returning false.
        /// </summary>
        public bool Remove(KeyValuePair<int, SkillConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }

        public IEnumerator<KeyValuePair<int, SkillConfig>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<int, SkillConfig>>)_configMap).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_configMap).GetEnumerator();
        }
    }
}

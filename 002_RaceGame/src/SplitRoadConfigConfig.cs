/*
 * Read-only dictionary over the SplitRoadConfig rows that the config system fills into dataList,
 * keyed by row id. It supplies the key name and asset path the IConfig loader uses. Init must run
 * after dataList is set and before any lookup; until then _configMap is null and reads throw.
 * Every mutating member throws.
 */
namespace RaceGame
{
    public class SplitRoadConfigConfig : AlnoLor.IConfig, System.Collections.Generic.IDictionary<int, SplitRoadConfig>, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>>, System.Collections.IEnumerable
    {
        public const string CONFIG_PATH = "Assets/_data/config/SplitRoadConfig.json";
        public System.Collections.Generic.List<SplitRoadConfig> dataList;
        public const string KEY_NAME = "SplitRoadConfig";
        private System.Collections.Generic.Dictionary<int, SplitRoadConfig> _configMap;
        public System.Collections.Generic.ICollection<int> Keys
        {
            get
            {
                return _configMap.Keys;
            }
        }
        public System.Collections.Generic.ICollection<SplitRoadConfig> Values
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
        /// A missing id throws KeyNotFoundException here, while GetConfigById returns null for it.
        /// </summary>
        public SplitRoadConfig this[int key]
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
        /// A null dataList leaves an empty map. For duplicate ids the last row wins, because
        /// assignment overwrites.
        /// </summary>
        public void Init()
        {
            this._configMap = new System.Collections.Generic.Dictionary<int, SplitRoadConfig>();
            if (this.dataList == null)
            {
                return;
            }
            foreach (SplitRoadConfig splitRoadConfig in this.dataList)
            {
                this._configMap[splitRoadConfig.id] = splitRoadConfig;
            }
        }
        public SplitRoadConfig GetConfigById(int id)
        {
            SplitRoadConfig result = null;
            this._configMap.TryGetValue(id, out result);
            return result;
        }
        public string GetKeyName()
        {
            return KEY_NAME;
        }
        public string GetLoadPath()
        {
            return CONFIG_PATH;
        }
        public void Add(int key, SplitRoadConfig value)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public bool ContainsKey(int key)
        {
            return this._configMap.ContainsKey(key);
        }
        public bool Remove(int key)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public bool TryGetValue(int key, out SplitRoadConfig value)
        {
            return this._configMap.TryGetValue(key, out value);
        }
        public void Add(System.Collections.Generic.KeyValuePair<int, SplitRoadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        public void Clear()
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Matches both the key and the value, compared with the value type's default equality.
        /// </summary>
        public bool Contains(System.Collections.Generic.KeyValuePair<int, SplitRoadConfig> item)
        {
            return ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>>)this._configMap).Contains(item);
        }
        public void CopyTo(System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>[] array, int arrayIndex)
        {
            ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>>)this._configMap).CopyTo(array, arrayIndex);
        }
        public bool Remove(System.Collections.Generic.KeyValuePair<int, SplitRoadConfig> item)
        {
            throw new System.Exception("配置表只能读取,不能修改");
        }
        /// <summary>
        /// Yields entries in the inner dictionary's order, not necessarily the order of dataList.
        /// </summary>
        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>> GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>>)this._configMap).GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<int, SplitRoadConfig>>)this._configMap).GetEnumerator();
        }
    }
}

// Stand-in for Unity's PlayerPrefs: kept in persistentDataPath/PlayerPrefs.json, written by Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is stored as text with a type prefix: "s:", "i:" or "f:".
        static Dictionary<string, string> _values;
        /// <summary>
        /// The lock lets any thread read and write, while Unity allows PlayerPrefs calls on the
        /// main thread only.
        /// </summary>
        static readonly object _lock = new object();

        static string _File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> _Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(_File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_File))
                        : new Dictionary<string, string>();
                return _values;
            }
        }

        static string _Get(string key, string prefix)
        {
            lock (_lock)
                return _Values.TryGetValue(key, out var v) && v.StartsWith(prefix) ? v.Substring(2) : null;
        }
        static void _Set(string key, string value) { lock (_lock) _Values[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return _Get(key, "s:") ?? defaultValue; }
        public static void SetString(string key, string value) { _Set(key, "s:" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            var v = _Get(key, "i:");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static void SetInt(string key, int value) { _Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            var v = _Get(key, "f:");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
        public static void SetFloat(string key, float value) { _Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static bool HasKey(string key) { lock (_lock) return _Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (_lock) _Values.Remove(key); }
        public static void DeleteAll() { lock (_lock) _Values.Clear(); }

        /// <summary>
        /// Only this writes the file, while Unity also writes PlayerPrefs to disk on a normal quit
        /// without any call to Save.
        /// </summary>
        public static void Save()
        {
            lock (_lock)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(_File, JsonSerializer.Serialize(_Values));
            }
        }

        // A restart: unsaved values are lost, the file is read again on the next access.
        internal static void _Drop() { lock (_lock) _values = null; }
    }
}

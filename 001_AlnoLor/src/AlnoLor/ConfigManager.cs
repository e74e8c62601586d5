/*
 * Loads JSON configuration objects through LTRes, keeps one deserialized instance per IConfig
 * type, and tells a caller when every queued load has finished. AutoAddNeedConfig or
 * AddNeedLoadConfig raise a pending counter and start one asynchronous load per type. Each load
 * lowers the counter when it ends, whether it stored a config or failed. LoadAll should run after
 * the loads are queued: it then polls the counter every Update through MonoHelper and fires its
 * callback once the counter reaches zero. GetConfig reads the stored results.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace AlnoLor
{
    public class ConfigManager
    {
        private static ConfigManager _instance = null;
        public static ConfigManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Keyed by the concrete config type; each value is the deserialized object after its Init
        /// has run.
        /// </summary>
        Dictionary<System.Type, IConfig> _configMap;
        /// <summary>
        /// Number of started loads that have not yet finished; LoadAll waits for it to fall to
        /// zero.
        /// </summary>
        int _needLoadCount;
        /// <summary>
        /// Callback held by LoadAll until _OnUpdate sees the counter reach zero.
        /// </summary>
        System.Action _cacheLoad;
        private ConfigManager()
        {
            this._needLoadCount = 0;
            this._configMap = new Dictionary<System.Type, IConfig>();
        }

        /// <summary>
        /// Indexes the map directly, so asking for a type that was never loaded throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public T GetConfig<T>() where T : class, IConfig
        {
            return _configMap[typeof(T)] as T;
        }

        /// <summary>
        /// 加载json
        /// </summary>
        public async System.Threading.Tasks.Task<T> LoadConig<T>() where T : class, IConfig
        {
            // A throwaway instance only supplies the load path; the returned object is a new
            // deserialized copy that is neither stored in the map nor given Init.
            var instance = typeof(T).Assembly.CreateInstance(typeof(T).FullName) as T;
            var path = instance.GetLoadPath();
            TextAsset json = await LTRes.instance.LoadData<TextAsset>(path);
            return LitJson.JsonMapper.ToObject<T>(json.text);
        }

        /// <summary>
        /// 自动加载需要加载的配置
        /// </summary>
        public void AutoAddNeedConfig()
        {
            Type configType = typeof(IConfig);
            Assembly[] assemblys = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblys)
            {
                var types = assembly.GetTypes();
                foreach (var type in types)
                {
                    // A type whose interface list contains IConfig, including through a base type,
                    // is counted before its load starts, so the counter already covers it when
                    // LoadAll checks.
                    Type[] interfaces = type.GetInterfaces();
                    bool needLoad = false;
                    foreach (var p in interfaces)
                    {
                        if (p == configType)
                        {
                            needLoad = true;
                            break;
                        }
                    }
                    if (needLoad)
                    {
                        _needLoadCount++;
                        _LoadSingleConfig(type);
                    }
                }
            }
        }

        /// <summary>
        /// 加载单个配置
        /// </summary>
        private async void _LoadSingleConfig(Type type)
        {
            // A failed creation still lowers the counter, so LoadAll is not left waiting on it.
            IConfig instance = type.Assembly.CreateInstance(type.FullName) as IConfig;
            if (instance == null)
            {
                LTDebug.LogError(string.Format("内部错误{0}不是Iconfig类型", type));
                _needLoadCount--;
                return;
            }
            TextAsset jsonObj = await LTRes.instance.LoadData<TextAsset>(instance.GetLoadPath());
            if (jsonObj == null)
            {
                LTDebug.LogError("配置" + instance.GetKeyName() + "加载失败");
                _needLoadCount--;
                return;
            }
            var jsonStr = jsonObj.text;
            // Whitespace-only text keeps the default-constructed instance, which is stored and
            // initialised as an empty config.
            if (string.IsNullOrEmpty(jsonStr.Trim()))
            {
                _configMap[type] = instance;
                _configMap[type].Init();
                LTDebug.LogWarning("配置" + instance.GetKeyName() + "加载完成,但是配置为空");
            }
            else
            {
                // Malformed text is logged and counted like a failed load, so LoadAll still goes on.
                try
                {
                    _configMap[type] = LitJson.JsonMapper.ToObject(jsonStr, instance.GetType()) as IConfig;
                    _configMap[type].Init();
                    LTDebug.Log("配置" + instance.GetKeyName() + "加载完成");
                }
                catch (Exception e)
                {
                    LTDebug.LogError("配置" + instance.GetKeyName() + "解析失败:" + e.Message);
                }
            }
            // Reached after a stored config and after a parse failure alike.
            _needLoadCount--;
        }

        /// <summary>
        /// 添加配置
        /// </summary>
        public void AddNeedLoadConfig<T>() where T : IConfig, new()
        {
            // Counted before the load starts, as in AutoAddNeedConfig.
            this._needLoadCount++;
            _LoadSingleConfig(typeof(T));
        }

        /// <summary>
        /// 加载所有需要加载的配置
        /// </summary>
        public void LoadAll(Action onLoaded)
        {
            // With nothing pending, the callback runs at once, inside this call.
            if (this._needLoadCount <= 0)
            {
                onLoaded();
            }
            else
            {
                this._cacheLoad = onLoaded;
                MonoHelper.instance.AddAction(EActionType.Update, this._OnUpdate);
            }
		}

        /// <summary>
        /// 每帧检测
        /// </summary>
        private void _OnUpdate()
        {
            if (_needLoadCount <= 0)
            {
                // The callback runs before the handler is unregistered, on the first frame the
                // counter is zero or below.
                this._cacheLoad();
                MonoHelper.instance.RemoveAction(EActionType.Update, this._OnUpdate);
            }
        }
    }

}

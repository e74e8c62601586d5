/*
 * Caches one template instance per effect path under a hidden parent and hands out copies of it.
 * PreloadEffect must have cached a path before GetEffect can use it. Otherwise GetEffect logs an
 * error and returns null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    internal class EffectManager
    {
        private Dictionary<string, GameObject> _effectCacheMap;
        private GameObject _parentObj;
        
        public EffectManager()
        {
            this._effectCacheMap = new Dictionary<string, GameObject>();
            this._parentObj = new GameObject("effect_parent");
            // The templates sit under this inactive parent, so they never appear in the scene
            // themselves.
            this._parentObj.SetActive(false);
        }

        public async Task PreloadEffect(params string[] effectPaths)
        {
            foreach (var item in effectPaths)
            {
                // A path that is already cached is skipped, including a repeat later in the same
                // call. Loads are awaited one at a time.
                if (!this._effectCacheMap.ContainsKey(item))
                {
                    var instace = await LTRes.instance.LoadInstance(item, this._parentObj.transform);
                    // A failed load is logged and not cached, so a later preload of the same path
                    // tries again.
                    if(instace == null)
                    {
                        LTDebug.LogError("无效的特效路径:{0}", item);
                        continue;
                    }
                    this._effectCacheMap.Add(item, instace);
                }
            }
        }

        public GameObject GetEffect(string effectPath)
        {
            GameObject cacheObj;
            if(this._effectCacheMap.TryGetValue(effectPath, out cacheObj))
            {
                return cacheObj.NewInstance();
            }
            LTDebug.LogError("无指定特效:{0}", effectPath);
            return null;
        }
    }
}

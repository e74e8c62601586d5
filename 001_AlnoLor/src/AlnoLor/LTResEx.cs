/*
 * Extension helpers over the resource loader: loading a prefab, copying it and fetching a
 * component from the copy, building a bundle's file path, and waiting on a shared bundle load.
 * LoadCmp goes through LoadInstance, which goes through the loader's LoadData. HandleUnloaded lets
 * several callers share one LTABCacher: a caller finding it UNLOAD starts the load, and every
 * caller polls each frame until its state leaves LOADING.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;
using AlnoLor.Res;

namespace AlnoLor
{
	public static class LTResEx
	{
		/// <summary>
		/// Returns null when the object can't be instanced, and also when it has no T component (the
		/// copy is then destroyed).
		/// </summary>
		public static async Task<T> LoadCmp<T>(this ILTRes inst,string keyPath) where T : MonoBehaviour
		{
			GameObject go = await inst.LoadInstance(keyPath);
			if (go == null)
			{
				LTDebug.LogError("无法加载对象:" + keyPath);
				return null;
			}
			T cmp = go.GetComponent<T>();
			if (cmp == null)
			{
				go.Destory();
			}
			return cmp;
		}
		/// <summary>
		/// Returns null, logging only when the ERROR level is on, if the prefab can't be loaded;
		/// otherwise returns the copy made by NewInstance under parent.
		/// </summary>
		public static async Task<GameObject> LoadInstance(this ILTRes inst, string keyPath, Transform parent = null)
		{
            var tAsset =  await inst.LoadData<UnityEngine.GameObject>(keyPath);
			if (tAsset == null)
			{
				if (LTRes.logLevel.ERROR())
				{
					LTDebug.LogError("资源无法加载:" + keyPath);
				}
				return null;
			}
			return tAsset.NewInstance(parent);
		}

        /// <summary>
        /// Cached bundles resolve under cacheConfigPath, shipped ones under packConfigPath; for
        /// example bundlePath ui/main in the cache on Android gives
        /// persistentDataPath/data/Android/ui/main.
        /// </summary>
        public static string GetABPath(this LTPackData packData)
        {
            return (packData.isInCache ? LTRes.Config.cacheConfigPath : LTRes.Config.packConfigPath) + "/" + packData.bundlePath;
        }

        /// <summary>
        /// A cacher already LOADED or FAILED on entry logs an unhandled-state error but still
        /// returns its bundle or null below.
        /// </summary>
        public static async Task<AssetBundle> HandleUnloaded(string abPath,LTABCacher cacher)
        {
            switch (cacher.loadState)
            {
                case ELoadState.UNLOAD:
                    if (LTRes.logLevel.Info())
                    {
                        UnityEngine.Debug.LogFormat("资源{0}开始加载", abPath);
                    }
                    cacher.StartLoad();
                    break;
                case ELoadState.LOADING:
                    if (LTRes.logLevel.Info())
                    {
                        UnityEngine.Debug.LogFormat("资源{0}已在加载中,等待加载完成", abPath);
                    }
                    break;
                default:
                    if (LTRes.logLevel.ERROR())
                    {
                        UnityEngine.Debug.LogErrorFormat("未处理的加载状态:{0}", cacher.loadState);
                    }
                    break;
            }

            // Polls once per frame; if the cacher never leaves LOADING, this task never completes.
            while (cacher.loadState == ELoadState.LOADING)
            {
                await Awaiters.NextFrame;
            }

            // FAILED yields null, LOADED yields the cached bundle, and any other state left after
            // the wait also yields null.
            if (cacher.loadState == ELoadState.FAILED)
            {
                if (LTRes.logLevel.ERROR())
                {
                    UnityEngine.Debug.LogErrorFormat("资源{0}加载失败", abPath);
                }
                return null;
            }
            else if (cacher.loadState == ELoadState.LOADED)
            {
                if (LTRes.logLevel.Info())
                {
                    UnityEngine.Debug.LogFormat("资源{0}加载成功", abPath);
                }
                return cacher.ab;
            }
            else
            {
                 if (LTRes.logLevel.ERROR())
                {
                    UnityEngine.Debug.LogErrorFormat("未处理的加载状态:{0}", cacher.loadState);
                }
                return null;
            }
        }
	}
}

using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AlnoLor.Res
{
	/// <summary>
	/// One entry of PackConfig.bin: the bundle that holds an asset. isInCache is set at load when a hot update
	/// put the bundle under cacheConfigPath.
	/// </summary>
	public class LTPackData
	{
		public string assetPath;
		public string bundlePath;
		public string md5;
		public int size;
		public bool isInCache;
	}

	/// <summary>
	/// PackConfig.bin, LitJson text.
	/// </summary>
	public class LTPackConfig
	{
		public string version;
		public List<LTPackData> packList;
	}

	/// <summary>
	/// Loads assets from the bundles PackConfig.bin lists, one shared LTABCacher per bundle.
	/// </summary>
	public class LTRes_Runtime : ILTRes
	{
		Dictionary<string, LTPackData> _packMap = new Dictionary<string, LTPackData>();
		Dictionary<string, LTABCacher> _cacherMap = new Dictionary<string, LTABCacher>();

		public Task Init()
		{
			LTRes.Config.InitConfigPath(Application.platform);
			_ReadPackConfig(LTRes.Config.packConfigPath, false);
			// A hot update writes its own PackConfig.bin; its entries win, from the cache where the bundle is there.
			_ReadPackConfig(LTRes.Config.cacheConfigPath, true);
			return Task.CompletedTask;
		}

		void _ReadPackConfig(string dir, bool isCache)
		{
			string path = dir + "/" + LTRes.Config.Path_ConfigFile;
			if (!File.Exists(path))
			{
				if (!isCache)
					LTDebug.LogError("找不到资源配置:" + path);
				return;
			}
			var config = LitJson.JsonMapper.ToObject<LTPackConfig>(File.ReadAllText(path));
			foreach (var packData in config.packList)
			{
				packData.isInCache = isCache && File.Exists(dir + "/" + packData.bundlePath);
				_packMap[packData.assetPath] = packData;
			}
		}

		public async Task<T> LoadData<T>(string keyPath) where T : Object
		{
			LTPackData packData;
			if (keyPath == null || !_packMap.TryGetValue(keyPath, out packData))
			{
				LTDebug.LogError("资源不在配置中:" + keyPath);
				return null;
			}
			string abPath = packData.GetABPath();
			LTABCacher cacher;
			if (!_cacherMap.TryGetValue(abPath, out cacher))
			{
				cacher = new LTABCacher(abPath);
				_cacherMap[abPath] = cacher;
			}
			var ab = cacher.loadState == ELoadState.LOADED ? cacher.ab : await LTResEx.HandleUnloaded(abPath, cacher);
			if (ab == null)
				return null;
			var request = ab.LoadAssetAsync<T>(keyPath);
			var done = new TaskCompletionSource<Object>();
			request.completed += op => done.SetResult(request.asset);
			var asset = await done.Task as T;
			if (asset == null)
				LTDebug.LogError("资源类型不符或无法读取:" + keyPath);
			return asset;
		}
	}
}

/*
 * Holds the global resource loader and its path settings. Config.InitConfigPath picks, per
 * platform, the folder of bundles shipped with the build and the writable cache folder, which
 * LTResEx.GetABPath combines with a bundle's path. Init creates the single runtime loader once and
 * awaits its setup, and instance throws until Init has assigned it.
 */
using System;
using UnityEngine;
using System.Threading.Tasks;
using Object = UnityEngine.Object;

namespace AlnoLor
{
	public static class LTRes
	{
		public static class Config
		{
			public const string Path_Android = "/Android";
			public const string Path_PC = "/PC";
			public const string Path_IPhone = "/IOS";
			public const string Path_Web = "/Web";
			public const string Path_ConfigFile = "PackConfig.bin";
			public const string Path_VersionFile = "LocalVersion.ver";

			public static string packConfigPath = "undefine";

			public static string cacheConfigPath = "undefine";

			public static void InitConfigPath(RuntimePlatform platform)
			{
				switch (platform)
				{
					case RuntimePlatform.Android:
						{
							packConfigPath = Application.streamingAssetsPath + "/data" + LTRes.Config.Path_Android;
							cacheConfigPath = Application.persistentDataPath + "/data" + LTRes.Config.Path_Android;
						}
						break;
					case RuntimePlatform.IPhonePlayer:
						{
							packConfigPath = Application.streamingAssetsPath + "/data" + LTRes.Config.Path_IPhone;
							cacheConfigPath = Application.persistentDataPath + "/data" + LTRes.Config.Path_IPhone; ;
						}
						break;
					case RuntimePlatform.WindowsPlayer:
						{
							packConfigPath = "file://" + Application.streamingAssetsPath + "/data" + LTRes.Config.Path_PC;
							cacheConfigPath = Application.persistentDataPath + "/data" + LTRes.Config.Path_PC; ;
						}
						break;
					case RuntimePlatform.WindowsEditor:
						{
							packConfigPath = "file://" + Application.dataPath + "/../AssetBundles" + "/ClientRes" + LTRes.Config.Path_PC;
							cacheConfigPath = Application.dataPath + "/../CacheAssetBundles" + "/ClientRes" + LTRes.Config.Path_PC;
						}
						break;
					case RuntimePlatform.WebGLPlayer:
						{
							packConfigPath = Application.streamingAssetsPath + "/data" + LTRes.Config.Path_Web;
							cacheConfigPath = Application.persistentDataPath + "/data" + LTRes.Config.Path_Web;
						}
						break;
					default:
						LTDebug.LogError("未处理的平台类型:" + platform);
						break;
				}
				LTDebug.Log("配置位置初始化:");
				LTDebug.Log("packConfigPath:{0}", packConfigPath);
				LTDebug.Log("cacheConfigPath:{0}", cacheConfigPath);
			}

			public static void InitConfigPathInEditor()
			{
			}
		}

		public static ELogLevel logLevel = ELogLevel.ERROR;
		static bool _loadInEditor = false;
		public static bool loadInEditor
		{
			get
			{
				return false;
			}
			set { _loadInEditor = value; }
		}

		static ILTRes _instance;
		/// <summary>
		/// Throws instead of returning null, so any use before Init fails immediately.
		/// </summary>
		public static ILTRes instance
		{
			get
			{
				if (_instance == null)
				{
					throw new Exception("需要先初始化加载器");
				}
				return _instance;
			}
		}

		/// <summary>
		/// The instance is assigned before its Init is awaited, so a second call made meanwhile
		/// returns at once, before setup has finished.
		/// </summary>
		public static async Task Init()
		{
			if (_instance != null)
				return;
			_instance = new Res.LTRes_Runtime();
           
            await _instance.Init();
		}
	}
}

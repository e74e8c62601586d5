using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using AlnoLor.Res;
using AlnoLor.UI;
using UnityEngine;

namespace AlnoLor
{
	/// <summary>
	/// One bundle the hot update downloads: its path under the data folder, its md5 and its size in bytes.
	/// </summary>
	public class LTABMD5
	{
		public string bundlePath;
		public string md5;
		public int size;
	}

	public static class LTABMD5Ex
	{
		/// <summary>
		/// The download's size in KB, rounded up.
		/// </summary>
		public static int GetTotalSize(this List<LTABMD5> list)
		{
			long bytes = 0;
			foreach (var ab in list)
				bytes += ab.size;
			return (int)((bytes + 1023) / 1024);
		}
	}

	/// <summary>
	/// Hot update from a folder laid out like the shipped data folder: updateUrl + "/LocalVersion.ver",
	/// "/PackConfig.bin" and "/" + bundlePath. Bundles go under cacheConfigPath with the cache's own PackConfig.bin and
	/// LocalVersion.ver, and the loader then prefers them. A remote that can't be read fails the update like a
	/// failed download: the logo says so and the start stops there.
	/// </summary>
	public class LTUpdateComponent : MonoBehaviour
	{
		public bool enableUpdate = false;
		public string updateUrl = "";

		LTPackConfig _remoteConfig;
		string _remoteVersion;

		/// <summary>
		/// True when the remote version differs from the local one (the cache's, else the shipped one).
		/// </summary>
		public async Task<bool> CheckNeedUpdate()
		{
			_remoteVersion = await WebRequestHelper.DownloadStr(updateUrl + "/" + LTRes.Config.Path_VersionFile);
			if (_remoteVersion == "")
				return await _Fail();
			string localFile = _LocalFile(LTRes.Config.Path_VersionFile);
			if (localFile != null && _Version(File.ReadAllText(localFile)) == _Version(_remoteVersion))
				return false;
			string remoteConfig = await WebRequestHelper.DownloadStr(updateUrl + "/" + LTRes.Config.Path_ConfigFile);
			if (remoteConfig == "")
				return await _Fail();
			_remoteConfig = LitJson.JsonMapper.ToObject<LTPackConfig>(remoteConfig);
			return true;
		}

		/// <summary>
		/// The remote bundles whose md5 differs from the local copy (cached, else shipped) or that have none.
		/// </summary>
		public Task<List<LTABMD5>> GetDifferens()
		{
			var local = new Dictionary<string, string>();
			_ReadMd5(LTRes.Config.packConfigPath, local);
			_ReadMd5(LTRes.Config.cacheConfigPath, local);
			var list = new List<LTABMD5>();
			var seen = new HashSet<string>();
			foreach (var packData in _remoteConfig.packList)
			{
				string md5;
				if (seen.Add(packData.bundlePath) && !(local.TryGetValue(packData.bundlePath, out md5) && string.Equals(md5, packData.md5, StringComparison.OrdinalIgnoreCase)))
					list.Add(new LTABMD5 { bundlePath = packData.bundlePath, md5 = packData.md5, size = packData.size });
			}
			return Task.FromResult(list);
		}

		/// <summary>
		/// Downloads and checks the bundles into the cache, then writes the cache's manifest and version and has the
		/// loader read them again. False on the first failed or corrupt download.
		/// </summary>
		public async Task<bool> StartUpdate(List<LTABMD5> needUpdate, Action<int, int> onProgress)
		{
			var datas = new byte[needUpdate.Count][];
			for (int i = 0; i < needUpdate.Count; i++)
			{
				var ab = needUpdate[i];
				datas[i] = await WebRequestHelper.DownloadBytes(updateUrl + "/" + ab.bundlePath);
				if (datas[i] == null)
					return false;
				if (!string.Equals(Convert.ToHexString(System.Security.Cryptography.MD5.HashData(datas[i])), ab.md5, StringComparison.OrdinalIgnoreCase))
				{
					LTDebug.LogError("更新文件校验失败:{0}", ab.bundlePath);
					return false;
				}
				onProgress?.Invoke(i + 1, needUpdate.Count);
			}
			// Written only once all are in, so a failed download leaves the cache as it was.
			string cache = LTRes.Config.cacheConfigPath;
			for (int i = 0; i < needUpdate.Count; i++)
			{
				string path = cache + "/" + needUpdate[i].bundlePath;
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, datas[i]);
			}
			File.WriteAllText(cache + "/" + LTRes.Config.Path_ConfigFile, LitJson.JsonMapper.ToJson(_remoteConfig));
			File.WriteAllText(cache + "/" + LTRes.Config.Path_VersionFile, _remoteVersion);
			// LTStart initialised the loader before the update: it reads both manifests again.
			await LTRes.instance.Init();
			return true;
		}

		async Task<bool> _Fail()
		{
			LTDebug.LogError("无法读取更新地址:{0}", updateUrl);
			UILogo.instance.text_load.text = "更新失败,请手动重启游戏(临时)";
			// Never ends, so LTStart does not go on to start the game.
			return await new TaskCompletionSource<bool>().Task;
		}

		static string _LocalFile(string name)
		{
			string cached = LTRes.Config.cacheConfigPath + "/" + name;
			return File.Exists(cached) ? cached : File.Exists(LTRes.Config.packConfigPath + "/" + name) ? LTRes.Config.packConfigPath + "/" + name : null;
		}

		static string _Version(string json)
		{
			return LitJson.JsonMapper.ToObject(json)["version"].ToString();
		}

		// The md5 of each bundle of dir's PackConfig.bin that is present there (the shipped ones all count).
		static void _ReadMd5(string dir, Dictionary<string, string> md5s)
		{
			string path = dir + "/" + LTRes.Config.Path_ConfigFile;
			if (!File.Exists(path))
				return;
			foreach (var packData in LitJson.JsonMapper.ToObject<LTPackConfig>(File.ReadAllText(path)).packList)
				if (dir == LTRes.Config.packConfigPath || File.Exists(dir + "/" + packData.bundlePath))
					md5s[packData.bundlePath] = packData.md5;
		}
	}
}

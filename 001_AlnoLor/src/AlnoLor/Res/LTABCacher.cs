using UnityEngine;

namespace AlnoLor.Res
{
	public enum ELoadState
	{
		UNLOAD,
		LOADING,
		LOADED,
		FAILED,
	}

	/// <summary>
	/// One bundle's load, shared by every asset in it. StartLoad moves UNLOAD to LOADING; the async load ends in
	/// LOADED (ab set) or FAILED.
	/// </summary>
	public class LTABCacher
	{
		public ELoadState loadState = ELoadState.UNLOAD;
		public AssetBundle ab;
		readonly string _abPath;

		public LTABCacher(string abPath)
		{
			_abPath = abPath;
		}

		public void StartLoad()
		{
			if (loadState != ELoadState.UNLOAD)
				return;
			loadState = ELoadState.LOADING;
			var request = AssetBundle.LoadFromFileAsync(_abPath);
			request.completed += op =>
			{
				ab = request.assetBundle;
				loadState = ab != null ? ELoadState.LOADED : ELoadState.FAILED;
			};
		}
	}
}

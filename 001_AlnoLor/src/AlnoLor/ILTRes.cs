using System.Threading.Tasks;
using Object = UnityEngine.Object;

namespace AlnoLor
{
	/// <summary>
	/// The resource loader that LTRes.Init creates.
	/// </summary>
	public interface ILTRes
	{
		Task Init();

		/// <summary>
		/// keyPath is the asset path with its extension, e.g. "Assets/_data/config/CarConfig.json". Null when it
		/// can't be loaded.
		/// </summary>
		Task<T> LoadData<T>(string keyPath) where T : Object;
	}
}

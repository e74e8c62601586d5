using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Object = UnityEngine.Object;

namespace AlnoLor.Res
{
	/// <summary>
	/// Loads a list of paths together and calls back once when all are done; a failed path gives null.
	/// </summary>
	public class LTMultiLoader
	{
		List<string> _paths = new List<string>();
		Dictionary<string, Object> _objs = new Dictionary<string, Object>();

		public void AddLoadDatas(List<string> paths)
		{
			_paths.AddRange(paths);
		}

		public async void StartLoad(Action<LTMultiLoader> onLoaded)
		{
			var paths = _paths.ToArray();
			var objs = await Task.WhenAll(paths.Select(p => LTRes.instance.LoadData<Object>(p)));
			for (int i = 0; i < paths.Length; i++)
				_objs[paths[i]] = objs[i];
			onLoaded?.Invoke(this);
		}

		public Object GetObj(string path)
		{
			Object obj;
			_objs.TryGetValue(path, out obj);
			return obj;
		}
	}
}

using UnityEngine;

namespace AlnoLor.UI
{
    /// <summary>
    /// Finds a view's nodes by path from its root. A star marks a node the view binds; the nodes
    /// themselves are named without it.
    /// </summary>
    public class UISeeker
    {
        Transform _root;

        public UISeeker(Transform root)
        {
            _root = root;
        }

        /// <summary>
        /// The node's GameObject, its Transform or its component of type T; null (logged) when
        /// missing.
        /// </summary>
        public T SeekUI<T>(string path) where T : Object
        {
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = parts[i].TrimStart('*');
            }
            var tr = _root.Find(string.Join("/", parts));
            T result = null;
            if (tr != null)
            {
                result = typeof(T) == typeof(GameObject) ? tr.gameObject as T : tr.GetComponent<T>();
            }
            if (result == null)
            {
                LTDebug.LogError("{0}下找不到{1}:{2}", _root.name, typeof(T).Name, path);
            }
            return result;
        }
    }
}

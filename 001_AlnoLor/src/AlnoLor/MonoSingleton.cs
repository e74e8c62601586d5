/*
 * On first access with no cached instance, instance creates a new GameObject, adds T to it and
 * names it after T's runtime type.
 */
namespace AlnoLor {

    public class MonoSingleton<T>: UnityEngine.MonoBehaviour where T:UnityEngine.MonoBehaviour {
        protected static T _instance;
        public static T instance {
            get {
                if (_instance == null) {
                    var go = new UnityEngine.GameObject();
                    _instance = go.AddComponent<T>();
                    go.name = _instance.GetType().ToString();
                }
                return _instance;
            }
        }
    }

}

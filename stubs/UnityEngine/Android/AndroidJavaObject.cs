// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: Java objects behind the JNI bridge.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// There is no Java VM: every call succeeds and is logged, an object asked for is a new stand-in object and
    /// other results are their type's default. A java.util.ArrayList keeps its items (add, size, get), since the
    /// ad SDK hands its loaded ads over in one.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string _className;
        readonly List<object> _items;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            if (className == "java.util.ArrayList")
                _items = new List<object>();
        }

        public void Call(string methodName, params object[] args) { _Invoke<object>(methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return _Invoke<ReturnType>(methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return _Invoke<ReturnType>(methodName, args); }
        public FieldType GetStatic<FieldType>(string fieldName) { return _Invoke<FieldType>(fieldName, null); }

        T _Invoke<T>(string member, object[] args)
        {
            Debug.Log("[Android] " + _className + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")"));
            object result = null;
            if (_items != null)
            {
                switch (member)
                {
                    case "add": _items.Add(args[0]); result = true; break;
                    case "size": result = _items.Count; break;
                    case "get": result = _items[(int)args[0]]; break;
                }
            }
            else if (typeof(T) == typeof(AndroidJavaObject))
            {
                result = new AndroidJavaObject(_className + "." + member);
            }
            return result is T value ? value : default(T);
        }

        public override string ToString() { return _className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

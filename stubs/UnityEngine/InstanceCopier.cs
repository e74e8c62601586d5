// Stand-in for Unity's Instantiate: a copy of the serialized fields, as Unity's serializer makes it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// No Awake or OnEnable runs here, unlike Unity, which calls both on the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    internal static class InstanceCopier
    {
        internal static Transform RootOf(Object o) { return o is GameObject g ? g.transform : (o as Component)?.transform; }

        /// <summary>
        /// Copies a ScriptableObject, or the whole GameObject tree of a GameObject or component. Public and
        /// [SerializeField] fields of serializable types are copied; references to objects inside the copied
        /// tree point at their copies, others are kept. Awake/OnEnable run when the copy is active.
        /// </summary>
        internal static Object Copy(Object original, Transform parent, bool hasParent)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var so = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = so;
                _CopyFields(original, so, map);
                so.name = original.name + "(Clone)";
                return so;
            }
            var src = RootOf(original).gameObject;
            var root = _CloneTree(src, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                {
                    _CopyFields(c, pair.Value, map);
                    if (c is Behaviour b)
                        ((Behaviour)pair.Value)._enabled = b._enabled;
                }
            root.name = src.name + "(Clone)";
            if (hasParent)
                root.transform.SetParent(parent, false);
            else
                root.transform.SetPositionAndRotation(src.transform.position, src.transform.rotation);
            if (root.activeInHierarchy)
                root._Propagate(true);
            return map[original];
        }

        static GameObject _CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer };
            go._activeSelf = src.activeSelf;
            var st = src.transform;
            var t = st is RectTransform ? go._SwapToRect() : go.transform;
            if (st is RectTransform srt)
            {
                var rt = (RectTransform)t;
                rt.sizeDelta = srt.sizeDelta;
                rt.anchorMin = srt.anchorMin;
                rt.anchorMax = srt.anchorMax;
                rt.pivot = srt.pivot;
            }
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            t._parent = parent;
            parent?._children.Add(t);
            map[src] = go;
            map[st] = t;
            foreach (var c in src._components)
                if (!(c is Transform) && !c._destroyed)
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy._gameObject = go;
                    go._components.Add(copy);
                    map[c] = copy;
                }
            foreach (var child in st._children)
                _CloneTree(child.gameObject, t, map);
            return go;
        }

        static void _CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && _IsSerializable(f.FieldType))
                        f.SetValue(dst, _CopyValue(f.GetValue(src), map));
        }

        static bool _IsSerializable(Type t)
        {
            // Every value type passes here and is copied whole, with all its fields; Unity
            // serializes only primitives, enums, its own structs and [Serializable] structs, and
            // only their serialized fields.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(AnimationCurve))
                return true;
            // An array or list whose elements are themselves arrays or lists passes here; Unity's
            // serializer skips such nested types.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && _IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return _IsSerializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object _CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null stays null here, while Unity's serializer gives a null field of a
            // [Serializable] class a new default instance and nests such classes at most ten deep.
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is AnimationCurve curve)
                return new AnimationCurve(curve.keys);
            if (v is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(_CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list)
                    copy.Add(_CopyValue(item, map));
                return copy;
            }
            var type = v.GetType();
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            _CopyFields(v, obj, map);
            return obj;
        }
    }
}

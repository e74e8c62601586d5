// Stand-in for Unity's serialized prefabs and .asset files: the one JSON format of the shipped assets.
//
// Every asset is its own bundle: the file StreamingAssets/data/Android/<asset path>, listed (assetPath, bundlePath,
// md5, size) in PackConfig.bin beside it. AssetBundle.LoadAsset turns the file into the asset by its extension:
// .prefab -> a GameObject template (built under a hidden inactive root, so Awake runs only on Instantiate's copies;
// searches in a template still see its active nodes);
// .asset -> ScriptableObject.CreateInstance(the type asked) with the file's keys as its fields; png/jpg/tga/psd ->
// a blank Sprite, mp3/wav/ogg -> a blank AudioClip (no art ships: the file need not exist); anything else ->
// TextAsset. A path not in PackConfig.bin gives null with an error logged (by the loader).
//
// A prefab is one node (JSON; comments and trailing commas allowed):
//   { "name": "ui_main",                                   required
//     "layer": 5, "active": true,                          optional (0, true)
//     "pos": [0,0,0], "rot": [0,0,0], "scale": [1,1,1],    optional local pose, rot in Euler degrees
//     "rect": { "size": [750,1334], "pos": [0,0] },        optional: a RectTransform (sizeDelta, anchoredPosition)
//     "components": [ { "type": "UnityEngine.BoxCollider", "size": [1,1,2], "isTrigger": true },
//                     { "type": "RaceGame.RotateCurve", "rotateCurve": [[0,0,0,0],[1,360,0,0]] },
//                     { "type": "RaceGame.SkinDisplayCmp", "carParent": "@stand/car_parent" } ],
//     "children": [ { ...node... } ] }
// - "type" is a full type name (bare for global types) looked up in every loaded assembly; components are added
//   in order ("UnityEngine.Transform" is the node's own).
// - Every other key sets the field or settable property of that name (public or private, base classes too),
//   converted by the member's type: numbers, bools, strings, enums (number or name); Vector2/3/4 [x,y(,z,w)],
//   Quaternion as Euler [x,y,z], Color [r,g,b(,a)]; AnimationCurve as keys [time,value(,inTangent,outTangent)];
//   arrays and List<T> as JSON arrays; a [Serializable] class or struct (or an embedded Object such as an
//   AnimationClip) as a JSON object of its members; a GameObject, Transform or Component as "@path": the node at
//   that path from the prefab root ("@" the root, "@a/b" child a's child b), for a Component its component of
//   the member's type.
// - A .asset file is one JSON object of fields in the same forms, without references; its "type" key names the
//   ScriptableObject type only when the type asked is not one (e.g. LoadAsset<Object>).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabReader
    {
        const BindingFlags _flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly JsonDocumentOptions _options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static GameObject _templates;

        internal static GameObject ReadPrefab(string json)
        {
            if (_templates == null)
            {
                _templates = new GameObject("[prefab templates]");
                _templates.SetActive(false);
                _templates._isTemplateRoot = true;
            }
            using (var doc = JsonDocument.Parse(json, _options))
            {
                var comps = new List<(Component, JsonElement)>();
                var root = _Node(doc.RootElement, _templates.transform, comps).transform;
                // Members are set once every node exists, so that "@path" finds them.
                foreach (var (c, e) in comps)
                    foreach (var p in e.EnumerateObject())
                        if (p.Name != "type")
                            _Set(c, p.Name, p.Value, root);
                return root.gameObject;
            }
        }

        internal static ScriptableObject ReadAsset(string json, Type type)
        {
            using (var doc = JsonDocument.Parse(json, _options))
            {
                var e = doc.RootElement;
                if (!typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(ScriptableObject))
                    type = e.TryGetProperty("type", out var n) ? _Type(n.GetString()) : null;
                if (type == null)
                    return null;
                var so = ScriptableObject.CreateInstance(type);
                foreach (var p in e.EnumerateObject())
                    if (p.Name != "type")
                        _Set(so, p.Name, p.Value, null);
                return so;
            }
        }

        static GameObject _Node(JsonElement n, Transform parent, List<(Component, JsonElement)> comps)
        {
            var go = new GameObject(n.GetProperty("name").GetString());
            go.transform.SetParent(parent, false);
            JsonElement v;
            if (n.TryGetProperty("layer", out v))
                go.layer = v.GetInt32();
            if (n.TryGetProperty("rect", out v))
            {
                var rt = go.AddComponent<RectTransform>();
                if (v.TryGetProperty("size", out var size))
                    rt.sizeDelta = (Vector2)_Value(size, typeof(Vector2), null);
                if (v.TryGetProperty("pos", out var pos))
                    rt.anchoredPosition = (Vector2)_Value(pos, typeof(Vector2), null);
            }
            var t = go.transform;
            if (n.TryGetProperty("pos", out v))
                t.localPosition = (Vector3)_Value(v, typeof(Vector3), null);
            if (n.TryGetProperty("rot", out v))
                t.localRotation = (Quaternion)_Value(v, typeof(Quaternion), null);
            if (n.TryGetProperty("scale", out v))
                t.localScale = (Vector3)_Value(v, typeof(Vector3), null);
            if (n.TryGetProperty("components", out v))
                foreach (var c in v.EnumerateArray())
                {
                    var type = _Type(c.GetProperty("type").GetString());
                    if (type != null)
                        comps.Add((type == typeof(Transform) ? go.transform : go.AddComponent(type), c));
                }
            if (n.TryGetProperty("children", out v))
                foreach (var c in v.EnumerateArray())
                    _Node(c, go.transform, comps);
            if (n.TryGetProperty("active", out v) && !v.GetBoolean())
                go.SetActive(false);
            return go;
        }

        static void _Set(object target, string key, JsonElement v, Transform root)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(key, _flags);
                if (f != null)
                {
                    f.SetValue(target, _Value(v, f.FieldType, root));
                    return;
                }
                var p = t.GetProperty(key, _flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, _Value(v, p.PropertyType, root));
                    return;
                }
            }
            Debug.LogError("PrefabReader: " + target.GetType().Name + " has no member " + key);
        }

        static object _Value(JsonElement e, Type t, Transform root)
        {
            if (e.ValueKind == JsonValueKind.Null)
                return null;
            if (t == typeof(string))
                return e.GetString();
            if (t == typeof(bool))
                return e.GetBoolean();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive)
                return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color))
            {
                var f = _Floats(e);
                if (t == typeof(Vector2))
                    return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3))
                    return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Quaternion))
                    return Quaternion.Euler(f[0], f[1], f[2]);
                if (t == typeof(Color))
                    return new Color(f[0], f[1], f[2], e.GetArrayLength() > 3 ? f[3] : 1f);
                return new Vector4(f[0], f[1], f[2], f[3]);
            }
            if (t == typeof(AnimationCurve))
                return new AnimationCurve(e.EnumerateArray().Select(k => _Floats(k)).Select(f => new Keyframe(f[0], f[1], f[2], f[3])).ToArray());
            if (typeof(Object).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.String)
                return _Ref(e.GetString(), t, root);
            if (t.IsArray)
            {
                var items = e.EnumerateArray().Select(x => _Value(x, t.GetElementType(), root)).ToArray();
                var array = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(items[i], i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray())
                    list.Add(_Value(x, t.GetGenericArguments()[0], root));
                return list;
            }
            var obj = Activator.CreateInstance(t, true);
            foreach (var p in e.EnumerateObject())
                _Set(obj, p.Name, p.Value, root);
            return obj;
        }

        // The numbers of an array, padded with zeros to four.
        static float[] _Floats(JsonElement e)
        {
            return e.EnumerateArray().Select(x => x.GetSingle()).Concat(new float[4]).ToArray();
        }

        static Object _Ref(string path, Type t, Transform root)
        {
            var node = root != null && path.StartsWith("@") ? root.Find(path.Substring(1)) : null;
            Object found = node == null ? null : t == typeof(GameObject) ? node.gameObject : t.IsInstanceOfType(node) ? node : node.GetComponent(t);
            if (found == null)
                Debug.LogError("PrefabReader: no " + t.Name + " at " + path);
            return found;
        }

        static Type _Type(string name)
        {
            if (!_types.TryGetValue(name, out var type))
            {
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = a.GetType(name)) != null)
                        break;
                if (type == null)
                {
                    Debug.LogError("PrefabReader: unknown type " + name);
                    return null;
                }
                _types[name] = type;
            }
            return type;
        }
    }
}

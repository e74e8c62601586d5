// Stand-in for Unity's AssetBundle and its requests: each bundle is one asset file (see PrefabReader.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundle : Object
    {
        static readonly string[] _images = { ".png", ".jpg", ".jpeg", ".tga", ".psd" }, _sounds = { ".mp3", ".wav", ".ogg" };
        string _path;
        Object _asset;
        // Requests end on a later frame, as Unity's do; a Reset of the loop ends the pending ones at once.
        static readonly List<Action> _pending = new List<Action>();

        static AssetBundle()
        {
            StandInLoop.onReset += () => { foreach (var run in _pending.ToArray()) run(); };
        }

        static void _Later(AsyncOperation request, Action work)
        {
            Action run = null;
            run = () =>
            {
                if (!_pending.Remove(run))
                    return;
                work();
                request.SetDone();
            };
            _pending.Add(run);
            StandInLoop._Post(run);
        }

        /// <summary>Null (with an error) when the file is missing, unless it is art or audio, which need no file.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            if (!File.Exists(path) && Array.IndexOf(_images, ext) < 0 && Array.IndexOf(_sounds, ext) < 0)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { _path = path, name = Path.GetFileName(path) };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var req = new AssetBundleCreateRequest();
            _Later(req, () => req.assetBundle = LoadFromFile(path));
            return req;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        /// <summary>The bundle's one asset when name is its path (case ignored, as bundle names are lower case) and it is a type.</summary>
        public Object LoadAsset(string name, Type type)
        {
            if (_path == null || !_path.Replace('\\', '/').EndsWith(name, StringComparison.OrdinalIgnoreCase))
                return null;
            if (_asset == null)
                try { _asset = _Read(type); }
                catch (Exception e) { Debug.LogError("Unreadable asset " + _path + ": " + e.Message); }
            return type.IsInstanceOfType(_asset) ? _asset : null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var req = new AssetBundleRequest();
            _Later(req, () => req.asset = LoadAsset(name, type));
            return req;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && _asset != null)
                DestroyImmediate(_asset);
            _asset = null;
            _path = null;
        }

        Object _Read(Type type)
        {
            string ext = Path.GetExtension(_path).ToLowerInvariant(), n = Path.GetFileNameWithoutExtension(_path);
            Object asset;
            // Art and sound files are never read: a blank Sprite or AudioClip stands in, whereas
            // Unity decodes the image or audio stored in the bundle.
            if (Array.IndexOf(_images, ext) >= 0)
                asset = new Sprite();
            else if (Array.IndexOf(_sounds, ext) >= 0)
                asset = new AudioClip();
            else if (ext == ".prefab")
                asset = PrefabReader.ReadPrefab(File.ReadAllText(_path));
            else if (ext == ".asset")
                asset = PrefabReader.ReadAsset(File.ReadAllText(_path), type);
            else
                asset = new TextAsset(File.ReadAllBytes(_path));
            if (asset != null && !(asset is GameObject))
                asset.name = n;
            return asset;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Resources, loading registered assets, text files from Resources/ and placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        private static readonly string[] _textExtensions = { ".csv", ".txt", ".json", ".bytes" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load(path, typeof(T)), progress = 1f, isDone = true };
        }

        internal static void Clear()
        {
            _loaded.Clear();
        }

        /// <summary>
        /// A registered asset first; else a text file under Resources/ for TextAsset (or an untyped load);
        /// else a placeholder of the type (a placeholder prefab for GameObject, components and untyped loads).
        /// The same path and type give the same asset.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            bool component = typeof(Component).IsAssignableFrom(type);
            Object asset = Engine.Asset(path);
            if (!type.IsInstanceOfType(asset) && !(component && asset is GameObject))
            {
                bool prefab = component || type == typeof(Object) || type == typeof(GameObject);
                string key = (prefab ? "prefab" : type.FullName) + ":" + path;
                if (!_loaded.TryGetValue(key, out asset))
                {
                    asset = type == typeof(Object) || type == typeof(TextAsset) ? ReadText(path) : null;
                    asset = asset ?? Engine.Placeholder(prefab ? typeof(GameObject) : type, null, Path.GetFileName(path));
                    _loaded[key] = asset;
                }
            }
            GameObject go = asset as GameObject;
            return component && !ReferenceEquals(go, null) ? go.GetComponent(type) : asset;
        }

        private static TextAsset ReadText(string path)
        {
            foreach (string extension in _textExtensions)
            {
                string file = Path.Combine(Engine.ResourcesPath, path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }
}

// Stand-in for Unity's Resources: views under prefabs/, text files, and blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static string rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type type)
        {
            if (_cache.TryGetValue(path, out Object cached) && cached != null && (type == null || type.IsInstanceOfType(cached))) return cached;
            Object asset = Make(path, type);
            if (asset != null) _cache[path] = asset;
            return asset;
        }

        static Object Make(string path, Type type)
        {
            string file = Path.Combine(rootPath, path + ".txt");
            if (path.StartsWith("prefabs/"))
                return File.Exists(file) ? ViewLoader.Build(File.ReadAllText(file), false)[0] : null;
            string name = Path.GetFileName(path);
            if (File.Exists(file) && (type == null || type == typeof(TextAsset)))
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            // A path with no file still gives a new blank asset of the guessed type. Unity gives
            // null for a missing asset.
            type = type ?? (path.StartsWith("sounds/", StringComparison.OrdinalIgnoreCase) ? typeof(AudioClip)
                : path.StartsWith("materials/") ? typeof(Material)
                : path.StartsWith("shaders/") ? typeof(Shader)
                : typeof(Texture2D));
            if (type.IsAbstract || type == typeof(GameObject) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        internal static void ClearCache() { _cache.Clear(); }
    }
}

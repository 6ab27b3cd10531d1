// Stand-in for UnityEngine's Resources: prefabs from Assets/Resources/<path>.json, blank placeholders for other assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static Dictionary<string, string> s_Files;
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> s_Blanks = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // A GameObject or component type reads the prefab (null when there is no file); any other asset
        // type gives a blank instance named after the path's last segment.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                var go = LoadPrefab(key);
                if (go == null || type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            if (!s_Blanks.TryGetValue((key, type), out var blank) || blank.m_Destroyed)
            {
                blank = (Object)Activator.CreateInstance(type, true);
                blank.name = path.Substring(path.Replace('\\', '/').LastIndexOf('/') + 1);
                s_Blanks[(key, type)] = blank;
            }
            return blank;
        }

        static GameObject LoadPrefab(string key)
        {
            if (s_Prefabs.TryGetValue(key, out var go)) return go;
            if (s_Files == null)
            {
                s_Files = new Dictionary<string, string>();
                var root = Engine.s_AssetsDir == null ? null : Path.Combine(Engine.s_AssetsDir, "Resources");
                if (root != null && Directory.Exists(root))
                    foreach (var f in Directory.GetFiles(root, "*.json", SearchOption.AllDirectories))
                        s_Files[Path.GetRelativePath(root, f).Replace('\\', '/')[..^5].ToLowerInvariant()] = f;
            }
            if (!s_Files.TryGetValue(key, out var file)) return null;
            return Prefabs.LoadPrefab(file, asset => s_Prefabs[key] = asset);
        }

        /// <summary>
        /// Unloads nothing and returns an operation that is already done, with progress 1; Unity
        /// frees unreferenced assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        internal static void Reset()
        {
            foreach (var go in s_Prefabs.Values) if (go != null) go.m_Destroyed = true;
            s_Prefabs.Clear();
            s_Blanks.Clear();
            s_Files = null;
        }
    }
}

// Stand-in for UnityEngine.Resources: text assets come from files in a folder (src/Resources by default), prefabs from a table the host fills (path -> component types), anything else from an optional Loader hook.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        static string s_folder;
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] s_extensions = { "", ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt" };

        /// <summary>Stub-only: prefab path -> the component types its GameObject carries (blanks filled). If the first
        /// type is a ScriptableObject subclass, Load gives an instance of it instead.</summary>
        public static Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]>();

        /// <summary>Stub-only: fallback for paths that are neither prefabs nor files.</summary>
        public static Func<string, Object> Loader;

        /// <summary>Stub-only: called with each prefab made from the Prefabs table (path, prefab), so the
        /// host can add what the prefab holds beyond its components' blanks (child objects found by path).</summary>
        public static Action<string, GameObject> PrefabBuilt;

        /// <summary>Stub-only: the folder of text assets. Default: $GAME_RESOURCES, else the nearest src/Resources
        /// above the current directory or the program's directory.</summary>
        public static string Folder
        {
            get { return s_folder ?? (s_folder = FindFolder()); }
            set { s_folder = value; s_cache.Clear(); }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            Object asset = LoadAsset(path.Replace('\\', '/'));
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>Stub-only: forgets the loaded assets (Engine.Reset calls it).</summary>
        public static void ClearCache() { s_cache.Clear(); }

        static Object LoadAsset(string path)
        {
            Object asset;
            if (s_cache.TryGetValue(path, out asset) && Object.IsAlive(asset)) return asset;
            Type[] types;
            if (Prefabs.TryGetValue(path, out types)) asset = MakePrefab(path, types ?? Type.EmptyTypes);
            else asset = LoadFile(path) ?? (Loader == null ? null : Loader(path));
            if (asset != null) s_cache[path] = asset;
            return asset;
        }

        static Object MakePrefab(string path, Type[] types)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (types.Length > 0 && typeof(ScriptableObject).IsAssignableFrom(types[0]))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(types[0]);
                if (so == null) return null;
                so.name = name;
                Engine.FillBlanks(so);
                return so;
            }
            Engine.s_assetDepth++;
            try
            {
                var go = new GameObject(name);
                foreach (Type t in types) if (t != typeof(Transform)) go.AddComponent(t);
                if (PrefabBuilt != null) PrefabBuilt(path, go);
                return go;
            }
            finally { Engine.s_assetDepth--; }
        }

        static Object LoadFile(string path)
        {
            string folder = Folder;
            if (folder == null) return null;
            foreach (string ext in s_extensions)
            {
                string file = Path.Combine(folder, path + ext);
                if (File.Exists(file))
                    return TextAsset.FromBytes(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(path));
            }
            return null;
        }

        static string FindFolder()
        {
            string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
            if (!string.IsNullOrEmpty(env)) return env;
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "src", "Resources");
                    if (Directory.Exists(candidate)) return candidate;
                }
            return null;
        }
    }
}

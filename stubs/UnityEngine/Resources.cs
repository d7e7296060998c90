// Stand-in for the game engine's Resources, written from the calls in src/. TextAssets are the
// real files under the data folder (src/Resources/); every other asset (prefab, sprite, clip,
// texture, material, video) is missing from the project and is given as a blank placeholder of
// the asked type: a placeholder prefab makes on demand the children and components asked of it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes)
        {
            data = bytes;
            content = System.Text.Encoding.UTF8.GetString(bytes);
            if (content.Length > 0 && content[0] == '\uFEFF') content = content.Substring(1);
        }
        public string text { get { return content; } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return content; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", "" };

        // Set by the host: the folder that holds the project's Resources data (src/Resources).
        public static string DataFolder { get; set; } = "Resources";

        // Host side: what a missing prefab held beyond what its placeholder makes on demand (the
        // builder fills the blank prefab when it is first loaded; the prefab is not in a scene, so
        // nothing in it wakes until it is instantiated).
        static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
        public static void RegisterPrefab(string path, Action<GameObject> build) { prefabBuilders[path] = build; }

        // Host side: the names of the assets a missing folder held, each loaded as a placeholder by LoadAll.
        static readonly Dictionary<string, string[]> folders = new Dictionary<string, string[]>();
        public static void RegisterFolder(string path, params string[] names) { folders[path] = names; }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (typeof(TextAsset).IsAssignableFrom(type)) return LoadText(path);
            var key = (path, type);
            if (cache.TryGetValue(key, out Object found) && found) return found;
            Object asset = Placeholder(path, type);
            cache[key] = asset;
            return asset;
        }

        static Object LoadText(string path)
        {
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(DataFolder, path + ext);
                if (File.Exists(file)) { var t = new TextAsset(File.ReadAllBytes(file)); t.name = Path.GetFileName(path); return t; }
            }
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var key = (path, typeof(GameObject));
                if (!cache.TryGetValue(key, out Object prefab) || !prefab)
                {
                    var go = new GameObject(name);
                    go.isPlaceholder = true;
                    go.MakeAsset();
                    prefab = go;
                    cache[key] = go;
                    if (prefabBuilders.TryGetValue(path, out Action<GameObject> build)) build(go);
                }
                if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
                return ((GameObject)prefab).GetComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(DataFolder, path);
            if (Directory.Exists(dir))
            {
                var files = new List<string>(Directory.GetFiles(dir));
                files.Sort(StringComparer.Ordinal);
                foreach (string f in files) list.Add(Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f))));
            }
            else if (folders.TryGetValue(path, out string[] names)) foreach (string n in names) list.Add(Load<T>(path + "/" + n));
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(GameObject)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            req.loaded = Load(path, type);
            EngineRuntime.AtEndOfFrame(req.Complete);
            return req;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static void UnloadAsset(Object asset) { }
    }
}

// Stand-in for the game engine's scene management, over a table of scenes that the host
// registers (name, build index, and a builder that makes the objects the scene holds).
// Loading destroys the old scene's objects except those kept with DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly int handle;
        readonly string sceneName;
        readonly int index;
        internal Scene(int handle, string name, int buildIndex) { this.handle = handle; sceneName = name; index = buildIndex; }
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        /// <summary>
        /// Unity gives the scene's real asset path. This stub always builds the path under one
        /// fixed folder.
        /// </summary>
        public string path { get { return sceneName == null ? null : "Assets/Scenes/" + sceneName + ".unity"; } }
        public bool isLoaded { get { return handle != 0; } }
        public bool IsValid() { return handle != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineRuntime.Roots()) if (go.sceneRef.handle == handle) list.Add(go);
            return list.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        class Entry { public string name; public int index; public Action build; }

        static readonly List<Entry> table = new List<Entry>();
        static Scene active;
        static int nextHandle = 1;
        static string pendingLoad;
        static readonly List<(string name, AsyncOperation op)> pendingAsync = new List<(string, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>
        /// Only one scene is ever loaded in this stub, so the count is always 1 and GetSceneAt
        /// returns the active scene for any index. Unity counts and indexes every loaded scene.
        /// </summary>
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return table.Count; } }

        // Host side: a scene of the build, and the builder that makes its objects when it loads.
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            table.RemoveAll(e => e.name == name);
            table.Add(new Entry { name = name, index = buildIndex, build = build });
        }

        public static Scene GetActiveScene() { return active; }
        public static Scene GetSceneAt(int index) { return active; }
        public static Scene GetSceneByName(string name) { return active.name == name ? active : default(Scene); }
        /// <summary>
        /// Unity returns false for a scene that is not loaded. This stub accepts any scene, even an
        /// invalid default one.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { active = scene; return true; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored. An Additive load replaces the current scene just as a Single one
        /// does, and sceneLoaded always reports Single.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Find(sceneName);
            pendingLoad = sceneName;
        }
        public static void LoadScene(int buildIndex) { LoadScene(FindIndex(buildIndex).name); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Find(sceneName);
            var op = new AsyncOperation();
            pendingAsync.Add((sceneName, op));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int buildIndex) { return LoadSceneAsync(FindIndex(buildIndex).name); }

        static Entry Find(string name)
        {
            Entry e = table.Find(x => x.name == name);
            if (e == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return e;
        }
        static Entry FindIndex(int index)
        {
            Entry e = table.Find(x => x.index == index);
            if (e == null) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded.");
            return e;
        }

        // Runs at the start of each frame: a pending LoadScene, and the progress of async loads
        // (0.9 is as far as they go while activation is held back).
        internal static void ProcessPending()
        {
            if (pendingLoad != null)
            {
                string n = pendingLoad;
                pendingLoad = null;
                Load(n);
            }
            foreach (var p in pendingAsync.ToArray())
            {
                if (p.op.progress < 0.9f) { p.op.progress = Math.Min(0.9f, p.op.progress + 0.3f); continue; }
                if (!p.op.allowSceneActivation) continue;
                pendingAsync.Remove(p);
                Load(p.name);
                p.op.Complete();
            }
        }

        // Loads a scene now: the host's start uses it for the first scene.
        public static void Load(string name)
        {
            Entry e = Find(name);
            Scene old = active;
            EngineRuntime.UnloadSceneObjects();
            if (old.IsValid()) sceneUnloaded?.Invoke(old);
            active = new Scene(nextHandle++, e.name, e.index);
            EngineRuntime.SceneForNewObjects = active;
            Time.LevelLoaded();
            EngineRuntime.BeginDeferredWake();
            try { e.build?.Invoke(); }
            finally { EngineRuntime.EndDeferredWake(); }
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

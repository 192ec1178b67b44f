// Stand-in for UnityEngine.SceneManagement and UnityEngine.Time. A scene is built by the builder
// that the Player (or a test) registers under its name with StandIn.RegisterScene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal static readonly Scene Asset = new Scene { handle = -1 };
        internal static readonly Scene None = new Scene { handle = 0 };
        internal bool IsAsset { get { return handle == -1; } }

        public string name { get { return SceneManager.NameOf(handle); } }
        public int buildIndex { get { return SceneManager.BuildIndexOf(name); } }
        public bool isLoaded { get { return SceneManager.loaded.Contains(handle) || handle == SceneManager.dontDestroyScene.handle; } }
        public bool IsValid() { return handle > 0 && isLoaded || handle == SceneManager.dontDestroyScene.handle; }
        public GameObject[] GetRootGameObjects() { var h = handle; return Runtime.SceneRoots().Where(g => g.sceneRef.handle == h).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> builderNames = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal static readonly List<int> loaded = new List<int>();
        internal static Scene dontDestroyScene = new Scene { handle = 1 };
        static int nextHandle = 2;
        static Scene active = Scene.None;


        internal static string NameOf(int handle)
        {
            if (handle == dontDestroyScene.handle) return "DontDestroyOnLoad";
            return names.TryGetValue(handle, out var n) ? n : null;
        }
        internal static int BuildIndexOf(string name) { return name == null ? -1 : builderNames.IndexOf(name); }
        internal static void Reset()
        {
            builderNames.Clear(); builders.Clear(); names.Clear(); loaded.Clear();
            active = Scene.None;
        }

        public static Scene GetActiveScene() { return active; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            active = scene;
            Runtime.SceneForNewObjects = scene;
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (var h in loaded) if (names[h] == name) return new Scene { handle = h };
            return new Scene { handle = 0 };
        }
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null || !scene.IsValid()) throw new ArgumentException("MoveGameObjectToScene needs a root object and a loaded scene");
            go.SetSceneRecursive(scene);
        }

        /// <summary>
        /// An index outside the list throws here, while Unity logs an error instead.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadScene(builderNames[sceneBuildIndex], LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(builderNames[sceneBuildIndex], mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(builderNames[sceneBuildIndex], LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(builderNames[sceneBuildIndex], mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation op = null;
            int requested = Time.frameCount;
            op = new AsyncOperation(() =>
            {
                if (Time.frameCount <= requested || !op.allowSceneActivation) { op.progressValue = 0.9f; return false; }
                Load(sceneName, mode);
                return true;
            });
            return op;
        }
        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var h in loaded.ToArray()) Unload(h);
            var scene = new Scene { handle = nextHandle++ };
            names[scene.handle] = sceneName;
            loaded.Add(scene.handle);
            var previous = Runtime.SceneForNewObjects;
            Runtime.SceneForNewObjects = scene;
            try { builders[sceneName](); }
            finally { Runtime.SceneForNewObjects = previous; }
            if (mode == LoadSceneMode.Single || active == Scene.None) SetActiveScene(scene);
        }
        static void Unload(int handle)
        {
            loaded.Remove(handle);
            foreach (var root in Runtime.SceneRoots().Where(g => g.sceneRef.handle == handle).ToArray()) Runtime.DestroyNow(root);
            if (active.handle == handle) SetActiveScene(loaded.Count > 0 ? new Scene { handle = loaded[0] } : Scene.None);
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var scene = GetSceneByName(sceneName);
            // Unloading the last loaded scene goes ahead here, while Unity refuses it and returns
            // null.
            if (!scene.IsValid()) return null;
            int requested = Time.frameCount;
            return new AsyncOperation(() =>
            {
                if (Time.frameCount <= requested) return false;
                if (loaded.Contains(scene.handle)) Unload(scene.handle);
                return true;
            });
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        internal static float step = 1f / 30f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// The setter takes any value, while Unity rejects values outside 0 to 100 with an error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = step;
            realtimeSinceStartup += step;
            // deltaTime is always the fixed step times timeScale, and realtimeSinceStartup grows
            // by that same step, while in Unity both follow measured frame time.
            deltaTime = step * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = unscaledDeltaTime = 0f; frameCount = 0; timeScale = 1f; }
    }
}

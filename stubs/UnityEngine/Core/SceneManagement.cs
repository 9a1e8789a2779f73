// Stand-in for UnityEngine.SceneManagement (the Unity engine). Scenes are not written: the host
// registers a builder per scene name (the objects the scene holds); loading one destroys the
// current scene's objects (but those kept by DontDestroyOnLoad) at the end of the frame and builds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string sceneName;
        internal int index;

        public string name
        {
            get { return sceneName; }
        }

        public int buildIndex
        {
            get { return index; }
        }

        public string path
        {
            // The path is built from the name with a fixed folder, not read from the build list as
            // Unity does.
            get { return "Assets/Scenes/" + sceneName + ".unity"; }
        }

        public bool isLoaded
        {
            get { return sceneName != null; }
        }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

        public bool IsValid()
        {
            return sceneName != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            // Every root the host holds is returned, whatever scene this is, including objects
            // kept by DontDestroyOnLoad, which Unity puts in a separate scene.
            return Host.Roots();
        }
    }

    public static class SceneManager
    {
        private static readonly List<string> buildScenes = new List<string>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Scene active = new Scene { sceneName = "", index = -1 };
        private static string pending;
        private static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount
        {
            // Always 1 here, unlike Unity, which counts every loaded scene.
            get { return 1; }
        }

        public static int sceneCountInBuildSettings
        {
            get { return buildScenes.Count; }
        }

        internal static void Register(string name, Action build)
        {
            if (!buildScenes.Contains(name)) buildScenes.Add(name);
            builders[name] = build;
        }

        internal static void ResetScenes()
        {
            buildScenes.Clear();
            builders.Clear();
            active = new Scene { sceneName = "", index = -1 };
            pending = null;
            pendingOps.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static Scene GetSceneByName(string name)
        {
            int i = buildScenes.IndexOf(name);
            // Any name in the build list gives a valid scene here, loaded or not; Unity searches
            // only loaded scenes.
            return i < 0 ? new Scene() : new Scene { sceneName = name, index = i };
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < buildScenes.Count ? new Scene { sceneName = buildScenes[buildIndex], index = buildIndex } : new Scene();
        }

        public static Scene GetSceneAt(int index)
        {
            // The index is ignored and the active scene returned.
            return active;
        }

        public static bool SetActiveScene(Scene scene)
        {
            // The active scene is not changed and activeSceneChanged is not raised, unlike Unity.
            return scene.IsValid();
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            // The mode is ignored, so Additive also replaces the current scene, which Unity keeps
            // loaded.
            pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            LoadScene(buildScenes[sceneBuildIndex], mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            AsyncOperation op = new AsyncOperation();
            if (pending == null) return null;
            pendingOps.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return sceneBuildIndex >= 0 && sceneBuildIndex < buildScenes.Count ? LoadSceneAsync(buildScenes[sceneBuildIndex]) : null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return LoadSceneAsync(sceneBuildIndex);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            // Nothing is unloaded; the operation is done at once.
            op.CompleteInternal();
            return op;
        }

        /// <summary>Builds a scene now (the host's start, or a test).</summary>
        internal static void LoadNow(string sceneName)
        {
            Scene previous = active;
            foreach (GameObject root in Host.Roots())
            {
                if (!root.dontDestroyOnLoad) Object.DestroyImmediate(root);
            }
            if (previous.IsValid() && previous.name != "" && sceneUnloaded != null) sceneUnloaded(previous);
            active = new Scene { sceneName = sceneName, index = buildScenes.IndexOf(sceneName) };
            Time.LevelLoaded();
            builders[sceneName]();
            if (activeSceneChanged != null) activeSceneChanged(previous, active);
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            AsyncOperation[] ops = pendingOps.ToArray();
            pendingOps.Clear();
            LoadNow(name);
            foreach (AsyncOperation op in ops) op.CompleteInternal();
        }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class Host
    {
        /// <summary>Adds a scene to the build list with the builder that creates the objects it holds.</summary>
        public static void RegisterScene(string name, Action build)
        {
            SceneManagement.SceneManager.Register(name, build);
        }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(string name)
        {
            SceneManagement.SceneManager.LoadNow(name);
        }
    }
}

// The host-facing class of the engine stand-in, continued: the asset registry (prefab builders and
// assets that the start or a test registers), the project's asset files, blank placeholders for
// art, the player's folders, and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static partial class Host
    {
        private static readonly Dictionary<string, Func<Object>> assetFactories = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> assetCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly string[] textExtensions = { "", ".txt", ".json", ".bytes", ".xml", ".csv", ".lua" };

        /// <summary>Folders whose files are the project's assets ("Assets/..." paths resolve under each; Resources paths under each Assets/Resources).</summary>
        public static readonly List<string> AssetRoots = new List<string>();

        /// <summary>Everything the program logged, in order.</summary>
        public static readonly List<KeyValuePair<LogType, string>> Logs = new List<KeyValuePair<LogType, string>>();

        /// <summary>Where the log goes besides Logs (the start prints it; tests keep it quiet).</summary>
        public static Action<LogType, string> LogWriter;

        internal static void AddLog(LogType type, string text)
        {
            Logs.Add(new KeyValuePair<LogType, string>(type, text));
            if (LogWriter != null) LogWriter(type, text);
        }

        /// <summary>Sets the folders behind Application.persistentDataPath, streamingAssetsPath and dataPath.</summary>
        public static void SetFolders(string persistentDataPath, string streamingAssetsPath, string dataPath)
        {
            Application.persistentDataPath = persistentDataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
            Application.dataPath = dataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Forget();
        }

        public static void SetPlatform(RuntimePlatform platform)
        {
            Application.platform = platform;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // ---------------- registry ----------------
        /// <summary>Registers an asset under a path (a Resources path or an "Assets/..." bundle path).</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            assetFactories[Normalize(path)] = () => asset;
        }

        /// <summary>Registers a prefab: built on first load as a template holding these components, with blank placeholders in their unset fields.</summary>
        public static void RegisterPrefab(string path, params Type[] components)
        {
            RegisterPrefab(path, root =>
            {
                foreach (Type t in components) root.AddComponent(t);
            });
        }

        /// <summary>Registers a prefab whose objects the given action adds to the root; unset fields get blank placeholders afterwards.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            assetFactories[Normalize(path)] = () => BuildPrefab(name, build);
        }

        /// <summary>Builds a prefab template (an asset: no life cycle until instantiated).</summary>
        public static GameObject BuildPrefab(string name, Action<GameObject> build)
        {
            return AsAsset(() =>
            {
                GameObject root = new GameObject(name);
                build(root);
                FillPlaceholders(root);
                return root;
            });
        }

        private static string Normalize(string path)
        {
            path = path.Replace('\\', '/');
            string ext = Path.GetExtension(path);
            if (ext == ".prefab" || ext == ".asset" || ext == ".mat" || ext == ".png" || ext == ".jpg") path = path.Substring(0, path.Length - ext.Length);
            return path;
        }

        internal static Object LoadAsset(string path, Type type, bool resources)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = Normalize(path);
            Object cached;
            if (assetCache.TryGetValue(key + "|" + type.FullName, out cached) && cached) return cached;
            Object found = null;
            Func<Object> factory;
            if (assetFactories.TryGetValue(key, out factory))
            {
                found = factory();
                if (!type.IsInstanceOfType(found))
                {
                    GameObject go = found as GameObject;
                    found = go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
                }
            }
            if (found == null && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                string file = FindFile(path, resources);
                if (file != null) found = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (found == null && IsArt(type)) found = Placeholder(type, Path.GetFileNameWithoutExtension(path));
            if (found != null) assetCache[key + "|" + type.FullName] = found;
            return found;
        }

        internal static Object[] LoadAllAssets(string path, Type type)
        {
            string prefix = Normalize(path).TrimEnd('/') + "/";
            List<Object> found = new List<Object>();
            foreach (string key in assetFactories.Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToArray())
            {
                Object o = LoadAsset(key, type, true);
                if (o != null) found.Add(o);
            }
            return found.ToArray();
        }

        private static string FindFile(string path, bool resources)
        {
            foreach (string root in AssetRoots)
            {
                string baseDir = resources ? Path.Combine(root, "Assets", "Resources") : root;
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(baseDir, path + ext);
                    if (File.Exists(file)) return file;
                }
            }
            return null;
        }

        private static void ResetAssets()
        {
            assetFactories.Clear();
            assetCache.Clear();
            Logs.Clear();
            AssetBundle.ForgetAll();
            PlayerPrefs.Forget();
            Application.ResetEvents();
            SceneManagement.SceneManager.ResetScenes();
        }

        // ---------------- placeholders ----------------
        /// <summary>An art type (material, texture, sprite, clip, font...): missing art is a blank placeholder.</summary>
        internal static bool IsArt(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && type.Assembly == typeof(Object).Assembly && !type.IsAbstract
                && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(Object)
                && type != typeof(TextAsset) && !typeof(AssetBundle).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>A blank asset of the type, named after what asked for it.</summary>
        public static Object Placeholder(Type type, string name)
        {
            Object o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

        /// <summary>Fills every unset serialized field shown in the inspector of the object's behaviours (and its children's) with a blank placeholder named after the field.</summary>
        public static void FillPlaceholders(GameObject root)
        {
            FillPlaceholders(root, 0);
        }

        private static void FillPlaceholders(GameObject root, int depth)
        {
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                FillObject(mb, mb.GetType(), mb.gameObject, depth);
            }
        }

        private static void FillObject(object target, Type type, GameObject owner, int depth)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A field hidden from the inspector was never set in a prefab: it stays as the code leaves it.
                    if (!Cloner.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    object value = f.GetValue(target);
                    if (value is Object ? (Object)value != null : value != null) continue;
                    object made = MakePlaceholder(f.FieldType, f.Name, owner, depth);
                    if (made != null) f.SetValue(target, made);
                }
            }
        }

        private static object MakePlaceholder(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject))
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                return child;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || depth > 2) return null;
                GameObject child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                Component c = typeof(Transform).IsAssignableFrom(type) ? child.AddComponent(type) : child.AddComponent(type);
                if (c is MonoBehaviour) FillPlaceholders(child, depth + 1);
                return c;
            }
            if (IsArt(type)) return Placeholder(type, name);
            if (typeof(TextAsset) == type) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && depth <= 2)
            {
                ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = name;
                FillObject(so, type, owner, depth + 1);
                return so;
            }
            if (Cloner.IsSerializableClass(type) && !type.IsAbstract && !type.IsValueType && depth <= 2 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object o = Activator.CreateInstance(type, true);
                FillObject(o, type, owner, depth + 1);
                return o;
            }
            return null;
        }
    }
}

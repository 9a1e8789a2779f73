// Stand-in for UnityEngine.Resources, AssetBundle, TextAsset and ScriptableObject (the Unity engine).
// Assets come from the host's registry (prefab builders, assets a test or the start registers) and
// from the project's asset files (text assets: JSON, level data); art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public long dataSize
        {
            get { return data.Length; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Host.Call(so, "Awake");
            Host.Call(so, "OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            return type == null ? null : CreateInstance(type);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }

        /// <summary>
        /// This request is already done when it is returned, while Unity's Resources.LoadAsync
        /// finishes on a later frame.
        /// </summary>
        internal ResourceRequest(Object asset)
        {
            this.asset = asset;
            CompleteInternal();
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.LoadAsset(path, typeof(Object), true);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Host.LoadAsset(path, systemTypeInstance, true);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Host.LoadAsset(path, typeof(T), true) as T;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load<T>(path));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Host.LoadAllAssets(path, typeof(T)).OfType<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return Host.LoadAllAssets(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            return Host.LoadAllAssets(path, systemTypeInstance);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new ResourceRequest(null);
        }

        /// <summary>
        /// Nothing is freed here; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string assetBundleName)
        {
            return new string[0];
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            return new string[0];
        }

        public string[] GetAllAssetBundles()
        {
            return new string[0];
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return new Hash128();
        }
    }

    public struct Hash128
    {
        public override string ToString()
        {
            return "00000000000000000000000000000000";
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; }
    }

    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        internal static void ForgetAll()
        {
            loaded.Clear();
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return false; }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return LoadFromFile(path, 0u, 0ul);
        }

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            return LoadFromFile(path, crc, 0ul);
        }

        /// <summary>
        /// The file is never read, and crc and offset are ignored. A missing path still gives a
        /// bundle, where Unity returns null.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileName(path ?? "");
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return LoadFromFile("memory");
        }

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            return LoadFromFile("memory");
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.assetBundle = LoadFromFile(path);
            Host.Schedule(0f, true, request.CompleteInternal);
            return request;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
        {
            return LoadFromFileAsync(path);
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return LoadFromFileAsync("memory");
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in loaded) b.destroyed = true;
            loaded.Clear();
        }

        public static AssetBundle[] GetAllLoadedAssetBundles()
        {
            return loaded.ToArray();
        }

        public bool Contains(string name)
        {
            return Host.LoadAsset(name, typeof(Object), false) != null;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        /// <summary>
        /// Assets come from the host's registry whatever bundle is asked, while Unity looks only
        /// inside this bundle.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest { name = name };
            return Host.LoadAsset(name, type, false);
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.asset = LoadAsset(name, type);
            request.allAssets = request.asset == null ? new Object[0] : new[] { request.asset };
            Host.Schedule(0f, true, request.CompleteInternal);
            return request;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return new T[0];
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public string[] GetAllScenePaths()
        {
            return new string[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            destroyed = true;
        }
    }
}

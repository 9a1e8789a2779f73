/*
 * Loads Unity asset bundles from the streaming assets bundles folder and caches each opened bundle
 * under its file name. The blocking and coroutine loaders both read the dependency manifest once.
 * Each loads every dependency recursively before the bundle itself. Both share the loadedBundles
 * cache, so a bundle opened one way is reused by the other. Init routes sprite atlas requests into
 * the blocking path, while LoadAtlasAnsync can open the atlas bundles ahead of time. Unloading
 * drops one cache entry and leaves its dependencies loaded.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.IO;


using UnityEngine.SceneManagement;

//资源管理
public static class BundleUnit
{
    //图集
    public static void Init()
    {

        // Unity raises atlasRequested when a sprite needs an atlas that is not loaded yet, and the
        // tag is turned into the atlas asset path and loaded synchronously. On a null result the
        // callback is never invoked.
        UnityEngine.U2D.SpriteAtlasManager.atlasRequested += (tag, action) =>
        {
            Debug.Log("atlasRequested : " + tag);
            var path = "Assets/Res/Atlas/High/" + tag + ".spriteatlas";
            var atlas = LoadBundle<UnityEngine.U2D.SpriteAtlas>(path);
            if (atlas == null) {
                Debug.Log("atlasRequested : " + path + " IS NULL");
                return;
            }
            action(atlas);
        };
    }

    /// <summary>
    /// Opens the bundles for four atlases one after another, each nested coroutine finishing before
    /// the next starts. Afterwards the atlasRequested handler finds them in the cache instead of
    /// reading files.
    /// </summary>
    public static IEnumerator LoadAtlasAnsync() {


        yield return LoadBundleRequest(AtlasPath("commons0"));
        yield return LoadBundleRequest(AtlasPath("commons2"));
        yield return LoadBundleRequest(AtlasPath("scenes_mainscene_0"));
        yield return LoadBundleRequest(AtlasPath("scenes_mainscene_2"));

    }

    public static string AtlasPath(string tag) {
        return "Assets/Res/Atlas/High/" + tag + ".spriteatlas" ;
    }

    //获取 Asset Bundle名字
    public static string GetBundleNames(string assetPath)
    {
    

        var dir = assetPath.Substring(0,assetPath.LastIndexOf('/')+1);


        //Assets/Res/Images 底下的资源不用 BundleName
        if (dir.StartsWith("Assets/Res/Images/"))
        {
            return null;
        }

        //Shaders按目录打一个包
        string name;
        if (dir.StartsWith("Assets/Res/Shaders/"))
        {
            // Every asset under one shader folder maps to the same bundle, e.g.
            // Assets/Res/Shaders/Sub/a.shader gives shaders_sub.unity3d.
            name = dir ;
        }
        else
        {
            name = Path.Combine(dir, Path.GetFileNameWithoutExtension(assetPath));
        }
        
        // Drops the 11-character Assets/Res/ prefix, e.g.
        // Assets/Res/Atlas/High/commons0.spriteatlas becomes Atlas/High/commons0, and then
        // atlas_high_commons0.unity3d after the next two lines.
        name = name.Substring(11);
        name = name.TrimEnd('/').Replace('/', '_').Replace(' ', '_').ToLower();

        name += ".unity3d";
        return name;
    }


    public static AssetBundleManifest manifest;
    /// <summary>
    /// Set by LoadBundleRequest to the bundle it last resolved, or to null when that load failed.
    /// </summary>
    public static AssetBundle bundle;

    /// <summary>
    /// Maps a bundle file name to the opened bundle. A null value marks a failed load; it is
    /// removed and retried on the next request for that name.
    /// </summary>
    public static Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
    public static void LoadManifest()
    {
        if (manifest != null) return;

        Debug.Log("LoadManifest !!! ");


        string mainfest_path = Application.streamingAssetsPath + "/bundles/" + "bundles";
        AssetBundle mainfest_bundle = AssetBundle.LoadFromFile(mainfest_path);
        if (mainfest_bundle == null) {
            Debug.LogError("LoadManifest NULL AT --- " + mainfest_path);
            return;
        }

        manifest = mainfest_bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

        // Unload(false) frees the manifest bundle but keeps the loaded AssetBundleManifest object
        // usable.
        mainfest_bundle.Unload(false);
        mainfest_bundle = null;
       
    }


    //加载图集
    public static T LoadBundle<T>(string resourcePath) where T : UnityEngine.Object
    {

         
        string bundleName = GetBundleNames(resourcePath);
       
        // Ensures the bundle and its dependencies are opened and cached before the asset is looked
        // up by its full path.
        LoadBundleWithBundleName(bundleName);
        var ab = loadedBundles[bundleName];
        if (ab == null) {
            Debug.Log("AssetBundle " + bundleName + " null");
            loadedBundles.Remove(bundleName);
            return null;
        }
        T result = null;
        try {

            result = ab.LoadAsset<T>(resourcePath);
            
        } catch (System.Exception ex) {
            Debug.Log("LoadAsset Exception : " + resourcePath);
            result = null;
        }
      
        return result;

    }

    public static void LoadBundleWithBundleName(string bundleName)
    {
       
        // A cached non-null bundle is reused. A cached null from an earlier failure is removed so
        // the file is tried again.
        if (loadedBundles.ContainsKey(bundleName) && loadedBundles[bundleName] != null)
        {
            return;
        }
        else
        {

            if (loadedBundles.ContainsKey(bundleName)) {
                loadedBundles.Remove(bundleName);
            }
            
        }
        LoadManifest();

        // Dependencies load first, depth first, through this same cache, so shared ones open only
        // once.
        foreach (var item in manifest.GetAllDependencies(bundleName))
        {
            LoadBundleWithBundleName(item);
        }

        var bundle_path = Application.streamingAssetsPath + "/bundles/" + bundleName;


        try {
            
            Debug.Log("加载资源 : " + bundle_path);
            var ab = AssetBundle.LoadFromFile(bundle_path);
            loadedBundles.Add(bundleName, ab);
            Debug.Log("加载资源完成 : " + bundle_path);

        }catch(System.Exception ex) {

            // On an exception a message box asks for a reinstall, and no cache entry is added for
            // this name.
            MessageBox.ShowMessageBox("加载资源出错，请重新安装客户端 : " + bundle_path, null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);

        }
        
        

    }

    public static void UnLoadBundleWithBundleName(string bundleName) {

        LoadManifest();

        if (!loadedBundles.ContainsKey(bundleName))
        {
            return;
        }
        else
        {
            if (loadedBundles.ContainsKey(bundleName))
            {
                // Unload(true) also destroys objects already loaded from this bundle, while
                // bundles it depends on stay loaded.
                loadedBundles[bundleName].Unload(true);
                loadedBundles.Remove(bundleName);


                Debug.Log("Remove Bundle --- " + bundleName);

            }
            
        }

    }

    public static void UnLoadBundle(string path)
    {
        var bundleName = GetBundleNames(path);
        if (!loadedBundles.ContainsKey(bundleName))
        {
            return;
        }
        else
        {
            if (loadedBundles.ContainsKey(bundleName))
            {
                loadedBundles[bundleName].Unload(true);
                loadedBundles.Remove(bundleName);


                Debug.Log("Remove Bundle --- " + bundleName);

            }
            
        }
    }

    public static IEnumerator LoadBundleRequest(string resourcePath)
    {

        string bundleName = GetBundleNames(resourcePath);

        yield return LoadBundleWithBundleNameAsync(bundleName);

        // The nested load leaves an entry for this name, which is null if the file could not be
        // opened.
        var ab = loadedBundles[bundleName];
        if (ab == null)
        {
            Debug.Log("AssetBundle " + bundleName + " null");
            loadedBundles.Remove(bundleName);
            bundle = null;
            yield break;
        }
        else {

            bundle = ab;
        }


    }

    public static IEnumerator LoadBundleWithBundleNameAsync(string bundleName)
    {

        if (loadedBundles.ContainsKey(bundleName) )
        {
            if (loadedBundles[bundleName] != null) {
                yield break;
            }

            loadedBundles.Remove(bundleName);
        }

        LoadManifest();

        // Dependencies are awaited one at a time, so this bundle opens only after all of them are
        // cached.
        string[] dependents = manifest.GetAllDependencies(bundleName);
        for (int i = 0; i < dependents.Length; i++)
        {
            var dependentName = dependents[i];
            yield return LoadBundleWithBundleNameAsync(dependentName);

        }


        var bundle_path = Application.streamingAssetsPath + "/bundles/" + bundleName;

        Debug.Log("异步加载资源 : " + bundle_path);
       
        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(bundle_path);
        yield return req;


        // Another coroutine may have added the same name while this one waited, so a loaded entry
        // is kept and a null entry is replaced rather than added twice.
        if (loadedBundles.ContainsKey(bundleName))
        {
            if (loadedBundles[bundleName] != null) {
                yield break;
            }

            loadedBundles.Remove(bundleName);

        }
        loadedBundles.Add(bundleName, req.assetBundle);

        Debug.Log("异步加载资源完成 : " + bundle_path);

    }



    public static string assets_path()
    {
        return Application.streamingAssetsPath;
    }

}

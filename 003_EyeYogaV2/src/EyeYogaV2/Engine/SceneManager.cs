/*
 * Switches between one persistent main scene and at most one play scene. Each is instantiated from
 * a prefab in an asset bundle under a new root GameObject. The main scene is built once, kept in
 * static fields and only hidden while a play scene runs. At the start of each switch,
 * unload_current_scence destroys the current play scene and releases its bundle. mainSceneInfo
 * must be set before load_main, and load_other needs the main scene loaded first because it hides
 * mainscene_root.
 */
using EyeYogaV2.Bahaviour;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace EyeYogaV2.Engine
{
    public class SceneManager : MonoBehaviour
    {
        /// <summary>
        /// Set to 1 by load_other_async and not changed elsewhere in this class.
        /// </summary>
        public static int state = 0;
        /// <summary>
        /// Must be assigned before load_other_async runs, because it writes a loading message into
        /// this text.
        /// </summary>
        public static Text text;

        //// main scene
        public static bool mainscene_loaded = false;
        /// <summary>
        /// The root, prototype and instance of the main scene persist across play scenes;
        /// mainscene_loaded stops them from being built twice.
        /// </summary>
        public static GameObject mainscene_root = null;
        public static AssetBundle mainscene_ab = null;
        public static GameObject mainscene_proto = null;
        public static GameObject mainscene_curr = null;

        // other scenes, or play scenes
        public static GameObject game_root = null;
        public static AssetBundle game_ab = null;
        public static GameObject game_proto = null;
        public static GameObject game_curr = null;
        /// <summary>
        /// Bundle name of the current play scene, kept so that unload_current_scence can release
        /// that bundle.
        /// </summary>
        public static string game_ab_name = null;
        public static Dictionary<string, GameObject> game_proto_list = new Dictionary<string, GameObject>();
        /// <summary>
        /// Emptied by unload_current_scence_assets, which unloads every bundle it holds.
        /// </summary>
        public static Dictionary<string, AssetBundle> game_ab_list = new Dictionary<string, AssetBundle>();
        public static Dictionary<string, GameObject> game_curr_list = new Dictionary<string, GameObject>();

        /// <summary>
        /// Each load_main and load_other moves currentSceneInfo into lastSceneInfo before replacing
        /// it.
        /// </summary>
        public static SceneInfo currentSceneInfo;
        public static SceneInfo lastSceneInfo;
        public static SceneInfo mainSceneInfo;

        /// <summary>
        /// Scenes with separate 16:9 and 4:3 prefab variants; get_scene_path chooses one by screen
        /// shape.
        /// </summary>
        static string[] array_SceneName = new string[]{
            "sjjx_dazhuankuai",
            "stardetective"
        };

        static string[] array_SceneName_3d = new string[]{
            "fusioncheck",
            "fusionplayer",
            "lts_bianshishibiao",
            "lts_jianshuiguo",
            "lts_lianliankan",
            "lts_qingwaguohe",
            "lts_tetris",
            "lts_zhaoyuanjin",
            "rhs_dongtaishicharonghe",
            "rhs_tetris",
            "rhs_tuxiang3dyundong",
            "rhs_weixiaogou",
            "rhs_zhaoxiangtong",
            "simultaneousplayer",
            "simultaneousvisioncheck",
            "stereopsischeck",
            "stereopsisplayer",
            "tss_dacaidan",
            "tss_happyshooting",
            "tss_kuangtaodongwu",
            "tss_sheqiqiu",
            "tss_tetris",
            "tss_zhaopipei"
        };



        /// <summary>
        /// "mainscene" goes to the main scene. Any other name is looked up through BLL, and a name
        /// with no SceneInfo is ignored, so the current scene stays. Joystick actions are cleared
        /// only when a play scene is actually about to load.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            // 释放正在播放的拉伸音频
            TipsController.StopPlay();

            if (sceneName == "mainscene")
            {
                load_main();
            }
            else
            {
                SceneInfo info = BLL.GetSceneInfo(sceneName);
                if (info != null)
                {
                    JoystickWatcher.RemovAllAction();
                    load_other(info);
                }
            }
        }

        public static void BackToMain()
        {
            TreatManager.BackToMain();
        }

        /// <summary>
        /// Tears down any play scene first. On first use it builds the main scene from its bundle;
        /// on every call it shows the main scene.
        /// </summary>
        public static void load_main()
        {
            unload_current_scence();
            lastSceneInfo = currentSceneInfo;
            currentSceneInfo = mainSceneInfo;
            if (!mainscene_loaded)
            {
                mainscene_root = new GameObject(mainSceneInfo.sceneName);
                mainscene_proto = BundleUnit.LoadBundle<GameObject>(get_scene_path(mainSceneInfo.sceneName));
                mainscene_curr = GameObject.Instantiate(mainscene_proto, mainscene_root.transform);
                mainscene_curr.name = "main";
                mainscene_loaded = true;
            }
            mainscene_root.SetActive(true);
            BVController.IsMainSceneActive = true;
        }

        /// <summary>
        /// Coroutine version of load_main that yields while first the bundle and then the prefab
        /// load. It takes its path from Setting.pathMainScene, not from get_scene_path, and finds
        /// the bundle in BundleUnit.loadedBundles by name.
        /// </summary>
        public static IEnumerator load_main_async()
        {
            unload_current_scence();
            lastSceneInfo = currentSceneInfo;
            currentSceneInfo = mainSceneInfo;
            if (!mainscene_loaded)
            {
                mainscene_root = new GameObject(mainSceneInfo.sceneName);

                yield return BundleUnit.LoadBundleRequest(Setting.pathMainScene);
                
                var ab = BundleUnit.loadedBundles[BundleUnit.GetBundleNames(Setting.pathMainScene)];

                AssetBundleRequest request = ab.LoadAssetAsync<GameObject>(Setting.pathMainScene);
                
                yield return request;

                mainscene_proto = request.asset as GameObject;
                mainscene_curr = GameObject.Instantiate(mainscene_proto, mainscene_root.transform);
                mainscene_curr.name = "main";
                mainscene_loaded = true;
            }
            mainscene_root.SetActive(true);
            BVController.IsMainSceneActive = true;
        }


        /// <summary>
        /// Rebuilds the main scene from the prototype kept by an earlier load, without touching any
        /// bundle, so mainscene_proto must already be set. Destroy takes effect at the end of the
        /// frame, so the old and new roots exist side by side until then.
        /// </summary>
        public static void reload_main()
        {
            GameObject.Destroy(mainscene_root);
            GameObject root = new GameObject(mainSceneInfo.sceneName);
            mainscene_curr = GameObject.Instantiate(mainscene_proto, root.transform);
            mainscene_curr.name = "main";
            mainscene_loaded = true;
            mainscene_root = root;
            mainscene_root.SetActive(true);

            BVController.IsMainSceneActive = true;
        }


        /// <summary>
        /// Hides the main scene and replaces any play scene with the one described by info.
        /// mainscene_root must exist from an earlier main scene load.
        /// </summary>
        public static void load_other(SceneInfo info)
        {
            unload_current_scence();
            mainscene_root.SetActive(false);
            BVController.IsMainSceneActive = false;
            lastSceneInfo = currentSceneInfo;
            currentSceneInfo = info;
            // Runs after currentSceneInfo has changed, so the UI sees the new scene.
            BVController.UI.SetState();
            string path = get_scene_path(info.prefabName);
            Debug.Log("加载场景:" + path);
            game_root = new GameObject(info.prefabName);
            // The sound controller sits on the root, so it is destroyed together with the play
            // scene.
            game_root.AddComponent<GameSoundController>();
            // Recorded before loading so that the next unload_current_scence can release this
            // bundle.
            game_ab_name = BundleUnit.GetBundleNames(path);
            game_proto = BundleUnit.LoadBundle<GameObject>(path);
            game_curr = GameObject.Instantiate(game_proto, game_root.transform);
            game_curr.name = "main";
        }

        /// <summary>
        /// Coroutine that shows a loading message, switches currentSceneInfo, and loads the play
        /// scene's bundle and prototype while yielding. It ends with game_proto set and creates no
        /// instance. It reads the asset from BundleUnit.bundle rather than looking the bundle up by
        /// name.
        /// </summary>
        public static IEnumerator load_other_async(SceneInfo info)
        {
            state = 1;
            text.text = "正在加载训练场景...";
            unload_current_scence();
            mainscene_root.SetActive(false);
            BVController.IsMainSceneActive = false;
            lastSceneInfo = currentSceneInfo;
            currentSceneInfo = info;
            string path = get_scene_path(info.prefabName);
            Debug.Log("加载场景:" + path);
            game_root = new GameObject(info.prefabName);
            game_ab_name = BundleUnit.GetBundleNames(path);
            yield return BundleUnit.LoadBundleRequest(path);

            var request = BundleUnit.bundle.LoadAssetAsync<GameObject>(path);
            yield return request;
            game_proto = request.asset as GameObject;
        }

        /// <summary>
        /// Maps a scene name to its prefab path; only names listed in array_SceneName get an aspect
        /// subfolder.
        /// </summary>
        public static string get_scene_path(string sceneName)
        {
            string path = string.Empty;

            // Requests for "visualchack" are served by the "visualchack1" prefab.
            if (sceneName == "visualchack")
                sceneName = "visualchack1";

            if (array_SceneName.Contains(sceneName))
            {
                float rate = (float)Screen.width / (float)Screen.height;
                float abs_16_9 = Mathf.Abs(1.78f - rate);
                float abs_4_3 = Mathf.Abs(1.33f - rate);
                string subPath = string.Empty;
                // Example: 1920x1080 gives a ratio of 1.778, which is 0.002 from 1.78 and 0.448
                // from 1.33, so "16_9" is chosen; 1024x768 gives "4_3". A ratio equally far from
                // both, about 1.555, goes to "4_3" because the test is strict.
                if (abs_16_9 < abs_4_3)
                    subPath = "16_9";
                else
                    subPath = "4_3";
                path = "Assets/Res/Prefabs/Scenes/" + subPath + "/" + sceneName + ".prefab";
            }
            else
            {
                path = "Assets/Res/Prefabs/Scenes/" + sceneName + ".prefab";
            }
            return path;
        }

        /// <summary>
        /// Releases the play scene's root, then its bundle, then its instance; a part that is null
        /// is skipped.
        /// </summary>
        public static void unload_current_scence()
        {
            // 释放全局变量
            if (game_root != null)
            {
                // Deactivating first hides the scene at once, since Destroy only takes effect at
                // the end of the frame.
                game_root.SetActive(false);
                GameObject.Destroy(game_root);
                game_root = null;
            }
            // The bundle is released only when a prototype was loaded from it.
            if (game_proto != null)
            {
                BundleUnit.UnLoadBundleWithBundleName(game_ab_name);
            }
            if (game_curr != null)
            {
                // DestroyImmediate with asset destruction allowed removes the instance within this
                // call.
                GameObject.DestroyImmediate(game_curr, true);
                game_curr = null;
            }
        }

        /// <summary>
        /// Unload(true) also destroys every asset loaded from these bundles, including assets still
        /// in use.
        /// </summary>
        public static void unload_current_scence_assets()
        {
            Debug.Log("unload_current_scence_assets ---- start ");
            foreach (KeyValuePair<string, AssetBundle> ele in game_ab_list)
            {
                ele.Value.Unload(true);
            }
            game_ab_list.Clear();
            Debug.Log("unload_current_scence_assets ---- finish ");
        }

        /// <summary>
        /// No trailing slash, unlike GetPersistentPath.
        /// </summary>
        public static string GetSceneAssetsPath()
        {
            return GetStreamingAssetPath() + "/Scenes";
        }

        /// <summary>
        /// EyeYogaV2 持久化缓存目录
        /// </summary>
        /// <returns></returns>
        public static string GetPersistentPath()
        {
            return Application.persistentDataPath + "/EyeYogaV2/";
        }

        /// <summary>
        /// 游戏资源目录
        /// </summary>
        /// <returns></returns>
        public static string GetStreamingAssetPath()
        {
            return Application.streamingAssetsPath;
        }

        /// <summary>
        /// Needs currentSceneInfo to be set; the folder is named after sceneName, not prefabName.
        /// </summary>
        public static string GetCurrentSceneAssetsPath()
        {
            return GetSceneAssetsPath() + "/" + currentSceneInfo.sceneName;
        }

        /// <summary>
        /// Instantiates Assets/Res/Prefabs/Other/&lt;sceneName&gt;/&lt;assetsName&gt;.prefab under
        /// game_root, so the object is destroyed with the play scene. game_root and
        /// currentSceneInfo must be set.
        /// </summary>
        public static GameObject LoadSceneAssets(string assetsName)
        {
            Debug.Log("LoadSceneAssets ---- " + assetsName);
            GameObject obj = GameObject.Instantiate(BundleUnit.LoadBundle<GameObject>("Assets/Res/Prefabs/Other/" + currentSceneInfo.sceneName + "/" + assetsName + ".prefab"),game_root.transform);
            return obj;
        }

        /// <summary>
        /// Clears BundleUnit's cache, then unloads every bundle with false, which drops the bundles
        /// but keeps assets already loaded from them. Resetting mainscene_loaded makes the next
        /// load_main rebuild the main scene, and TreatManager.IsLogin is cleared.
        /// </summary>
        public static void UnloadMainScene()
        {
            BundleUnit.loadedBundles.Clear();

            AssetBundle.UnloadAllAssetBundles(false);

            if (mainscene_root != null)
            {
                GameObject.Destroy(mainscene_root);
                mainscene_root = null;
            }
            if (mainscene_curr != null)
            {
                GameObject.Destroy(mainscene_curr);
                mainscene_curr = null;
            }
            mainscene_loaded = false;
            TreatManager.IsLogin = false;
        }
    }
}

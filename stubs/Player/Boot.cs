// Part of the start (stubs/Player): what the Unity player does before the first scene, shared by the
// console start and the tests: the asset folders of the five parts, the server the program talks
// to, the [RuntimeInitializeOnLoadMethod] methods, the start scene and the prefabs.
using System;
using System.IO;
using UnityEngine.StandIn;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace StandIn.Player
{
    public static class Boot
    {
        /// <summary>The repository's root: the folder holding Program.csproj, above the given one.</summary>
        public static string FindRoot(string from)
        {
            string dir = Path.GetFullPath(from);
            while (dir != null && !File.Exists(Path.Combine(dir, "Program.csproj")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        /// <summary>The project's asset folders: each part's src (whose Assets/... files load as text assets).</summary>
        public static void SetAssetRoots(string root)
        {
            Host.AssetRoots.Clear();
            foreach (string part in Directory.GetDirectories(root, "00*"))
            {
                Host.AssetRoots.Add(Path.Combine(part, "src"));
            }
        }

        /// <summary>
        /// The start scene's boot, up to a limit of game time: the main menu shown with the version
        /// request answered (the check edition's boot asks for none), or the first-launch setup waiting
        /// for the user. False when the limit comes first.
        /// </summary>
        public static bool Wait(float seconds)
        {
            for (float t = 0f; t < seconds; t += 0.1f)
            {
                Loading loading = UnityEngine.Object.FindObjectOfType<Loading>();
                if (Host.QuitRequested || loading == null || loading.canvasInit.activeInHierarchy || (Loading.name_version != null || Loading.softWareType == 3)
                    && SceneManager.mainscene_curr != null && SceneManager.mainscene_curr.activeInHierarchy)
                {
                    return true;
                }
                Session.Settle(0.1f);
            }
            return false;
        }

        /// <summary>
        /// Before the start scene loads: points every server address the program can choose at the
        /// server (the start, the first-launch setup, the login's and the log panel's switches; once the
        /// scene has woken, before Start reads them, the address an edition's Loading.Awake sets and the
        /// server saved at an earlier launch), runs the [RuntimeInitializeOnLoadMethod] methods,
        /// registers the start scene, the demo scenes and the prefabs.
        /// </summary>
        public static void Prepare(string serverUrl)
        {
            FrameContext.Install();
            NativeWindow.Install();
            // Films are not decoded here: each plays for twenty minutes of game time.
            Host.SetVideoLength(null, 1200);
            Setting.URLServerChina = serverUrl;
            Setting.URLServerChinaIP = serverUrl;
            Setting.URLServerAfrica = serverUrl;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                Setting.URLServerChina = serverUrl;
                // The server the global edition's setup saved at an earlier launch was that run's stand-in.
                if (Loading.IsGlobalVersion && Edata.GetData("init", "no") != "no")
                {
                    Edata.SetData("CurrentServerURL", serverUrl);
                }
            };
            Host.RunInitializeOnLoadMethods(typeof(Loading).Assembly);
            Host.RegisterScene(StartScene.Name, StartScene.Create);
            DemoScenes.Register();
            Prefabs.RegisterAll();
        }
    }
}

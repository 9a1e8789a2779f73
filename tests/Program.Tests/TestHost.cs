using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EyeYogaV2.Engine;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>Each test starts on a fresh player: the host's state reset, its folders in a new temporary directory.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string Root;
        protected readonly string Temp;

        protected HostTest()
        {
            Host.Reset();
            Root = FindRoot();
            Temp = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
            Host.SetFolders(Path.Combine(Temp, "persistent"), Path.Combine(Temp, "streaming"), Path.Combine(Temp, "data"));
            Host.SetScreen(1920, 1080);
            Host.AssetRoots.Clear();
            foreach (string part in Directory.GetDirectories(Root, "00*")) Host.AssetRoots.Add(Path.Combine(part, "src"));
        }

        private static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Program.csproj"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public virtual void Dispose()
        {
            Host.Reset();
            try
            {
                Directory.Delete(Temp, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Game tests: the host's part before a game loads (the start scene's resident objects with no
    /// boot, the training type with its check data fetched and a one-type plan), the game loaded by
    /// its name from the scene list as the game list loads it, and no exception thrown by its code.
    /// </summary>
    public abstract class GameTest : HostTest
    {
        protected static GameObject LoadGame(string scene, int stage, TreatManager.AdjuectData data, float useTime, int seed = 6, int steps = 1, bool tips = false)
        {
            AppStatics.Restore();
            Boot.Prepare("http://127.0.0.1:9/");
            UnityEngine.Random.InitState(seed);
            TreatManager.currentStage = stage;
            TreatManager.LastGameScore = 0;
            TreatManager.UseTime = useTime;
            TreatManager.S = 0;
            GameParam.data = data;
            GameParam.NeedUpdate_SimultaneousVision = GameParam.NeedUpdate_FusionVision = GameParam.NeedUpdate_Stereopsis = GameParam.NeedUpdate_Visual = false;
            GameParam.stereopsis = 5;
            TreatManager.treatPlanLists = new List<TreatManager.TreatPlan> { new TreatManager.TreatPlan { Projectid = stage + 1, trainEyeType = "双眼" } };
            StartScene.Create();
            GameObject.Find("Loading").SetActive(false);
            Host.Step(0.02f);
            ApiDefaultJson.Load();
            if (tips)
            {
                TipsController.Load();                             // the boot's part: the language's texts
            }
            BLL.updateSceneInfoList();
            EyeYogaV2.Engine.SceneManager.mainscene_root = new GameObject("mainscene");
            EyeYogaV2.Engine.SceneManager.LoadScene(scene);
            for (int i = 0; i < steps; i++)
            {
                Host.Step(0.02f);
            }
            return EyeYogaV2.Engine.SceneManager.game_curr;
        }

        protected static int Score
        {
            get { return TreatManager.LastGameScore; }
        }

        /// <summary>No exception was thrown by the game's code inside the frame loop.</summary>
        public override void Dispose()
        {
            var thrown = Host.Exceptions.ToList();
            base.Dispose();
            Assert.Empty(thrown);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EyeYogaV2.Data;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using StandIn.Player;
using StandIn.Server;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace Program.Tests
{
    /// <summary>
    /// A test of the app: the server stand-in in-process, the Player's start scene and prefabs, the
    /// program's static state back to where it began. The user's actions go through Session (click,
    /// type by name or shown text) and let the program settle as the Player does.
    /// </summary>
    public abstract class AppTest : HostTest
    {
        /// <summary>
        /// Started fresh for each test. Its Store is both the seed and the record of what the app
        /// sent, and it is disposed before the base teardown.
        /// </summary>
        protected readonly ServerHost Server;

        protected AppTest()
        {
            // Restore runs before anything else, so setup starts from the statics' first values
            // rather than from what the previous test left. The server must exist before
            // Boot.Prepare because its BaseUrl is passed in.
            AppStatics.Restore();
            Server = ServerHost.Start();
            Host.SetDeviceUniqueIdentifier("device-0001");
            Boot.Prepare(Server.BaseUrl);
        }

        public override void Dispose()
        {
            Server.Dispose();
            base.Dispose();
        }

        /// <summary>Loads the start scene on the player's context (awaits go on in the frame loop).</summary>
        protected static void Start()
        {
            FrameContext.Install();
            Host.LoadScene(StartScene.Name);
            // One second of frames lets the start scene's code begin before the test blocks on
            // Boot for up to 60 seconds.
            Session.Settle(1f);
            Assert.True(Boot.Wait(60f), "the boot never ends");       // the start's own wait
        }

        protected static GameObject Find(string name)
        {
            // The assert turns a missing object into a failure that names it, instead of a null
            // reference further down the test.
            GameObject go = Session.Find(name);
            Assert.True(go != null, "nothing shows " + name);
            return go;
        }

        protected static void Click(string name, float settle = 0.5f)
        {
            // Host.Click reports false when the object takes no click, and the test fails there.
            // Callers that enter or leave a game pass 1 second instead of the default half second.
            Assert.True(Host.Click(Find(name)), name + " takes no click");
            Session.Settle(settle);
        }

        protected static void Type(string name, string text)
        {
            // No settle follows typing. The text is only set, and the next Click lets the app
            // react to it.
            Assert.True(Host.TypeText(Find(name), text), "no field " + name);
        }

        protected static string TextAt(string name)
        {
            // The named object must carry a Text component; Find has already failed the test if
            // nothing matched.
            return Find(name).GetComponent<Text>().text;
        }

        /// <summary>The texts of the message boxes open now, oldest first.</summary>
        protected static string[] Boxes()
        {
            // The `b &&` check uses Unity's object truth test, so destroyed boxes drop out along
            // with hidden ones. Each box's text is read from its Content/TextCN child. Tests take
            // Last() for the box the latest action opened.
            return MessageBox.BoxUnitList.Where(b => b && b.activeInHierarchy).Select(b => b.transform.Find("Content/TextCN").GetComponent<Text>().text).ToArray();
        }

        /// <summary>The test's own purchase: training days for the seeded patient, who has none.</summary>
        protected void PaidDays(int days = 30)
        {
            // With the default 30 days, one game entry leaves 29, which is the value the game-list
            // test expects.
            Server.Store.Write(s => s.GrantDays("patient01", days));
        }

        protected static void LogIn(string password = "123456")
        {
            // The default password is the seeded one. The refusal test passes a wrong one and
            // expects the login screen to stay.
            Start();
            Type("Account", "patient01");
            Type("Password", password);
            Click("SignIn");
        }

        /// <summary>Logs in, picks the training type, starts training and closes the glasses tip: the game list shows.</summary>
        protected static void OpenGameList(string trainingType = "立体视")
        {
            LogIn();
            Click(trainingType);
            Click("GoTrain");
            Click("OK");
        }

        /// <summary>The patient's check of that type made on this screen: the server lets training begin without a new check.</summary>
        protected void CheckedBefore(string type = "Stereopsis")
        {
            // The default type pairs with the 立体视 training type that OpenGameList picks. The
            // stimulation test passes VisualStimulation with 视觉刺激 instead.
            Server.Store.Write(s => s.CheckRecords.Add(new StandIn.Server.CheckRecord
            {
                Id = s.NextId(), UserId = s.AccountByName("patient01").Id, Type = type, CheckName = "stereopsischeck",
                CheckResult = "100", ScreenWidth = Screen.width, ScreenHeight = Screen.height, CreateTime = s.Now
            }));
        }

        protected Account Patient()
        {
            // Read from the store on every call, so an assert made after an action sees the
            // server's current values.
            return Server.Store.Read(s => s.AccountByName("patient01"));
        }
    }

    /// <summary>Restores the static state of the app core's classes to what it was before the first test.</summary>
    internal static class AppStatics
    {
        /// <summary>
        /// Only static fields declared on these types are saved and restored. A static on a type
        /// missing from this list keeps whatever an earlier test left in it.
        /// </summary>
        private static readonly Type[] Types =
        {
            typeof(Loading), typeof(Setting), typeof(BLL), typeof(HTTPAPI), typeof(HttpApi), typeof(ApiDefaultJson), typeof(BundleUnit),
            typeof(Edata), typeof(GameParam), typeof(BVController), typeof(TreatManager), typeof(SceneManager), typeof(MainScene),
            typeof(MessageBox), typeof(TipsController), typeof(JoystickWatcher), typeof(JoystickMapAction), typeof(AccountInfo),
            typeof(ComponentManager), typeof(UIFrame), typeof(AlphaManager), typeof(MoveManager), typeof(SoftwareUpdate),
            typeof(OfflineKeys), typeof(Timer), typeof(BVEyeTracer), typeof(BvInputModule), typeof(FilePath), typeof(VisualCheck),
            typeof(TextDATA), typeof(Toast), typeof(Login), typeof(SteroController), typeof(StereopsisCheck), typeof(MainScenceStatics),
            typeof(DevicePerformanceGrader), typeof(AllCheck), typeof(VideoScreen), typeof(BVVideo), typeof(GaborCheck), typeof(Files)
        };

        /// <summary>
        /// Null until the first Restore. It then maps each writable static field to a copy of its
        /// value taken at that moment.
        /// </summary>
        private static Dictionary<FieldInfo, object> first;

        /// <summary>Takes the first values when the test assembly loads, before any test changes them.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void TakeFirst()
        {
            // With first still null, this call takes the snapshot and writes the same values
            // straight back.
            Restore();
        }

        public static void Restore()
        {
            if (first == null)
            {
                first = new Dictionary<FieldInfo, object>();
                foreach (FieldInfo f in Types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
                {
                    // Const and readonly statics are skipped because reflection cannot write them.
                    // A readonly collection therefore keeps the object it holds, and its contents
                    // are not reset.
                    if (!f.IsInitOnly && !f.IsLiteral)
                    {
                        // Copying at snapshot time keeps later changes to the live collection out
                        // of the saved value.
                        first[f] = Copy(f.GetValue(null));
                    }
                }
            }
            foreach (KeyValuePair<FieldInfo, object> p in first)
            {
                // A new copy on every restore means the saved value itself is never handed to a
                // test that could mutate it.
                p.Key.SetValue(null, Copy(p.Value));
            }
        }

        // Collections are restored as fresh copies of what they held.
        private static object Copy(object value)
        {
            if (value is Array)
            {
                // Array.Clone is shallow: the new array holds the same element references.
                return ((Array)value).Clone();
            }
            if (value is Hashtable)
            {
                return new Hashtable((Hashtable)value);
            }
            if (value is ArrayList)
            {
                return new ArrayList((ArrayList)value);
            }
            Type t = value == null ? null : value.GetType();
            if (t != null && t.IsGenericType && t.Namespace == "System.Collections.Generic")
            {
                // A generic collection is copied through a constructor that takes IEnumerable of
                // its item type. For a List<string>, that item type is string and the copy is new
                // List<string>(value). Types without such a constructor fall through and are kept
                // as the same object.
                Type items = typeof(IEnumerable<>).MakeGenericType(t.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0]);
                ConstructorInfo copy = t.GetConstructor(new[] { items });
                if (copy != null)
                {
                    return copy.Invoke(new[] { value });
                }
            }
            return value;
        }
    }

    /// <summary>The start, the menu, login, password recovery, the game list, scene changes, the training session.</summary>
    public class AppCoreTests : AppTest
    {
        [Fact]
        public void Boot_writes_the_config_takes_server_language_and_device_type_and_opens_the_menu()
        {
            Start();

            // The config file lands in persistentDataPath. The next asserts check that the server
            // URL, language and device type it holds reached the statics.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ConfigData.e")));
            Assert.Equal(Server.BaseUrl, Setting.CurrentServerURL);
            Assert.Equal("cn", Setting.CurrentLang);
            Assert.Equal("BV-1", Loading.name_version);
            Assert.False(Loading.IsActiveEquip);
            Assert.True(SceneManager.mainscene_loaded);
            Assert.True(Find("login").activeInHierarchy);
            // Empty means no exception was recorded anywhere during the boot.
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void First_launch_setup_saves_language_and_server_then_boots()
        {
            // The edition is chosen before Start. In this edition, Start stops at the setup
            // screens, and the main scene loads only after them.
            Edition.Set("Global");
            Start();
            Assert.False(SceneManager.mainscene_loaded);

            Click("English");
            Click("Go");
            Click("China");
            // The last Go boots the app, so it gets a full second of frames.
            Click("Go", 1f);

            Assert.Equal("en", Edata.GetData("lang"));
            Assert.Equal(Server.BaseUrl, Edata.GetData("CurrentServerURL"));
            Assert.Equal("yes", Edata.GetData("init"));
            Assert.True(SceneManager.mainscene_loaded);
            Assert.Equal("en", TipsController.curr_words_key);
        }

        [Fact]
        public void Menu_goes_from_login_to_types_list_game_and_back_uploading_the_record()
        {
            // Both the purchase and a prior check are seeded, so the entry is neither refused for
            // days nor for a due check (compare the two tests that leave one out).
            PaidDays();
            CheckedBefore();
            LogIn();
            Assert.True(Find("lobby1").activeInHierarchy);
            // The state numbers are what the menu records as it moves: login to types is 1 to 2,
            // GoTrain sets 3, and leaving the game sets fromState to 4.
            Assert.Equal(1, MainScene.fromState);
            Assert.Equal(2, MainScene.toState);

            Click("立体视");
            Click("GoTrain");
            Assert.Equal(3, MainScene.toState);
            Click("俄罗斯方块", 1f);
            Assert.NotNull(SceneManager.game_curr.GetComponent<lts_tetris>());
            // While a game runs, the menu's root is hidden.
            Assert.False(SceneManager.mainscene_root.activeSelf);

            Click("QuitGame", 1f);

            Assert.True(SceneManager.mainscene_root.activeSelf);
            Assert.True(Find("lobby2").activeInHierarchy);
            Assert.Equal(4, MainScene.fromState);
            GameRecord record = Server.Store.Read(s => s.GameRecords.Single());
            Assert.Equal(Patient().Id, record.UserId);
            Assert.Equal("lts_tetris", record.GameName);
            Assert.Equal("Stereopsis", record.Type);
            // The uploaded record carries the Id of the single charge made on entry, which ties
            // the record to that charge.
            Assert.Equal(Server.Store.Read(s => s.Charges.Single().Id), record.Id);
        }

        [Fact]
        public void Login_refuses_a_wrong_password_and_an_empty_field_and_remembers_the_account()
        {
            LogIn("654321");
            Assert.Contains("账号或密码错误", Boxes().Last());
            Assert.True(Find("login").activeInHierarchy);
            Click("OK");

            // An empty account is refused on the client with this exact message.
            Type("Account", "");
            Click("SignIn");
            Assert.Equal("请输入账号", Boxes().Last());
            Click("OK");

            Type("Account", "patient01");
            Type("Password", "123456");
            // Not asserted and not settled: it only ticks the option, and the SignIn click that
            // follows settles.
            Host.Click(Find("RememberPassword"));
            Click("SignIn");
            Assert.True(TreatManager.IsLogin);
            Click("Logout");

            // After logout both fields come back filled from what was remembered.
            Assert.Equal("patient01", Find("Account").GetComponent<InputField>().text);
            Assert.Equal("123456", Find("Password").GetComponent<InputField>().text);

            // A stopped account is refused, and signs in once the trainer restores it (the refusal leaves no login pending).
            Server.Store.Write(s => s.AccountByName("patient01").Available = 0);
            // The fields are still filled, so this click retries the remembered account against
            // the stopped state.
            Click("SignIn");
            Assert.Contains("账号已停用", Boxes().Last());
            Assert.False(TreatManager.IsLogin);
            Click("OK");
            Server.Store.Write(s => s.AccountByName("patient01").Available = 1);
            Click("SignIn");
            Assert.True(TreatManager.IsLogin);
        }

        [Fact]
        public void Password_recovery_takes_the_sms_code_then_changes_the_password_on_the_server()
        {
            Start();
            Click("ForgetPassword");
            Type("zhanghao", "patient01");
            Type("Phone", "13800138000");
            Click("GetCode");
            Assert.Equal("提示：验证码已发送！", Boxes().Last());
            Click("OK");
            // Single also proves that exactly one code was sent.
            Type("InputCode", Server.Store.Read(s => s.SmsCodes.Single().Code));
            Click("Next1");
            // The path picks this screen's Password field and not the login screen's field of the
            // same name.
            Type("BackGroup2/Password", "654321");
            Type("ConfirmPassword", "654321");
            Click("Next2");

            Assert.True(Find("BackGroup3").activeInHierarchy);
            // The server stores the MD5 hex of the new password, so equality proves the change
            // went through.
            Assert.Equal(ServerStore.Md5Hex("654321"), Patient().Password);
        }

        [Fact]
        public void Game_list_shows_the_stage_games_and_entering_one_charges_a_day_and_loads_it()
        {
            CheckedBefore();
            PaidDays();
            OpenGameList();
            string[] icons = Find("Content").GetComponentsInChildren<GameUnit>().Select(u => u.scenceName).OrderBy(n => n).ToArray();
            // Both sides are sorted, so only the set of games counts, not their order on screen.
            Assert.Equal(BLL.scene2.Keys.OrderBy(n => n), icons);
            Assert.Contains("lts_tetris", icons);

            Click("俄罗斯方块", 1f);

            // 30 seeded days minus the one charged on entry.
            Assert.Equal(29, Patient().ExpirationDays);
            Assert.Equal("lts_tetris", Server.Store.Read(s => s.Charges.Single().SceneName));
            Assert.Equal("lts_tetris", SceneManager.game_root.name);
        }

        [Fact]
        public void Entering_a_game_with_no_days_left_is_refused_by_the_server()
        {
            CheckedBefore();
            OpenGameList();

            Click("俄罗斯方块", 1f);

            // The refusal shows in the debugger panel, not in a message box. No charge is stored
            // and the menu stays up.
            Assert.Equal("剩余训练天数不足，请尽快去医院充值", TextAt("debugger(Clone)/Image/Image/Text"));
            Assert.Null(SceneManager.game_curr);
            Assert.Empty(Server.Store.Read(s => s.Charges.ToList()));
            Assert.True(SceneManager.mainscene_root.activeSelf);
        }

        [Fact]
        public void A_due_check_is_asked_for_before_the_game()
        {
            // Days are paid but no check is seeded, which is the case where the app asks for a
            // check.
            PaidDays();
            OpenGameList();

            Click("俄罗斯方块", 1f);

            Assert.Equal("请先完成检测再开始训练", Boxes().Last());
            Assert.Null(SceneManager.game_curr);
        }

        [Fact]
        public void The_ALB_edition_holds_no_checks_so_its_server_asks_for_none_and_the_game_opens()
        {
            // No check is seeded here, yet the game opens, unlike the default edition in the test
            // above.
            Edition.Set("ALB");
            PaidDays();
            OpenGameList();

            Click("俄罗斯方块", 1f);

            Assert.True(SceneManager.game_curr.GetComponent<lts_tetris>().gameObject.activeInHierarchy);
            Click("QuitGame", 1f);
            Assert.Equal("lts_tetris", Server.Store.Read(s => s.GameRecords.Single()).GameName);
        }

        [Fact]
        public void Scenes_load_by_the_current_stage_list_and_go_back_to_the_menu()
        {
            OpenGameList();
            SceneManager.LoadScene("tss_dacaidan");
            // This name loads no game here.
            Assert.Null(SceneManager.game_curr);

            SceneManager.LoadScene("lts_tetris");
            Session.Settle();
            // The loaded game's root object is named main, and the scene info keeps the scene's
            // own name.
            Assert.Equal("main", SceneManager.game_curr.name);
            Assert.Equal("lts_tetris", SceneManager.currentSceneInfo.sceneName);
            Assert.False(SceneManager.mainscene_root.activeSelf);

            SceneManager.BackToMain();
            Session.Settle();
            Assert.True(SceneManager.mainscene_root.activeSelf);
            // Unity's object truth test: false once the game root is destroyed or cleared.
            Assert.False(SceneManager.game_root);
            Assert.Equal("mainscene", SceneManager.currentSceneInfo.sceneName);
        }

        [Fact]
        public void Training_time_runs_out_in_the_game_the_plan_is_updated_and_the_menu_returns()
        {
            PaidDays();
            CheckedBefore();
            // The plan entry with ProjectId 3 gets a duration of 2. The same entry is checked for
            // Completed at the end.
            Server.Store.Write(s => s.AccountByName("patient01").TreatPlan.Single(p => p.ProjectId == 3).DurationTime = 2);
            OpenGameList();
            Click("俄罗斯方块", 1f);
            // The used time is running but has not passed the shortened duration of 2.
            Assert.True(TreatManager.UseTime > 0 && TreatManager.UseTime <= 2);

            // Two more seconds of frames let the shortened duration run out in the game.
            Session.Settle(2f);

            Assert.Equal(2, MainScene.toState);
            Assert.True(Find("lobby1").activeInHierarchy);
            // Once its plan entry is completed, the 立体视 type is hidden in the types list.
            Assert.False(Find("TrainTypes").transform.Find("立体视").gameObject.activeSelf);
            Assert.True(Server.Store.Read(s => s.AccountByName("patient01").TreatPlan.Single(p => p.ProjectId == 3).Completed));
            Assert.Equal("lts_tetris", Server.Store.Read(s => s.GameRecords.Single().GameName));
        }

        [Fact]
        public void The_seeded_stimulation_plan_lasts_until_the_red_light_drill_shows_its_result()
        {
            PaidDays();
            CheckedBefore("VisualStimulation");
            OpenGameList("视觉刺激");
            Click("红光调节", 1f);

            // Runs the frame loop long enough for the drill to end and its result panel to fill.
            Host.Run(181f, 0.5f);

            Assert.Contains("总正确率", TextAt("ResultPanel/Context"));
        }
    }
}

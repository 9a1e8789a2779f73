/*
 * Drives the running app end to end through the AppTest base: most facts act through clicks, typed
 * text, key presses, pad axes or gaze, let frames run with Session.Settle, and then read on-screen
 * text, static engine state, stored preferences in Edata, files under the persistent data path and
 * the server store. The facts cover tetris scoring and game over, message-box callbacks, language
 * and settings, the top bar and personal pages, activation, the update download and its md5 check,
 * stage-driven render control, pad and gaze input, a Lua component and the device grade. Setup
 * helpers such as PaidDays, CheckedBefore and LogIn run before the UI steps that depend on them.
 * Server data is seeded through Server.Store.Write before logging in, so the app finds it on its
 * first requests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// <summary>The overlay and lts_tetris, message boxes, translations, settings, top bar and personal centre, activation, update, render control, input, Lua components, device grade.</summary>
    public class AppPanelTests : AppTest
    {
        /// <summary>
        /// Calls CheckedBefore before the game list opens, so its effect is in place when the list
        /// loads. Then clicks the tetris icon and returns the lts_tetris component on
        /// SceneManager.game_curr, the game object now loaded.
        /// </summary>
        private lts_tetris EnterTetris()
        {
            CheckedBefore();
            OpenGameList();
            Click("俄罗斯方块", 1f);
            return SceneManager.game_curr.GetComponent<lts_tetris>();
        }

        [Fact]
        public void Tetris_clearing_a_line_scores_100_on_the_overlay_and_in_the_last_game_score()
        {
            PaidDays();
            lts_tetris game = EnterTetris();
            Assert.Equal("0", TextAt("LeftTop/Score/Value"));
            // The board as play left it: the bottom row full.
            bool[,] map = (bool[,])typeof(lts_tetris).GetField("map", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
            // The private map array is read by reflection and changed in place, so columns 1 to 10
            // of row 1 are filled without playing. The next piece that lands completes that line.
            for (int col = 1; col <= 10; col++)
            {
                map[1, col] = true;
            }

            // Moves the falling piece and drops it. The 3 s settle lets it land and the full line
            // clear before both the overlay text and TreatManager.LastGameScore are read.
            Host.PressKey(KeyCode.LeftArrow);
            Host.PressKey(KeyCode.DownArrow);
            Session.Settle(3f);

            Assert.Equal("100", TextAt("LeftTop/Score/Value"));
            Assert.Equal(100, TreatManager.LastGameScore);
        }

        [Fact]
        public void Overlay_game_over_replay_uploads_the_record_and_the_rank_lists_stored_records()
        {
            PaidDays();
            EnterTetris();
            // Drops pieces until the GameOverPanel shows. The loop is capped at 400 presses of 0.5
            // s each, so a board that never fills ends the loop instead of hanging, and the title
            // assertion then fails.
            for (int i = 0; i < 400 && !Find("UIFrame").transform.Find("GameOverPanel").gameObject.activeSelf; i++)
            {
                Host.PressKey(KeyCode.DownArrow);
                Session.Settle(0.5f);
            }
            Assert.Equal("游戏结束", TextAt("GameOverPanel/Title"));
            // Game over stops time: timeScale 0 freezes the game until Retry.
            Assert.Equal(0f, Time.timeScale);

            // Retry both uploads the finished game as the store's only record and loads a new
            // lts_tetris.
            Click("Retry", 1f);
            Assert.Equal("lts_tetris", Server.Store.Read(s => s.GameRecords.Single().GameName));
            Assert.NotNull(SceneManager.game_curr.GetComponent<lts_tetris>());

            // The rank list shows the stored record's player in first place, with the current
            // user's rank marked "(我)".
            Click("RankTipsBtn");
            Assert.Equal("patient01", TextAt("RankPanel/List/Row(Clone)/Name"));
            Assert.Equal("1 (我)", TextAt("RankPanel/List/Row(Clone)/Rank"));
        }

        [Fact]
        public void Message_box_buttons_run_their_callbacks_and_close_the_box()
        {
            Start();
            List<string> calls = new List<string>();
            MessageBox.ShowMessageBox("a", () => calls.Add("ok a"), () => calls.Add("close a"));
            MessageBox.ShowMessageBox("b", () => calls.Add("ok b"), () => calls.Add("close b"));
            // Boxes() lists the open box texts in the order they were shown.
            Assert.Equal(new[] { "a", "b" }, Boxes());

            Click("OK");
            Click("Close");

            // OK acted on b, the last box shown, and Close then reached a beneath it. Each button
            // runs only its own callback, and the MessageBox object is deactivated once no box is
            // left.
            Assert.Equal(new[] { "ok b", "close a" }, calls);
            Assert.Empty(Boxes());
            Assert.False(MessageBox._instance.gameObject.activeSelf);

            // Boxes closed by the mouse leave nothing for the pad's A to run.
            Host.PressKey(KeyCode.Joystick1Button0);
            Session.Settle();
            Assert.Equal(new[] { "ok b", "close a" }, calls);
        }

        [Fact]
        public void Texts_follow_the_language_chosen_in_the_settings()
        {
            // Sets the Global edition and the init flag before logging in, so the language option
            // exists on the settings panel.
            Edition.Set("Global");
            Edata.SetData("init", "yes");
            LogIn();
            Assert.Equal("立体视", TextAt("立体视/Text"));
            Click("Setting");

            // Host.Choose picks option 1 of the Language dropdown and returns whether it could.
            // Sure then stores "en" and retranslates labels already on screen, not only later
            // lookups.
            Assert.True(Host.Choose(Find("Language"), 1));
            Click("Sure", 1f);

            Assert.Equal("en", Edata.GetData("lang"));
            Assert.Equal("Stereopsis", TipsController.Text("立体视"));
            Assert.Equal("Stereopsis", TextAt("立体视/Text"));
        }

        [Fact]
        public void Settings_save_volumes_and_glasses_mode_and_reset_restores_the_defaults()
        {
            LogIn();
            Click("Setting");
            // Sets the slider's value directly instead of dragging. Sure persists it as the string
            // "0.25" and the RenderDevice choice as "1", which also reaches
            // SteroController.modelType.
            Find("Sound_BG").GetComponent<Slider>().value = 0.25f;
            Assert.True(Host.Choose(Find("RenderDevice"), 1));
            Click("Sure");

            Assert.Equal("0.25", Edata.GetData("Real_Sound_BG"));
            Assert.Equal("1", Edata.GetData("rendermodel"));
            Assert.Equal(1, SteroController.modelType);

            Click("Setting");
            Click("Reset", 1f);
            // Reset writes ConfigData.e back to exactly the ApiDefaultJson.configE text.
            Assert.Equal(ApiDefaultJson.configE, File.ReadAllText(Path.Combine(Application.persistentDataPath, "ConfigData.e")));
        }

        [Fact]
        public void Top_bar_timer_personal_centre_records_and_version_pages_show_the_server_data()
        {
            // Seeds one finished 5-minute record of type Stereopsis for patient01 before login, so
            // the personal centre has one row to show.
            Server.Store.Write(s => s.GameRecords.Add(new GameRecord { Id = 7, UserId = s.AccountByName("patient01").Id, GameName = "俄罗斯方块", Type = "Stereopsis", LoginTime = "2024-05-01 10:00:00", LogoutTime = "2024-05-01 10:05:00", Score = "300" }));
            LogIn();
            Click("立体视");
            // The rich-text timer names the chosen type and its remaining time, here 06 minutes 00
            // seconds.
            Assert.Contains("立体视</color>剩余训练时间<color=blue>06</color>分<color=blue>00</color>秒", TextAt("Timer/textCN"));

            Click("Face");
            Assert.Equal("普通用户", TextAt("Basic/Text"));
            Click("Tabs/TrainingRecords");
            Assert.Null(Session.Find("personal/Basic"));           // the tabs show one page at a time
            // One record fits on one page. The row's first three texts are the index "01", the
            // type shown in Chinese for the stored "Stereopsis", and the game name.
            Assert.Equal("1/1", TextAt("PageMax"));
            Assert.Equal(new[] { "01", "立体视", "俄罗斯方块" }, Find("TrainingRecords/Content").transform.GetChild(0).GetComponentsInChildren<Text>().Take(3).Select(t => t.text));
            Click("Tabs/Version");
            Assert.Null(Session.Find("personal/TrainingRecords"));
            // VersionLine shows the app's own version, 113.
            Assert.Equal("113", TextAt("VersionLine"));
            Click("Toggle1");                                  // its update information, then its licence again
            Assert.Equal("当前版本\n\n", TextAt("UPContent/Text"));
            Click("Toggle2");
            Assert.Null(Session.Find("Version/UPContent"));
            Assert.NotNull(Session.Find("Version/License"));
            Assert.Empty(Host.Exceptions);                     // the licence text loaded
        }

        [Fact]
        public void Activation_refuses_every_card_and_the_device_stays_not_activated()
        {
            // Start alone, without logging in, so the device is still unactivated and the
            // coroutine is started by hand.
            Start();
            Assert.False(Loading.IsActiveEquip);
            OfflineKeys keys = SceneManager.mainscene_curr.GetComponent<OfflineKeys>();
            keys.StartCoroutine(keys.IsActive());
            Session.Settle();
            Assert.False(OfflineKeys.IsActiveEquip);
            Assert.True(Find("SNPanel").activeInHierarchy);

            // The SN panel shows the machine code. A card number and password the server refuses
            // give the error box, and no quit is requested.
            Assert.Equal("device-0001", TextAt("机器码SN"));
            Type("CardNo", "BV1A0001");
            Type("SnNo", "493027");
            Click("Sure");
            Assert.Equal("卡号或卡密错误", Boxes().Last());
            Assert.False(Host.QuitRequested);
        }

        [Fact]
        public void Update_downloads_the_newer_version_checks_its_md5_and_offers_to_install()
        {
            // Version 114 is stored with these bytes as its installer. Logging in and settling 5 s
            // lets the check, download and md5 comparison finish.
            byte[] installer = System.Text.Encoding.UTF8.GetBytes("installer 114");
            Server.Store.Write(s => s.AddVersion(114, "新版本114", installer));
            LogIn();
            Session.Settle(5f);

            Assert.Equal(installer, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "downloads", "114.exe")));
            // dl_state 2 follows a download whose hash matched. Its notes then appear in a message
            // box offering the install.
            Assert.Equal(2, SoftwareUpdate.dl_state);
            Assert.Contains("新版本114", Boxes());
        }

        [Fact]
        public void An_installer_whose_md5_differs_is_thrown_away()
        {
            // The stored Md5 is replaced by one that does not match the served bytes. The download
            // then ends in dl_state 4, and no 114.exe is left in downloads.
            Server.Store.Write(s => s.AddVersion(114, "新版本114", new byte[] { 1, 2, 3 }).Md5 = "00000000000000000000000000000000");
            LogIn();
            Session.Settle(3f);

            Assert.Equal(4, SoftwareUpdate.dl_state);
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "downloads", "114.exe")));
        }

        [Fact]
        public void Render_control_switches_the_stereo_mode_and_engines_by_stage()
        {
            LogIn();
            // Stage 0 selects stereo type 2 and the alpha engine. DownAlpha changes alpha within
            // 0.1 s, and the contrast label shows AlphaManager.OutputString().
            TreatManager.currentStage = 0;
            BVController.ChangeTreatToCurrent();
            Assert.Equal(2, SteroController.steroType);
            Assert.True(AlphaManager.IsEnable);
            float alpha = AlphaManager.alpha;
            AlphaManager.DownAlpha();
            Session.Settle(0.1f);
            Assert.NotEqual(alpha, AlphaManager.alpha);
            Assert.Equal(AlphaManager.OutputString(), BVController.UI.TTSContrastText.text);

            // Stage 1 switches to stereo type 1 with the move engine on and alpha off, sets
            // move.state to 1 and shows the RHS parameter panel.
            TreatManager.currentStage = 1;
            BVController.ChangeTreatToCurrent();
            Assert.Equal(1, SteroController.steroType);
            Assert.True(MoveManager.IsEnable);
            Assert.False(AlphaManager.IsEnable);
            Assert.Equal(1, BVController.Instance.move.state);
            Assert.True(BVController.UI.RHSParamRect.activeSelf);
        }

        [Fact]
        public void The_gamepad_a_button_signs_in_and_confirms_a_message()
        {
            Start();
            Type("Account", "patient01");
            Type("Password", "654321");
            // Pad A submits the wrong password and the error box opens. The next A confirms that
            // box and closes it, so the third A signs in with the right password.
            Host.PressKey(KeyCode.Joystick1Button0);
            Session.Settle();
            Assert.Contains("账号或密码错误", Boxes().Last());

            Host.PressKey(KeyCode.Joystick1Button0);
            Session.Settle();
            Assert.Empty(Boxes());
            Type("Password", "123456");
            Host.PressKey(KeyCode.Joystick1Button0);
            Session.Settle();
            Assert.True(TreatManager.IsLogin);
        }

        [Fact]
        public void The_pad_cross_moves_the_lobby_selection_and_a_enters_the_selected_game()
        {
            CheckedBefore();
            PaidDays();
            Start();
            Type("Account", "patient01");
            Type("Password", "123456");
            // A Session with a no-op callback; Do runs one textual input command such as a key
            // press or an axis value.
            Session user = new Session(_ => { });
            user.Do("key Joystick1Button0");                                      // signs in by A: the pad is in use
            Assert.True(TreatManager.IsLogin);
            // Every push on an axis is followed by a return to 0 before the next.
            user.Do("axis 6th -1");                                               // no link left of the first type: it stays
            user.Do("axis 6th 0");
            Assert.True(Find("视觉精细/Selected").activeInHierarchy);
            // Five pushes right from 视觉精细 end on 立体视. The last push goes past the end and does not
            // wrap.
            for (int i = 0; i < 5; i++)                                           // right across the types, the last push past the end
            {
                user.Do("axis 6th 1");
                user.Do("axis 6th 0");
            }
            Assert.True(Find("立体视/Selected").activeInHierarchy);
            user.Do("axis 7th 1");
            user.Do("axis 7th 0");
            Assert.True(Find("GoTrain/SelectBox").activeInHierarchy);
            // The first A opens 立体视's training and the second closes the glasses tip, leaving
            // lobby2 shown with stage 2 set.
            user.Do("key Joystick1Button0");
            user.Do("key Joystick1Button0");                                      // closes the glasses tip
            Assert.True(Find("lobby2").activeInHierarchy);
            Assert.Equal(2, TreatManager.currentStage);                           // 立体视, as a click on it sets

            user.Do("axis 6th 1");
            user.Do("axis 6th 0");
            // After one push right exactly one GameUnit is highlighted, and it is not the first; A
            // then loads the scene named by that unit's scenceName.
            GameUnit[] selected = Find("Content").GetComponentsInChildren<GameUnit>().Where(u => u.transform.Find("SelectBox").gameObject.activeInHierarchy).ToArray();
            Assert.Single(selected);
            Assert.NotSame(Find("Content").transform.GetChild(0).gameObject, selected[0].gameObject);
            user.Do("key Joystick1Button0");
            Session.Settle(1f);

            Assert.Equal(selected[0].scenceName, SceneManager.game_root.name);
        }

        [Fact]
        public void The_eye_tracer_clicks_what_the_gaze_rests_on()
        {
            Start();
            Type("Account", "patient01");
            Type("Password", "123456");
            // Gaze is placed on SignIn's screen point for 0.3 s and then released. Dwelling there
            // clicks it, so login succeeds with the typed credentials.
            Vector2 point = Host.ScreenPointOf(Find("SignIn"));
            BVEyeTracer.ctx.isTrace = true;
            BVEyeTracer.tracerX = point.x;
            BVEyeTracer.tracerY = point.y;
            Session.Settle(0.3f);
            BVEyeTracer.ctx.isTrace = false;
            Session.Settle();

            Assert.True(TreatManager.IsLogin);
        }

        [Fact]
        public void The_lua_debugger_component_shows_its_message()
        {
            Start();
            // The msg carries a "提示：" prefix that the debugger panel does not show; only the text
            // after it appears.
            ComponentManager.LoadComponent("debugger", new Dictionary<string, object> { { "msg", "提示：剩余训练天数不足" }, { "style", "notice" } });
            Session.Settle();

            Assert.Equal("剩余训练天数不足", TextAt("debugger(Clone)/Image/Image/Text"));
        }

        [Fact]
        public void The_device_grade_sets_quality_and_frame_rate()
        {
            Start();

            // The quality level equals the device grade cast to int, and the frame rate is capped
            // at 60.
            Assert.Equal((int)DevicePerformanceGrader.GetDeviceGrade(), QualitySettings.GetQualityLevel());
            Assert.Equal(60, Application.targetFrameRate);
        }
    }
}

/*
 * Tests the video training players and the native training window. Each test first writes an
 * earlier check record into the server's store so training may begin. It then opens that training
 * type's game list, enters a player, picks an online film, and checks playback, the move state,
 * the timer and how training ends. The native-window tests use the host-side C02 and user32
 * libraries through P/Invoke: they fire the window's callbacks, set its held keys and read back
 * the parameters the program passed. The constructor marks the account's days as paid and resets
 * C02, so no window state from an earlier test remains.
 */
using System.Linq;
using System.Runtime.InteropServices;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace Program.Tests
{
    /// <summary>The video training players and the native training window.</summary>
    public class VideoTests : AppTest
    {
        // The host's side of the C02 and user32 stand-ins (stubs/C02).
        [DllImport("C02")]
        private static extern string C02_Fire(int num, string s);

        /// <summary>
        /// Sets which keys the native window reports as held. The test passes (1, 0) to hold "up".
        /// </summary>
        [DllImport("C02")]
        private static extern void C02_SetKeys(int up, int down);

        /// <summary>
        /// Reads back a float parameter the program gave the window, by a ParamEnum index or an
        /// offset slot.
        /// </summary>
        [DllImport("C02")]
        private static extern float C02_GetParam(int param);

        /// <summary>
        /// Reads the left/right model value the program passed for the given slot.
        /// </summary>
        [DllImport("C02")]
        private static extern int C02_GetModel(int param);

        /// <summary>
        /// Returns 1 while the native window is started and 0 otherwise.
        /// </summary>
        [DllImport("C02")]
        private static extern int C02_IsStarted();

        [DllImport("C02")]
        private static extern void C02_Reset();

        /// <summary>
        /// Returns the last show-window command the program sent.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int User32_LastShow();

        public VideoTests()
        {
            PaidDays();
            C02_Reset();
        }

        /// <summary>A check of that kind made before on this screen, so the server lets training begin.</summary>
        private void Checked(string type, string checkName, string details, string result = "正常")
        {
            // The record uses the current Screen size, a CheckMode of "0" and the store's own Now
            // and next id, and it is tied to the patient account by name.
            Server.Store.Write(s => s.CheckRecords.Add(new StandIn.Server.CheckRecord
            {
                Id = s.NextId(), UserId = s.AccountByName("patient01").Id, Type = type, CheckName = checkName, CheckMode = "0", CheckResult = result,
                Details = details, LoginTime = "2024-01-01 10:00:00", LogoutTime = "2024-01-01 10:05:00",
                ScreenWidth = Screen.width, ScreenHeight = Screen.height, CreateTime = s.Now
            }));
        }

        /// <summary>Opens the training type's list, enters the player and picks the online film by its series and episode names.</summary>
        private static BVVideo Play(string trainingType, string player, string series, string episode)
        {
            // No film is decoded: the host gives every film twenty minutes.
            Host.SetVideoLength(null, 1200);
            // Each Click waits one second so the list, the player and the film menus can appear
            // before the next click.
            OpenGameList(trainingType);
            Click(player, 1f);
            // The player object is taken as soon as the player opens, before any film is chosen.
            BVVideo video = SceneManager.game_curr.GetComponent<BVVideo>();
            Click("BtnNetwork", 1f);
            // A null series skips the series level, as the simultaneous-vision film does.
            if (series != null)
            {
                Click(series, 1f);
            }
            Click(episode, 1f);
            return video;
        }

        [Fact]
        public void Fusion_player_plays_the_chosen_film_moves_the_images_and_ends_with_the_training_time()
        {
            Checked("FusionVision", "fusioncheck", "集合距离:6;散开距离:5;散开度:1.00°;集合度:1.00°");
            BVVideo video = Play("融合视", "融合视影片", "立体视动画", "第2集");
            // Episode 2 of the series is expected to resolve to the lts_02 file.
            Assert.EndsWith("files/videos/lts_02.mp4", video.player.url);
            Assert.True(video.player.isPlaying);
            Assert.True(FilePath.IsPLAY);
            Assert.True(video.imageBG.gameObject.activeSelf);
            // In the fusion player, movement is enabled, automatic and set to model 3.
            MoveManager move = BVController.Instance.move;
            Assert.True(MoveManager.IsEnable);
            Assert.Equal(3, move.model);
            Assert.True(move.isAuto);
            float before = TreatManager.UseTime;
            Host.Run(2f);
            Assert.True(move.offset != 0);
            // Two seconds of play should take two seconds off the training time, compared to one
            // decimal place.
            Assert.Equal(before - 2f, TreatManager.UseTime, 1);

            // Running 1 s past the remaining time, in 0.5 s frames, ends the training. The
            // module-complete box shows, the main scene returns, and exactly one game record named
            // fusionplayer is saved.
            Host.Run(TreatManager.UseTime + 1f, 0.5f);
            Session.Settle(1f);
            Assert.Contains("当前模块训练已完成，点击“开始训练”进入下一个模块训练！", Boxes());
            Assert.True(SceneManager.mainscene_root.activeSelf);
            StandIn.Server.GameRecord record = Server.Store.Read(s => s.GameRecords.Single());
            Assert.Equal("fusionplayer", record.GameName);
        }

        [Fact]
        public void Screen_mode_hands_the_fusion_film_to_the_native_window_and_takes_it_back()
        {
            Checked("FusionVision", "fusioncheck", "集合距离:6;散开距离:5;散开度:1.00°;集合度:1.00°");
            BVVideo video = Play("融合视", "融合视影片", "立体视动画", "第1集");
            // The screen button starts the native window and minimizes the program's own window.
            Click("BtnVideoScreen");
            Assert.Equal(1, C02_IsStarted());
            Assert.Equal(VideoScreen.SW_SHOWMINIMIZED, User32_LastShow());

            // The window asks for its parameters, then the user holds its "up" key (divergence).
            Assert.Equal("0", C02_Fire(VideoScreen.C02_CbSetParam, ""));
            // After the set-param callback returns "0", the window should hold the Fusion model, a
            // 0.65 background alpha, the current modelType and the Chinese language.
            Assert.Equal((float)VideoScreen.ModelEnum.Fusion, C02_GetParam((int)VideoScreen.ParamEnum.TrainModel));
            Assert.Equal(0.65f, C02_GetParam((int)VideoScreen.ParamEnum.Fusion_BgAlpha));
            Assert.Equal(SteroController.modelType, C02_GetModel(VideoScreen.C02_LR));
            Assert.Equal((float)VideoScreen.LangEum.cn, C02_GetParam((int)VideoScreen.ParamEnum.Lang));
            MoveManager move = BVController.Instance.move;
            // Holding "up" for one second drives the offset positive. The window's two offset
            // slots should mirror move.offset and move.offsetBG.
            C02_SetKeys(1, 0);
            Host.Run(1f);
            Assert.True(move.offset > 0);
            Assert.Equal(move.offset, C02_GetParam(VideoScreen.C02_BR02_OFFSET));
            Assert.Equal(move.offsetBG, C02_GetParam(VideoScreen.C02_BR02_OFFSET_BG));

            // Escape in its window ends it: the exit stops the timer, restores the program's window, closes the box.
            Host.PressKey(KeyCode.Escape);
            // After Escape, the window is stopped, no box remains, playback is flagged off and the
            // program's window is maximized again.
            Assert.Equal(0, C02_IsStarted());
            Assert.Empty(Boxes());
            Assert.False(FilePath.IsPLAY);
            Assert.Equal(VideoScreen.SW_SHOWMAXIMIZED, User32_LastShow());
            Click("BtnVideoScreen");                               // again; leaving the player ends it
            BVController.UI.BackMainGame();
            Session.Settle();
            Assert.Equal(0, C02_IsStarted());
            Assert.Empty(Boxes());
            Assert.False(VideoScreen.isStarted);
        }

        [Fact]
        public void A_stimulation_game_after_the_acuity_check_reads_it_and_opens_with_no_error_box()
        {
            // The stimulation games need an acuity check, here one with both eyes' values.
            Checked("VisualStimulation", "visualchack", "左眼视力:0.05;右眼视力:0.06");
            OpenGameList("视觉刺激");
            Click("黄金矿工", 1f);                           // the stage's games read that check
            Assert.Empty(Boxes());
            // The game opens under its scene name with no error box shown.
            Assert.Equal("sjcj_huangjinkuanggong", SceneManager.game_root.name);
        }

        [Fact]
        public void Simultaneous_player_shows_the_anaglyph_film_and_steps_the_suppressed_eyes_contrast()
        {
            // The recorded contrast of 0.5 with a suppressed-eye result is expected to open the
            // panel's contrast at 50%.
            Checked("SimultaneousVision", "simultaneousvisioncheck", "对比度:0.5", "右眼被抑制");
            BVVideo video = Play("同时视", "同时视影片", null, "视觉刺激动画");
            Assert.EndsWith("files/videos/sjcj_01.mp4", video.player.url);
            // The volume slider opens at the saved film volume, which the player's sound takes.
            Assert.Equal(float.Parse(Edata.GetData("Sound_BG")), video.sliderSound.value);
            // The slider value and the film's first audio track volume must match the saved
            // Sound_BG value.
            Assert.Equal(video.sliderSound.value, video.player.GetDirectAudioVolume(0));
            Assert.True(video.rawImage.gameObject.activeSelf);
            // The anaglyph material takes the current stereo left and right colours.
            Assert.Equal(SteroColor.ColorLeft, video.rawImage.material.GetColor("_ColorLeft"));
            Assert.Equal(SteroColor.ColorRight, video.rawImage.material.GetColor("_ColorRight"));
            Simultaneousplayer panel = SceneManager.game_curr.GetComponentInChildren<Simultaneousplayer>();
            Assert.True(panel.btnAddAlpha.gameObject.activeSelf);
            Assert.Equal("对比度:50%", panel.textAlpha.text);
            // Minus changes the contrast text and plus brings it back to 50%, so each button moves
            // by the same step.
            Host.Click(panel.btnMinusAlpha);
            Host.Step(0.02f);
            Assert.NotEqual("对比度:50%", panel.textAlpha.text);
            Host.Click(panel.btnAddAlpha);
            Host.Step(0.02f);
            Assert.Equal("对比度:50%", panel.textAlpha.text);
        }

        [Fact]
        public void Screen_mode_is_not_started_in_the_ALB_edition()
        {
            Checked("FusionVision", "fusioncheck", "集合距离:6;散开距离:5;散开度:1.00°;集合度:1.00°");
            Play("融合视", "融合视影片", "立体视动画", "第1集");
            // The edition flag is set after the player is open, so only the screen button's check
            // sees it. That check shows the in-development box and starts no window.
            Loading.IsALBVersion = true;
            Click("BtnVideoScreen");
            Assert.Contains("功能开发中，敬请期待", Boxes());
            Assert.Equal(0, C02_IsStarted());
            Assert.False(VideoScreen.isStarted);
        }
    }
}

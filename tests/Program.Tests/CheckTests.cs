/*
 * Runs each vision check through its own component and a stand-alone sequence. Most facts open a
 * check from the training type's game list, answer by clicking the buttons chosen from the shown
 * arrow's or E's rotation, and assert the check's state number and the strings left in
 * TreatManager. BackToList then waits for the return to the list so the uploaded record can be
 * read from the server store. The same results are read back through TreatManager.AdjustSetting.
 * Enter and Next find the loaded check component, and Answer and AnswerE turn a rotation into a
 * right or a deliberately wrong button.
 */
using System.Collections.Generic;
using System.Linq;
using EyeYogaV2.Engine;
using StandIn.Player;
using StandIn.Server;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using SceneManager = EyeYogaV2.Engine.SceneManager;
using CheckRecord = StandIn.Server.CheckRecord;
using Xunit;

namespace Program.Tests
{
    /// <summary>The vision checks of 003, from the menu's game list to the stored record.</summary>
    public class CheckTests : AppTest
    {
        /// <summary>Behind the paid-days check: the test buys the days.</summary>
        public CheckTests()
        {
            // xUnit makes a new instance for each fact, so the days are bought before every fact
            // in this class.
            PaidDays();
        }

        /// <summary>Logs in, opens the training type's game list and clicks the check's icon: its prefab loads.</summary>
        private static T Enter<T>(string trainingType, string icon) where T : Component
        {
            OpenGameList(trainingType);
            Click(icon, 1f);
            // FindObjectOfType returns an active instance from the loaded scenes. The message
            // names the type when the prefab did not load.
            T entry = Object.FindObjectOfType<T>();
            Assert.True(entry != null, "no " + typeof(T).Name);
            return entry;
        }

        private List<CheckRecord> Records()
        {
            // ToList copies the records inside Read, so the list is a snapshot that later store
            // writes do not change.
            return Server.Store.Read(s => s.CheckRecords.ToList());
        }

        /// <summary>Answers the arrow (rotated 0 up, 90 left, 180 down, 270 right) right or wrong on the pad.</summary>
        private static void Answer(Transform arrow, bool right, Button up, Button left, Button down, Button rightButton)
        {
            // RoundToInt absorbs float drift such as 269.99, and % 4 maps 360 to 0. Example: z 270
            // gives 3, the fourth button (rightButton); a wrong answer turns 3 into (3+1)%4 = 0,
            // which is up.
            int direction = Mathf.RoundToInt(arrow.eulerAngles.z / 90f) % 4;
            if (!right)
            {
                direction = (direction + 1) % 4;
            }
            Host.Click(new[] { up, left, down, rightButton }[direction]);
            // One 0.02 s frame lets the check process the click before the next answer.
            Host.Step(0.02f);
        }

        /// <summary>Waits for the check's finish countdown to go back to the game list and for the record's upload.</summary>
        private static void BackToList()
        {
            // Waits up to 20 s of game time for the main scene to be active again with toState 3.
            // The extra Settle lets the record's upload reach the store.
            Assert.True(Host.RunUntil(() => SceneManager.mainscene_root.activeSelf && MainScene.toState == 3, 20f), "not back");
            Session.Settle();
        }

        [Fact]
        public void Fusion_check_saves_the_last_seen_divergence_and_convergence_for_the_next_fusion_game()
        {
            FusionCheck check = Enter<FusionCheck>("融合视", "融合视检测");
            Host.Click(check.btnTips);
            Host.Click(check.btnChange);
            // Tips and then change start divergence as state 3. One wrong answer moves divergence
            // to 4, and change starts convergence, which one miss ends at 6.
            Assert.Equal(3, check.state);
            Answer(check.SteroArrow.transform, true, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Answer(check.SteroArrow.transform, true, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Answer(check.SteroArrow.transform, false, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Assert.Equal(4, check.state);
            Host.Click(check.btnChange);
            Answer(check.SteroArrow.transform, true, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Answer(check.SteroArrow.transform, false, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Assert.Equal(6, check.state);

            // Divergence: two arrows seen at 4.8 and 5.76 px, the third missed; convergence: one at 4.8 px.
            float sanKai = 4f * 1.2f * 1.2f;
            // The distance starts at 4 and grows ×1.2 per arrow seen, and the last one seen is
            // kept: 4.8 for convergence and 4×1.2×1.2 = 5.76 for divergence. Each is converted
            // with 8 added and the sign flipped.
            float jiHe = 4f * 1.2f;
            string details = "集合距离:" + jiHe + ";散开距离:" + sanKai
                + ";散开度:" + (-TreatManager.PixToDegInFusion(sanKai + 8)).ToString("F2") + "°"
                + ";集合度:" + (-TreatManager.PixToDegInFusion(jiHe + 8)).ToString("F2") + "°";
            Assert.Equal(details, TreatManager.lastCheckDetails);

            BackToList();
            CheckRecord stored = Records().Single();
            Assert.Equal("fusioncheck", stored.CheckName);
            Assert.Equal(details, stored.Details);
            // AdjustSetting returns the convergence distance in dispersed and the divergence
            // distance in polymerization.
            TreatManager.AdjuectData data = TreatManager.AdjustSetting("fusioncheck");
            Assert.Equal(jiHe, data.dispersed, 3);
            Assert.Equal(sanKai, data.polymerization, 3);
        }

        /// <summary>Answers the middle E (rotated 0 right, 90 up, 180 left, 270 down) right or wrong.</summary>
        private static void AnswerE(VisualCheckGame game, bool right)
        {
            // Uses the local rotation with its own mapping: 0 is right and 90 is up. Example: 180
            // gives index 2, btnLeft; a wrong answer gives 3, btnDown.
            int direction = Mathf.RoundToInt(game.imgMiddleE.transform.localEulerAngles.z / 90f) % 4;
            if (!right)
            {
                direction = (direction + 1) % 4;
            }
            Host.Click(new[] { game.btnRight, game.btnUp, game.btnLeft, game.btnDown }[direction]);
            Host.Step(0.02f);
        }

        [Fact]
        public void Acuity_and_contrast_check_saves_both_eyes_values_and_curves()
        {
            VisualCheckGame game = Enter<VisualCheckGame>("视觉精细", "视力检测");
            Host.Click(game.btnTips);
            Host.Click(game.btnChange);
            // Tips and then change begin the right eye in state 2. One miss moves to state 3, and
            // the left eye's first miss ends the acuity part in state 5.
            Assert.Equal(2, game.state);
            AnswerE(game, true);
            AnswerE(game, true);
            AnswerE(game, false);
            Assert.Equal(3, game.state);
            Host.Click(game.btnChange);
            AnswerE(game, false);
            Assert.Equal(5, game.state);
            // The right eye read 3.7 and 3.8 (10^-1.2 = 0.06), the left eye missed its first E (3.7: 0.05).
            Assert.Equal("左眼视力:0.05;右眼视力:0.06", TreatManager.lastCheckDetails);

            // After 5 s the contrast test: one click a page (the last patch seen), six pages an eye.
            Host.Run(5f);
            // The contrast part starts on its own after 5 s in state 6. Each eye takes six pages
            // with one click each, so the right eye ends in 8 and the left in 10.
            Assert.Equal(6, game.state);
            Host.Click(game.btnChange);
            // Each entry is the gabor index clicked on that page, one entry per page of six.
            int[] right = { 3, 3, 2, 2, 1, 0 };
            int[] left = { 4, 3, 3, 2, 1, 1 };
            foreach (int n in right)
            {
                Host.Click(game.gabors[n].gameObject);
            }
            Assert.Equal(8, game.state);
            Host.Click(game.btnChange);
            foreach (int n in left)
            {
                Host.Click(game.gabors[n].gameObject);
            }
            Assert.Equal(10, game.state);
            Assert.True(game.GaborGraph.graph.activeSelf);
            Assert.True(game.GaborGraph.PointsRight.All(p => p.activeSelf));
            Click("BtnCloseGraph");
            Assert.False(game.GaborGraph.graph.activeInHierarchy);
            Assert.Equal("检测完毕", game.textResult.text);
            // Each page becomes "1/EList[n]|CPDValues[page]". Pages are joined by commas and eyes
            // by a semicolon, right eye first; for example, the right eye's first item is
            // 1/EList[3] with CPDValues[0].
            string curve = string.Join(";", new[] { right, left }.Select(eye => string.Join(",", eye.Select((n, page) => (1 / GaborCheck.EList[n]) + "|" + GaborCheck.CPDValues[page]))));
            Assert.Equal(curve, TreatManager.lastGaborCheckResult);

            BackToList();
            CheckRecord stored = Records().Single();
            // The stored name is "visualchack1", spelled as the code uses it.
            Assert.Equal("visualchack1", stored.CheckName);
            Assert.Equal("左眼视力:0.05;右眼视力:0.06", stored.Details);
            Assert.Equal(curve, stored.Remark);
            TreatManager.AdjuectData data = TreatManager.AdjustSetting("visualchack1");
            Assert.Equal("0.05", data.el);
            Assert.Equal("0.06", data.er);
        }

        [Fact]
        public void Stereopsis_check_saves_the_last_disparity_seen()
        {
            StereopsisCheck check = Enter<StereopsisCheck>("立体视", "立体视检测");
            Host.Click(check.btnTips);
            // Tips alone reaches state 2 here, with no change step.
            Assert.Equal(2, check.state);
            float start = StereopsisCheck.OFFSET_START;
            Answer(check.steroUIArrow.transform, true, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Answer(check.steroUIArrow.transform, true, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            // Two right answers moved the offset by 1 from OFFSET_START, so each arrow seen steps
            // it by 0.5. The miss then ends in state 3 with start + 0.5 as the last seen.
            Assert.Equal(start + 1f, check.steroUIArrow.offset);
            Answer(check.steroUIArrow.transform, false, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Assert.Equal(3, check.state);
            // The arrow was seen at the start disparity and 0.5 nearer the background, then missed.
            float seen = start + 0.5f;
            // The details give the negated disparity and its angle from UnitToDegInStero against
            // the background offset, each to two decimals.
            string details = "视差:" + (-seen).ToString("F2") + ";视差:" + TreatManager.UnitToDegInStero(seen, StereopsisCheck.OFFSET_BG).ToString("F2") + "″";
            Assert.Equal(details, TreatManager.lastCheckDetails);

            BackToList();
            Assert.Equal(details, Records().Single(c => c.CheckName == "stereopsischeck").Details);
            // disPix keeps the negated last-seen disparity for later training.
            Assert.Equal(-seen, TreatManager.AdjustSetting("stereopsischeck").disPix);
        }

        [Fact]
        public void Simultaneous_check_counts_the_balls_then_measures_the_eye_position_in_prism_dioptres()
        {
            Simutaneousvisioncheck check = Enter<Simutaneousvisioncheck>("同时视", "同时视检测");
            // Counting four balls marks both eyes seeing, with contrast 1.
            Assert.Equal(1, check.state);
            Host.Click(check.btnCircle4);
            Assert.Equal("正常", TreatManager.lastCheckResult);
            Assert.Equal("对比度:1", TreatManager.lastCheckDetails);

            // Five seconds later the eye-position step: drag the cross (left eye) to 100 px right of
            // and 50 px below the circle (right eye), then confirm.
            Host.Run(5f);
            Assert.Equal(4, check.state);
            Host.Click(check.btnChange);
            // The first click picks up the cross and the second drops it where the mouse now is.
            // Its anchored position ends at (100, -50) from the circle.
            Host.Click(check.cross);
            Host.SetMousePosition(new Vector3(1060, 490, 0));
            Host.Step(0.02f);
            Host.Click(check.cross);
            Assert.Equal(new Vector2(100, -50), check.cross.GetComponent<RectTransform>().anchoredPosition);
            Host.Click(check.btnSure);
            Assert.Equal(6, check.state);
            // Converts pixels to cm with the screen dpi and takes the angle at a 40 cm distance,
            // ×1.75. Example: at 96 dpi, 100 px ≈ 2.65 cm, atan(2.65/40) ≈ 3.78°, ×1.75 ≈ 6.62△
            // Exo.
            float cm = Screen.dpi / 2.54f;
            string deviation = "Exo " + (Mathf.Atan2(100 / cm, 40) * (180 / Mathf.PI) * 1.75f).ToString("F2") + "△,Hypo " + (Mathf.Atan2(50 / cm, 40) * (180 / Mathf.PI) * 1.75f).ToString("F2") + "△";
            Assert.Equal(deviation, check.txtFinish.text);

            BackToList();
            CheckRecord stored = Records().Single();
            Assert.Equal("正常", stored.CheckResult);
            Assert.Equal(deviation, stored.Remark);
            TreatManager.AdjuectData data = TreatManager.AdjustSetting("simultaneousvisioncheck");
            Assert.Equal("正常", data.mainEye);
            // Alpha 1 carries the "对比度:1" contrast from the ball step.
            Assert.Equal(1f, data.Alpha);
        }

        [Fact]
        public void Check_records_panel_lists_the_stored_checks_and_opens_their_report()
        {
            // A fusion check whose first divergence arrow is missed (no divergence), one convergence arrow seen.
            FusionCheck check = Enter<FusionCheck>("融合视", "融合视检测");
            // Missing the first divergence arrow leaves divergence without a value. The
            // convergence arrow seen at 4.8 is kept before the miss ends the check.
            Host.Click(check.btnTips);
            Host.Click(check.btnChange);
            Answer(check.SteroArrow.transform, false, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Host.Click(check.btnChange);
            Answer(check.SteroArrow.transform, true, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            Answer(check.SteroArrow.transform, false, check.btnUp, check.btnLeft, check.btnDown, check.BtnRight);
            BackToList();

            Top top = Object.FindObjectOfType<Top>();
            Host.Click(top.face);
            Host.Click(top.personal.transform.Find("Tabs/CheckRecord").gameObject);
            CheckRecordPanel panel = top.personal.GetComponentInChildren<CheckRecordPanel>();
            Assert.Equal(1, panel.Content.transform.childCount);
            // In the row, child 1 is the check name, child 2 the clickable time and child 3 the
            // summary, where the missing divergence reads "不存在".
            Transform row = panel.Content.transform.GetChild(0).GetChild(0);
            Assert.Equal("融合视检测", row.GetChild(1).GetComponent<Text>().text);
            Assert.Equal("散开度 不存在 集合度:" + (-TreatManager.PixToDegInFusion(4.8f + 8)).ToString("F2") + "°", row.GetChild(3).GetComponent<Text>().text);

            // The row's time opens the report the server makes of the checks up to then.
            Host.Click(row.GetChild(2).gameObject);
            Session.Settle();
            Assert.True(panel.CheckReport.gameObject.activeSelf);
            Assert.Equal("示例眼视光医院", panel.CheckReport.hospital.text);
            Assert.Equal("4.8", panel.CheckReport.fc_1.text);
        }

        /// <summary>Finds the entry of the check now loaded (a frame later, once the previous one is gone).</summary>
        private static T Next<T>() where T : Component
        {
            // Steps one frame so the previous check is gone. It then reads the component on
            // game_curr, because FindObjectOfType could still return the old check.
            Host.Step(0.02f);
            T entry = SceneManager.game_curr.GetComponent<T>();
            Assert.True(entry != null, "no " + typeof(T).Name);
            return entry;
        }

        [Fact]
        public void All_checks_run_one_after_another_each_uploaded_for_the_back_office_account()
        {
            // The check edition starts from the link jalnotia://Check?<token>&<back-office account>.
            FrameContext.Install();
            // Loads the start scene and passes the launch link to Loading.ResolveArgs, as the
            // check edition expects. The boot must finish within 60 s before the 全部检测 button is
            // used.
            Host.LoadScene(StartScene.Name);
            Object.FindObjectOfType<Loading>().ResolveArgs(new[] { "jalnotia://Check?token=t0&account=doctor01" });
            Assert.True(Boot.Wait(60f), "the boot never ends");
            Session.Settle(1f);
            Click("全部检测", 1f);

            VisualCheckGame acuity = Next<VisualCheckGame>();
            Host.Click(acuity.btnTips);
            Host.Click(acuity.btnChange);
            // Both eyes miss their first E, which stores 0.05 for each eye.
            AnswerE(acuity, false);
            Host.Click(acuity.btnChange);
            AnswerE(acuity, false);
            Host.Click(acuity.btnReturn);

            VisualCheckGame contrast = Next<VisualCheckGame>();
            // The contrast part of the same check loads next, already in state 6.
            Assert.Equal(6, contrast.state);
            for (int eye = 0; eye < 2; eye++)
            {
                Host.Click(contrast.btnChange);
                for (int page = 0; page < 6; page++)
                {
                    // Every page of both eyes clicks gabor 2.
                    Host.Click(contrast.gabors[2].gameObject);
                }
            }
            Host.Click(contrast.GaborGraph.buttonClose);
            Host.Click(contrast.btnReturn);

            Simutaneousvisioncheck balls = Next<Simutaneousvisioncheck>();
            Host.Click(balls.btnCircle4);
            Host.Click(balls.btnReturn);

            Simutaneousvisioncheck position = Next<Simutaneousvisioncheck>();
            // The eye-position step loads directly in state 4. Its cross is confirmed where it
            // starts.
            Assert.Equal(4, position.state);
            Host.Click(position.btnChange);
            Host.Click(position.btnSure);
            Host.Click(position.btnReturn);

            FusionCheck fusion = Next<FusionCheck>();
            Host.Click(fusion.btnTips);
            Host.Click(fusion.btnChange);
            Answer(fusion.SteroArrow.transform, false, fusion.btnUp, fusion.btnLeft, fusion.btnDown, fusion.BtnRight);
            Host.Click(fusion.btnChange);
            Answer(fusion.SteroArrow.transform, false, fusion.btnUp, fusion.btnLeft, fusion.btnDown, fusion.BtnRight);
            Host.Click(fusion.btnReturn);

            StereopsisCheck stereo = Next<StereopsisCheck>();
            Host.Click(stereo.btnTips);
            Answer(stereo.steroUIArrow.transform, false, stereo.btnUp, stereo.btnLeft, stereo.btnDown, stereo.BtnRight);
            // The last check of the sequence: its countdown leads back to the list.
            Assert.EndsWith("秒后返回游戏大厅...", stereo.textRemian.text);
            Host.Click(stereo.btnReturn);

            BackToList();
            Assert.Equal("全部检测已完成", Boxes().Last());
            Assert.False(AllCheck.enableAllCheck);
            List<CheckRecord> records = Records();
            // The six records follow AllCheck.checkSceneArray in order. Each is flagged Admin and
            // stored under the back-office account from the link, not the patient.
            Assert.Equal(AllCheck.checkSceneArray, records.Select(r => r.CheckName));
            int doctor = Server.Store.Read(st => st.AccountByName("doctor01").Id);
            Assert.All(records, r => Assert.True(r.Admin && r.UserId == doctor));
            Assert.Equal("左眼视力:0.05;右眼视力:0.05", records[0].Details);
            // records[5], the stereopsis check missed at once, stores 0 for both disparity values.
            Assert.Equal("视差:0;视差:0", records[5].Details);
        }

        [Fact]
        public void Simultaneous_check_missing_the_first_mole_saves_the_suppressed_eye_and_its_contrast()
        {
            Simutaneousvisioncheck check = Enter<Simutaneousvisioncheck>("同时视", "同时视检测");
            // Two balls lead to the mole step in state 2.
            Host.Click(check.btnCircle2);
            Assert.Equal(2, check.state);
            // A hammer blow far from every hole.
            Host.SetMousePosition(new Vector3(5, 5, 0));
            Host.PressKey(KeyCode.Mouse0);
            // A miss on the first mole ends the check in state 3. It records the right eye as
            // suppressed with contrast 0.2, which becomes colorL: red at alpha 0.2.
            Assert.Equal(3, check.state);
            Assert.Equal("右眼被抑制", TreatManager.lastCheckResult);
            Assert.Equal("对比度:0.2", TreatManager.lastCheckDetails);

            BackToList();
            Assert.Equal("对比度:0.2", Records().Single().Details);
            TreatManager.AdjuectData data = TreatManager.AdjustSetting("simultaneousvisioncheck");
            Assert.Equal("右眼被抑制", data.mainEye);
            Assert.Equal(new Color(1, 0, 0, 0.2f), data.colorL);
        }

        [Fact]
        public void Check_records_panel_with_no_records_says_so()
        {
            OpenGameList("融合视");
            Top top = Object.FindObjectOfType<Top>();
            Host.Click(top.face);
            Host.Click(top.personal.transform.Find("Tabs/CheckRecord").gameObject);
            CheckRecordPanel panel = top.personal.GetComponentInChildren<CheckRecordPanel>();
            // With no stored checks the list is empty and the toast shows "无记录".
            Assert.Equal(0, panel.Content.transform.childCount);
            Assert.Equal("无记录", Toast.toast.text.text);
            Assert.True(Toast.toast.panel.activeSelf);
        }

        [Fact]
        public void Check_records_panel_opens_again_on_page_one()
        {
            // Thirteen stored checks are more than one page holds, so the down button has a second
            // page to open.
            for (int i = 0; i < 13; i++)
            {
                CheckedBefore();
            }
            OpenGameList();
            Top top = Object.FindObjectOfType<Top>();
            Host.Click(top.face);
            Host.Click(top.personal.transform.Find("Tabs/CheckRecord").gameObject);
            CheckRecordPanel panel = top.personal.GetComponentInChildren<CheckRecordPanel>();
            Host.Click(panel.CheckLogDownPage.gameObject);
            Assert.Equal("2", panel.CheckLogPageMin.text);
            // Leaving for the Basic tab and coming back resets the panel to page 1. Paging down
            // then works again from there.
            Host.Click(top.personal.transform.Find("Tabs/Basic").gameObject);
            Host.Click(top.personal.transform.Find("Tabs/CheckRecord").gameObject);
            Assert.Equal("1", panel.CheckLogPageMin.text);
            Host.Click(panel.CheckLogDownPage.gameObject);
            Assert.Equal("2", panel.CheckLogPageMin.text);
        }
    }
}

using System.Linq;
using EyeYogaV2.Engine;
using SceneManager = EyeYogaV2.Engine.SceneManager;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>The games in the folders of 005: each loaded by SceneManager from the scene list and its prefab.</summary>
    public class Games005FoldersTests : GameTest
    {
        /// <summary>The host's part: the game loaded by its name from the scene list, as the game list loads it (a visual-fineness game).</summary>
        internal static GameObject Play(string scene, int seed = 6)
        {
            return LoadGame(scene, 3, new TreatManager.AdjuectData(), 3600, seed);
        }

        /// <summary>The start scene's resident objects (BVController, the overlay, the stereo rig), as a game finds them.</summary>
        internal static void StartHost()
        {
            // A fresh program: the app's statics as at start (the reset calls no OnDestroy).
            AppStatics.Restore();
            Boot.Prepare("http://127.0.0.1:9/");
            TreatManager.currentStage = 0;
            TreatManager.LastGameScore = 0;
            StartScene.Create();
            Host.Step(0.02f);
        }

        internal static new int Score
        {
            get { return TreatManager.LastGameScore; }
        }

        /// <summary>The value of a slot of the host's overlay, which is on screen.</summary>
        private static string Slot(GameObject slot)
        {
            Assert.True(slot.activeInHierarchy);
            return slot.transform.GetChild(1).GetComponent<Text>().text;
        }

        /// <summary>The score the host's overlay shows.</summary>
        internal static string Shown
        {
            get { return Slot(BVController.UI.ScoreText); }
        }

        /// <summary>The level the host's overlay shows.</summary>
        internal static string ShownLevel
        {
            get { return Slot(BVController.UI.GuanKaText); }
        }

        internal static string ShownTime
        {
            get { return Slot(BVController.UI.TimeText); }
        }

        internal static bool GameOver
        {
            get { return BVController.UI.GameOverPanel.activeInHierarchy; }
        }

        /// <summary>The host's level-complete panel (its button runs the game's callback).</summary>
        internal static GameObject LevelPanel
        {
            get { return BVController.UI.transform.Find("LevelCompletePanel").gameObject; }
        }

        internal static void NextOnPanel()
        {
            Assert.True(Host.Click(LevelPanel.transform.Find("Bg/Button").gameObject));
        }

        [Fact]
        public void DaQiuChiXiaoQiu()
        {
            GameObject main = Play("daqiuchixiaoqiu", 1);
            Host.Run(1f);
            DaQiuChiXiaoQIu.Enemy[] balls = main.transform.parent.GetComponentsInChildren<DaQiuChiXiaoQIu.Enemy>();
            Assert.True(balls.Length >= 3);
            GameObject player = main.transform.Find("player").gameObject;
            // A ball no bigger than the player is eaten: one point; a bigger one ends the game.
            balls[0].size = 0.1f;
            player.SendMessage("OnTriggerEnter", balls[0].GetComponent<Collider>());
            Assert.Equal(1, Score);
            Assert.Equal("1", Shown);
            Assert.False(GameOver);
            balls[1].size = 1f;
            player.SendMessage("OnTriggerEnter", balls[1].GetComponent<Collider>());
            Assert.True(GameOver);
            Assert.Equal(1, Score);
        }

        [Fact]
        public void DaYuChiXiaoYu()
        {
            GameObject main = Play("dayuchixiaoyu", 2);
            Host.Run(3.2f);
            DaYuChiXiaoYu.Enemy[] fish = main.transform.parent.GetComponentsInChildren<DaYuChiXiaoYu.Enemy>();
            Assert.True(fish.Length >= 3);
            GameObject player = main.transform.Find("player").gameObject;
            for (int i = 0; i < 3; i++)
            {
                fish[i].size = 0.5f;
                player.SendMessage("OnTriggerEnter", fish[i].GetComponent<Collider>());
            }
            // Three fish eaten: three points, and the player grows.
            Assert.Equal(3, Score);
            Assert.Equal("3", Shown);
            Assert.Equal(1.05f, main.GetComponent<DaYuChiXiaoYu.MainAction>().currentSize, 3);
            fish = main.transform.parent.GetComponentsInChildren<DaYuChiXiaoYu.Enemy>();
            fish[0].size = 2f;
            player.SendMessage("OnTriggerEnter", fish[0].GetComponent<Collider>());
            Assert.True(GameOver);
        }

        [Fact]
        public void FootBall()
        {
            GameObject main = Play("football", 3);
            FootBall.MainAction action = main.GetComponent<FootBall.MainAction>();
            // The ball starts at the ball speed.
            Assert.Equal(action.ballSpeed, action.ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
            Collider playerSide = main.transform.Find("playerSide").GetComponent<Collider>();
            Collider rivalSide = main.transform.Find("rivalSide").GetComponent<Collider>();
            action.ball.gameObject.SendMessage("OnCollisionEnter", Host.MakeCollision(playerSide));
            Assert.Equal(10, Score);
            Host.Run(1.1f);
            action.ball.gameObject.SendMessage("OnCollisionEnter", Host.MakeCollision(rivalSide));
            Assert.Equal(0, Score);
            Assert.Equal("0", Shown);
            Assert.Equal("59", ShownTime);
            Host.Run(61f);
            Assert.True(GameOver);
        }

        [Fact]
        public void FengKuangXuanZhuan()
        {
            GameObject main = Play("fengkuangxuanzhuan", 4);
            FengKuangXuanZhuan.GameController controller = main.GetComponent<FengKuangXuanZhuan.GameController>();
            Transform wheel = main.transform.Find("Wheel");
            // A click on a segment turns the wheel to its angle.
            wheel.Find("blue").gameObject.SendMessage("OnMouseDown");
            Assert.Equal(180f, wheel.localEulerAngles.z, 3);
            int hits = 0;
            while (!GameOver && hits < 10)
            {
                Host.Run(2.1f);
                FengKuangXuanZhuan.BallController ball = main.transform.parent.GetComponentsInChildren<FengKuangXuanZhuan.BallController>().Last();
                string color = ball.name.Substring(5, ball.name.IndexOf('(') - 5);
                // The first ball lands on its own colour (+2); the others on another colour (-1 each).
                Transform segment = hits == 0 ? wheel.Find(color) : wheel.Cast<Transform>().First(t => t.name != color);
                ball.gameObject.SendMessage("OnTriggerEnter2D", segment.GetComponent<Collider2D>());
                Assert.Equal(hits == 0 ? 2 : System.Math.Max(0, 2 - hits), Score);
                Assert.Equal(Score.ToString(), Shown);
                hits++;
            }
            // Below zero the game ends.
            Assert.True(GameOver);
            Assert.Equal(4, hits);
        }

        /// <summary>A cell clicked, then a number on the choose panel that it opens.</summary>
        internal static void Enter(ShuDu.MainAction action, ShuDu.Ceil cell, int number)
        {
            Assert.True(Host.Click(cell.gameObject));
            Assert.True(Host.Click(action.chooseImg.transform.Find("Num" + number).gameObject));
        }

        [Fact]
        public void ShuDu()
        {
            GameObject main = Play("shudu", 5);
            Host.Run(0.1f);
            ShuDu.MainAction action = main.GetComponent<ShuDu.MainAction>();
            ShuDu.Ceil[] cells = action.currentLevelObj.GetComponentsInChildren<ShuDu.Ceil>();
            ShuDu.Ceil[] hidden = cells.Where(c => c.numText.text == "").ToArray();
            Assert.Equal(16, cells.Length);
            Assert.Equal(4, hidden.Length);
            // A wrong number fills the cell and closes the panel but wins nothing.
            Enter(action, hidden[0], hidden[0].num % 4 + 1);
            Assert.Equal((hidden[0].num % 4 + 1).ToString(), hidden[0].numText.text);
            Assert.False(action.chooseImg.activeInHierarchy);
            Assert.False(LevelPanel.activeInHierarchy);
            foreach (ShuDu.Ceil cell in hidden)
            {
                Enter(action, cell, cell.num);
            }
            // All right: ten points and the next level (a new grid of level 2).
            Assert.Equal(10, Score);
            Assert.Equal("10", Shown);
            NextOnPanel();
            Host.Run(0.1f);
            Assert.Equal(2, action.level);
            Assert.Equal(6, action.currentLevelObj.GetComponentsInChildren<ShuDu.Ceil>().Count(c => c.numText.text == ""));
            Host.Run(61f);
            Assert.True(GameOver);
        }

        [Fact]
        public void BuHuDie()
        {
            GameObject main = Play("buhudie", 6);
            Dorbenix.BuHuDie.LevelManager manager = main.GetComponent<Dorbenix.BuHuDie.LevelManager>();
            // Level 1: one butterfly to catch; a catch scores and passes it.
            Dorbenix.BuHuDie.HdTarget[] flying = manager.Content.GetComponentsInChildren<Dorbenix.BuHuDie.HdTarget>();
            Assert.Single(flying);
            Host.Click(flying[0].gameObject);
            Assert.Equal(1, Score);
            Assert.Equal("1", Shown);
            NextOnPanel();
            // Level 2: two butterflies in 45 seconds; the time runs out.
            Assert.Equal("2", ShownLevel);
            Assert.Equal(2, manager.Content.GetComponentsInChildren<Dorbenix.BuHuDie.HdTarget>().Length);
            Host.Run(46f);
            Assert.True(GameOver);
        }

        [Fact]
        public void BuYu()
        {
            GameObject main = Play("buyu", 7);
            Dorbenix.BuYu.LevelManager manager = main.GetComponent<Dorbenix.BuYu.LevelManager>();
            System.Func<Dorbenix.BuYu.YuTarget> jumping = () =>
            {
                Dorbenix.BuYu.YuTarget fish = null;
                for (int i = 0; i < 10 && (fish = manager.parabolas.LastOrDefault(f => f != null && f.gameObject.activeSelf)) == null; i++)
                {
                    Host.Run(0.5f);
                }
                Assert.NotNull(fish);
                return fish;
            };
            System.Action<Dorbenix.BuYu.YuTarget, Vector3> drop = (fish, at) =>
            {
                fish.gameObject.SendMessage("OnMouseDown");
                fish.transform.position = at;
                fish.gameObject.SendMessage("OnMouseUp");
            };
            // A fish dropped back into the water scores nothing; one dropped on the boat goes to a bucket.
            drop(jumping(), new Vector3(0, -3, 0));
            Assert.Equal(0, Score);
            for (int i = 1; i <= 5; i++)
            {
                drop(jumping(), new Vector3(1, 2, 0));
                Assert.Equal(i, Score);
            }
            // Five fish pass level 1; the target grows.
            Assert.Equal("15", BVController.UI.GuanKaText.transform.GetChild(1).GetComponent<Text>().text);
            NextOnPanel();
            Assert.Equal(2, manager.Level);
            Host.Run(61f);
            Assert.True(GameOver);
        }

        [Fact]
        public void DanRenPingPangQiu()
        {
            GameObject main = Play("danrenpingpangqiu");
            Dorbenix.DanRenPingPangQiu.PingPong ball = main.GetComponentInChildren<Dorbenix.DanRenPingPangQiu.PingPong>();
            RectTransform b = ball.GetComponent<RectTransform>();
            RectTransform bat = main.GetComponentInChildren<Dorbenix.DanRenPingPangQiu.PingPongController>().GetComponent<RectTransform>();
            // The ball flies to the bat and back every two seconds; it comes down on the bat: a hit;
            // the second hit passes level 1.
            b.anchoredPosition = bat.anchoredPosition;
            Host.Run(1.1f);
            Assert.Equal(1, Score);
            Host.Run(2f);
            Assert.Equal("2", Shown);
            Assert.Equal("2", ShownLevel);
            // Far from the bat: the ball falls away and the game ends.
            b.anchoredPosition = bat.anchoredPosition + new Vector2(500, 0);
            Host.Run(2.5f);
            Assert.True(GameOver);
            Assert.Equal(2, Score);
        }

        /// <summary>A drag from one dot to another, as the mouse does it.</summary>
        private static void Connect(Dorbenix.DuiTuLianXian.PointerGroup group, int from, int to)
        {
            GameObject a = group.GetPointerById(from).gameObject, b = group.GetPointerById(to).gameObject;
            Vector2 pa = Host.ScreenPointOf(a), pb = Host.ScreenPointOf(b);
            Host.PointerDown(a, pa);
            Host.BeginDrag(a, pa);
            Host.Drag(a, pb);
            Host.Enter(b, pb);
            Host.EndDrag(a, pb);
            Host.PointerUp(a, pb);
            Host.Step(0.02f);
        }

        [Fact]
        public void DuiTuLianXian()
        {
            GameObject main = Play("duitulianxian", 8);
            Host.Run(0.2f);
            Dorbenix.DuiTuLianXian.PointerGroup left = main.transform.Find("Canvas/left").GetComponent<Dorbenix.DuiTuLianXian.PointerGroup>();
            Dorbenix.DuiTuLianXian.PointerGroup right = main.transform.Find("Canvas/right").GetComponent<Dorbenix.DuiTuLianXian.PointerGroup>();
            GameObject check = main.transform.Find("Canvas/MainPanel/CheckBtn").gameObject;
            System.Collections.Generic.List<int> figure = left.GetResult();
            Assert.NotEmpty(figure);
            // An empty board is wrong: no points, try again.
            Host.Click(check);
            Assert.Equal("闯关失败", LevelPanel.transform.Find("Bg/Title").GetComponent<Text>().text);
            NextOnPanel();
            // Each line of the figure drawn on the right board: ten points and the next figure.
            for (int i = 0; i < figure.Count; i += 2)
            {
                Connect(right, figure[i], figure[i + 1]);
            }
            Connect(right, figure[0], figure[1]);             // a line drawn again stays one line
            Host.Click(check);
            Assert.Equal(10, Score);
            Assert.Equal("10", Shown);
            NextOnPanel();
            Assert.Equal("2", ShownLevel);
            Host.Step(0.02f);
            Assert.Empty(right.GetResult());
            // Time out: the game ends with the game-over sound.
            Host.Run(61f);
            Assert.True(GameOver);
            AudioSource sound = (AudioSource)typeof(Dorbenix.DuiTuLianXian.SoundManager).GetField("soundPlayer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(main.GetComponent<Dorbenix.DuiTuLianXian.LevelManager>().soundManager);
            Assert.Equal("gameOverClip", sound.clip.name);
        }

        [Fact]
        public void TuXingFenJie()
        {
            GameObject main = Play("tuxingfenjie");
            Transform first = main.transform.Find("Canvas/Target0");
            GameObject check = main.transform.Find("Canvas/CheckBtn").gameObject;
            Assert.True(first.gameObject.activeInHierarchy);
            // A part that is not in the figure: try again.
            Host.Click(first.Find("Part2").gameObject);
            Host.Click(check);
            Assert.Equal(0, Score);
            NextOnPanel();
            // The figure's two parts: a point and the next figure, whose number the overlay shows.
            Host.Click(first.Find("Part0").gameObject);
            Host.Click(first.Find("Part1").gameObject);
            Host.Click(check);
            Assert.Equal(1, Score);
            NextOnPanel();
            Assert.False(first.gameObject.activeInHierarchy);
            Assert.True(main.transform.Find("Canvas/Target1").gameObject.activeInHierarchy);
            Assert.Equal("1", ShownLevel);
            Host.Run(121f);
            Assert.True(GameOver);
        }

        /// <summary>A letter tile dragged onto a slot, as the mouse does it.</summary>
        private static void Drop(Dorbenix.ZhaoZiMu.ImageItem tile, Dorbenix.ZhaoZiMu.ImageSlot slot)
        {
            Vector2 from = Host.ScreenPointOf(tile.gameObject), to = Host.ScreenPointOf(slot.gameObject);
            Host.PointerDown(tile.gameObject, from);
            Host.BeginDrag(tile.gameObject, from);
            Host.Drag(tile.gameObject, to);
            Host.EndDrag(tile.gameObject, to);
            Host.PointerUp(tile.gameObject, to);
        }

        [Fact]
        public void ZhaoZiMu()
        {
            GameObject main = Play("zhaozimu", 9);
            Host.Run(4f);
            Dorbenix.ZhaoZiMu.ImageItem[] tiles = main.GetComponentsInChildren<Dorbenix.ZhaoZiMu.ImageItem>();
            Dorbenix.ZhaoZiMu.ImageSlot[] slots = main.GetComponentsInChildren<Dorbenix.ZhaoZiMu.ImageSlot>();
            Assert.Equal("apple", string.Concat(slots.Select(s => s.GetSlotLetter())));
            Assert.Equal(5, tiles.Length);
            // A tile on another letter's slot is not taken.
            Drop(tiles.First(t => t.GetLetter() == "a"), slots[4]);
            Assert.False(slots[4].SlotIsFull());
            // Each tile on its own letter: the word is right, a point, then the next word.
            foreach (Dorbenix.ZhaoZiMu.ImageSlot slot in slots)
            {
                Drop(tiles.First(t => t.GetLetter() == slot.GetSlotLetter() && t.GetComponentInParent<Dorbenix.ZhaoZiMu.ImageSlot>() == null), slot);
                Assert.True(slot.SlotIsFull());
            }
            Host.Run(3f);
            Assert.Equal(1, Score);
            Assert.Equal("1", Shown);
            Host.Run(3f);
            Assert.Equal("cat", string.Concat(main.GetComponentsInChildren<Dorbenix.ZhaoZiMu.ImageSlot>().Select(s => s.GetSlotLetter())));
            Host.Run(115f);
            Assert.True(GameOver);
        }

        [Fact]
        public void YouBiaoShiLi()
        {
            GameObject main = Play("youbiaoshili");
            YouBiaoShiLi.UIManager ui = main.GetComponent<YouBiaoShiLi.UIManager>();
            // "Aligned" while the lines are apart: wrong, the lines get thicker.
            Host.Click(ui.lefBtn);
            Assert.Equal(22f, ui.lefImg.rectTransform.sizeDelta.y);
            Assert.Equal(0, Score);
            // Each "move" brings them 20 closer; aligned after five, "aligned" scores ten.
            for (int i = 0; i < 5; i++)
            {
                Host.Click(ui.rigBtn);
                Host.Run(0.4f);
            }
            Assert.Equal(ui.lefImg.transform.localPosition.y, ui.rigImg.transform.localPosition.y, 3);
            Host.Click(ui.lefBtn);
            Assert.Equal(10, Score);
            Assert.Equal("10", Shown);
            Host.Run(121f);
            Assert.True(GameOver);
        }

        [Fact]
        public void ZhaoBuTong()
        {
            GameObject main = Play("zhaobutong", 10);
            ZhaoBuTong.UIManager ui = main.GetComponent<ZhaoBuTong.UIManager>();
            System.Func<bool, Button> pick = target => ui.btns.First(b => b != null && (b.transform.GetChild(0).GetComponent<Text>().text == ui.correct) == target);
            // A decoy: the popup says so, no points.
            Host.Click(pick(false));
            Assert.True(ui.popup.activeInHierarchy);
            Assert.Equal(0, Score);
            Host.Click(ui.confirm);
            Assert.False(ui.popup.activeInHierarchy);
            // The clock, held while the popup is up, runs on after it.
            Host.Run(1.1f);
            Assert.Equal("59", ShownTime);
            // The target: ten points a level and the next pair; the level goes on counting after the 23 pairs.
            for (int level = 1; level <= 23; level++)
            {
                Host.Click(pick(true));
                Assert.Equal(level * 10, Score);
                NextOnPanel();
                Host.Step(0.02f);
                Assert.Equal((level + 1).ToString(), ShownLevel);
            }
            Assert.Equal("体", ui.correct);
            Host.Run(61f);
            Assert.True(GameOver);
        }

        /// <summary>A mouse click on a scene object, seen through the game's camera.</summary>
        private static void ClickAt(Vector3 world)
        {
            Host.SetMousePosition(BVController.CurrentCamera.WorldToScreenPoint(world));
            Host.PressKey(KeyCode.Mouse0);
        }

        [Fact]
        public void ZhaoCha()
        {
            GameObject main = Play("zhaocha");
            Host.Run(0.2f);
            ZhaoCha.MainAction action = main.GetComponent<ZhaoCha.MainAction>();
            // Level 1 is open: its tile loads the level and starts the clock.
            Host.Click(main.transform.Find("CanvasUI/Levels/Level1").gameObject);
            Transform level = GameObject.Find("zbtgamepar").transform.GetChild(0);
            Assert.Equal("1", level.name);
            // A miss costs four seconds; each difference found scores one.
            ClickAt(level.Find("Picture").position + new Vector3(0, 3, 0));
            Assert.Equal(56, action.timeCount);
            Assert.Equal(0, Score);
            for (int i = 0; i < 5; i++)
            {
                ClickAt(level.Find("Differences/Diff" + i).position);
                Assert.Equal(i + 1, Score);
            }
            // Five: the level is done, level 2 opens.
            Assert.Equal(2, PlayerPrefs.GetInt("116zhaochastr"));
            Host.Run(2.1f);
            Assert.True(action.nextUI.activeInHierarchy);
            Host.Click(main.transform.Find("CanvasUI/Levels/Level2").gameObject);
            Host.Run(63f);
            Assert.True(GameOver);
            Assert.Equal("5", Shown);
        }

        [Fact]
        public void KuaiSuPiPei()
        {
            GameObject main = Play("kuaisupipei", 11);
            KuaiSuPiPei.UIManager ui = main.GetComponent<KuaiSuPiPei.UIManager>();
            Transform candidates = main.transform.Find("Canvas/Candidates");
            // The picture is shown five seconds, then eight candidates hold it.
            Assert.True(ui.currentImgs[0].gameObject.activeInHierarchy);
            Host.Run(5.2f);
            Assert.False(ui.currentImgs[0].gameObject.activeInHierarchy);
            Assert.Equal(8, candidates.childCount);
            Host.Click(candidates.Cast<Transform>().First(c => c.name == ui.m_correct[0].name).gameObject);
            Assert.Equal(2, Score);
            Assert.Equal("2", ShownLevel);
            // The next round has twelve candidates; a wrong one ends the game.
            Host.Run(5.2f);
            Assert.Equal(12, candidates.childCount);
            Host.Click(candidates.Cast<Transform>().First(c => !ui.m_correct.Exists(o => o.name == c.name)).gameObject);
            Assert.True(GameOver);
            Assert.Equal(2, Score);
        }

        [Fact]
        public void KuaiSuPiPeiWithoutViewingTime()
        {
            GameObject main = Play("kuaisupipei", 11);
            KuaiSuPiPei.UIManager ui = main.GetComponent<KuaiSuPiPei.UIManager>();
            Transform candidates = main.transform.Find("Canvas/Candidates");
            // From level 25 there is no viewing time: the next board is laid out in the frame of the
            // win, and every picture to find is on it.
            for (int level = 1; level <= 26; level++)
            {
                Host.Run(5 - level / 5 + 0.2f);
                foreach (string name in ui.m_correct.Select(o => o.name).ToList())
                    Host.Click(candidates.Cast<Transform>().First(c => c.name == name && c.gameObject.activeInHierarchy).gameObject);
            }
            Assert.Equal(52, Score);
            Assert.Equal("27", ShownLevel);
        }

        [Fact]
        public void ShuBiaoSaiChe()
        {
            GameObject main = Play("shubiaosaiche");
            ShuBiaoSaiChe.UIManger[] levels = main.GetComponent<ShuBiaoSaiChe.exist>().uIMangers;
            Assert.Equal("1", ShownLevel);
            Host.Run(3.1f);
            Assert.True(levels[0].gameStart);
            Assert.False(levels[0].countdownTimerText.transform.parent.gameObject.activeInHierarchy);  // the countdown panel leaves the track
            GameObject car = levels[0].GetComponentInChildren<ShuBiaoSaiChe.Target>().gameObject;
            Collider2D[] dots = levels[0].transform.Find("Dots").GetComponentsInChildren<Collider2D>();
            // Checkpoints count only in order; after the last one the next level starts.
            car.SendMessage("OnTriggerEnter2D", dots[1]);
            Assert.False(dots[2].enabled);
            car.SendMessage("OnTriggerEnter2D", dots[0]);
            car.SendMessage("OnTriggerEnter2D", dots[1]);
            Assert.True(dots[2].enabled);
            car.SendMessage("OnTriggerEnter2D", dots[2]);
            Assert.False(levels[0].gameObject.activeSelf);
            Assert.True(levels[1].gameObject.activeSelf);
            Assert.Equal("2", ShownLevel);
            // The level's 60 seconds run out.
            Host.Run(64f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Puzzle1010()
        {
            GameObject main = Play("puzzle1010", 12);
            Host.Run(0.3f);
            Puzzle1010.GameController1010 game = main.GetComponent<Puzzle1010.GameController1010>();
            int[,] chess = (int[,])typeof(Puzzle1010.GameController1010).GetField("chess", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(game);
            Vector3 start = game.StartPos.localPosition;
            System.Action<Puzzle1010.FiguresItem, int, int> drop = (item, x, y) =>
            {
                UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                item.OnBeginDrag(data);
                item.transform.localPosition = new Vector3(start.x + (x + 1) * 82, start.y - (y + 1) * 82, 0);
                Host.Step(0.02f);
                item.OnEndDrag(data);
                Host.Step(0.02f);
            };
            System.Func<System.Func<Puzzle1010.FiguresItem, int, int, bool>, bool> place = fits =>
            {
                foreach (Puzzle1010.FiguresItem item in game.ItemsList)
                    for (int x = 0; x < 10; x++)
                        for (int y = 0; y < 10; y++)
                            if (game.PlacePiece(item, x, y, false) && fits(item, x, y))
                            {
                                drop(item, x, y);
                                return true;
                            }
                return false;
            };
            // A piece dropped on filled cells stays in the tray.
            place((item, x, y) => true);
            int filled = chess.Cast<int>().Sum();
            Puzzle1010.FiguresItem first = game.ItemsList.First(i => !game.PlacePiece(i, 0, 0, false));
            int bricks = first.transform.childCount;
            drop(first, 0, 0);
            Assert.Equal(filled, chess.Cast<int>().Sum());
            Assert.Equal(bricks, first.transform.childCount);
            // Filling a whole line clears it: ten points a cell.
            for (int i = 0; i < 60 && Score == 0; i++)
            {
                place((item, x, y) => true);
            }
            Assert.True(Score >= 100);
            Assert.Equal(Score.ToString(), Shown);
            // When no piece fits, the game ends and keeps the best score.
            for (int i = 0; i < 200 && !GameOver; i++)
            {
                place((item, x, y) => true);
            }
            Assert.True(GameOver);
            Assert.Equal(Score, PlayerPrefs.GetInt("FangKuai1010_MaxScore"));
        }

        [Fact]
        public void OneStrokeDrawing()
        {
            YiBiLianXian.GameAction.time = 240;
            YiBiLianXian.GameAction.Score = 0;
            YiBiLianXian.UIControllerForGame.level = 0;
            GameObject main = Play("yibilianxian");
            YiBiLianXian.GameAction action = main.GetComponent<YiBiLianXian.GameAction>();
            Assert.True(main.transform.Find("YiBiHuaXian_Game/Levels/Puzzle0").gameObject.activeInHierarchy);
            // A solved board: the host's panel; its button gives ten points and a new board with the next puzzle.
            action.ShowNext();
            NextOnPanel();
            Host.Step(0.02f);
            Assert.Equal("10", Shown);
            Transform board = main.transform.Find("YiBiHuaXian_Game");
            Assert.True(board.Find("Levels/Puzzle1").gameObject.activeInHierarchy);
            Assert.False(board.Find("Levels/Puzzle0").gameObject.activeInHierarchy);
            // The clock drops each second's remainder, so 240 ticks take a little longer.
            Host.Run(250f);
            Assert.True(GameOver);
        }

        [Fact]
        public void TianSeYouXi()
        {
            GameObject main = Play("tianseyouxi");
            Transform levels = main.transform.Find("UICanvas/LevelImg");
            GameObject finish = main.transform.Find("UICanvas/FinishBtn").gameObject;
            // Level 1 is open, level 2 locked.
            Assert.True(levels.Find("0").GetComponent<Button>().enabled);
            Assert.False(levels.Find("1").GetComponent<Button>().enabled);
            Host.Click(levels.Find("0").gameObject);
            Transform shape = main.transform.Find("Shapes/Shape0");
            Assert.True(shape.gameObject.activeInHierarchy);
            // A white part left: not finished, no points.
            Host.Click(finish);
            Assert.True(main.transform.Find("UICanvas/NoNext").gameObject.activeInHierarchy);
            Assert.Equal(0, Score);
            // All parts coloured with the red tool: ten points; then level 2 opens and the list comes back.
            Host.Click(main.transform.Find("UICanvas/Tools/Tool0").gameObject);
            foreach (Transform part in shape.Find("Parts"))
            {
                Host.Click(part.gameObject);
            }
            Assert.Equal(Color.red, shape.GetComponentInChildren<SpriteRenderer>().color);
            Host.Click(finish);
            Assert.Equal("10", Shown);
            Host.Run(3.1f);
            Assert.Equal(2, PlayerPrefs.GetInt("tianseyouxilevel"));
            Assert.True(levels.gameObject.activeInHierarchy);
            Assert.True(levels.Find("1").GetComponent<Button>().enabled);
            Host.Click(levels.Find("1").gameObject);
            Host.Run(61f);
            Assert.True(GameOver);
        }

        [Fact]
        public void ColourLines()
        {
            GameObject main = Play("caisexiantiao");
            // The menu opens mission 1, then its level 1, then the game with its clock.
            Host.Run(0.4f);
            Assert.Equal(1, CaiSeXianTiao.GameInfo.gameLevel);
            Assert.Equal(1, CaiSeXianTiao.GameInfo.levelsIndex);
            CaiSeXianTiao.Timer timer = main.GetComponentInChildren<CaiSeXianTiao.Timer>();
            Assert.NotNull(timer);
            Assert.Null(main.GetComponentInChildren<CaiSeXianTiao.EnterLevelScene>());
            Host.Run(1f);
            Assert.Equal("179", ShownTime);
            // The clock drops each second's remainder, so 180 ticks take a little longer.
            Host.Run(190f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Sokoban()
        {
            GameObject main = Play("sokoban");
            Transform select = main.transform.Find("Canvas/Select");
            // Only level 1 is open on a first run.
            Assert.False(select.Find("Level1/Suo").gameObject.activeSelf);
            Assert.True(select.Find("Level2/Suo").gameObject.activeSelf);
            select.Find("Level1").GetComponent<Toggle>().isOn = true;
            Host.Click(select.Find("StartBtn").gameObject);
            PushBox.UnitBase role = main.GetComponentsInChildren<PushBox.UnitBase>().First(u => u.UnitType == PushBox.EUnitType.ROLE);
            PushBox.UnitBase box = main.GetComponentsInChildren<PushBox.UnitBase>().First(u => u.UnitType == PushBox.EUnitType.BOX);
            Assert.Equal(new Vector3(2, 4), role.Tile);
            // Into the wall: nothing moves; a push moves the box, and Z takes it back.
            Host.PressKey(KeyCode.UpArrow);
            Assert.Equal(new Vector3(2, 4), role.Tile);
            Host.PressKey(KeyCode.DownArrow);
            Assert.Equal(new Vector3(2, 2), box.Tile);
            Host.PressKey(KeyCode.Z);
            Assert.Equal(new Vector3(2, 3), box.Tile);
            Assert.Equal(new Vector3(2, 4), role.Tile);
            foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.RightArrow })
            {
                Host.PressKey(key);
            }
            Assert.False(LevelPanel.activeSelf);
            // The box on the target wins the level: level 2 opens and the panel's button starts it.
            Host.PressKey(KeyCode.UpArrow);
            Assert.Equal(2, PlayerPrefs.GetInt("HSYK_Sokoban_MaxLevel"));
            Assert.False(select.Find("Level2/Suo").gameObject.activeSelf);
            NextOnPanel();
            Assert.Equal(2, PushBox.DataConfig.Ins.CurLevel);
            Assert.Equal("第2关", main.GetComponent<PushBox.SokobanUIManager>().levelText.text);
            // The last level won is played again.
            PushBox.DataConfig.Ins.CurLevel = 32;
            main.GetComponent<PushBox.SokobanUIManager>().GameOver(true);
            Assert.Equal("再玩一次", LevelPanel.transform.Find("Bg/Button").GetComponentInChildren<Text>().text);
            NextOnPanel();
            Assert.Equal(32, PushBox.DataConfig.Ins.CurLevel);
            Assert.Empty(Host.Exceptions);
        }
    }

    /// <summary>Two games of this area from the program's start: the game list, good and bad moves, the records on the server.</summary>
    public class Games005FoldersAppTests : AppTest
    {
        /// <summary>Behind the paid-days check: the test buys the days.</summary>
        public Games005FoldersAppTests()
        {
            PaidDays();
        }

        [Fact]
        public void Sokoban_and_sudoku_from_the_menu_upload_their_records()
        {
            // The patient's visual check made before: training may begin.
            Server.Store.Write(s => s.CheckRecords.Add(new StandIn.Server.CheckRecord
            {
                Id = s.NextId(), UserId = s.AccountByName("patient01").Id, Type = "VisualFineness", CheckName = "visualchack1", CheckMode = "0", CheckResult = "正常",
                Details = "左眼视力:0.05;右眼视力:0.06", ScreenWidth = Screen.width, ScreenHeight = Screen.height, CreateTime = s.Now
            }));
            OpenGameList("视觉精细");
            Click("推箱子", 1f);
            GameObject main = SceneManager.game_curr;
            main.transform.Find("Canvas/Select/Level1").GetComponent<Toggle>().isOn = true;
            Click("StartBtn");
            Transform role = main.transform.Find("Map").Cast<Transform>().First(u => u.name.StartsWith("ROLE"));
            Vector3 start = role.localPosition;
            // Into the wall: the role stays; then the level's solution.
            Host.PressKey(KeyCode.UpArrow);
            Assert.Equal(start, role.localPosition);
            foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.UpArrow })
            {
                Host.PressKey(key);
            }
            Assert.True(Games005FoldersTests.LevelPanel.activeSelf);
            Click("QuitGame", 1f);
            Assert.True(SceneManager.mainscene_root.activeSelf);
            Assert.Equal("sokoban", Server.Store.Read(s => s.GameRecords.Single().GameName));

            Click("数独", 1f);
            ShuDu.MainAction sudoku = SceneManager.game_curr.GetComponent<ShuDu.MainAction>();
            Session.Settle();
            ShuDu.Ceil[] hidden = sudoku.currentLevelObj.GetComponentsInChildren<ShuDu.Ceil>().Where(c => c.numText.text == "").ToArray();
            // A wrong number, then the right ones: ten points.
            Games005FoldersTests.Enter(sudoku, hidden[0], hidden[0].num % 4 + 1);
            Assert.Equal(0, Games005FoldersTests.Score);
            foreach (ShuDu.Ceil cell in hidden)
            {
                Games005FoldersTests.Enter(sudoku, cell, cell.num);
            }
            Assert.Equal(10, Games005FoldersTests.Score);
            Click("QuitGame", 1f);
            StandIn.Server.GameRecord record = Server.Store.Read(s => s.GameRecords.Last());
            Assert.Equal("shudu", record.GameName);
            Assert.Equal("10", record.Score);
            Assert.Equal("VisualFineness", record.Type);
        }
    }
}

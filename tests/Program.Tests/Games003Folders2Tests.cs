using System.Collections.Generic;
using System.Linq;
using EyeYogaV2.Engine;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace Program.Tests
{
    /// <summary>The rest of the games in the folders of 003: each loaded by SceneManager from the scene list and its prefab.</summary>
    public class Games003Folders2Tests : GameTest
    {
        /// <summary>
        /// The host's part: the start scene's resident objects (no boot), the training type (0 tss
        /// ... 4 sjcj) with its check data already fetched, the texts and the scene list read, then the game
        /// loaded by its name as the game list loads it.
        /// </summary>
        private static GameObject Play(string scene, int stage, float polymerization = 0f)
        {
            return LoadGame(scene, stage, new TreatManager.AdjuectData { disPix = 30, polymerization = polymerization, dispersed = polymerization }, 0, tips: true);  // no session countdown
        }


        /// <summary>The score the overlay shows.</summary>
        private static string Shown
        {
            get { return BVController.UI.ScoreText.transform.GetChild(1).GetComponent<Text>().text; }
        }

        private static bool GameOver
        {
            get { return BVController.UI.GameOverPanel.activeSelf; }
        }

        /// <summary>A mouse click at the screen point: the button goes down for a frame, then up.</summary>
        private static void MouseAt(Vector2 screen)
        {
            Host.SetMousePosition(screen);
            Host.PressKey(KeyCode.Mouse0);
        }

        [Fact]
        public void Separating_picture()
        {
            GameObject main = Play("rhs_3dyd_001", 1, 20f);
            var game = main.GetComponent<Dyd_001.HuDieController_3dyd_001>();
            Material shader = game.hudieShader;
            Assert.True(Host.RunUntil(() => game.move.offset >= 10f));   // the two pictures move apart
            Host.Click(main.transform.Find("Canvas/ToggleStart").gameObject); // paused: nothing moves
            Assert.True(game.move.pause);
            float seen = game.move.offset;
            Host.Run(0.5f);
            Assert.Equal(seen, game.move.offset);
            Assert.Equal(new Vector4(0, 0, seen, 0), shader.GetVector("_OffsetR"));
            Assert.Equal(-seen, shader.GetVector("_OffsetL").z);
            Host.Click(main.transform.Find("Canvas/BtnSmile").gameObject);    // one picture became two
            Assert.Equal(seen, game.move.fusionOpticDispersion);
            Assert.Equal(0f, game.move.offset);
            Assert.False(game.move.pause);
            Host.Click(main.transform.Find("Canvas/BtnFaster").gameObject);
            Assert.Equal(45f, game.move.speed);
            Host.Click(main.transform.Find("Canvas/BtnJiHeDown").gameObject);  // held: converge by hand, as far as the check's limit
            Host.Run(1f);
            Host.Click(main.transform.Find("Canvas/BtnJiHeUp").gameObject);
            Assert.Equal(-20f, game.move.offset);
            Host.Click(main.transform.Find("Canvas/BtnBg").gameObject);
            Host.Click(main.transform.Find("Canvas/BgPicker/Bg2").gameObject);
            Assert.Same(main.GetComponent<Dyd_001.SpeedPicController_3dyd_001>().bgs[2], shader.GetTexture("_BgTex"));
            Assert.Equal(0, Score);                            // a training without points
        }

        [Fact]
        public void Butterfly_nearer_or_farther()
        {
            GameObject main = Play("rhs_dongtaishicharonghe", 1, 20f);
            var game = main.GetComponent<dyd_005.HuDie>();
            GameObject confirm = main.transform.Find("Canvas/BtnDown").gameObject;
            Assert.Equal(1, game.move.model);                  // farther first: the target is out at 20 x 1.4
            Assert.Equal(28f, game.upSteroUI.offset, 3);
            Host.Click(confirm);                               // too early
            Assert.Equal(0, Score);
            Assert.True(main.transform.Find("Canvas/Wrong").gameObject.activeSelf);
            Host.Run(2.1f);                                    // then the next mode: closer
            Assert.Equal(2, game.move.model);
            Assert.True(Host.RunUntil(() => game.move.offset <= -game.move.max_dispersed));
            Host.Run(0.5f);                                    // it holds there for the press
            Assert.Equal(game.move.offset, game.downSteroUI.offset);
            Host.Click(confirm);
            Assert.Equal(5, Score);
            Host.Step(0.02f);
            Assert.Equal("5", Shown);
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Shoot_the_bubbles()
        {
            GameObject main = Play("sjcj_dadiji", 4);
            Host.Run(2.5f);                                    // bubbles come up in their box
            var bubbles = main.GetComponentsInChildren<Games_sjcj_dadiji.BallAction>();
            Assert.NotEmpty(bubbles);
            MouseAt(Host.ScreenPointOf(bubbles[0].gameObject));
            Assert.Equal(2, Score);
            Assert.Equal("2", Shown);
            Assert.True(bubbles[0] == null);                   // burst
            MouseAt(new Vector2(5, 5));                        // nothing there
            Assert.Equal(2, Score);
            Host.Run(121f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Happy_shooting()
        {
            GameObject main = Play("tss_happyshooting", 0);
            Assert.True(Host.RunUntil(() => Object.FindObjectOfType<Games_tss_005.BallAction>() != null));
            Host.Step(0.02f);
            Transform target = Object.FindObjectOfType<Games_tss_005.BallAction>().transform;
            Assert.Contains("ObjMove", target.name);
            MouseAt(BVController.CurrentCamera.WorldToScreenPoint(target.position));
            Assert.Equal(5, Score);
            Assert.Equal("5", Shown);
            Assert.False(target);
            float alpha = AlphaManager.alpha;
            MouseAt(new Vector2(5, 5));                        // a miss lowers the contrast a step
            Assert.Equal(5, Score);
            Assert.Equal(alpha - 0.05f, AlphaManager.alpha, 3);
            Host.Run(183f, 0.5f);                              // 2 s lead-in, then 180 s
            Assert.True(GameOver);
        }

        [Fact]
        public void Gold_miner()
        {
            GameObject main = Play("sjcj_huangjinkuanggong", 4);
            var game = main.GetComponent<GoldMiner.GameManage>();
            Transform hook = main.transform.GetChild(1).GetChild(0);
            System.Action<string> haul = item =>
            {
                Host.PressKey(KeyCode.S);                      // the rope goes out...
                Assert.Equal(GoldMiner.State.Stretch, game.GetState);
                Host.Run(0.5f);
                hook.SendMessage("OnTriggerEnter2D", main.transform.Find("Items/" + item).GetComponent<Collider2D>());
                Assert.True(Host.RunUntil(() => game.GetState == GoldMiner.State.Rock));   // ...and reels the catch in
                Host.Step(0.02f);
            };
            haul("Gold");
            Assert.Equal("40", Shown);
            Assert.Equal(40, Score);                           // the overlay records what it shows
            haul("Diamond");                                   // 240 of 120: the level is cleared
            Assert.Equal(240, Score);
            Assert.Equal("0", Shown);
            Host.Click(BVController.UI.transform.Find("LevelCompletePanel/Bg/Button").gameObject);
            Assert.False(main.transform.Find("Canvas/Icons/Icon0").gameObject.activeSelf);
            Assert.True(main.transform.Find("Canvas/Icons/Icon1").gameObject.activeSelf);
            haul("Mouse");
            Assert.Equal("-1000", Shown);
            Assert.Equal(-1000, Score);
            Host.Run(61f, 0.5f);                               // level 2 has 60 s
            Assert.True(GameOver);
        }

        /// <summary>Lts_004's round and clock (GameController, NewLevel_lts_004), as the find-near-and-far game (lts_zhaoyuanjin) uses them.</summary>
        [Fact]
        public void Depth_order_rounds()
        {
            GameObject main = Play("lts_zhaoyuanjin", 2);
            Host.Run(0.2f);
            var game = main.GetComponentInChildren<ShaderController>();
            System.Func<JALLERO.Stero.SteroUI> nearest = () => game.steroUIs.Where(s => s.gameObject.activeSelf).OrderByDescending(s => Mathf.Abs(s.offset)).First();
            for (int i = 1; i <= 6; i++)                       // nearest to farthest: a point each
            {
                Host.Click(nearest().gameObject);
                Host.Step(0.02f);
                Assert.Equal(i, Score);
            }
            Assert.Equal(0, Lts_004.GameController.Instance.mouseIndex);   // a new round of all six
            Assert.Equal(6, game.steroUIs.Count(s => s.gameObject.activeSelf));
            Assert.Equal("6", Shown);
            Host.Click(game.steroUIs.Where(s => s.gameObject.activeSelf).OrderBy(s => Mathf.Abs(s.offset)).First().gameObject);
            Host.Step(0.02f);
            Assert.Equal(6, Score);
            Host.Run(181f, 0.5f);
            Assert.True(Lts_004.NewLevel_lts_004.Instance.isOver);
            Assert.True(GameOver);
        }

        [Fact]
        public void Pinyin_eggs()
        {
            GameObject main = Play("sjcj_pinyincaidan", 4);
            var battery = main.GetComponentInChildren<PinyinEggs.RotateBattery>();
            Transform born = main.transform.Find("bornParent");
            Host.Run(1.1f);                                    // the round starts after a second
            // A shot: the mouse (away from the buttons) fires a bullet, which meets an egg of the type.
            System.Action<PinyinEggs.pinyinType> shoot = type =>
            {
                GameObject egg = Object.Instantiate(BundleUnit.LoadBundle<GameObject>(PinyinEggs.GameRoot.bn_egg));
                egg.GetComponent<PinyinEggs.PinYin>().PinyinType = type;
                Host.Run(0.7f);
                MouseAt(new Vector2(960, 900));
                born.GetComponentInChildren<PinyinEggs.BulletTrigger>().SendMessage("OnTriggerEnter", egg.GetComponent<Collider>());
                Host.Step(0.02f);
            };
            shoot(PinyinEggs.pinyinType.p);                   // the prompt is "b"
            Assert.Equal(0, Score);
            Assert.Equal(19, battery.BulletNum);
            // A shell blacks the screen for two seconds, also when a pinyin is hit meanwhile.
            GameObject shell = Object.Instantiate(BundleUnit.LoadBundle<GameObject>(PinyinEggs.GameRoot.bn_boom));
            Host.Run(0.7f);
            MouseAt(new Vector2(960, 900));
            born.GetComponentInChildren<PinyinEggs.BulletTrigger>().SendMessage("OnTriggerEnter", shell.GetComponent<Collider>());
            Host.Step(0.02f);
            Assert.Equal(1f, PinyinEggs.GameRoot.ins.imgBlackBG.color.a);
            shoot(PinyinEggs.pinyinType.p);
            Host.Run(2f);
            Assert.Equal(0f, PinyinEggs.GameRoot.ins.imgBlackBG.color.a);
            // Every prompt hit in turn: 10 points each, a bullet back; w, ong and ying end a level.
            int hits = 0;
            while (battery.answer != "")
            {
                string answer = battery.answer;
                int bullets = battery.BulletNum;
                shoot((PinyinEggs.pinyinType)System.Enum.Parse(typeof(PinyinEggs.pinyinType), answer));
                Assert.Equal(++hits * 10, Score);
                Assert.Equal(Score.ToString(), Shown);
                if (answer == "w" || answer == "ong" || answer == "ying")
                {
                    Assert.True(main.transform.Find("levelSpeek").gameObject.activeSelf);
                    Host.Click(main.transform.Find("levelSpeek/btnNext").gameObject);
                    if (answer == "ying") break;
                }
                else Assert.Equal(bullets, battery.BulletNum);
            }
            Assert.Equal(62, hits);
            Assert.True(main.transform.Find("start").gameObject.activeSelf);      // back to the start screen
            Host.Click(main.transform.Find("start/startBtn").gameObject);
            Host.Run(1.1f);
            for (int i = 0; i < 20; i++)                       // the last bullet ends the game
            {
                MouseAt(new Vector2(960, 900));
                Host.Run(0.7f);
            }
            Assert.Equal(0, battery.BulletNum);
            Assert.True(GameOver);
        }

        [Fact]
        public void Connect_the_numbers()
        {
            GameObject main = Play("sjjx_caibilainshuzi", 3);
            Host.Click(main.transform.Find("UICanvas/Pic/Picture1").gameObject);
            Host.Step(0.02f);
            var tiles = main.GetComponentsInChildren<sjcj_003.NumInfo>().OrderBy(t => t.id).ToList();
            Assert.Equal(6, tiles.Count);
            Assert.False(main.transform.Find("UICanvas/Pic").gameObject.activeSelf);
            Host.Click(tiles[3].gameObject);                   // 0 comes first
            Assert.Equal(0, Score);
            foreach (var tile in tiles)
            {
                Host.Click(tile.gameObject);
                Assert.Equal(Color.black, tile.GetComponentInChildren<Text>().color);
            }
            Assert.Equal(6, Score);
            Host.Step(0.02f);
            Assert.Equal("6", Shown);
            Host.Run(5.1f);                                    // the picture is won: its cover comes off
            Assert.True(main.transform.Find("UICanvas/Pic").gameObject.activeSelf);
            Assert.False(main.transform.Find("UICanvas/Pic/Cover1").gameObject.activeSelf);
            Assert.Empty(main.GetComponentsInChildren<sjcj_003.NumInfo>());
            Host.Run(235f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Brick_breaker()
        {
            GameObject main = Play("sjjx_dazhuankuai", 3);
            var game = sjjx_001.NewController_sjjx_001.instance;
            var textures = sjjx_001.NewLevelController_sjjx_001.instance.list_Texts;
            System.Func<Collider> ball = () => GameObject.Find("boll").GetComponent<Collider>();
            Host.Step(0.02f);
            foreach (var brick in main.transform.Find("Level0").GetComponentsInChildren<sjjx_001.Bricks_sjjx_001>())
            {
                Assert.Contains(brick.GetComponent<MeshRenderer>().material.GetTexture("_MainTex"), textures);   // each brick shows its own picture
            }
            Assert.Null(main.GetComponentInChildren<sjjx_001.Bricks_sjjx_001>(true).red1.GetTexture("_MainTex"));   // not the shared material
            main.transform.Find("floor").SendMessage("OnCollisionEnter", Host.MakeCollision(ball()));  // the ball is lost: a life
            Host.Step(0.02f);
            Assert.Equal("X 9", game.bloodText.text);
            Assert.Equal(1, Score);
            for (int lv = 0; lv < 5; lv++)                     // every brick of the five layouts
            {
                foreach (var brick in main.transform.Find("Level" + lv).GetComponentsInChildren<sjjx_001.Bricks_sjjx_001>())
                {
                    brick.SendMessage("OnCollisionEnter", Host.MakeCollision(ball()));
                    Host.Step(0.02f);
                }
                if (lv < 4)
                {
                    Assert.Equal(1 + (lv + 1) * 22, Score);    // a point a brick, 20 a layout
                    Host.Run(2.1f);
                }
            }
            Assert.Equal(1 + 5 * 22 + (9 + 5 * 5) * 20, Score);  // the last layout adds 20 a life left
            Host.Step(0.02f);
            Assert.Equal(Score.ToString(), Shown);
            Assert.True(GameOver);
        }

        [Fact]
        public void Jigsaw()
        {
            GameObject main = Play("sjjx_003", 3);
            Host.Run(0.1f);                                    // NewReplayeGame_pintu brings the game at the frame's end
            Camera cam = BVController.CurrentCamera;
            Transform level = main.transform.Find("pintu(Clone)/Level0");
            // A drag of the piece with the mouse to the world point, and the drop.
            System.Action<Transform, Vector3> drag = (piece, to) =>
            {
                Host.SetMousePosition(cam.WorldToScreenPoint(piece.position));
                piece.SendMessage("OnMouseDown");
                Host.SetMousePosition(cam.WorldToScreenPoint(to));
                piece.SendMessage("OnMouseDrag");
                piece.SendMessage("OnMouseUp");
                Host.Step(0.02f);
            };
            Transform first = level.Find("Pieces/Piece0");
            Vector3 start = first.position;
            drag(first, level.Find("point0/P3").position);     // not its place: back where it was
            Assert.Equal(start, first.position);
            Assert.Equal(0, Score);
            for (int i = 0; i < 4; i++)
            {
                Transform slot = level.Find("point0/P" + i);
                drag(level.Find("Pieces/Piece" + i), slot.position + new Vector3(1f, 1f, 0));   // near enough snaps in
                Assert.Equal((i + 1) * 10, Score);
                Assert.Equal(new Vector3(slot.position.x, slot.position.y, -1), level.Find("Pieces/Piece" + i).position);
            }
            Assert.Equal("40", Shown);
            Host.Run(2.1f);                                    // the picture done: the next level comes, the score goes on
            Assert.Equal(40, Score);
            Assert.False(level.gameObject.activeSelf);
            Assert.True(main.transform.Find("pintu(Clone)/Level1").gameObject.activeSelf);
            Host.Run(180f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Fishing()
        {
            GameObject main = Play("sjjx_009", 3);
            var game = sjjx_009.Main.ins;
            Transform hook = main.transform.Find("Player/Rope/Hook");
            // A fish of the target type or not comes (BornPrefab), the rod goes down and hooks it.
            System.Action<bool> hookFish = right =>
            {
                sjjx_009.Fish fish;
                do
                {
                    game.bornPrefab.BornFish();
                    fish = game.bornPrefab.parent.GetComponentsInChildren<sjjx_009.Fish>().Last();
                } while ((fish.FishType == game.answer.Fishanswer) != right);
                MouseAt(new Vector2(960, 540));
                hook.SendMessage("OnTriggerEnter", fish.GetComponent<Collider>());
                Host.Step(0.02f);
            };
            Host.Run(100f, 0.1f);
            hookFish(false);
            Assert.Equal(0, Score);
            for (int i = 1; i <= 3; i++)                       // three of the target end the round
            {
                hookFish(true);
                Assert.Equal(i.ToString(), Shown);
            }
            Assert.False(game.isGameStart);
            Assert.Equal(3, Score);
            Host.Click(game.goBtnNext);
            Assert.True(game.isGameStart);
            Assert.Equal(4, game.answer.sum);                  // level 1: 3 + 1 more
            Host.Run(100f, 0.1f);
            Assert.True(game.isGameStart);                     // a round has its own 180 s
            Host.Run(81f, 0.1f);
            Assert.False(game.isGameStart);
            while (!GameOver)                                  // the 16th level ends the game
            {
                Host.Click(game.goBtnNext);
                for (int k = game.answer.sum; k > 0 || game.isGameStart; k--) hookFish(true);
                Assert.True(game.answer.Level <= 16);
            }
            Assert.Equal(16, game.answer.Level);
            Assert.Equal(3 + 4 + 5 + 6 + 7 + 8 + 9 + 10 * 8 + 1 + 1, Score);
        }

        [Fact]
        public void Maze_3D()
        {
            GameObject main = LoadGame("sjjx_013", 3, new TreatManager.AdjuectData(), 180, tips: true);   // a 3-minute session
            var player = sjjx_013.PlayerController.instance;
            Host.Click(main.transform.Find("Canvas/BtnChose").gameObject);
            Host.Click(main.transform.Find("Canvas/Chose/Level0").gameObject);
            Assert.True(main.transform.Find("Maze0").gameObject.activeSelf);
            Transform arrows = main.transform.Find("Canvas/Arrows");
            System.Func<string> steps = () => BVController.UI.GuanKaText.transform.GetChild(1).GetComponent<Text>().text;
            Collider wall = main.transform.Find("Wall").GetComponent<Collider>();
            main.transform.Find("Player/left").SendMessage("OnTriggerEnter", wall);   // a wall on the left
            Host.Click(arrows.Find("BtnLeft").gameObject);
            Host.Run(0.04f);
            Assert.Equal(Vector3.zero, player.transform.localPosition);
            Assert.Equal("0", steps());
            Host.Click(arrows.Find("BtnUp").gameObject);
            Host.Run(0.04f);
            Assert.Equal(new Vector3(0, 0, 16), player.transform.localPosition);
            Assert.Equal("1", steps());
            Assert.True(TreatManager.UseTime < 180);   // the training time counts down while the maze is played
            Assert.False(GameOver);
            Host.Click(arrows.Find("BtnUp").gameObject);       // at the end point: won
            Host.Run(0.04f);
            Assert.True(GameOver);
            Assert.Equal((240 / 5 + (500 - 2) / 5).ToString(), player.userScoreTextWin.text);
        }

        [Fact]
        public void Tracing()
        {
            GameObject main = Play("sjjx_014", 3);
            Host.Click(main.transform.Find("Canvas/Model/BtnEasy").gameObject);
            Host.Click(main.transform.Find("Canvas/Chose/Picture0").gameObject);
            Assert.True(main.transform.Find("Canvas/Pens").gameObject.activeSelf);
            Host.Step(0.02f);
            // A stroke with the mouse through the screen points.
            System.Action<float[]> stroke = xs =>
            {
                Host.SetMousePosition(new Vector2(xs[0], 500));
                Host.KeyDown(KeyCode.Mouse0);
                Host.Step(0.02f);
                foreach (float x in xs.Skip(1))
                {
                    Host.SetMousePosition(new Vector2(x, 500));
                    Host.Step(0.02f);
                }
                Host.KeyUp(KeyCode.Mouse0);
                Host.Step(0.02f);
            };
            stroke(new[] { 800f, 810f });                      // shorter than the outline's minimum (27 px)
            Assert.True(main.transform.Find("Canvas/Lose0").gameObject.activeSelf);
            Assert.False(main.transform.Find("Canvas/Win0").gameObject.activeSelf);
            stroke(new[] { 800f, 850f, 900f, 950f, 1000f, 1050f, 1100f });   // along the outline
            Assert.True(main.transform.Find("Canvas/Win0").gameObject.activeSelf);
            Assert.Equal(0, Score);                            // a picture to trace, without points
            Assert.True(Host.Click(BVController.UI.BtnQuitGame));   // the overlay's quit leaves the game
            Assert.True(SceneManager.mainscene_root.activeSelf);
        }

        [Fact]
        public void Find_the_match()
        {
            GameObject main = Play("tss_zhaopipei", 0);
            var pictures = main.transform.Find("object").GetComponentsInChildren<tss_006.FruitController_tss_006>();
            Assert.Equal(48, pictures.Length);
            System.Action<tss_006.FruitController_tss_006> click = p => MouseAt(BVController.CurrentCamera.WorldToScreenPoint(p.transform.position));
            var left = pictures.First(p => p.a == 1);
            var partner = pictures.Single(p => p.a == 2 && p.Id == left.Id);
            float alpha = AlphaManager.alpha;
            click(left);
            click(pictures.First(p => p.a == 2 && p.Id != left.Id));
            Assert.Equal(0, Score);
            Assert.Equal(alpha - 0.05f, AlphaManager.alpha, 3);
            click(left);
            click(partner);
            Assert.Equal(1, Score);
            Assert.Equal("1", Shown);
            Host.Run(0.5f);
            Assert.False(partner);                             // the pair leaves the board
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }
    }
}

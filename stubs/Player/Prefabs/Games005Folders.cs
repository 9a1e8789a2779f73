// Part of the start (stubs/Player): the prefabs of the games in the folders of 005_Dorbenix/src,
// as their prefab files hold them, written as code: the entry class, and the objects
// whose components the entry class's serialized fields, Find paths and child indexes need, with the
// inspector's button listeners. Blank placeholders fill the rest. Level data are the text assets
// under 005_Dorbenix/src/Assets/Res.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static StandIn.Player.Build;
using Object = UnityEngine.Object;

namespace StandIn.Player
{
    static partial class Prefabs
    {
        internal static void RegisterGames005Folders()
        {
            Host.RegisterPrefab(ScenePath + "117DaQiuChiXiaoQiuPrefab.prefab", Folders005DaQiu);
            Host.RegisterPrefab(ScenePath + "118DaYuChiXiaoYuPrefab.prefab", Folders005DaYu);
            Host.RegisterPrefab(ScenePath + "football.prefab", Folders005FootBall);
            Host.RegisterPrefab(ScenePath + "115FengKuangXuanZhuanPrefab.prefab", Folders005FengKuang);
            Host.RegisterPrefab(ScenePath + "buhudie.prefab", Folders005BuHuDie);
            Host.RegisterPrefab(ScenePath + "buyu.prefab", Folders005BuYu);
            Host.RegisterPrefab(ScenePath + "danrenpingpangqiu.prefab", Folders005PingPang);
            Host.RegisterPrefab(ScenePath + "duitulianxian.prefab", Folders005DuiTu);
            Host.RegisterPrefab(ScenePath + "tuxingfenjie.prefab", Folders005TuXing);
            Host.RegisterPrefab(ScenePath + "zhaozimu.prefab", Folders005ZhaoZiMu);
            Host.RegisterPrefab(ScenePath + "youbiaoshili.prefab", Folders005YouBiao);
            Host.RegisterPrefab(ScenePath + "zhaobutong.prefab", Folders005ZhaoBuTong);
            Host.RegisterPrefab(ScenePath + "116ZhaoCha.prefab", Folders005ZhaoCha);
            for (int i = 1; i <= 2; i++)
            {
                Host.RegisterPrefab("Assets/Games/116ZhaoCha/LevelPre/" + i + ".prefab", Folders005ZhaoChaLevel);
            }
            Host.RegisterPrefab(ScenePath + "kuaisupipei.prefab", Folders005KuaiSu);
            Host.RegisterPrefab(ScenePath + "shubiaosaiche.prefab", Folders005SaiChe);
            Folders005Prefab("puzzle1010", Folders005Puzzle, root => Object.DestroyImmediate(root.GetComponent<Puzzle1010.GameController1010>().curItem.gameObject));
            Host.RegisterPrefab(ScenePath + "113YiBiHuaXian.prefab", Folders005YiBi);
            Host.RegisterPrefab(ScenePath + "119TianSeYouXiPrefab.prefab", Folders005TianSe);
            Host.RegisterPrefab(ScenePath + "caisexiantiao.prefab", Folders005CaiSe);
            Host.RegisterPrefab(ScenePath + "sokoban.prefab", Folders005Sokoban);
            Folders005Prefab("shudu", Folders005ShuDu, root =>
            {
                ShuDu.MainAction action = root.GetComponent<ShuDu.MainAction>();
                Object.DestroyImmediate(action.currentCeil.gameObject);
                Object.DestroyImmediate(action.currentLevelObj);
                Object.DestroyImmediate(action.lastLevelObj);
            });
        }

        /// <summary>A game prefab whose fields that the code fills at run time start empty (unset after the placeholders).</summary>
        private static void Folders005Prefab(string scene, Action<GameObject> build, Action<GameObject> unset)
        {
            Host.RegisterAsset(ScenePath + scene + ".prefab", Host.AsAsset(() =>
            {
                GameObject root = Host.BuildPrefab(scene, build);
                unset(root);
                return root;
            }));
        }

        /// <summary>Sets a private serialized field, as the inspector does.</summary>
        private static void Folders005Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }

        /// <summary>The overlay the game writes to: a UIAction on the root showing the texts it sets (score, time, level).</summary>
        private static void Folders005Overlay(GameObject root, bool score, bool time, bool level)
        {
            UIAction ui = root.AddComponent<UIAction>();
            ui.EnableScoreText = score;
            ui.EnableTimeText = time;
            ui.EnableGuanKaText = level;
        }

        /// <summary>A text asset of the part's data (Assets/Res/...).</summary>
        private static TextAsset Folders005Text(string path)
        {
            return AssetBundle.LoadFromFile("res").LoadAsset<TextAsset>("Assets/Res/" + path);
        }

        // big ball eats small balls: MainAction (with GameRes) on the root, the player ball, the
        // spawner and the enemy ball template ("enemy": a sprite first, then the "Sphere" mesh).
        internal static void Folders005DaQiu(GameObject root)
        {
            Folders005Overlay(root, true, false, false);
            root.AddComponent<AudioSource>();
            root.AddComponent<DaQiuChiXiaoQIu.GameRes>();
            DaQiuChiXiaoQIu.MainAction action = root.AddComponent<DaQiuChiXiaoQIu.MainAction>();
            action.player = Add<DaQiuChiXiaoQIu.Player>(root, "player");
            action.player.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            action.enemyController = Add<DaQiuChiXiaoQIu.EnemyController>(root, "EnemyController");
            action.enmyPre = Host.BuildPrefab("enemy", enemy =>
            {
                enemy.AddComponent<SphereCollider>();
                Node(enemy, "Sprite", typeof(SpriteRenderer));
                Node(enemy, "Sphere", typeof(MeshRenderer));
                enemy.AddComponent<DaQiuChiXiaoQIu.Enemy>().mlist = new[] { (Material)Host.Placeholder(typeof(Material), "ball") };
            });
        }

        // big fish eats small fish: MainAction (with GameRes), the child "player" it adds Player
        // to, and the 13 fish templates ("enemy...").
        internal static void Folders005DaYu(GameObject root)
        {
            Folders005Overlay(root, true, false, false);
            root.AddComponent<AudioSource>();
            root.AddComponent<DaYuChiXiaoYu.GameRes>();
            Node(root, "player").AddComponent<SphereCollider>().isTrigger = true;
            DaYuChiXiaoYu.MainAction action = root.AddComponent<DaYuChiXiaoYu.MainAction>();
            action.canvas = Add<Canvas>(root, "Canvas");
            action.fishList = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 13; i++)
            {
                action.fishList.Add(Host.BuildPrefab("enemy_fish" + i, fish => fish.AddComponent<SphereCollider>()));
            }
        }

        // football: MainAction, the bat on the "plane", the rival, the two goal sides and the
        // ball template (FootBall with its Rigidbody); a game of 60 seconds.
        internal static void Folders005FootBall(GameObject root)
        {
            Folders005Overlay(root, true, true, false);
            FootBall.MainAction action = root.AddComponent<FootBall.MainAction>();
            action.gameTime = 60;
            Node(root, "plane", typeof(BoxCollider)).transform.localScale = new Vector3(30, 0.1f, 30);
            Node(root, "Player", typeof(FootBall.Player), typeof(BoxCollider));
            Node(root, "Rival", typeof(FootBall.Rival), typeof(BoxCollider));
            Node(root, "playerSide", typeof(BoxCollider));
            Node(root, "rivalSide", typeof(BoxCollider));
            action.ballPre = Host.BuildPrefab("ball", ball =>
            {
                ball.AddComponent<Rigidbody>();
                ball.AddComponent<SphereCollider>();
                ball.AddComponent<FootBall.FootBall>();
            });
        }

        // crazy rotation: GameController, the colour wheel (PlayerController) with one segment a
        // colour, the falling ball templates named after their colour, the next-ball previews.
        internal static void Folders005FengKuang(GameObject root)
        {
            Folders005Overlay(root, true, true, false);
            string[] colors = { "red", "yellow", "blue", "green" };
            root.AddComponent<FengKuangXuanZhuan.GameManager>();
            root.AddComponent<FengKuangXuanZhuan.SoundManager>();
            FengKuangXuanZhuan.GameController controller = root.AddComponent<FengKuangXuanZhuan.GameController>();
            GameObject wheel = Node(root, "Wheel", typeof(FengKuangXuanZhuan.PlayerController));
            controller.Balls = new GameObject[colors.Length];
            controller.NextBalls = new GameObject[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                GameObject segment = Node(wheel, colors[i], typeof(BoxCollider2D), typeof(BoxCollider));
                segment.AddComponent<FengKuangXuanZhuan.ClickColor>().z = i * 90;
                controller.Balls[i] = Host.BuildPrefab("ball_" + colors[i], ball =>
                {
                    ball.AddComponent<Rigidbody2D>();
                    ball.AddComponent<CircleCollider2D>();
                    ball.AddComponent<FengKuangXuanZhuan.BallController>();
                });
                controller.NextBalls[i] = Node(root, "Canvas/Next/" + colors[i], typeof(Image));
            }
            controller.SpawnPoint = new Vector3(0, 5, 0);
        }

        // sudoku: MainAction with its UIAction, the "Game" parent, one grid template a level
        // (a cell: Button, Ceil, its number text and the selection mark), the number picker (its
        // buttons a ChooseNum each) and the levels' data.
        internal static void Folders005ShuDu(GameObject root)
        {
            int[] sizes = { 4, 4, 6, 6, 9, 9, 9, 9 };
            UIAction ui = root.AddComponent<UIAction>();
            ui.EnableScoreText = ui.EnableTimeText = ui.EnableGuanKaText = true;
            root.AddComponent<AudioSource>();
            ShuDu.MainAction action = root.AddComponent<ShuDu.MainAction>();
            action.ac = root.GetComponent<AudioSource>();
            action.canvas = Add<Canvas>(root, "Canvas");
            Node(root, "Canvas/Game");
            action.levelAssets = new TextAsset[sizes.Length];
            action.levelObjList = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < sizes.Length; i++)
            {
                int size = sizes[i];
                action.levelAssets[i] = Folders005Text("ShuDu/Level" + (i + 1) + ".json");
                action.levelObjList.Add(Host.BuildPrefab("Grid" + size, grid =>
                {
                    grid.AddComponent<RectTransform>();
                    for (int c = 0; c < size * size; c++)
                    {
                        Button cell = Button(grid, "Ceil" + c);
                        ShuDu.Ceil ceil = cell.gameObject.AddComponent<ShuDu.Ceil>();
                        ceil.numText = Text(cell.gameObject, "Num");
                        ceil.clickedImg = Hide(Node(cell.gameObject, "Clicked", typeof(Image)));
                    }
                }));
            }
            action.chooseImg = Hide(Node(root, "Canvas/ChooseImg"));
            for (int n = 1; n <= 9; n++)
            {
                Button(action.chooseImg, "Num" + n).gameObject.AddComponent<ShuDu.ChooseNum>().num = n;
            }
            action.nextImg = Hide(Node(root, "Canvas/NextImg"));
            action.winOverImg = Hide(Node(root, "Canvas/WinOverImg"));
            action.nextBtn = Button(root, "Canvas/NextImg/NextBtn");
        }

        // catch the butterflies: LevelManager with its canvas and the three butterfly templates
        // (a button that moves), under the content parent.
        internal static void Folders005BuHuDie(GameObject root)
        {
            Dorbenix.BuHuDie.LevelManager manager = root.AddComponent<Dorbenix.BuHuDie.LevelManager>();
            manager.canvas = Add<Canvas>(root, "Canvas");
            manager.Content = Node(root, "Canvas/Content").transform;
            manager.HdTemplates = new Dorbenix.BuHuDie.HdTarget[3];
            for (int i = 0; i < 3; i++)
            {
                manager.HdTemplates[i] = Host.BuildPrefab("HuDie" + i, hd =>
                {
                    hd.AddComponent<RectTransform>();
                    hd.AddComponent<Image>();
                    hd.AddComponent<Button>();
                    hd.AddComponent<Dorbenix.BuHuDie.HdTarget>();
                }).GetComponent<Dorbenix.BuHuDie.HdTarget>();
            }
            manager.HdTemplate = manager.HdTemplates[0];
            Node(root, "Canvas/WangDou", typeof(Animator)).AddComponent<Dorbenix.BuHuDie.BuHuDieWangDou>();
        }

        // fishing: LevelManager, the cursor, the fish templates (a sprite that jumps, grabbed with
        // the mouse), two buckets on the boat and the boat's edges.
        internal static void Folders005BuYu(GameObject root)
        {
            Dorbenix.BuYu.LevelManager manager = root.AddComponent<Dorbenix.BuYu.LevelManager>();
            manager.Cursur = Add<Dorbenix.BuYu.Cursur>(root, "Cursur");
            manager.templates = new System.Collections.Generic.List<Dorbenix.BuYu.YuTarget>();
            for (int i = 0; i < 3; i++)
            {
                manager.templates.Add(Host.BuildPrefab("Yu" + i, yu =>
                {
                    yu.AddComponent<SpriteRenderer>();
                    yu.AddComponent<Animator>();
                    yu.AddComponent<BoxCollider2D>();
                    Dorbenix.BuYu.YuTarget target = yu.AddComponent<Dorbenix.BuYu.YuTarget>();
                    target.spriteRenderer = yu.GetComponent<SpriteRenderer>();
                    target.shuihuaTem = Host.BuildPrefab("ShuiHua", sh => sh.AddComponent<Dorbenix.BuYu.ShuiHua>());
                }).GetComponent<Dorbenix.BuYu.YuTarget>());
            }
            manager.shuitongs = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                Dorbenix.BuYu.ShuiTong tong = Add<Dorbenix.BuYu.ShuiTong>(root, "Chuan/ShuiTong" + i);
                tong.transform.localPosition = new Vector3(i * 4 - 2, 3, 0);
                tong.target = Node(tong.gameObject, "Fish", typeof(SpriteRenderer)).transform;
                tong.sp = tong.target.GetComponent<SpriteRenderer>();
                manager.shuitongs[i] = tong.transform;
            }
            manager.chuanHeight = Node(root, "Chuan/Height").transform;
            manager.chuanHeight.localPosition = new Vector3(0, 1, 0);
            manager.chuanLeft = Node(root, "Chuan/Left").transform;
            manager.chuanLeft.localPosition = new Vector3(-6, 1, 0);
            manager.chuanRight = Node(root, "Chuan/Right").transform;
            manager.chuanRight.localPosition = new Vector3(6, 1, 0);
        }

        // single-player ping-pong: LevelManager, the ball (PingPong with its DOTweenAnimation)
        // and the bat under the canvas; level 1 at start.
        internal static void Folders005PingPang(GameObject root)
        {
            Folders005Overlay(root, true, false, true);
            Dorbenix.DanRenPingPangQiu.LevelManager manager = root.AddComponent<Dorbenix.DanRenPingPangQiu.LevelManager>();
            manager.Level = 1;
            manager.canvas = Add<Canvas>(root, "Canvas");
            Dorbenix.DanRenPingPangQiu.PingPong ball = Add<Dorbenix.DanRenPingPangQiu.PingPong>(root, "Canvas/PingPong");
            // The ball flies to the bat and back (its scale, looping): at the bat, small, each step
            // ends and calls OnPingpongHit.
            DG.Tweening.DOTweenAnimation flight = ball.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
            flight.endValueV3 = Vector3.one * 0.5f;
            flight.duration = 1;
            flight.loops = -1;
            flight.loopType = DG.Tweening.LoopType.Yoyo;
            On(ball.gameObject, ball, "OnPingpongHit");
            Dorbenix.DanRenPingPangQiu.PingPongController bat = Add<Dorbenix.DanRenPingPangQiu.PingPongController>(root, "Canvas/QiuPai");
            ball.PingPongCtrl = bat;
            bat.PingPongBall = ball;
        }

        // copy the figure: LevelManager with the maps, the target (left) and player (right) boards
        // of 4x4 dots, the panels and the check button.
        internal static void Folders005DuiTu(GameObject root)
        {
            Dorbenix.DuiTuLianXian.LevelManager manager = root.AddComponent<Dorbenix.DuiTuLianXian.LevelManager>();
            manager.textAsset = Folders005Text("DuiTuLianXian/maps.json");
            manager.canvas = Add<Canvas>(root, "Canvas");
            foreach (string side in new[] { "left", "right" })
            {
                Dorbenix.DuiTuLianXian.PointerGroup group = Add<Dorbenix.DuiTuLianXian.PointerGroup>(root, "Canvas/" + side);
                At(group.gameObject, side == "left" ? -500 : 300, 150, 400, 400);
                for (int i = 0; i < 16; i++)
                {
                    GameObject dot = At(Node(group.gameObject, "Pointer" + i, typeof(Image)), i % 4 * 100, -(i / 4) * 100, 40, 40);
                    dot.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
                    dot.AddComponent<Dorbenix.DuiTuLianXian.Pointer>().IsCanLink = side == "right";
                }
                Folders005Set(manager, side, group);
            }
            Dorbenix.DuiTuLianXian.MainPanel main = Add<Dorbenix.DuiTuLianXian.MainPanel>(root, "Canvas/MainPanel");
            Folders005Set(manager, "mainPanel", main);
            Button(main.gameObject, "CheckBtn", main, "CheckResult");
            Button(main.gameObject, "UndoBtn", manager, "Undo");
            Button(main.gameObject, "RestartBtn", manager, "Restart");
        }

        // shape decomposition: LevelManager, two figures (IconTarget: the parts that make it),
        // each with four part toggles, and the check button.
        internal static void Folders005TuXing(GameObject root)
        {
            Folders005Overlay(root, true, true, true);
            Dorbenix.TuXingFenJie.LevelManager manager = root.AddComponent<Dorbenix.TuXingFenJie.LevelManager>();
            manager.canvas = Add<Canvas>(root, "Canvas");
            manager.m_IconTargets = new System.Collections.Generic.List<Dorbenix.TuXingFenJie.IconTarget>();
            for (int t = 0; t < 2; t++)
            {
                Dorbenix.TuXingFenJie.IconTarget target = Add<Dorbenix.TuXingFenJie.IconTarget>(root, "Canvas/Target" + t);
                target.m_Icons = new System.Collections.Generic.List<Sprite>();
                for (int i = 0; i < 4; i++)
                {
                    Sprite part = (Sprite)Host.Placeholder(typeof(Sprite), "part" + t + i);
                    GameObject option = Node(target.gameObject, "Part" + i, typeof(Toggle));
                    option.AddComponent<Image>().sprite = part;
                    Node(option, "Image", typeof(Image));
                    option.AddComponent<Dorbenix.TuXingFenJie.TuXingFenJieImage>();
                    // The first two parts make the figure.
                    if (i < 2)
                    {
                        target.m_Icons.Add(part);
                    }
                }
                Hide(target.gameObject);
                manager.m_IconTargets.Add(target);
            }
            Button(root, "Canvas/CheckBtn", manager, "OnCheck");
        }

        // find the letters: LevelManager with the word list, the main panel under the canvas
        // (letter tile and slot templates, their parents) and the sound manager.
        internal static void Folders005ZhaoZiMu(GameObject root)
        {
            Folders005Overlay(root, true, true, false);
            Dorbenix.ZhaoZiMu.LevelManager manager = root.AddComponent<Dorbenix.ZhaoZiMu.LevelManager>();
            manager.textAsset = Folders005Text("ZhaoZiMu/words.txt");
            manager.canvas = Add<Canvas>(root, "Canvas");
            root.GetComponentInChildren<Canvas>().gameObject.AddComponent<GraphicRaycaster>();
            Dorbenix.ZhaoZiMu.MainPanel main = Add<Dorbenix.ZhaoZiMu.MainPanel>(root, "Canvas/MainPanel");
            manager.mainPanel = main;
            Folders005Set(main, "LetterItemContent", Node(main.gameObject, "Items").transform);
            Folders005Set(main, "LetterSlotContent", At(Node(main.gameObject, "Slots", typeof(HorizontalLayoutGroup)), 0, -300, 1000, 120).transform);
            Folders005Set(main, "letterItemTemplete", Host.BuildPrefab("Item", item =>
            {
                item.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
                item.AddComponent<Image>();
                item.AddComponent<CanvasGroup>();
                Text(item, "Text").raycastTarget = false;
                item.AddComponent<Dorbenix.ZhaoZiMu.ImageItem>();
            }).GetComponent<Dorbenix.ZhaoZiMu.ImageItem>());
            Folders005Set(main, "letterSlotTemplete", Host.BuildPrefab("Slot", slot =>
            {
                slot.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
                slot.AddComponent<Image>();
                Text(slot, "Text").raycastTarget = false;
                slot.AddComponent<Dorbenix.ZhaoZiMu.ImageSlot>();
            }).GetComponent<Dorbenix.ZhaoZiMu.ImageSlot>());
        }

        // vernier acuity: UIManager with its UIAction, the two line segments 100 apart under the
        // stage, the "move" and "aligned" buttons and the clips (move, right, wrong).
        internal static void Folders005YouBiao(GameObject root)
        {
            YouBiaoShiLi.UIManager ui = root.AddComponent<YouBiaoShiLi.UIManager>();
            ui.iAction = root.AddComponent<UIAction>();
            ui.canvas = Add<Canvas>(root, "Canvas");
            ui.uiPar = Node(root, "Canvas/Stage");
            ui.lefImg = Add<Image>(ui.uiPar, "Left");
            At(ui.lefImg.gameObject, -200, 50, 400, 20);
            ui.rigImg = Add<Image>(ui.uiPar, "Right");
            At(ui.rigImg.gameObject, 200, -50, 400, 20);
            ui.lefBtn = Button(root, "Canvas/AlignedBtn", ui, "lefBtnMethod");
            ui.rigBtn = Button(root, "Canvas/MoveBtn", ui, "rigBtnMethod");
            ui.clip = new[] { (AudioClip)Host.Placeholder(typeof(AudioClip), "move"), (AudioClip)Host.Placeholder(typeof(AudioClip), "right"), (AudioClip)Host.Placeholder(typeof(AudioClip), "wrong") };
        }

        // find the different character: UIManager with Randoms (which places the character
        // buttons under the grid parent), the button template, the popup with its confirm button.
        internal static void Folders005ZhaoBuTong(GameObject root)
        {
            Folders005Overlay(root, true, true, true);
            ZhaoBuTong.UIManager ui = root.AddComponent<ZhaoBuTong.UIManager>();
            Randoms randoms = root.AddComponent<Randoms>();
            randoms.uIManager = ui;
            ui.canvas = Add<Canvas>(root, "Canvas");
            ui.btnParent = Node(root, "Canvas/Grid", typeof(GridLayoutGroup));
            randoms.uiParent = ui.btnParent;
            ui.enemyTow = new[] { Host.BuildPrefab("Zi", zi =>
            {
                zi.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
                zi.AddComponent<Image>();
                zi.AddComponent<Button>();
                Text(zi, "Text");
            }) };
            ui.popup = Hide(Node(root, "Canvas/Popup"));
            ui.confirm = Button(ui.popup, "Confirm");
        }

        // spot the difference: MainAction, the level list (a tile a level: its picture, the
        // lock button "img"), the 60-second clock text and the parent of the loaded level ("zbtgamepar").
        internal static void Folders005ZhaoCha(GameObject root)
        {
            Folders005Overlay(root, true, true, false);
            ZhaoCha.MainAction action = root.AddComponent<ZhaoCha.MainAction>();
            action.timeText = Text(root, "CanvasUI/Time", "60");
            action.nextUI = Node(root, "CanvasUI/Levels");
            for (int i = 1; i <= 2; i++)
            {
                GameObject tile = Button(action.nextUI, "Level" + i).gameObject;
                Node(tile, "Image", typeof(Image)).transform.SetAsFirstSibling();
                Button(tile, "img", action, "BtnClockLevel");
                tile.AddComponent<ZhaoCha.LevelPenelItem>().str = i.ToString();
            }
            Node(root, "zbtgamepar").transform.localPosition = new Vector3(0, 1, 10);
        }

        // A spot-the-difference level: the picture (a miss, "bt_image"), the five differences
        // ("mask_image", hidden marks on the pictures) and the answers (child 2).
        internal static void Folders005ZhaoChaLevel(GameObject root)
        {
            Node(root, "Picture", typeof(BoxCollider)).tag = "bt_image";
            Node(root, "Picture").GetComponent<BoxCollider>().size = new Vector3(20, 10, 1);
            GameObject differences = Node(root, "Differences");
            GameObject answers = Node(root, "Answers");
            for (int i = 0; i < 5; i++)
            {
                GameObject difference = Node(differences, "Diff" + i, typeof(BoxCollider), typeof(Image));
                difference.tag = "mask_image";
                difference.transform.localPosition = new Vector3(i * 2 - 4, 0, -1);
                difference.GetComponent<Image>().color = new Color(1, 0, 0, 0);
                Node(answers, "Answer" + i, typeof(Image)).GetComponent<Image>().color = Color.clear;
            }
        }

        // quick matching: UIManager with Randoms, the four pictures to remember, the countdown
        // label (DaoJiSHi) and ten candidate pictures (a button that calls TransmitObj.matching).
        internal static void Folders005KuaiSu(GameObject root)
        {
            Folders005Overlay(root, true, false, true);
            KuaiSuPiPei.UIManager ui = root.AddComponent<KuaiSuPiPei.UIManager>();
            root.AddComponent<KuaiSuPiPei.Randoms>().uiParent = Node(root, "Canvas/Candidates");
            ui.canvas = Add<Canvas>(root, "Canvas");
            ui.currentImgs = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                ui.currentImgs[i] = Add<Image>(root, "Canvas/Show/Img" + i);
                Hide(ui.currentImgs[i].gameObject);
            }
            Node(root, "Canvas/DaoJiShi", typeof(Text), typeof(CanvasGroup), typeof(KuaiSuPiPei.DaoJiSHi));
            ui.m_enemy = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                string name = "pic" + i;
                ui.m_enemy[i] = Host.BuildPrefab(name, pic =>
                {
                    pic.AddComponent<RectTransform>();
                    pic.AddComponent<Image>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), name);
                    Button b = pic.AddComponent<Button>();
                    On(b.gameObject, pic.AddComponent<KuaiSuPiPei.TransmitObj>(), "matching");
                });
            }
        }

        // mouse racing: exist with its 11 levels (UIManger: the track, the car with Target and
        // its three probes, three checkpoints; only level 1 shown) and the music source "bgSource".
        internal static void Folders005SaiChe(GameObject root)
        {
            ShuBiaoSaiChe.exist holder = root.AddComponent<ShuBiaoSaiChe.exist>();
            Node(root, "bgSource", typeof(AudioSource));
            Texture2D track = new Texture2D(64, 64);
            for (int x = 0; x < 64; x++)
            {
                for (int y = 0; y < 64; y++)
                {
                    track.SetPixel(x, y, x < 32 ? Color.white : Color.clear);
                }
            }
            holder.uIMangers = new ShuBiaoSaiChe.UIManger[11];
            for (int i = 0; i < 11; i++)
            {
                ShuBiaoSaiChe.UIManger level = Add<ShuBiaoSaiChe.UIManger>(root, "Level" + (i + 1));
                level.Level = i + 1;
                level.textures = track;
                level.targetParentRect = Node(level.gameObject, "Map", typeof(Image)).GetComponent<RectTransform>();
                level.mapUI = level.targetParentRect.gameObject;
                level.target = Add<Image>(level.gameObject, "Car");
                ShuBiaoSaiChe.Target car = level.target.gameObject.AddComponent<ShuBiaoSaiChe.Target>();
                car.level = i + 1;
                car.clip = new[] { (AudioClip)Host.Placeholder(typeof(AudioClip), "dot") };
                level.targetUp = Node(car.gameObject, "Up").transform;
                level.targetUpl = Node(car.gameObject, "UpLeft").transform;
                level.targetUpr = Node(car.gameObject, "UpRight").transform;
                car.Dots = Node(level.gameObject, "Dots").transform;
                for (int d = 0; d < 3; d++)
                {
                    Node(car.Dots.gameObject, "Dot" + d, typeof(BoxCollider2D));
                }
                Node(level.gameObject, "Countdown/Text", typeof(Text));
                level.countdownTimerText = level.transform.Find("Countdown/Text").GetComponent<Text>();
                holder.uIMangers[i] = level;
                level.gameObject.SetActive(i == 0);
            }
        }

        // 1010!: GameController1010 and UIGameManager1010 (a UIAction), the 10x10 board (a cell:
        // its highlight first), the board's corner, the three tray pieces and the brick template; no
        // piece dragged at first (curItem unset).
        internal static void Folders005Puzzle(GameObject root)
        {
            Puzzle1010.UIGameManager1010 ui = root.AddComponent<Puzzle1010.UIGameManager1010>();
            ui.EnableScoreText = true;
            Puzzle1010.GameController1010 game = root.AddComponent<Puzzle1010.GameController1010>();
            game.UICanvas = Add<Canvas>(root, "Canvas");
            game.ChessBoardTrans = Node(root, "Canvas/Board").transform;
            for (int i = 0; i < 100; i++)
            {
                // Cell x + 10y, one cell (82) right of and below the corner for each step, as the drag maps it.
                At(Node(game.ChessBoardTrans.gameObject, "Cell" + i), -410 + (i % 10 + 1) * 82, 410 - (i / 10 + 1) * 82, 82, 82);
                Hide(Node(game.ChessBoardTrans.gameObject, "Cell" + i + "/Highlight", typeof(Image)));
            }
            game.StartPos = At(Node(root, "Canvas/StartPos"), -410, 410, 1, 1).transform;
            game.EndPos = At(Node(root, "Canvas/EndPos"), 410, -410, 1, 1).transform;
            Puzzle1010.Brick brick = Host.BuildPrefab("Brick", b =>
            {
                b.AddComponent<RectTransform>();
                Puzzle1010.Brick br = b.AddComponent<Puzzle1010.Brick>();
                br.BrickImage = b.AddComponent<Image>();
                br.TextAni = Hide(Node(b, "Score", typeof(Text))).AddComponent<Puzzle1010.ScoreTextAni>();
                br.brickSprites = new Sprite[6];
                for (int c = 0; c < 6; c++)
                {
                    br.brickSprites[c] = (Sprite)Host.Placeholder(typeof(Sprite), "brick" + c);
                }
            }).GetComponent<Puzzle1010.Brick>();
            game.ItemsList = new Puzzle1010.FiguresItem[3];
            for (int i = 0; i < 3; i++)
            {
                game.ItemsList[i] = Add<Puzzle1010.FiguresItem>(root, "Canvas/Item" + i);
                At(game.ItemsList[i].gameObject, i * 300 - 300, -600, 1, 1);
                game.ItemsList[i].emptyBrickPrefab = brick;
            }
            ui.gameOverTitle = new[] { Node(root, "Canvas/GameOver/Over"), Node(root, "Canvas/GameOver/Win") };
        }

        // one-stroke drawing: GameAction (with its music source) and GameLevelUp, the board in
        // play ("YiBiHuaXian_Game") and the board template: UIControllerForGame over three puzzles.
        internal static void Folders005YiBi(GameObject root)
        {
            Folders005Overlay(root, true, true, false);
            Action<GameObject> board = b =>
            {
                YiBiLianXian.UIControllerForGame controller = b.AddComponent<YiBiLianXian.UIControllerForGame>();
                controller.levels = Node(b, "Levels").transform;
                for (int i = 0; i < 3; i++)
                {
                    Node(b, "Levels/Puzzle" + i);
                }
            };
            root.AddComponent<AudioSource>();
            YiBiLianXian.GameAction action = root.AddComponent<YiBiLianXian.GameAction>();
            root.AddComponent<YiBiLianXian.GameLevelUp>();
            board(Node(root, "YiBiHuaXian_Game"));
            action.gamePre = Host.BuildPrefab("YiBiHuaXian_Game", board);
        }

        // colouring: DeawingControl and the colouring GameManager, three shapes (parts to
        // colour, white at first, each a button colouring it), the colour tools (red, green, blue),
        // the level list under "UICanvas" (a tile a level, named from 0, with its lock) and the
        // finish button.
        internal static void Folders005TianSe(GameObject root)
        {
            Folders005Overlay(root, true, true, false);
            TianSeYouXi.DeawingControl control = root.AddComponent<TianSeYouXi.DeawingControl>();
            TeldaVel.DrawingAndColoring.Logic.GameManager manager = root.AddComponent<TeldaVel.DrawingAndColoring.Logic.GameManager>();
            control.ShapesC = Node(root, "Shapes");
            manager.shapesParent = control.ShapesC.transform;
            for (int i = 0; i < 3; i++)
            {
                GameObject shape = Hide(Node(control.ShapesC, "Shape" + i));
                for (int p = 0; p < 3; p++)
                {
                    Node(shape, "Parts/Part" + p, typeof(SpriteRenderer));
                    Button(shape, "Parts/Part" + p, manager, "ColourPart", p);
                }
            }
            Color[] colours = { Color.red, Color.green, Color.blue };
            manager.tools = new TeldaVel.DrawingAndColoring.Logic.ToolContent[colours.Length];
            for (int i = 0; i < colours.Length; i++)
            {
                GameObject tool = Button(root, "UICanvas/Tools/Tool" + i, manager, "SelectTool", i).gameObject;
                tool.AddComponent<Animator>();
                manager.tools[i] = tool.AddComponent<TeldaVel.DrawingAndColoring.Logic.ToolContent>();
                manager.tools[i].gradientColor = new Gradient { colorKeys = new[] { new GradientColorKey(colours[i], 0f) } };
            }
            GameObject levels = Node(root, "UICanvas/LevelImg");
            for (int i = 0; i < 3; i++)
            {
                GameObject tile = Button(levels, i.ToString()).gameObject;
                Node(tile, "Image", typeof(Image));
                Node(tile, "Image/lockImg", typeof(Image));
                tile.AddComponent<TeldaVel.DrawingAndColoring.Logic.LevelImgCon>().levelImg = levels;
            }
            control.scoreText = Node(root, "UICanvas/Score", typeof(Text));
            control.currentNext = Hide(Node(root, "UICanvas/Next"));
            control.noNextImg = Hide(Node(root, "UICanvas/NoNext"));
            Button(root, "UICanvas/FinishBtn", control, "ButtonFUN");
        }

        // colour lines: the menu flow (EnterMainScene, the missions view, the levels view) and
        // the game view with its 180-second Timer; each view a prefab of GamePrefabs.
        internal static void Folders005CaiSe(GameObject root)
        {
            Folders005Overlay(root, false, true, false);
            CaiSeXianTiao.GamePrefabs prefabs = root.AddComponent<CaiSeXianTiao.GamePrefabs>();
            root.AddComponent<CaiSeXianTiao.EnterMainScene>();
            root.AddComponent<CaiSeXianTiao.UIEvents>();
            prefabs.Missions_Pre = Host.BuildPrefab("Missions", view =>
            {
                view.AddComponent<CaiSeXianTiao.EnterMissions>();
                view.AddComponent<CaiSeXianTiao.UIEvents>();
                Button(view, "Mission-1");
                Button(view, "Mission-2");
            });
            prefabs.Levels_Pre = Host.BuildPrefab("Levels", view =>
            {
                view.AddComponent<CaiSeXianTiao.EnterLevelScene>();
                for (int i = 1; i <= 3; i++)
                {
                    Button(view, "Level-" + i).gameObject.AddComponent<CaiSeXianTiao.UIEvents>();
                }
            });
            prefabs.Game_Pre = Host.BuildPrefab("Game", view => Node(view, "Time", typeof(Text), typeof(CaiSeXianTiao.Timer)));
        }

        // Sokoban: SokobanUIManager (a UIAction) and PushBoxGame, the 32 level toggles with their
        // locks, the start button, the next and replay buttons with their labels, the map parent and
        // one unit template a type (a UnitBase of that type over a sprite).
        internal static void Folders005Sokoban(GameObject root)
        {
            PushBox.SokobanUIManager ui = root.AddComponent<PushBox.SokobanUIManager>();
            ui.EnableGuanKaText = true;
            PushBox.PushBoxGame game = root.AddComponent<PushBox.PushBoxGame>();
            game.mapRoot = Node(root, "Map").transform;
            game.unitPrefabs = new PushBox.UnitBase[4];
                        for (int i = 0; i < 4; i++)
            {
                PushBox.EUnitType unitType = (PushBox.EUnitType)i;
                game.unitPrefabs[i] = Host.BuildPrefab(unitType.ToString(), unit =>
                {
                    Node(unit, "Sprite", typeof(SpriteRenderer));
                    Folders005Set(unit.AddComponent<PushBox.UnitBase>(), "_unitType", unitType);
                }).GetComponent<PushBox.UnitBase>();
            }
            GameObject select = Node(root, "Canvas/Select");
            ui.togglesList = new System.Collections.Generic.List<Toggle>();
            ui.suoList = new System.Collections.Generic.List<GameObject>();
            for (int i = 1; i <= 32; i++)
            {
                ui.togglesList.Add(Add<Toggle>(select, "Level" + i));
                ui.suoList.Add(Node(select, "Level" + i + "/Suo", typeof(Image)));
            }
            Button(select, "StartBtn", ui, "StartGameSelect");
            ui.SelectButton = Button(root, "Canvas/SelectButton").gameObject;
            ui.gameOverTitle = new[] { Node(root, "Canvas/GameOver/Win"), Node(root, "Canvas/GameOver/Lose") };
            ui.nextBtn = Button(root, "Canvas/GameOver/NextBtn");
            Text(ui.nextBtn.gameObject, "Text");
            ui.repalyBtn = Button(root, "Canvas/GameOver/ReplayBtn");
            Text(ui.repalyBtn.gameObject, "Text");
        }
    }
}

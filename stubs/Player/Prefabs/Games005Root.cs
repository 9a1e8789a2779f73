// Part of the start (stubs/Player): the prefabs of the games at the root of 005_Dorbenix/src, second
// half, as their prefab files hold them (written as code: the entry class, and the objects
// whose components the entry class's serialized fields and Find paths need; blank placeholders fill
// the rest). Inspector data the code reads (the ZuMa path, item scores) is the plainest that works.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static StandIn.Player.Build;

namespace StandIn.Player
{
    static partial class Prefabs
    {
        internal static void RegisterGames005Root()
        {
            Host.RegisterPrefab(ScenePath + "game_2048.prefab", Root005Game2048);
            Host.RegisterPrefab(ScenePath + "saolei.prefab", Root005Saolei);
            Host.RegisterPrefab("Grid", Root005SaoleiGrid);
            Host.RegisterPrefab(ScenePath + "paopaolong.prefab", Root005PaoPaoLong);
            Host.RegisterPrefab(ScenePath + "zuma.prefab", Root2ZuMa);
            Host.RegisterPrefab(ScenePath + "tank.prefab", Root2Tank);
            Host.RegisterPrefab(ScenePath + "tiaoyitiao.prefab", Root2Tiaoyitiao);
            Host.RegisterPrefab(ScenePath + "xlgx.prefab", Root2Xlgx);
            Host.RegisterPrefab(ScenePath + "zfj.prefab", Root2Zfj);
            Host.RegisterPrefab(ScenePath + "zhaolvyuan.prefab", Root2ZhaoLvYuan);
            Host.RegisterPrefab(ScenePath + "youyoupingtu.prefab", Root2YouYouPingTu);
            Host.RegisterPrefab(ScenePath + "shuzijielong.prefab", Root2ShuZiJieLong);
            Host.RegisterPrefab(ScenePath + "tangram.prefab", Root2Tangram);
            Host.RegisterPrefab(ScenePath + "ycbwz.prefab", Root2Ycbwz);
            Host.RegisterPrefab(ScenePath + "prismtraining.prefab", Root2Prism);
            Host.RegisterPrefab(ScenePath + "redgreenflicker.prefab", Root2RedGreenFlicker);
            Host.RegisterPrefab(ScenePath + "redgreenscanning.prefab", Root2RedGreenScanning);
            Host.RegisterPrefab(ScenePath + "staticfusionimage.prefab", Root2StaticFusion);
            Host.RegisterPrefab(ScenePath + "regulatorytraining.prefab", root => Root2Accommodation(root, typeof(RegulatoryTrainingManager)));
            Host.RegisterPrefab(ScenePath + "redlightadjustment.prefab", root => Root2Accommodation(root, typeof(RedLightAdjustmentGameManager)));
            Host.RegisterPrefab(ScenePath + "zougangsi.prefab", Root2ZouGangSi);
        }

        /// <summary>Sets a field of the component, private serialized ones included (as the inspector does).</summary>
        private static void Root2Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static Sprite Root2Sprite(string name)
        {
            return (Sprite)Host.Placeholder(typeof(Sprite), name);
        }

        private static T[] Root2Many<T>(int count, Func<int, T> make)
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = make(i);
            }
            return items;
        }

        private static AudioClip[] Root2Clips(string prefix, int count)
        {
            return Root2Many(count, i => (AudioClip)Host.Placeholder(typeof(AudioClip), prefix + i));
        }

        // ZuMa: the chain manager (its own UIAction) with its sounds, the level select, the path
        // config, the shooter and the pop effect; the chain's track folds across the screen, one ball
        // (one path segment) apart.
        private static void Root2ZuMa(GameObject root)
        {
            root.AddComponent<AudioSource>();
            ZuMaGameManager game = root.AddComponent<ZuMaGameManager>();
            Node(root, "EndPoint", typeof(SpriteRenderer));
            Node(root, "BallPool");
            game.ballPrefab = Hide(Node(root, "Templates/Ball", typeof(SpriteRenderer)));
            foreach (ZuMaBallType type in Enum.GetValues(typeof(ZuMaBallType)))
            {
                game.ballTypeSpriteList.Add(new ZuMaBallTypeSprite { zuMaBallType = type, sprite = Root2Sprite(type.ToString()) });
            }
            Node(root, "Sound", typeof(AudioSource), typeof(ZuMaSoundManager)).GetComponent<ZuMaSoundManager>().SoundFiles = new List<AudioClip>(Root2Clips("zuma", 6));
            ZuMaUIManager ui = Add<ZuMaUIManager>(root, "UI");
            ui.selectPanel = Hide(Node(root, "UI/Canvas/SelectPanel"));
            ui.togglesList = new List<Toggle>();
            ui.suoList = new List<GameObject>();
            for (int i = 0; i < ZuMaGameData.MaxLevel; i++)
            {
                ui.togglesList.Add(Add<Toggle>(ui.selectPanel, "Level" + i));
                ui.suoList.Add(Node(ui.selectPanel, "Level" + i + "/Lock", typeof(Image)));
            }
            Button(ui.selectPanel, "Start", ui, "StartGameSelect");
            game.SelectButton = Button(root, "UI/Canvas/SelectButton", ui.selectPanel, "SetActive", true).gameObject;
            ZuMaMapConfig path = ScriptableObject.CreateInstance<ZuMaMapConfig>();
            // Four rows across the screen, each a turn (one ball) below the one before, toward the
            // shooter: four times level 1's chain.
            for (int i = 0; i < 4 * 32 - 1; i++)
            {
                float x = -9f + 0.6f * Mathf.Min(i % 32, 30);
                path.pathPointList.Add(new Vector3(i / 32 % 2 == 0 ? x : -x, 3 - 1.2f * (i / 32) - (i % 32 == 31 ? 0.6f : 0), 0));
            }
            Add<ZuMaGameSceneConfig>(root, "SceneConfig").mapConfigList.Add(path);
            ZuMaShootBallManager shooter = Add<ZuMaShootBallManager>(root, "Shooter");
            shooter.transform.localPosition = new Vector3(0, -3, 0);
            shooter.shootBallPrefab = Hide(Node(root, "Templates/ShootBall", typeof(SpriteRenderer), typeof(ZuMaShootBall)));
            shooter.nextBallRenderer = Add<SpriteRenderer>(shooter.gameObject, "Next");
            Add<ZuMaFXManager>(root, "FX").destroyFXPrefab = Hide(Node(root, "Templates/Pop", typeof(SpriteRenderer)));
        }

        // Tank: the manager with its result panel, joystick and fire button; each level (a prefab
        // of its own) holds the player's tank, two computer tanks and the walls.
        private static void Root2Tank(GameObject root)
        {
            root.AddComponent<UIAction>();
            root.AddComponent<AudioSource>();
            TankGameManager game = root.AddComponent<TankGameManager>();
            game.canvas = Add<Canvas>(root, "Canvas");
            GameObject result = Hide(Node(root, "Canvas/ResultPanel"));
            Root2Set(game, "resultPanel", result);
            Root2Set(game, "resultContext", Text(result, "Context"));
            Button resultBtn = Button(result, "ResultBtn");
            Text(resultBtn.gameObject, "Text");
            Root2Set(game, "resultBtn", resultBtn);
            Root2Set(game, "_uiAction", root.GetComponent<UIAction>());
            Root2Set(game, "clipPlaySource", Add<AudioSource>(root, "Clips"));
            Root2Set(game, "tankLevelObjs", Root2Many(2, i => Host.BuildPrefab("TankLevel" + (i + 1), Root2TankLevel)));
            Root2Set(game, "LevelGroup", Node(root, "Level").transform);
            Root2Set(game, "moveObj", Add<TankMoveController>(root, "Canvas/Joystick"));
            Root2Set(game, "fireObj", Button(root, "Canvas/FireBtn").gameObject);
        }

        private static void Root2TankLevel(GameObject level)
        {
            TankLevelManager manager = level.AddComponent<TankLevelManager>();
            Func<string, Vector3, Type, TankBase> tank = (name, at, type) =>
            {
                GameObject go = Node(level, name, typeof(SpriteRenderer), typeof(BoxCollider), typeof(Animator), type);
                go.transform.localPosition = at;
                TankBase t = (TankBase)go.GetComponent(type);
                t.bulletPrefab = Hide(Node(go, "Bullet", typeof(SpriteRenderer), typeof(CapsuleCollider), typeof(TankBullet)));
                return t;
            };
            manager.playerTank = (TankController)tank("PlayerTank", new Vector3(0, -4, 0), typeof(TankController));
            Root2Set(manager, "aiTanks", new[] { (TankAI)tank("AiTank1", new Vector3(-4, 4, 0), typeof(TankAI)), (TankAI)tank("AiTank2", new Vector3(4, 4, 0), typeof(TankAI)) });
            foreach (string wall in new[] { "WallTop", "WallBottom", "WallLeft", "WallRight" })
            {
                Node(level, wall, typeof(BoxCollider));
            }
        }

        // jump-jump: the player on the first box, the box template and the result panel.
        private static void Root2Tiaoyitiao(GameObject root)
        {
            Tiaoyitiao_Player player = Add<Tiaoyitiao_Player>(root, "Player");
            player.uiAction = root.AddComponent<UIAction>();
            player.currentBox = Node(root, "Box", typeof(MeshRenderer)).transform;
            player.boxPrefab = Hide(Node(root, "Templates/Box", typeof(MeshRenderer)));
            player.transform.localPosition = new Vector3(0, 1, 0);
            player.floatWin = Add<Tiaoyitiao_Float>(root, "Canvas/FloatWin");
            player.floatWin.Message = Text(player.floatWin.gameObject, "Message");
            player.floatWin.reStartBtn = Button(player.floatWin.gameObject, "ReStartBtn");
            player.floatWin.nextLevelBtn = Button(player.floatWin.gameObject, "NextLevelBtn");
            Text(player.floatWin.nextLevelBtn.gameObject, "Text");
        }

        // XLGX: the UI manager (its own UIAction), the board of three layers with its tile
        // template, and the tray of slots the picked tiles fly to.
        private static void Root2Xlgx(GameObject root)
        {
            XLGXUIManager ui = root.AddComponent<XLGXUIManager>();
            ui.canvas = Add<Canvas>(root, "Canvas");
            ui.levelText = Text(root, "Canvas/Level");
            ui.gameOverPanel = Hide(Node(root, "Canvas/GameOverPanel"));
            ui.gameOverTitle = new[] { Node(ui.gameOverPanel, "Win"), Node(ui.gameOverPanel, "Lose") };
            ui.gameContextText = Text(ui.gameOverPanel, "Context");
            ui.nextBtn = Button(ui.gameOverPanel, "NextBtn");
            Text(ui.nextBtn.gameObject, "Text");
            XLGXMap map = Add<XLGXMap>(root, "Canvas/Board");
            map.mapLayerParent = Root2Many(3, i => Node(map.gameObject, "Layer" + (i + 1)).transform);
            GameObject tray = Node(root, "Canvas/Tray");
            for (int i = 0; i < 7; i++)
            {
                At(Node(tray, "Slot" + i), -300 + i * 100, -400);
            }
            map.tilePrefab = Hide(Node(root, "Templates/Tile", typeof(Image), typeof(Button), typeof(XLGXItem)));
            XLGXItem tile = map.tilePrefab.GetComponent<XLGXItem>();
            tile.itemSprites = Root2Many(Enum.GetValues(typeof(XlgxType)).Length, i => Root2Sprite(((XlgxType)i).ToString()));
            tile.targetTrans = tray.transform;
        }

        // paper planes: the manager (its own UIAction), the player's plane with its joystick,
        // wingmen, health bars and shield, the computer plane's template and the five power-ups.
        private static void Root2Zfj(GameObject root)
        {
            ZFJManager game = root.AddComponent<ZFJManager>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.poolTrans = Node(root, "Canvas/Pool").transform;
            Transform bullets = Node(root, "Canvas/Bullets").transform;
            game.player = Root2Plane(root, "Canvas/Player", false, bullets);
            game.player._Joystick = Add<Joystick>(root, "Canvas/Joystick");
            game.player._Joystick.handle = Node(game.player._Joystick.gameObject, "Handle").GetComponent<RectTransform>();
            game.aiPlayerPrefabs = new[] { Host.BuildPrefab("AiPlayer", ai => Root2Plane(ai, null, true, null)) };
            game.daoJuPrefabs = Root2Many(5, i => Hide(Node(root, "Canvas/DaoJu" + i, typeof(Image), typeof(BoxCollider2D))));
            game.gameingSounds = Root2Many(5, i => Add<AudioSource>(root, "Sounds/Sound" + i));
            game.GameOverPanel = Hide(Node(root, "Canvas/GameOverPanel"));
            game.gameContextText = Text(game.GameOverPanel, "Context");
        }

        /// <summary>A plane: its own image and two wingmen, health bars, a shield and its bullet template.</summary>
        private static ZFJPlayer Root2Plane(GameObject parent, string path, bool ai, Transform bullets)
        {
            GameObject go = path == null ? parent : Node(parent, path);
            if (path == null)
            {
                go.AddComponent<RectTransform>();
            }
            go.AddComponent<Image>();
            go.AddComponent<BoxCollider2D>();
            ZFJPlayer plane = go.AddComponent<ZFJPlayer>();
            plane.isAiPlayer = ai;
            plane.bulletName = ai ? "AiBullet" : "PlayerBullet";
            plane.feiJIArray = Root2Many(3, i => Node(go, "Plane" + i, typeof(Image)));
            plane.xueTiaoArray = Root2Many(ai ? 3 : 5, i => Node(go, "Life" + i, typeof(Image)));
            plane.baoHuZhaoObj = Node(go, "Shield", typeof(Image));
            plane.bulletParent = bullets;
            plane.bulletPrefab = Hide(Node(go, "Bullet", typeof(Image), typeof(BoxCollider2D), typeof(ZFJBullet)));
            return plane;
        }

        // 2048: UIManager_2048 with its UIAction on the root, the board's 16 tile texts.
        internal static void Root005Game2048(GameObject root)
        {
            root.AddComponent<UIAction>();
            UIManager_2048 ui = root.AddComponent<UIManager_2048>();
            ui.canvas = Add<Canvas>(root, "Canvas");
            GameObject panelMain = Node(root, "Canvas/PanelMain");
            Text(panelMain, "TextScore");
            Text(panelMain, "TextRecord");
            ui.panelAll = new[] { panelMain };
            GameObject floatWin = Node(root, "Canvas/FloatWin", typeof(Float_2048));
            Button(floatWin, "Back/BtnList/RankBtn");
            Button(floatWin, "Back/BtnList/RestartBtn");
            Button(floatWin, "Back/BtnList/QuitBtn");
            floatWin.SetActive(false);
            ui.floatWin = floatWin;
            ui.illustrateWin = Add<IllustrateWin_2048>(root, "Canvas/IllustrateWin");
            ui.illustrateWin.gameObject.SetActive(false);
            GameController_2048 board = Add<GameController_2048>(root, "Canvas/PanelMain/Board");
            board.cellTexts = new Text[GameController_2048.Size * GameController_2048.Size];
            for (int i = 0; i < board.cellTexts.Length; i++)
            {
                board.cellTexts[i] = Text(board.gameObject, "Cell" + i);
            }
        }

        // Minesweeper: Saolei_GameControl (start, help, back, result panel) and the grid objects.
        internal static void Root005Saolei(GameObject root)
        {
            Saolei_GameControl control = root.AddComponent<Saolei_GameControl>();
            control.uiAction = root.AddComponent<UIAction>();
            control.canvas = Add<Canvas>(root, "Canvas");
            control.startPlay = Button(root, "Canvas/StartPlay");
            control.illustrateBtn = Button(root, "Canvas/IllustrateBtn");
            control.backBtn = Button(root, "Canvas/BackBtn");
            control.floatWin = Add<Saolei_Float>(root, "Canvas/FloatWin");
            control.floatWin.Message = Text(control.floatWin.gameObject, "Message");
            control.floatWin.reStartBtn = Button(control.floatWin.gameObject, "ReStartBtn");
            // The manager loads the cell prefab in its Start, which runs before the grid's.
            Saolei_GameManager manager = Add<Saolei_GameManager>(root, "GameManager");
            manager.gameControl = control;
            control.gridManager = Add<Saolei_GridManager>(root, "GridManager");
        }

        // The Minesweeper cell (Resources "Grid"): an unopened sprite named "def" and its Saolei_Element.
        internal static void Root005SaoleiGrid(GameObject root)
        {
            root.AddComponent<SpriteRenderer>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), "def");
            root.AddComponent<BoxCollider2D>();
            root.AddComponent<Saolei_Element>();
        }

        // bubble shooter: PPLBubbleManager with its PPLBubbleGrid; the ball template holds PPLBubble.
        internal static void Root005PaoPaoLong(GameObject root)
        {
            PPLBubbleManager manager = root.AddComponent<PPLBubbleManager>();
            root.AddComponent<PPLBubbleGrid>();
            manager.iAction = root.AddComponent<UIAction>();
            manager.ball = Host.BuildPrefab("PPLBall", ball =>
            {
                ball.AddComponent<SpriteRenderer>();
                ball.AddComponent<PPLBubble>();
            });
            Sprite[] sprites = new Sprite[8];
            for (int i = 0; i < 8; i++)
            {
                sprites[i] = (Sprite)Host.Placeholder(typeof(Sprite), "bubble_" + (i + 1));
            }
            manager._bubble_1 = sprites[0];
            manager._bubble_2 = sprites[1];
            manager._bubble_3 = sprites[2];
            manager._bubble_4 = sprites[3];
            manager._bubble_5 = sprites[4];
            manager._bubble_6 = sprites[5];
            manager._bubble_7 = sprites[6];
            manager._bubble_8 = sprites[7];
        }

        // find the pictures: the grid of 81 cells (a toggle with its back and picture images and
        // a collider to pick it up by), the target icon and the "Droppable" zone the cells go to.
        private static void Root2ZhaoLvYuan(GameObject root)
        {
            ZhaoLvYuan game = root.AddComponent<ZhaoLvYuan>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.tableTrans = Node(root, "Canvas/Table", typeof(GridLayoutGroup), typeof(ToggleGroup)).transform;
            At(game.tableTrans.gameObject, -200, 0, 1000, 1000);
            game.tableTrans.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            for (int i = 0; i < 81; i++)
            {
                GameObject cell = Node(game.tableTrans.gameObject, "Cell" + i, typeof(Toggle), typeof(ZLYDragAndDrop));
                Node(cell, "Back", typeof(Image));
                Node(cell, "Picture", typeof(Image));
                cell.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
            }
            At(Node(root, "Canvas/Droppable", typeof(Image), typeof(BoxCollider2D)), 700, 0, 300, 300).GetComponent<BoxCollider2D>().size = new Vector2(300, 300);
            game.targetImage = Add<Image>(root, "Canvas/Target/Image");
            game.targetText = Text(root, "Canvas/Target/Count");
            game.sprites = Root2Many(6, i => Root2Sprite("picture" + i));
            game.gameOverPanel = Hide(Node(root, "Canvas/GameOverPanel"));
            game.gameOverTitle = new[] { Node(game.gameOverPanel, "Win"), Node(game.gameOverPanel, "Lose") };
            game.gameOverNextBtn = Button(game.gameOverPanel, "NextBtn");
            game.gameOverBtnText = Text(game.gameOverNextBtn.gameObject, "Text");
            game.gameOverQuitBtn = Button(game.gameOverPanel, "QuitBtn");
        }

        // picture puzzle: the five grids (2x2 .. 6x6 tile buttons), their highlight frames, the
        // previews, and three pictures of each size cut into named tiles.
        private static void Root2YouYouPingTu(GameObject root)
        {
            YouYouPingTu game = root.AddComponent<YouYouPingTu>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.moBanTrans = Node(root, "Canvas/MoBan").transform;
            for (int i = 0; i < 15; i++)
            {
                Node(game.moBanTrans.gameObject, "Preview" + i, typeof(Image));
            }
            game.tableTrans = Root2Many(5, n => Node(root, "Canvas/Table" + (n + 2), typeof(GridLayoutGroup)).transform);
            game.selectImgArr = Root2Many(5, n => Hide(Node(root, "Canvas/Select" + (n + 2), typeof(Image))).transform);
            for (int n = 2; n <= 6; n++)
            {
                for (int i = 0; i < n * n; i++)
                {
                    Button(game.tableTrans[n - 2].gameObject, "Tile" + i);
                }
                for (int k = 1; k <= 3; k++)
                {
                    int size = n, set = k;
                    typeof(YouYouPingTu).GetField("RSLoadAllImages" + n + "x" + n + "_" + k).SetValue(game, new List<Sprite>(Root2Many(n * n, i => Root2Sprite(size + "x" + size + "_" + set + "_" + i))));
                }
            }
            game.hintObj = Node(root, "Canvas/Hint");
            game.hinText = Text(game.hintObj, "Text");
            game.gameOverObj = Hide(Node(root, "Canvas/GameOver"));
        }

        // number chain: twelve scattered number tiles and the row of fourteen slots, each a
        // button whose three digit images a grid lays out.
        private static void Root2ShuZiJieLong(GameObject root)
        {
            ShuZiJieLongManager game = root.AddComponent<ShuZiJieLongManager>();
            game.canvas = Add<Canvas>(root, "Canvas");
            Sprite[] digits = Root2Many(10, i => Root2Sprite(i.ToString()));
            Func<string, ShuZiJieLongNum> number = path =>
            {
                GameObject go = Node(root, path, typeof(Image), typeof(Button), typeof(GridLayoutGroup), typeof(ShuZiJieLongNum));
                for (int i = 0; i < 3; i++)
                {
                    Node(go, "Digit" + i, typeof(Image));
                }
                ShuZiJieLongNum num = go.GetComponent<ShuZiJieLongNum>();
                num.imageSprites = digits;
                return num;
            };
            game.tableNumsList = new List<ShuZiJieLongNum>(Root2Many(12, i => number("Canvas/Table/Num" + i)));
            game.selectNumsList = new List<ShuZiJieLongNum>(Root2Many(14, i => number("Canvas/Select/Num" + i)));
            game.GameOverPanel = Hide(Node(root, "Canvas/GameOverPanel"));
            game.GameOverTitle = new[] { Node(game.GameOverPanel, "Win"), Node(game.GameOverPanel, "Lose") };
            game.GameOverBtns = new[] { Button(game.GameOverPanel, "NextBtn").gameObject, Button(game.GameOverPanel, "RetryBtn").gameObject };
        }

        // tangram: two levels, each the seven outlines, the seven pieces (set out to the left)
        // and the fixture; pieces and outlines sit in full-screen parents centred on the screen.
        private static void Root2Tangram(GameObject root)
        {
            root.AddComponent<AudioSource>();
            TangramSplicingManager game = root.AddComponent<TangramSplicingManager>();
            game.canvas = Add<Canvas>(root, "Canvas");
            Root2Set(game, "_uiAction", root.AddComponent<UIAction>());
            GameObject result = Hide(Node(root, "Canvas/ResultPanel"));
            Root2Set(game, "resultPanel", result);
            Root2Set(game, "resultBtn", Button(result, "ResultBtn"));
            Root2Set(game, "levelObjs", Root2Many(2, l =>
            {
                GameObject level = Hide(Node(root, "Canvas/Level" + (l + 1)));
                foreach (string part in new[] { "Outlines", "Pieces", "Fixture" })
                {
                    At(Node(level, part), 0, 0, 1920, 1080);
                }
                Node(level, "Fixture/Board", typeof(Image));
                for (int i = 0; i < 7; i++)
                {
                    At(Node(level, "Outlines/Outline" + i, typeof(Image)), 100 + i * 80, (i % 2) * 100 - 50 * l, 80, 80);
                    At(Node(level, "Pieces/Piece" + i, typeof(Image), typeof(TangramSloicingDramItem)), -700 + (i % 2) * 100, 300 - i * 90, 80, 80);
                }
                return level;
            }));
            Root2Set(game, "rightAudioSource", Add<AudioSource>(root, "Right"));
            Root2Set(game, "errorAudioSource", Add<AudioSource>(root, "Error"));
        }

        // tooth defence: the brush (hidden until a tap), the board the germs and bubbles appear
        // on, their templates (a germ scores 1, a bubble -1) and the score popup.
        private static void Root2Ycbwz(GameObject root)
        {
            YCBWZGameManager game = root.AddComponent<YCBWZGameManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.yaShuaTrans = Hide(Node(root, "Canvas/YaShua", typeof(YCBWZYaShuaMove))).transform;
            Node(game.yaShuaTrans.gameObject, "Brush", typeof(Image), typeof(JALLERO.Stero.SteroUI));
            game.parentTrans = Node(root, "Canvas/Board/Items").transform;
            Func<string, int, GameObject> item = (name, score) => Host.BuildPrefab(name, go =>
            {
                go.AddComponent<RectTransform>().localScale = Vector3.one * 0.25f;
                go.AddComponent<Image>().sprite = Root2Sprite(name);
                go.AddComponent<Button>();
                go.AddComponent<YCBWZGameItem>().score = score;
            });
            game.xiJuPrefabs = new[] { item("XiJu1", 1), item("XiJu2", 1) };
            game.paoPaoPrefabs = new[] { item("PaoPao1", -1), item("PaoPao2", -1) };
            game.textScorePrefabs = Hide(Node(root, "Templates/ScoreText", typeof(Text)));
            game.gameOverPanel = Hide(Node(root, "Canvas/GameOverPanel"));
            game.gameOverTitle = new[] { Node(game.gameOverPanel, "Win"), Node(game.gameOverPanel, "Lose") };
        }

        /// <summary>
        /// The panel the training games (prism, red-green, fusion, accommodation) share: the game's
        /// UIAction and music on the root, the effect and hint sources, the result panel whose button
        /// is labelled by its first child.
        /// </summary>
        private static MonoBehaviour Root2Training(GameObject root, Type game)
        {
            root.AddComponent<AudioSource>();
            UIAction action = root.AddComponent<UIAction>();
            MonoBehaviour manager = (MonoBehaviour)root.AddComponent(game);
            Canvas canvas = Add<Canvas>(root, "Canvas");
            if (game.GetField("canvas") != null)
            {
                game.GetField("canvas").SetValue(manager, canvas);
            }
            Root2Set(manager, "_uiAction", action);
            Root2Set(manager, "clipPlaySource", Add<AudioSource>(root, "ClipPlay"));
            Root2Set(manager, "clipHintSource", Add<AudioSource>(root, "ClipHint"));
            GameObject result = Hide(Node(root, "Canvas/ResultPanel"));
            Root2Set(manager, "resultPanel", result);
            Root2Set(manager, "resultContext", Text(result, "Context"));
            Button resultBtn = Button(result, "ResultBtn");
            Text(resultBtn.gameObject, "Text");
            Root2Set(manager, "resultBtn", resultBtn);
            return manager;
        }

        /// <summary>The mode dropdown of a training game (its label shows the mode): one option a mode its handler reads.</summary>
        private static Dropdown Root2Dropdown(GameObject root, params string[] options)
        {
            Dropdown dropdown = Add<Dropdown>(root, "Canvas/Dropdown");
            dropdown.captionText = Text(dropdown.gameObject, "Label");
            foreach (string option in options)
            {
                dropdown.options.Add(new Dropdown.OptionData { text = option });
            }
            return dropdown;
        }

        /// <summary>The four answer buttons (up, left, down, right) of a training game.</summary>
        private static void Root2Arrows(MonoBehaviour manager, GameObject root)
        {
            foreach (string name in new[] { "up", "left", "down", "right" })
            {
                Root2Set(manager, name + "Btn", Button(root, "Canvas/Arrows/" + name));
            }
        }

        // prism training: the stereo image (three pictures) and the confirm button.
        private static void Root2Prism(GameObject root)
        {
            MonoBehaviour game = Root2Training(root, typeof(PrismTrainingGameManager));
            Root2Set(game, "confirmBtn", Button(root, "Canvas/Confirm"));
            Root2Set(game, "steroImage", Add<Image>(root, "Canvas/SteroImage"));
            Root2Set(game, "countdownText", Hide(Text(root, "Canvas/Countdown").gameObject).GetComponent<Text>());
            Root2Set(game, "sprites", Root2Many(3, i => Root2Sprite("prism" + i)));
        }

        // red-green flicker: the colour dropdown (the circle green or red first), the landmark
        // over the flickering circle and the four answer buttons.
        private static void Root2RedGreenFlicker(GameObject root)
        {
            MonoBehaviour game = Root2Training(root, typeof(RedGreenFlickerGameManager));
            Root2Set(game, "dropdown", Root2Dropdown(root, "绿色", "红色"));
            Root2Set(game, "circularImage", Add<Image>(root, "Canvas/Circle"));
            Root2Set(game, "landMarkImage", Add<Image>(root, "Canvas/Circle/LandMark"));
            Root2Arrows(game, root);
        }

        // red-green scanning: the target symbol, the ten coloured tiles with their symbols, the
        // confirm button and the two hint groups; six "missed/extra by n" clips.
        private static void Root2RedGreenScanning(GameObject root)
        {
            MonoBehaviour game = Root2Training(root, typeof(RedGreenScanningGameManager));
            Root2Set(game, "targetSprites", Root2Many(4, i => Root2Sprite("symbol" + i)));
            Root2Set(game, "targetImages", Root2Many(2, i => Add<Image>(root, "Canvas/Target" + i)));
            Root2Set(game, "items", Root2Many(10, i =>
            {
                GameObject tile = Node(root, "Canvas/Items/Item" + i, typeof(Image));
                Node(tile, "Symbol", typeof(Image));
                return tile;
            }));
            Root2Set(game, "confirmBtn", Button(root, "Canvas/Confirm"));
            Root2Set(game, "hintWrongCountClips", Root2Clips("wrongCount", 6));
        }

        // static fusion: the picture, the arrow background and four arrows, each drawn with a
        // stereo offset; the train-type dropdown (the offset's sign and top level) and the four
        // answer buttons.
        private static void Root2StaticFusion(GameObject root)
        {
            MonoBehaviour game = Root2Training(root, typeof(StaticFusionImageGameManager));
            Root2Set(game, "dropdown", Root2Dropdown(root, "内收24", "外展24", "内收24", "外展34"));
            Root2Set(game, "streoImage", Node(root, "Canvas/Image", typeof(Image), typeof(JALLERO.Stero.SteroUI)).GetComponent<JALLERO.Stero.SteroUI>());
            Root2Set(game, "streoArrowBG", Node(root, "Canvas/ArrowBG", typeof(Image), typeof(JALLERO.Stero.SteroUI)).GetComponent<JALLERO.Stero.SteroUI>());
            Root2Set(game, "steroArrows", Root2Many(4, i => Node(root, "Canvas/ArrowBG/Arrow" + i, typeof(Image), typeof(JALLERO.Stero.SteroUI)).GetComponent<JALLERO.Stero.SteroUI>()));
            Root2Set(game, "sprites", Root2Many(3, i => Root2Sprite("fusion" + i)));
            Root2Arrows(game, root);
        }

        // accommodation (plain and red-light): the E optotype (two pictures) and the four answer
        // buttons; the red-light one also has its red background.
        private static void Root2Accommodation(GameObject root, Type type)
        {
            MonoBehaviour game = Root2Training(root, type);
            if (type == typeof(RedLightAdjustmentGameManager))
            {
                Root2Set(game, "bgImage", Add<Image>(root, "Canvas/Background"));
            }
            Root2Set(game, "landmark", Node(root, "Canvas/Landmark", typeof(Image)));
            Root2Set(game, "eImages", new[] { Root2Sprite("E_small"), Root2Sprite("E_large") });
            Root2Arrows(game, root);
        }

        // tightrope: the manager, the walker (its animator) and the camera rig that follows it.
        private static void Root2ZouGangSi(GameObject root)
        {
            ZouGangSiGameManager game = root.AddComponent<ZouGangSiGameManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.player = Add<ZouGangSiPlayer>(root, "Player");
            game.player.playerAni = game.player.gameObject.AddComponent<Animator>();
            game.player.cameraTrans = Node(root, "CameraRig").transform;
            game.player.cameraTrans.position = new Vector3(0, 2, -8);
            Node(root, "Rope", typeof(MeshRenderer));
        }
    }
}

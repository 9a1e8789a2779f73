// Part of the start (stubs/Player): the prefabs of the games at the root of 005_Dorbenix/src, first
// half, as their prefab files hold them (written as code: the entry class, and the objects
// whose components the entry class's serialized fields and Find paths need; blank placeholders fill
// the rest). Level configs (ScriptableObjects) hold the plainest levels their code reads.
using System;
using System.Collections.Generic;
using System.Reflection;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static StandIn.Player.Build;

namespace StandIn.Player
{
    static partial class Prefabs
    {
        internal static void RegisterGames005Root1()
        {
            Host.RegisterPrefab(ScenePath + "bidaxiao.prefab", Root1BiDaXiao);
            Host.RegisterPrefab(ScenePath + "bianbieli.prefab", Root1BianBieLi);
            Host.RegisterPrefab(ScenePath + "bishousu.prefab", Root1BiShouSu);
            Host.RegisterPrefab(ScenePath + "cyxd.prefab", Root1Cyxd);
            Host.RegisterPrefab(ScenePath + "dhq.prefab", Root1Dhq);
            Host.RegisterPrefab(ScenePath + "dppao.prefab", Root1DpPao);
            Host.RegisterPrefab(ScenePath + "fkdgg.prefab", Root1Fkdgg);
            Host.RegisterPrefab(ScenePath + "findball2.prefab", Root1FindBall2);
            Host.RegisterPrefab(ScenePath + "findotherhalf.prefab", Root1FindOtherHalf);
            Host.RegisterPrefab(ScenePath + "hidecube.prefab", Root1HideCube);
            Host.RegisterPrefab(ScenePath + "pitchball.prefab", Root1PitchBall);
            Host.RegisterPrefab(ScenePath + "numbercloud.prefab", Root1NumberCloud);
            Host.RegisterPrefab(ScenePath + "numbercube.prefab", Root1NumberCube);
            Host.RegisterPrefab(ScenePath + "numberpairing.prefab", Root1NumberPairing);
            Host.RegisterPrefab(ScenePath + "memorytraining.prefab", Root1MemoryTraining);
            Host.RegisterPrefab(ScenePath + "007ConnectionCharaterGamePrefab.prefab", Root1ConnectionCharacter);
            Host.RegisterPrefab(ScenePath + "eliminatingidioms.prefab", Root1EliminatingIdioms);
            Host.RegisterPrefab(ScenePath + "fluentandwitty.prefab", Root1FluentAndWitty);
            Host.RegisterPrefab(ScenePath + "untangle.prefab", Root1Untangle);
            Host.RegisterPrefab(ScenePath + "dynamicfusionimage.prefab", Root1DynamicFusion);
            Host.RegisterPrefab(ScenePath + "honglvshibiao.prefab", Root1HongLvShiBiao);
            Host.RegisterPrefab(ScenePath + "jinpianyuedu.prefab", Root1JinPianYueDu);
            Host.RegisterPrefab(ScenePath + "jubuganzhi.prefab", Root1JuBuGanZhi);
            Host.RegisterPrefab(ScenePath + "jmgl.prefab", Root1Jmgl);
            Host.RegisterPrefab(ScenePath + "jyzxm.prefab", Root1Jyzxm);
            Host.RegisterPrefab(ScenePath + "kanshijian.prefab", Root1Kanshijian);
            Host.RegisterPrefab(ScenePath + "hrd.prefab", Root1Hrd);
            Host.RegisterPrefab(ScenePath + "fjdz.prefab", Root1Fjdz);
            Host.RegisterPrefab(ScenePath + "pingpang.prefab", Root1PingPang);
            Host.RegisterPrefab(ScenePath + "wujinxiaoqiu.prefab", Root1Wujinxiaoqiu);
            Host.RegisterPrefab(ScenePath + "billiards.prefab", Root1Billiards);
            Host.RegisterPrefab(ScenePath + "dragonandsnake.prefab", Root1DragonAndSnake);
            for (int i = 0; i < 8; i++)
            {
                Host.RegisterPrefab("Assets/Res/Prefabs/Other/dragonandsnake/role" + i + ".prefab", Root1SnakeRole);
            }
            foreach (string skill in new[] { "skill_shoe", "skill_cleaner", "skill_pocket", "skill_rocket_boom", "skill_agnel", "skill_seccotine", "skill_net" })
            {
                Host.RegisterPrefab("Assets/Res/Prefabs/Other/dragonandsnake/" + skill + ".prefab", typeof(SpriteRenderer));
            }
        }

        /// <summary>Sets a field of the component, private serialized ones included (as the inspector does).</summary>
        private static void Root1Set(object target, string field, object value)
        {
            // The Unity serializer also fills private serialized fields declared in base classes,
            // but Type.GetField with these flags finds a private field only where the runtime type
            // itself declares it, not where a base class does. A name it cannot find gives null,
            // and SetValue then throws a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>Blank sprites named prefix+index (the digits "0".."9" for an empty prefix).</summary>
        private static Sprite[] Root1Sprites(string prefix, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = (Sprite)Host.Placeholder(typeof(Sprite), prefix + i);
            }
            return sprites;
        }

        /// <summary>A prefab of its own (an asset the game instantiates) holding the components.</summary>
        private static GameObject Root1Asset(string name, params Type[] components)
        {
            return Host.BuildPrefab(name, go =>
            {
                foreach (Type t in components)
                {
                    go.AddComponent(t);
                }
            });
        }

        /// <summary>A two-digit sprite number: a grid with the tens and ones images.</summary>
        private static GameObject Root1Number(GameObject parent, string path, params Type[] components)
        {
            GameObject number = Node(parent, path, typeof(GridLayoutGroup));
            Node(number, "Digit0", typeof(Image));
            Node(number, "Digit1", typeof(Image));
            return Node(parent, path, components);
        }

        // bigger or smaller: the target, the shown number or sum, the two arrow buttons.
        private static void Root1BiDaXiao(GameObject root)
        {
            BiDaXaioManager game = root.AddComponent<BiDaXaioManager>();
            game.EnableScoreText = game.EnableTimeText = true;
            Sprite[] digits = Root1Sprites("", 10);
            Func<GameObject, string, BiDaXiaoLiNum> number = (parent, path) =>
            {
                BiDaXiaoLiNum n = Root1Number(parent, path, typeof(BiDaXiaoLiNum)).GetComponent<BiDaXiaoLiNum>();
                n.imageSprites = digits;
                return n;
            };
            game.canvas = Add<Canvas>(root, "Canvas");
            game.biDaXiaoScoreTextAni = Node(root, "Canvas/ScoreAni", typeof(Text), typeof(BiDaXiaoScoreTextAni)).GetComponent<BiDaXiaoScoreTextAni>();
            game.targetNum = number(root, "Canvas/Target");
            game.shuZiNum = number(root, "Canvas/ShuZi");
            game.suanShuObj = Node(root, "Canvas/SuanShu");
            game.suanShuNum1 = number(game.suanShuObj, "Num1");
            game.suanShuNum2 = number(game.suanShuObj, "Num2");
            game.jiaHaoObj = Node(game.suanShuObj, "Jia", typeof(Image));
            game.jianHaoObj = Node(game.suanShuObj, "Jian", typeof(Image));
            Button(root, "Canvas/Smaller", game, "OnClickArrow", 0);
            Button(root, "Canvas/Bigger", game, "OnClickArrow", 1);
            game.GameOverPanel = Node(root, "Canvas/GameOverPanel");
            Button(game.GameOverPanel, "Restart", game, "ReStartGame");
        }

        // discrimination: the number buttons are made from the piece template under Numbers.
        private static void Root1BianBieLi(GameObject root)
        {
            BianBieLiManager game = root.AddComponent<BianBieLiManager>();
            game.EnableScoreText = game.EnableTimeText = true;
            game.canvas = Add<Canvas>(root, "Canvas");
            game.prefabParent = Node(root, "Canvas/Numbers", typeof(GridLayoutGroup)).transform;
            GameObject piece = Hide(Root1Number(root, "Canvas/Piece", typeof(Image), typeof(Button), typeof(BianBieLiNum)));
            BianBieLiNum num = piece.GetComponent<BianBieLiNum>();
            num.btnBgSprites = new[] { (Sprite)Host.Placeholder(typeof(Sprite), "rising"), (Sprite)Host.Placeholder(typeof(Sprite), "falling") };
            num.imageSprites = Root1Sprites("", 10);
            game.prefabObj = piece;
            game.GameOverPanel = Node(root, "Canvas/GameOverPanel");
            Button(game.GameOverPanel, "Restart", game, "ReStartGame");
        }

        // hand speed: the arrow with its two ropes, three animals that cross the screen.
        private static void Root1BiShouSu(GameObject root)
        {
            BiShouSuManager game = root.AddComponent<BiShouSuManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.aniParent = Node(root, "Anis").transform;
            game.arrowParent = Node(root, "Arrows").transform;
            game.aniObjList = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                game.aniObjList[i] = Hide(Node(root, "AniTemplates/Ani" + i, typeof(Animator), typeof(BoxCollider), typeof(BiShouSuAni)));
                game.aniObjList[i].GetComponent<BiShouSuAni>().score = 10;
            }
            GameObject arrow = Node(game.arrowParent.gameObject, "Arrow", typeof(BoxCollider), typeof(BiShouSuArrow));
            arrow.transform.localPosition = new Vector3(0, -3, -5);
            BiShouSuArrow shot = arrow.GetComponent<BiShouSuArrow>();
            shot.shengZi = new[] { Node(arrow, "Rope0"), Node(arrow, "Rope1") };
            shot.speed = 8;
            game.arrowObj = arrow;
        }

        // maze: two levels (a wall, the start point, the goal "ZhongDian"), the spinning piece.
        private static void Root1Cyxd(GameObject root)
        {
            CYXDGameManager game = root.AddComponent<CYXDGameManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Node(root, "Canvas", typeof(Canvas), typeof(CanvasScaler)).GetComponent<Canvas>();
            game.gameTable = Node(root, "Canvas/GameTable").transform;
            for (int i = 0; i < 2; i++)
            {
                GameObject level = Node(game.gameTable.gameObject, "Level" + i);
                Node(level, "Wall", typeof(Image), typeof(BoxCollider2D));
                At(Node(level, "Start"), -800, -400);
                At(Node(level, "ZhongDian", typeof(Image), typeof(BoxCollider2D)), 800, 400);
            }
            game.cyxdPlayer = Node(root, "Canvas/Player", typeof(Image), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(CYXDPlayer)).GetComponent<CYXDPlayer>();
            Root003Trigger(game.cyxdPlayer.gameObject, EventTriggerType.PointerDown, game.cyxdPlayer, "OnEnterPoint");
            Root003Trigger(game.cyxdPlayer.gameObject, EventTriggerType.Drag, game.cyxdPlayer, "OnDragging");
            Root003Trigger(game.cyxdPlayer.gameObject, EventTriggerType.PointerUp, game.cyxdPlayer, "OnExitPoint");
        }

        // dodge the balls: the play canvas, the ball template, the player icon.
        private static void Root1Dhq(GameObject root)
        {
            DHQGameManager game = root.AddComponent<DHQGameManager>();
            game.ui = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.mainCanvas = Add<Canvas>(root, "MainCanvas");
            game.mainCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            At(game.mainCanvas.gameObject, 0, 0, 1920, 1080);
            game.EnemyParent = Node(game.mainCanvas.gameObject, "Enemies").transform;
            game.EnemyPrefabs = Hide(Node(game.mainCanvas.gameObject, "Enemy", typeof(Image), typeof(CanvasGroup), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(DHQEnemy)));
            game.Player = Node(game.mainCanvas.gameObject, "Player", typeof(Image), typeof(CircleCollider2D), typeof(DHQPlayer)).GetComponent<DHQPlayer>();
            Root003Trigger(game.Player.gameObject, EventTriggerType.PointerDown, game.Player, "PointEnter");
            Root003Trigger(game.Player.gameObject, EventTriggerType.PointerUp, game.Player, "PointUp");
        }

        // pop the bubbles: the play area with its background, the bubble and effect templates.
        private static void Root1DpPao(GameObject root)
        {
            DPPaoGameManager game = root.AddComponent<DPPaoGameManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            GameObject area = At(Node(root, "Canvas/Area"), 0, 0, 1920, 1080);
            game.bg = Node(area, "Bg", typeof(Image), typeof(SteroUI)).GetComponent<RectTransform>();
            game.gameTransform = Node(area, "Game").transform;
            game.paoPaoPrefab = Hide(Node(root, "Canvas/PaoPao", typeof(Image), typeof(Button), typeof(SteroUI), typeof(DPPaoPaoPao)));
            game.paoPaoEffPrefab = Hide(Node(root, "Canvas/Eff", typeof(Image)));
        }

        // crazy stacking: two block templates, the swaying base.
        private static void Root1Fkdgg(GameObject root)
        {
            FDKDDGameManager game = root.AddComponent<FDKDDGameManager>();
            game.EnableScoreText = game.EnableTimeText = true;
            game.canvas = Add<Canvas>(root, "Canvas");
            game._FkdggMoveQiang = Add<FKDGGMoveQiang>(root, "Qiang");
            game.perfabParent = Node(root, "Blocks").transform;
            for (int i = 0; i < 2; i++)
            {
                Hide(Node(root, "Blocks/Block" + i, typeof(Rigidbody), typeof(BoxCollider), typeof(FKDGGMove), typeof(FKDDKCubeItem)));
            }
            game.gameOverTitle = new[] { Node(root, "Canvas/GameOverPanel/Win"), Node(root, "Canvas/GameOverPanel/Lose") };
        }

        // find the ball: three cups and the ball under one of them.
        private static void Root1FindBall2(GameObject root)
        {
            root.AddComponent<AudioSource>();
            FindBallGameManager2 game = root.AddComponent<FindBallGameManager2>();
            game.canvas01 = Add<Canvas>(root, "Canvas");
            GameObject[] cups = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                cups[i] = At(Node(root, "Canvas/Cup" + i, typeof(Image), typeof(Button), typeof(AudioSource)), (i - 1) * 400, 48);
            }
            Root1Set(game, "cupObjs", cups);
            Root1Set(game, "ballObj", Node(root, "Canvas/Ball", typeof(Image), typeof(AudioSource)));
            Root1Set(game, "uiAction", root.AddComponent<UIAction>());
        }

        /// <summary>The game's music source on the root and its UIAction (the manager finds them on itself).</summary>
        private static UIAction Root1Action(GameObject root)
        {
            root.AddComponent<AudioSource>();
            return root.AddComponent<UIAction>();
        }

        // find the other half: two level layouts (two backgrounds, four option holders of two images each).
        private static void Root1FindOtherHalf(GameObject root)
        {
            FindOtherHalfGameManager game = root.AddComponent<FindOtherHalfGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            game.canvas = Add<Canvas>(root, "Canvas");
            LevelInfo[] levels = new LevelInfo[2];
            for (int l = 0; l < levels.Length; l++)
            {
                GameObject level = Hide(Node(root, "Canvas/Level" + l));
                Node(level, "Bg/Bg0", typeof(Image));
                Node(level, "Bg/Bg1", typeof(Image));
                Image[] options = new Image[4];
                for (int i = 0; i < 4; i++)
                {
                    options[i] = Node(level, "Options/Option" + i + "/Half", typeof(Image)).GetComponent<Image>();
                    Node(level, "Options/Option" + i + "/Frame", typeof(Image));
                }
                levels[l] = new LevelInfo
                {
                    LevelObj = level,
                    AnswerImage = Node(level, "Answer", typeof(Image), typeof(SteroUI)).GetComponent<Image>(),
                    OptionImages = options,
                    Sprites = Root1Sprites("half" + l + "_", 4)
                };
            }
            Root1Set(game, "_levelInfos", levels);
            Root1Set(game, "resultAudioClips", new[] { new AudioClip(), new AudioClip() });
        }

        // dodge the falling cubes: the cube template, the character on its lanes, the floor.
        private static void Root1HideCube(GameObject root)
        {
            HideCubeGameManager game = root.AddComponent<HideCubeGameManager>();
            Root1Set(game, "uiAction", Root1Action(root));
            Root1Set(game, "cubeCloneObj", Root1Asset("Cube", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(CubeItem)));
            Root1Set(game, "cubeGroup", Node(root, "Cubes").transform);
            Root1Set(game, "character", Node(root, "Character", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(CharacterControl)).GetComponent<CharacterControl>());
            Root1Set(game, "cubeSprites", Root1Sprites("cube", 3));
            Node(root, "BottomWall", typeof(BoxCollider2D)).transform.localPosition = new Vector3(0, -5.5f, 0);
        }

        // throw the ball: the desk with the cup (and its win point), the ball template with its
        // thrower, two levels (a still cup, then a moving one).
        private static void Root1PitchBall(GameObject root)
        {
            PitchBallGameManager game = root.AddComponent<PitchBallGameManager>();
            game._uiAction = Root1Action(root);
            game.canvas = Add<Canvas>(root, "Canvas");
            Transform desk = Node(root, "Desk").transform;
            Transform cup = Node(root, "Desk/Cup").transform;
            Transform win = Node(root, "Desk/Cup/Win").transform;
            win.localPosition = new Vector3(0, 0.5f, 0);
            Transform points = Node(root, "Points").transform;
            GameObject ball = Hide(Node(root, "Ball", typeof(SpriteRenderer), typeof(AudioSource), typeof(PanabolaCTRL)));
            PanabolaCTRL thrower = ball.GetComponent<PanabolaCTRL>();
            thrower.target = win;
            thrower.pointGroup = points;
            thrower.pointPrefab = Hide(Node(ball, "Point", typeof(SpriteRenderer)));
            PitchBallLevelConfig config = ScriptableObject.CreateInstance<PitchBallLevelConfig>();
            config.PitchBallLevelDatas = new[]
            {
                new PitchBallLevelData { DeskTopPos = new Vector3(3, 0, 0), CupPos = Vector3.zero },
                new PitchBallLevelData { DeskTopPos = new Vector3(4, -1, 0), CupPos = Vector3.zero, CanMove = true }
            };
            Root1Set(game, "ball", ball);
            Root1Set(game, "ballLifeObjs", new[] { Node(root, "Canvas/Life0"), Node(root, "Canvas/Life1"), Node(root, "Canvas/Life2") });
            Root1Set(game, "winParticle", Hide(Node(root, "WinParticle", typeof(AudioSource))));
            Root1Set(game, "cupObj", cup);
            Root1Set(game, "winObj", win);
            Root1Set(game, "deskTopObj", desk);
            Root1Set(game, "pitchBallLevelConfig", config);
            Root1Set(game, "pointGroup", points);
        }

        // number clouds: rows of three clouds, a background tile, the avatar on its lane holder.
        private static void Root1NumberCloud(GameObject root)
        {
            NumberCloudGameManager game = root.AddComponent<NumberCloudGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            Root1Set(game, "_audioClips", new[] { new AudioClip(), new AudioClip() });
            Root1Result(game, root);
            Root1Set(game, "bgItemClone", Hide(Node(root, "Bgs/Bg", typeof(SpriteRenderer))));
            GameObject line = Hide(Node(root, "Clouds/Line", typeof(NumberCloudLine)));
            Sprite[] digits = Root1Sprites("", 10);
            NumberCloudItem[] clouds = new NumberCloudItem[3];
            for (int i = 0; i < 3; i++)
            {
                clouds[i] = Node(line, "Cloud" + i, typeof(SpriteRenderer), typeof(EdgeCollider2D), typeof(NumberCloudItem)).GetComponent<NumberCloudItem>();
                clouds[i].transform.localPosition = new Vector3((i - 1) * 3.4f, 0, 0);
                Root1Set(clouds[i], "numSprites", digits);
                Root1Set(clouds[i], "cloudSprites", Root1Sprites("cloud", 1));
            }
            Root1Set(line.GetComponent<NumberCloudLine>(), "cloudItems", clouds);
            Root1Set(game, "cloudItemClone", line);
            GameObject avatar = Node(root, "AvatarLane/Avatar", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(NumberCloudAvatarController));
            Root1Set(avatar.GetComponent<NumberCloudAvatarController>(), "_audioClips", new[] { new AudioClip(), new AudioClip() });
            Root1Set(avatar.GetComponent<NumberCloudAvatarController>(), "explainPanel", Hide(Node(root, "Canvas/Explain")));
            Root1Set(game, "avatar", avatar.GetComponent<NumberCloudAvatarController>());
        }

        /// <summary>The game's own result panel, hidden (the overlay shows the result), and its button labelled by its first child.</summary>
        private static void Root1Result(MonoBehaviour game, GameObject root)
        {
            Root1Set(game, "resultBtn", Root1TextButton(root, "Canvas/ResultPanel/ResultBtn"));
            Root1Set(game, "resultPanel", Hide(Node(root, "Canvas/ResultPanel")));
        }

        /// <summary>A button whose label is its first child.</summary>
        private static Button Root1TextButton(GameObject root, string path)
        {
            Button button = Button(root, path);
            Text(button.gameObject, "Text");
            return button;
        }

        // number cubes: the row template (five cube slots), four column buttons, the sum to match.
        private static void Root1NumberCube(GameObject root)
        {
            NumberCubeGameManager game = root.AddComponent<NumberCubeGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            game.canvas = Add<Canvas>(root, "Canvas");
            GameObject line = Hide(Node(root, "Canvas/Line", typeof(NumberCubeLine)));
            NumberCubeItem[] items = new NumberCubeItem[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject item = Hide(Node(line, "Item" + i, typeof(Image), typeof(NumberCubeItem)));
                Root1Set(item.GetComponent<NumberCubeItem>(), "numberText", Text(item, "Number"));
                Hide(Node(item, "Clean", typeof(Image)));
                items[i] = item.GetComponent<NumberCubeItem>();
            }
            Root1Set(line.GetComponent<NumberCubeLine>(), "numberCubeItems", items);
            Root1Set(game, "numberCubeLine", line.GetComponent<NumberCubeLine>());
            Root1Set(game, "cubeGroup", Node(root, "Canvas/Cubes").transform);
            GameObject player = Node(root, "Canvas/Player", typeof(Image));
            Text(player, "Sum");
            Root1Set(game, "playerObj", player);
            Button[] buttons = new Button[4];
            for (int i = 0; i < 4; i++)
            {
                buttons[i] = Button(root, "Canvas/Select" + i);
                At(buttons[i].gameObject, (i - 1.5f) * 200, -450);
            }
            Root1Set(game, "selectButtons", buttons);
            Root1Result(game, root);
        }

        // make ten: the number cell template (its number and selection frame), the grid, two levels.
        private static void Root1NumberPairing(GameObject root)
        {
            NumberPairingGameManager game = root.AddComponent<NumberPairingGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            game.canvas = Add<Canvas>(root, "Canvas");
            GameObject cell = Hide(Node(root, "Canvas/Cell", typeof(Image), typeof(Button), typeof(AudioSource), typeof(NumberItem)));
            Root1Set(cell.GetComponent<NumberItem>(), "numberText", Text(cell, "Number"));
            Root1Set(cell.GetComponent<NumberItem>(), "frame", Hide(Node(cell, "Frame", typeof(Image))));
            Root1Set(game, "numberItemClone", cell);
            Root1Set(game, "plate", Add<GridLayoutGroup>(root, "Canvas/Plate"));
            NumberPairingLevelConfig config = ScriptableObject.CreateInstance<NumberPairingLevelConfig>();
            config.NumberPairingLevelDatas = new[]
            {
                new NumberPairingLevelData { Time = 90, RawCount = 2, ConstraintCount = 4, PairNum = 2 },
                new NumberPairingLevelData { Time = 60, RawCount = 3, ConstraintCount = 4, PairNum = 3 }
            };
            Root1Set(game, "levelConfig", config);
            Root1Result(game, root);
        }

        // memory training: the cell template (picture, two side layers, result mark), the grid,
        // the hint picture, two 3×3 levels of three picture types.
        private static void Root1MemoryTraining(GameObject root)
        {
            MemoryTrainingGameManager game = root.AddComponent<MemoryTrainingGameManager>();
            Root1Set(game, "uIAction", Root1Action(root));
            game.canvas = Add<Canvas>(root, "Canvas");
            GameObject cell = Hide(Node(root, "Canvas/Cell", typeof(Image), typeof(Button), typeof(AudioSource), typeof(CharacterItem)));
            CharacterItem item = cell.GetComponent<CharacterItem>();
            item.contentImage = Add<Image>(cell, "Content");
            Node(cell, "Red", typeof(Image));
            Node(cell, "Blue", typeof(Image));
            Root1Set(item, "resultImage", Hide(Node(cell, "Result", typeof(Image), typeof(SteroUI))).GetComponent<Image>());
            Root1Set(item, "resultSprites", Root1Sprites("result", 2));
            Root1Set(game, "characterItemClone", cell);
            Root1Set(game, "grid", Node(root, "Canvas/Grid", typeof(GridLayoutGroup)).transform);
            Root1Set(game, "gameScheduleObj", Add<Image>(root, "Canvas/GameSchedule"));
            Root1Set(game, "memoryScheduleObj", Add<Image>(root, "Canvas/MemorySchedule"));
            Root1Set(game, "hintImage", Node(root, "Canvas/Hint", typeof(Image), typeof(SteroUI)).GetComponent<Image>());
            Root1Set(game, "sprites", Root1Sprites("picture", 3));
            MemoryTrainingLevelConfig config = ScriptableObject.CreateInstance<MemoryTrainingLevelConfig>();
            LevelInfoData level = new LevelInfoData { MatrixLength = 3, CharacterCount = 4, CharacterArray = new[] { "a", "b", "c" }, HintConsumeKeyCount = 1, PassGiveKeyCount = 1 };
            config.LevelInfoDatas = new[] { level, level };
            Root1Set(game, "levelConfig", config);
        }

        // connect the letters (game 007): the screen canvas the drops are cast on, the lines under
        // the two letter rows (each line's end point is a drop target), the letter and line templates.
        private static void Root1ConnectionCharacter(GameObject root)
        {
            Canvas canvas = root.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            root.AddComponent<GraphicRaycaster>();
            ConnectionCharacterGameManager game = root.AddComponent<ConnectionCharacterGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            game.canvas = canvas;
            Root1Set(game, "lineGroup", Node(root, "Lines").transform);
            Root1Set(game, "topcharacterGroup", At(Node(root, "Top", typeof(HorizontalLayoutGroup)), 0, 400, 1600, 100).transform);
            Root1Set(game, "bottomcharacterGroup", At(Node(root, "Bottom", typeof(HorizontalLayoutGroup)), 0, -400, 1600, 100).transform);
            GameObject letter = Hide(At(Node(root, "Letter", typeof(Text), typeof(ConnectionCharacterDragItem)), 0, 0, 100, 100));
            Root1Set(game, "characterClone", letter);
            GameObject line = Hide(Node(root, "Line", typeof(LineRenderer), typeof(ConnectionCharacterLine)));
            ConnectionCharacterLine drawer = line.GetComponent<ConnectionCharacterLine>();
            drawer.lineRenderer = line.GetComponent<LineRenderer>();
            drawer.pointUp = Node(line, "PointUp");
            drawer.pointDown = At(Node(line, "PointDown", typeof(Image), typeof(AudioSource)), 0, -800, 100, 100);
            Root1Set(game, "lineItemClone", line);
            Root1Set(game, "materials", new[] { new Material((Shader)null), new Material((Shader)null) });
        }

        // eliminate the idioms: the tile template in its grid, the idiom list (Res/EliminatingIdioms).
        private static void Root1EliminatingIdioms(GameObject root)
        {
            EliminatingIdiomsGameManager game = root.AddComponent<EliminatingIdiomsGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            game.canvas = Add<Canvas>(root, "Canvas");
            GameObject tile = Node(root, "Canvas/Tiles/Tile", typeof(Image), typeof(Button));
            Node(root, "Canvas/Tiles", typeof(GridLayoutGroup), typeof(AudioSource));
            Text(tile, "Text");
            Root1Set(game, "idiomItemObj", tile);
            Root1Set(game, "idiomsTxt", AssetBundle.LoadFromFile("res").LoadAsset<TextAsset>("Assets/Res/EliminatingIdioms/idioms.txt"));
            Root1Set(game, "itemSprites", Root1Sprites("tile", 2));
            Root1Set(game, "selectClips", new[] { new AudioClip(), new AudioClip() });
            Root1Result(game, root);
        }

        // spelling: the answer slot and letter tile templates, two levels (cat, dog).
        private static void Root1FluentAndWitty(GameObject root)
        {
            FluentAndWittyGameManager game = root.AddComponent<FluentAndWittyGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            game.canvas = Add<Canvas>(root, "Canvas");
            GameObject slot = Hide(Node(root, "Canvas/Answers/Slot", typeof(Image)));
            Text(slot, "Text");
            Root1Set(game, "answerItem", slot);
            GameObject letter = Hide(Node(root, "Canvas/Letters/Letter", typeof(Image), typeof(Button)));
            Node(root, "Canvas/Letters", typeof(GridLayoutGroup), typeof(AudioSource));
            Text(letter, "Text");
            Root1Set(game, "letterItem", letter);
            FluentAndWittyLevelConfig config = ScriptableObject.CreateInstance<FluentAndWittyLevelConfig>();
            config.infoDatas = new[]
            {
                new FluentAndWittyLevelInfoDatas { time = 60, word = "cat", icon = (Sprite)Host.Placeholder(typeof(Sprite), "cat"), scale = 1, clip = new AudioClip() },
                new FluentAndWittyLevelInfoDatas { time = 60, word = "dog", icon = (Sprite)Host.Placeholder(typeof(Sprite), "dog"), scale = 1, clip = new AudioClip() }
            };
            Root1Set(game, "levelConfig", config);
            Root1Result(game, root);
            Root1Set(game, "resultClips", new[] { new AudioClip(), new AudioClip() });
        }

        // untangle the lines (game 018): the point and bridge templates, two levels of two
        // crossing bridges (two moves, then one).
        private static void Root1Untangle(GameObject root)
        {
            // The canvas stands on the plane z = 0 that the dragged points are put on (the 2D
            // camera sits 5 in front of it).
            root.AddComponent<Canvas>().planeDistance = 5;
            GameManager game = root.AddComponent<GameManager>();
            Root1Set(game, "uiAction", Root1Action(root));
            game.canvas = root.GetComponent<Canvas>();
            GameObject point = Hide(At(Node(root, "Point", typeof(Image), typeof(DragItem)), 0, 0, 60, 60));
            Root1Set(point.GetComponent<DragItem>(), "midPoint", Add<Image>(point, "Mid"));
            Root1Set(point.GetComponent<DragItem>(), "colorSprites", Root1Sprites("point", 3));
            Root1Set(game, "dragItemClone", point);
            Root1Set(game, "lineDrawerClone", Hide(Node(root, "Bridge", typeof(LineRenderer), typeof(LineDrawer))));
            Root1Set(game, "levelPanel", At(Node(root, "Level"), 0, 0, 1920, 1080).transform);
            Root1Set(game, "recoveryRoot", Hide(Node(root, "Recovery")).transform);
            Root1Set(game, "materials", new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) });
            Func<int, LevelData018> level = steps => new LevelData018
            {
                stepNumber = steps,
                pointDatas = new[]
                {
                    new PointData { bridgeIndexes = "1", pointPos = new Vector3(-200, -200, 0) },
                    new PointData { bridgeIndexes = "0", pointPos = new Vector3(200, 200, 0) },
                    new PointData { bridgeIndexes = "3", pointPos = new Vector3(-200, 200, 0) },
                    new PointData { bridgeIndexes = "2", pointPos = new Vector3(200, -200, 0) }
                }
            };
            LevelConfig config = ScriptableObject.CreateInstance<LevelConfig>();
            config.levelDatas = new[] { level(2), level(1) };
            Root1Set(game, "levelConfig", config);
        }

        // dynamic fusion: the stereo picture pair, confirm, the training-type dropdown.
        private static void Root1DynamicFusion(GameObject root)
        {
            DynamicFusionImageGameManager game = root.AddComponent<DynamicFusionImageGameManager>();
            Root1Set(game, "_uiAction", Root1Action(root));
            Add<Canvas>(root, "Canvas");
            Root1Set(game, "steroImage", Node(root, "Canvas/Stero", typeof(Image), typeof(SteroUI)).GetComponent<Image>());
            Root1Set(game, "imageLeft", Node(root, "Canvas/Left", typeof(Image), typeof(SteroUI)).GetComponent<Image>());
            Root1Set(game, "imageRight", Node(root, "Canvas/Right", typeof(Image), typeof(SteroUI)).GetComponent<Image>());
            Root1Set(game, "sprites", Root1Sprites("fusion", 2));
            Dropdown dropdown = Add<Dropdown>(root, "Canvas/TrainType");
            foreach (string option in new[] { "内收20", "外展30", "内收30", "外展20" })
            {
                dropdown.options.Add(new Dropdown.OptionData { text = option });
            }
            Root1Set(game, "dropdown", dropdown);
            Root1Set(game, "confirmBtn", Button(root, "Canvas/Confirm"));
            Root1Set(game, "resultBtn", Root1TextButton(root, "Canvas/ResultPanel/ResultBtn"));
            Root1Set(game, "resultPanel", Hide(Node(root, "Canvas/ResultPanel")));
        }

        /// <summary>Optotype items: each an image with its E (the optotype) as child.</summary>
        private static T[] Root1Optotypes<T>(GameObject root, string path, int count, Action<T, Transform> set) where T : Component
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                GameObject item = Node(root, path + "/Item" + i, typeof(Image), typeof(T));
                items[i] = item.GetComponent<T>();
                set(items[i], Add<Image>(item, "E").transform);
            }
            return items;
        }

        /// <summary>The four arrow buttons (up, down, left, right) and the dropdown of its options.</summary>
        private static Dropdown Root1Arrows(GameObject root, out Button[] arrows, params string[] options)
        {
            arrows = new Button[4];
            string[] names = { "Up", "Down", "Left", "Right" };
            for (int i = 0; i < 4; i++)
            {
                arrows[i] = Button(root, "Canvas/Arrows/" + names[i]);
            }
            Dropdown dropdown = Add<Dropdown>(root, "Canvas/Type");
            foreach (string option in options)
            {
                dropdown.options.Add(new Dropdown.OptionData { text = option });
            }
            return dropdown;
        }

        // red-green optotypes: nine optotypes, the arrow marker, the suppressed-colour dropdown.
        private static void Root1HongLvShiBiao(GameObject root)
        {
            HongLvShiBiaoManager game = root.AddComponent<HongLvShiBiaoManager>();
            game.EnableTimeText = true;
            game.ShiBiaoItems = Root1Optotypes<HongLvShiBiaoItem>(root, "Canvas/Row", 9, (item, e) => item.shiBiaoTrans = e);
            game.yiZhiSeDropdown = Root1Arrows(root, out game.arrowButtons, "绿色抑制", "红色抑制");
            game.ShiBiaoArrow = Node(root, "Canvas/Marker", typeof(Image)).transform;
            game.gameOverPanel = Hide(Node(root, "Canvas/GameOverPanel"));
            game.gameOverTitle = new[] { Node(game.gameOverPanel, "Win"), Node(game.gameOverPanel, "Lose") };
            game.tiShiClips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
            Button(game.gameOverPanel, "Restart", game, "OnClickReStart");
        }

        // flipper-lens reading: ten optotypes, the arrow marker, the lens-type dropdown.
        private static void Root1JinPianYueDu(GameObject root)
        {
            JinPianYueDuManager game = root.AddComponent<JinPianYueDuManager>();
            game.EnableTimeText = true;
            game.jingPianItems = Root1Optotypes<JinPianYueDuItem>(root, "Canvas/Rows", 10, (item, e) => item.shiBiaoTrans = e);
            game.gameTypeDropDown = Root1Arrows(root, out game.arrowButtons, "正镜片", "负镜片", "正负交替");
            game.ShiBiaoArrow = Node(root, "Canvas/Marker", typeof(Image)).transform;
            game.gameOverPanel = Hide(Node(root, "Canvas/GameOverPanel"));
            game.gameOverTitle = new[] { Node(game.gameOverPanel, "Win"), Node(game.gameOverPanel, "Lose") };
            Button(game.gameOverPanel, "Restart", game, "OnClickReStart");
        }

        // partial perception: five pictures (named by their sprites), two masks, three answer buttons.
        private static void Root1JuBuGanZhi(GameObject root)
        {
            JuBuGanZhiManager game = root.AddComponent<JuBuGanZhiManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.tableTransform = Node(root, "Canvas/Table").transform;
            foreach (string name in new[] { "苹果", "香蕉", "西瓜", "葡萄", "草莓" })
            {
                Add<Image>(game.tableTransform.gameObject, name).sprite = (Sprite)Host.Placeholder(typeof(Sprite), name);
            }
            game.maskBgList = new[] { Node(root, "Canvas/Mask0", typeof(Image)), Node(root, "Canvas/Mask1", typeof(Image)) };
            game.saoMioaRect = Add<RectTransform>(root, "Canvas/Scanner");
            game.selectBtns = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                game.selectBtns[i] = Root1TextButton(root, "Canvas/Select" + i);
            }
        }

        // building-block road: three levels (their goal trigger "GameOver"), their blocks to
        // place, the level toggles with their locks, the walking figure (its head and feet).
        private static void Root1Jmgl(GameObject root)
        {
            JMGLManager game = root.AddComponent<JMGLManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.uiCanvas = Node(root, "UICanvas", typeof(Canvas), typeof(CanvasScaler)).GetComponent<Canvas>();
            game.levelParent = Node(root, "Levels").transform;
            game.levelSelectParent = Node(root, "Blocks").transform;
            game.togglesList = new List<Toggle>();
            game.suoList = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                Node(root, "Levels/Level" + i + "/GameOver", typeof(BoxCollider)).transform.localPosition = new Vector3(-20, 0, 0);
                Node(root, "Blocks/Level" + i + "/Block", typeof(Rigidbody), typeof(BoxCollider), typeof(JMGLMove));
                game.togglesList.Add(Add<Toggle>(game.uiCanvas.gameObject, "Select/Level" + i));
                game.suoList.Add(Node(game.uiCanvas.gameObject, "Select/Level" + i + "/Lock", typeof(Image)));
            }
            Button(game.uiCanvas.gameObject, "Select/Start", game, "StartGameSelect");
            game.SelectButton = Node(game.uiCanvas.gameObject, "SelectButton", typeof(Image), typeof(Button));
            game.playBtnObj = Button(game.uiCanvas.gameObject, "Play", game, "PlayGame").gameObject;
            GameObject figure = Hide(Node(root, "Player", typeof(Animator)));
            Node(figure, "PlayerHead", typeof(BoxCollider), typeof(JMGLCollision));
            Node(figure, "PlayerFoot", typeof(BoxCollider), typeof(JMGLCollision));
            game.playerTrans = figure.transform;
        }

        // memory, find the kittens: six holes (buttons) and the animals that pop out of them.
        private static void Root1Jyzxm(GameObject root)
        {
            JYZXMGameManager game = root.AddComponent<JYZXMGameManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.maoParentBtnList = new List<Button>();
            game.maoTransList = new List<Transform>();
            for (int i = 0; i < 6; i++)
            {
                GameObject hole = At(Button(root, "Canvas/Hole" + i).gameObject, (i % 3 - 1) * 400, i < 3 ? 200 : -200);
                game.maoParentBtnList.Add(hole.GetComponent<Button>());
                game.maoTransList.Add(Hide(Node(hole, "Animal", typeof(Image), typeof(JYZXMXaoMove))).transform);
            }
            game.gameOverTitle = new[] { Node(root, "Canvas/GameOverPanel/Win"), Node(root, "Canvas/GameOverPanel/Lose") };
        }

        // read the clock: three clock-face buttons, five clock sprites named "h-mm".
        private static void Root1Kanshijian(GameObject root)
        {
            Kanshijian_Control game = root.AddComponent<Kanshijian_Control>();
            game.utiction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            foreach (string time in new[] { "3-00", "4-30", "6-15", "9-45", "12-00" })
            {
                game.timeTexList.Add((Sprite)Host.Placeholder(typeof(Sprite), time));
            }
            game.pos = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                game.timeBtnList.Add(Node(root, "Canvas/Clock" + i, typeof(Image), typeof(Button), typeof(SteroUI), typeof(Kanshijian_TimeBtnClick)).GetComponent<Button>());
                game.pos[i] = Node(root, "Canvas/Clock" + i + "/Mark");
            }
            game.right = Node(root, "Canvas/Right", typeof(Image)).transform;
            game.error = Node(root, "Canvas/Error", typeof(Image)).transform;
            game.illustrateWin = Add<Kanshijian_IllustrateWin>(root, "Canvas/IllustrateWin");
        }

        // Huarong Dao: the numbered piece template (two digit images), the grid.
        private static void Root1Hrd(GameObject root)
        {
            HRDGameManager game = root.AddComponent<HRDGameManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.canvas = Add<Canvas>(root, "Canvas");
            game.table = Node(root, "Canvas/Table", typeof(GridLayoutGroup));
            game.piecePrefab = Hide(Root1Number(root, "Canvas/Piece", typeof(Image), typeof(Button)));
            game.imageSprites = Root1Sprites("", 10);
        }

        /// <summary>A plane-war object (enemy, award, bullet): its sprite and trigger, tagged.</summary>
        private static GameObject Root1Flying(GameObject parent, string name, string tag, params Type[] components)
        {
            GameObject go = Hide(Node(parent, name, typeof(SpriteRenderer), typeof(BoxCollider2D)));
            foreach (Type t in components)
            {
                go.AddComponent(t);
            }
            go.tag = tag;
            return go;
        }

        // plane war: the ship with its three guns (the bullet template), the spawner with the
        // three enemy and two award templates.
        private static void Root1Fjdz(GameObject root)
        {
            FJDZGameManager game = root.AddComponent<FJDZGameManager>();
            game.iAction = Root1Action(root);
            game.fjPlayer = Node(root, "Hero", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(FJDZPlayer)).GetComponent<FJDZPlayer>();
            game.fjPlayer.transform.localPosition = new Vector3(0, -3, 0);
            GameObject bullet = Root1Asset("Bullet", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(FJDZBullet));
            foreach (string gun in new[] { "Top", "Left", "Right" })
            {
                Add<FJDZGun>(game.fjPlayer.gameObject, "Gun" + gun).bullet = bullet;
            }
            game.fjPlayer.gunTop = game.fjPlayer.transform.Find("GunTop").GetComponent<FJDZGun>();
            game.fjPlayer.gunLeft = game.fjPlayer.transform.Find("GunLeft").GetComponent<FJDZGun>();
            game.fjPlayer.gunRight = game.fjPlayer.transform.Find("GunRight").GetComponent<FJDZGun>();
            game.spawn = Add<FJDZSpawn>(root, "Spawn");
            game.spawn.transform.localPosition = new Vector3(0, 4.5f, 0);
            game.spawn.enemy0Prefab = Root1Flying(root, "Enemy0", "Enemy", typeof(FJDZEnemy));
            game.spawn.enemy1Prefab = Root1Flying(root, "Enemy1", "Enemy", typeof(FJDZEnemy));
            game.spawn.enemy2Prefab = Root1Flying(root, "Enemy2", "Enemy", typeof(FJDZEnemy));
            game.spawn.enemy1Prefab.GetComponent<FJDZEnemy>().hp = 5;
            game.spawn.enemy1Prefab.GetComponent<FJDZEnemy>().score = 3;
            game.spawn.enemy2Prefab.GetComponent<FJDZEnemy>().hp = 10;
            game.spawn.enemy2Prefab.GetComponent<FJDZEnemy>().score = 5;
            game.spawn.award0Prefab = Root1Flying(root, "Award0", "Award", typeof(FJDZAward));
            game.spawn.award1Prefab = Root1Flying(root, "Award1", "Award", typeof(FJDZAward));
            game.spawn.award1Prefab.GetComponent<FJDZAward>().type = 1;
        }

        // table tennis: the two tables' halves, the two paddles, the ball template, the walls.
        private static void Root1PingPang(GameObject root)
        {
            PingPangGameManager game = root.AddComponent<PingPangGameManager>();
            game.iAction = root.AddComponent<UIAction>();
            game.gameTable = Add<PingPangQiuPai>(root, "Table");
            game.gameTable.pingPangPai_1 = Node(root, "PingPangPai_1", typeof(Rigidbody), typeof(BoxCollider)).transform;
            game.gameTable.pingPangPai_2 = Node(root, "PingPangPai_2", typeof(Rigidbody), typeof(BoxCollider)).transform;
            GameObject ball = Hide(Node(root, "Table/Ball", typeof(Rigidbody), typeof(SphereCollider), typeof(PingPangBall)));
            ball.GetComponent<PingPangBall>().pingPangPai = game.gameTable;
            game.gameTable.pingPangBall = ball;
            game.gameTable.forceX = game.gameTable.forceX2 = 2;
            game.gameTable.forceZ = 30;
            game.gameTable.forceZ2 = -30;
            Node(root, "PingPangTable_1", typeof(BoxCollider));
            Node(root, "PingPangTable_2", typeof(BoxCollider));
            Node(root, "Wall", typeof(BoxCollider));
            game.gameOverTitles = new[] { Node(root, "Canvas/GameOverPanel/Win"), Node(root, "Canvas/GameOverPanel/Lose") };
        }

        // endless ball: the ball "player" on the bridge, a barrier, the next-segment trigger,
        // the finish, the result panel.
        private static void Root1Wujinxiaoqiu(GameObject root)
        {
            GameObject ball = Node(root, "player", typeof(SphereCollider), typeof(Rigidbody), typeof(player));
            player game = ball.GetComponent<player>();
            game.uiAction = root.AddComponent<UIAction>();
            game.xiaoqiu = Node(ball, "Ball", typeof(MeshRenderer)).transform;
            game.canvasbg = Add<Canvas>(root, "CanvasBg");
            GameObject canvas = Node(root, "Canvas", typeof(Canvas));
            game.gameOver = Hide(Node(canvas, "GameOver", typeof(Wujinxiaoqiu_Float))).GetComponent<Wujinxiaoqiu_Float>();
            game.gameOver.reStartBtn = Root1TextButton(game.gameOver.gameObject, "ReStartBtn");
            game.illustrateWin = Add<Wujinxiaoqiu_IllustrateWin>(canvas, "IllustrateWin");
            game.leftBtn = Node(canvas, "Left", typeof(Image), typeof(Wujinxiaoqiu_ButtonEvent)).GetComponent<Wujinxiaoqiu_ButtonEvent>();
            game.rightBtn = Node(canvas, "Right", typeof(Image), typeof(Wujinxiaoqiu_ButtonEvent)).GetComponent<Wujinxiaoqiu_ButtonEvent>();
            game.BarrierPrefab = Hide(Node(root, "Road/Segment", typeof(BoxCollider)));
            Node(root, "Road/Barrier", typeof(BoxCollider), typeof(Barrier)).transform.localPosition = new Vector3(0, 0, 100);
            Node(root, "Road/Bridging", typeof(BoxCollider), typeof(Bridging)).transform.localPosition = new Vector3(0, 0, 400);
            Node(root, "Road/Finsh", typeof(BoxCollider), typeof(Finsh)).GetComponent<Finsh>().gameover = game.gameOver.gameObject;
        }

        // billiards: the table UI, the controller, the rack with its ball template, the cue ball,
        // six pockets, the aiming line and the power bar.
        private static void Root1Billiards(GameObject root)
        {
            TableUIManager ui = root.AddComponent<TableUIManager>();
            ui.gameOverTitle = new[] { Node(root, "Canvas/GameOverPanel/Win"), Node(root, "Canvas/GameOverPanel/Lose") };
            GameLayer game = Add<GameLayer>(root, "Table");
            game.initAllBalls = Add<InitAllBalls>(root, "Table/Rack");
            game.initAllBalls.ball = Root1Asset("Ball", typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(BallScript));
            game.initAllBalls.ball.tag = "Balls";
            game.cueBall = Node(root, "Table/CueBall", typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(BallScript));
            game.cueBall.tag = "Balls";
            game.cueBall.transform.localPosition = new Vector3(0, 0.98f, -5);
            for (int i = 0; i < 6; i++)
            {
                Node(root, "Table/Pocket" + i, typeof(BoxCollider), typeof(AudioSource), typeof(Cube));
            }
            Node(root, "Table/CueBall/Line", typeof(LineRenderer), typeof(LineTool));
            Add<PowerBar>(root, "Canvas/PowerBar");
        }

        /// <summary>Objects under the parent, named name0.., only the first shown; the parent a button if asked.</summary>
        private static GameObject Root1Choices(GameObject parent, string path, string name, int count, bool button)
        {
            GameObject holder = button ? Button(parent, path).gameObject : Node(parent, path);
            for (int i = 0; i < count; i++)
            {
                GameObject choice = Node(holder, name + i, typeof(Image));
                choice.SetActive(i == 0);
            }
            return holder;
        }

        // the snake arena (game 131): the lobby (roles with their foods, two skills, Single), the
        // game's own panel (skills, length, time, mini map, ranks, result) and the arena with its
        // eight food templates; the roles are prefabs of their own (Other/dragonandsnake/roleN).
        private static void Root1DragonAndSnake(GameObject root)
        {
            GameObject canvas = Node(root, "Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(AudioSource), typeof(UIFrameEventAction));
            root.AddComponent<dragonandsnake>().ui = canvas.GetComponent<UIFrameEventAction>();
            GameObject lobby = Node(canvas, "lobby");
            Root1Choices(lobby, "Foods", "Food", 8, false);
            Root1Choices(lobby, "RoleShow", "Role", 8, true);
            Root1Choices(lobby, "ToolShow", "Tool", 7, true).transform.GetChild(0).gameObject.SetActive(true);
            Root1Choices(lobby, "ToolShow1", "Tool", 7, true);
            Text(lobby, "Portrait/NickName");
            Button(lobby, "Close");
            Button(lobby, "Help");
            Button(Hide(Node(lobby, "HowToPlay")), "Button");
            Button(lobby, "Single");
            lobby.AddComponent<DragonAndSnakeLobby>();
            GameObject ui = Node(canvas, "gameui");
            for (int t = 0; t < 2; t++)
            {
                Node(Root1Choices(ui, "Button_Tool" + t, "Icon", 7, false), "Button", typeof(Image));
            }
            Text(ui, "Length");
            Text(ui, "Time");
            Node(ui, "MIniMap/UserTag", typeof(Image));
            GameObject over = Hide(Node(ui, "GameOver", typeof(Image)));
            Node(over, "Bg", typeof(Image));                    // children 1-3 are the prizes (DragonAndSnakeGame.GameOver)
            foreach (string prize in new[] { "Prize1", "Prize2", "Prize3" })
            {
                Hide(Node(over, prize, typeof(Image)));
            }
            Text(over, "Text");
            Text(over, "Text (1)");
            Button(over, "Button");
            for (int i = 0; i < 9; i++)
            {
                Text(ui, "Rank/Image/Line" + i);
            }
            ui.AddComponent<DragonAndSnakeGameUI>();
            GameObject game = Node(root, "game");
            foreach (string food in new[] { "pizza", "rice", "cream", "sausage", "bamboo", "juice", "banana", "cabbage" })
            {
                Hide(Node(game, "food_" + food, typeof(SpriteRenderer), typeof(CircleCollider2D)));
            }
            game.AddComponent<DragonAndSnakeGame>();
        }

        // A snake of the arena: its head (name tag, direction mark), tail and the two body-node templates.
        private static void Root1SnakeRole(GameObject root)
        {
            GameObject head = Node(root, "head", typeof(SpriteRenderer), typeof(CircleCollider2D));
            Text(head, "nickname/Canvas/Bg/Text");
            Hide(Node(head, "dir", typeof(SpriteRenderer)));
            Node(root, "tail", typeof(SpriteRenderer));
            Hide(Node(root, "node0", typeof(SpriteRenderer), typeof(CircleCollider2D)));
            Hide(Node(root, "node1", typeof(SpriteRenderer), typeof(CircleCollider2D)));
        }
    }
}

// Part of the start (stubs/Player): the prefabs of the games in the folders of 003_EyeYogaV2/src,
// as their prefab files hold them, written as code: the entry class, and the
// objects whose components the entry class's serialized fields, Find paths and child indexes need,
// with the inspector's button listeners. Blank placeholders fill the rest.
using System.Collections.Generic;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace StandIn.Player
{
    static partial class Prefabs
    {
        /// <summary>
        /// Registers each game prefab of these folders under ScenePath plus its name, handing Host
        /// a function that builds it. The build makes a root named after the scene and runs the
        /// game's builder, which adds the entry components and the children their fields, paths and
        /// indexes reach. It then gives a blank sprite to every SpriteRenderer still without one
        /// and lets Host fill what is left. Next it destroys every Stero2D's Left0 and Right0 and
        /// sets both to null, and last it runs the optional unset action. Because the clearing
        /// comes after the filling, those fields end up null in the built prefab.
        /// </summary>
        internal static void RegisterGames003Folders()
        {
            Folders003Prefab("countingtheanimals", Folders003Counting);
            Folders003Prefab("maze", Folders003Maze);
            Folders003Prefab("sjjx_002", Folders003Cards);
            Folders003Prefab("sjcj_004", root =>
            {
                Folders003Camera(root);
                Folders003Blocks(root, typeof(sjcj_004.Ctrl_sjcj_004), typeof(sjcj_004.GameManager_sjcj_004), typeof(sjcj_004.CameraManager_sjcj_004),
                    typeof(sjcj_004.AudioManager_sjcj_004), typeof(sjcj_004.MenuState_sjcj_004), typeof(sjcj_004.PlayState_sjcj_004), typeof(sjcj_004.Model_sjcj_004), typeof(sjcj_004.View_sjcj_004), typeof(sjcj_004.Shape_sjcj_004));
            });
            Folders003Prefab("tss_tetris", root => Folders003Blocks(root, typeof(welroro.Ctrl_), typeof(welroro.GameManager_), typeof(welroro.CameraManager_),
                typeof(welroro.AudioManager_), typeof(welroro.MenuState_), typeof(welroro.PlayState_), typeof(welroro.Model_), typeof(welroro.View_), typeof(welroro.Shape_)));
            Folders003Prefab("rhs_tetris", root => Folders003Blocks(root, typeof(yd3d_002.Ctrlyd_002), typeof(yd3d_002.GameManageryd_002), typeof(yd3d_002.CameraManageryd_002),
                typeof(yd3d_002.AudioManageryd_002), typeof(yd3d_002.MenuStateyd_002), typeof(yd3d_002.PlayStateyd_002), typeof(yd3d_002.Modelyd_002), typeof(yd3d_002.Viewyd_002), typeof(yd3d_002.Shapeyd_002)));
            Folders003Prefab("sjjx_012", Folders003Sweets);
            Folders003Prefab("tss_kuangtaodongwu", Folders003Ktdw);
            Folders003Prefab("sjjx_017", Folders003MovingE);
            Folders003Prefab("sjjx_016", Folders003EChart);
            Folders003Prefab("sjjx_shuzitaoquan", Folders003RingToss);
            Folders003Prefab("sjjx_004", Folders003AddSub);
            Folders003Prefab("lts_qingwaguohe", Folders003Frog);
            Folders003Prefab("lts_lianliankan", Folders003Lianliankan, root => root.GetComponentInChildren<lts_001.GameManager>(true).prevSelected = null);
        }

        /// <summary>
        /// A game prefab as the prefab file holds it: fields that the code fills at run time start
        /// empty (each Stero2D's eye copies, and the fields the action clears), not as placeholders.
        /// </summary>
        private static void Folders003Prefab(string scene, System.Action<GameObject> build, System.Action<GameObject> unset = null)
        {
            Host.RegisterAsset(ScenePath + scene + ".prefab", Host.AsAsset(() => Folders003Build(scene, build, unset)));
        }

        private static GameObject Folders003Build(string name, System.Action<GameObject> build, System.Action<GameObject> unset = null)
        {
            GameObject root = new GameObject(name);
            build(root);
            Folders003Art(root);
            Host.FillPlaceholders(root);
            foreach (Stero2D stero in root.GetComponentsInChildren<Stero2D>(true))
            {
                Object.DestroyImmediate(stero.Left0);
                Object.DestroyImmediate(stero.Right0);
                stero.Left0 = stero.Right0 = null;
            }
            if (unset != null)
            {
                unset(root);
            }
            return root;
        }

        /// <summary>The game's own camera, for games that turn the stereo rig off (BVController.SwitchToOld).</summary>
        private static Camera Folders003Camera(GameObject root)
        {
            GameObject cam = Build.Node(root, "Main Camera", typeof(Camera), typeof(AudioSource));
            cam.tag = "MainCamera";
            return cam.GetComponent<Camera>();
        }

        /// <summary>Every sprite renderer under the object shows a picture (a blank placeholder), as in the prefab file.</summary>
        private static GameObject Folders003Art(GameObject go)
        {
            foreach (SpriteRenderer sr in go.GetComponentsInChildren<SpriteRenderer>(true))
            {
                if (sr.sprite == null)
                {
                    sr.sprite = (Sprite)Host.Placeholder(typeof(Sprite), sr.name);
                }
            }
            return go;
        }

        private static Sprite[] Folders003Sprites(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = (Sprite)Host.Placeholder(typeof(Sprite), name + i);
            }
            return sprites;
        }

        /// <summary>A button's persistent listener whose argument is an object (the inspector's object field).</summary>
        private static void Folders003On(Button button, Object target, string method, Object argument)
        {
            Folders003Listener l = button.gameObject.AddComponent<Folders003Listener>();
            l.target = target;
            l.method = method;
            l.argument = argument;
        }

        // counting the animals (Games_sjjx_011)
        private static void Folders003Counting(GameObject root)
        {
            root.AddComponent<Canvas>();
            Folders003Camera(root);
            Games_sjjx_011.MainAction game = root.AddComponent<Games_sjjx_011.MainAction>();
            game.GoodSound = root.AddComponent<AudioSource>();
            game.animal_prefab = Build.Hide(Build.Node(root, "AnimalTemplate", typeof(Image)));
            game.animal_group = Build.Node(root, "Animals");
            game.blackPanel = Build.Hide(Build.Node(root, "BlackPanel", typeof(Image)));
            game.animal_sprites = Folders003Sprites("animal", 4);
            game.answer_number = new Text[5];
            for (int i = 0; i < 5; i++)
            {
                Button b = Build.Button(root, "Answers/Answer" + i, null, null);
                b.gameObject.AddComponent<Rigidbody2D>().simulated = false;
                game.answer_number[i] = Build.Text(b.gameObject, "Text");
                Folders003On(b, game, "CheckAnswer", game.answer_number[i]);
            }
        }

        // link-up (lts_001 with Scripts/): the board holds the tiles MapManager builds from the
        // fruit template (a collider, the fruit on child 0, the selection mark on child 1).
        private static void Folders003Lianliankan(GameObject root)
        {
            root.AddComponent<AudioSource>();
            lts_001.NewController_lts_001 game = root.AddComponent<lts_001.NewController_lts_001>();
            lts_001.MapManager map = root.AddComponent<lts_001.MapManager>();
            root.AddComponent<lts_001.JudgeManager>();
            root.AddComponent<LineRenderer>();
            root.AddComponent<lts_001.DrawLine>();
            root.AddComponent<lts_001.ShuiguoShaderController_lts_001>();
            game.distance = Build.Text(root, "Canvas/Distance");
            map.xxx = 6;
            map.yyy = 6;
            map.FruitSprites = Folders003Sprites("fruit", 8);
            map.Maps = Build.Node(root, "Board/Maps");
            Build.Node(root, "Board/GameManager", typeof(lts_001.GameManager));
            GameObject fruit = Build.Hide(Build.Node(root, "FruitTemplate", typeof(BoxCollider2D)));
            Build.Node(fruit, "Fruit", typeof(SpriteRenderer), typeof(Stero2D));
            Build.Hide(Build.Node(fruit, "Selected", typeof(SpriteRenderer), typeof(Stero2D)));
            map.FruitPrefab = fruit.AddComponent<Scripts.Base.Fruit_lts_001>();
        }

        // maze (Maze): the UI, the generator drawing the walls, the player, the sounds.
        private static void Folders003Maze(GameObject root)
        {
            Maze.MazeUIManager ui = root.AddComponent<Maze.MazeUIManager>();
            Maze.MazeGameManager game = root.AddComponent<Maze.MazeGameManager>();
            Maze.MazeAudioManager audio = Build.Add<Maze.MazeAudioManager>(root, "Audio");
            audio.bgAudioSource = audio.gameObject.AddComponent<AudioSource>();
            audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
            GameObject maze = Build.Node(root, "Maze", typeof(Maze.MazeGenerator), typeof(Maze.MazeVisualizer));
            maze.GetComponent<Maze.MazeVisualizer>().wallPrefab = Build.Hide(Build.Node(root, "Wall", typeof(SpriteRenderer)));
            Maze.MazePlayerController player = Build.Add<Maze.MazePlayerController>(root, "Player");
            player.mazeGenerator = game.mazeGenerator = maze.GetComponent<Maze.MazeGenerator>();
            player.mazeVisualizer = maze.GetComponent<Maze.MazeVisualizer>();
            game.mazePlayer = player;
            game.mazeUIManager = ui;
            ui.gameCanvas = Build.Add<Canvas>(root, "Canvas");
            ui.mazeBgPanel = Build.Node(root, "Canvas/MazeBg").transform;
            ui.selectPanel = Build.Node(root, "Canvas/SelectPanel");
            ui.simpleBtn = Build.Button(ui.selectPanel, "Simple");
            ui.ordinaryBtn = Build.Button(ui.selectPanel, "Ordinary");
            ui.difficultBtn = Build.Button(ui.selectPanel, "Difficult");
            ui.reSelectBtn = Build.Button(root, "Canvas/ReSelect");
            ui.reStartGameBtn = Build.Button(root, "Canvas/ReStart");
            ui.buttonPanel = Build.Hide(Build.Node(root, "Canvas/Arrows"));
            ui.upBtn = Build.Button(ui.buttonPanel, "Up");
            ui.downBtn = Build.Button(ui.buttonPanel, "Down");
            ui.leftBtn = Build.Button(ui.buttonPanel, "Left");
            ui.rightBtn = Build.Button(ui.buttonPanel, "Right");
        }

        // card memory (sjjx_002): level 1 is a template that UIController puts under "game1"; it
        // holds the dealer (GameController, NumManager) and the card places under "point"; the cards
        // go under "card1". A card shows the face child at its id.
        private static void Folders003Cards(GameObject root)
        {
            sjjx_002.UIController ui = root.AddComponent<sjjx_002.UIController>();
            ui.bgAudioSource = root.AddComponent<AudioSource>();
            ui.uiCanvas = Build.Add<Canvas>(root, "Canvas");
            ui.btnNextLv = Build.Button(root, "Canvas/BtnNextLv", ui, "GoLv");
            Build.Hide(ui.btnNextLv.gameObject);
            ui.btnReplay = Build.Button(root, "Canvas/BtnReplay", ui, "OnReplayLevelClick");
            for (int lv = 1; lv <= 3; lv++)
            {
                Build.Node(root, "game" + lv);
                Build.Node(root, "card" + lv);
            }
            ui.card1 = root.transform.Find("card1").gameObject;
            ui.card2 = root.transform.Find("card2").gameObject;
            ui.card3 = root.transform.Find("card3").gameObject;
            GameObject card = new GameObject("Card");
            card.AddComponent<BoxCollider>();
            card.AddComponent<Animation>();
            card.AddComponent<sjjx_002.TurnAnim>();
            card.AddComponent<sjjx_002.Card>().transList = new List<Transform>();
            for (int i = 0; i < 4; i++)
            {
                Build.Node(card, "Face" + i, typeof(SpriteRenderer));
            }
            GameObject level = new GameObject("Level1");
            sjjx_002.GameController dealer = Build.Add<sjjx_002.GameController>(level, "GameController");
            dealer.gameObject.AddComponent<sjjx_002.NumManager>();
            dealer.go = card;
            for (int i = 0; i < 8; i++)
            {
                Build.Node(level, "point/P" + i).transform.localPosition = new Vector3(i % 4 * 2, i / 4 * 3, 0);
            }
            ui.game1 = level;
        }

        // the three falling-block games (sjcj_004, welroro, yd3d_002), one layout: the
        // overlay (score) on the root, whose one child (beside sjcj_004's own camera, which its
        // Ctrl and CameraManager find as Camera.main) is the controller object with its managers,
        // BlockHolder, the two states, the model and the view (found by tag); the start button on
        // the menu and the four arrow buttons on the view; the shape templates are the seven
        // tetrominoes: four blocks and the pivot they turn about.
        private static void Folders003Blocks(GameObject root, System.Type ctrl, System.Type manager, System.Type camera, System.Type audio,
            System.Type menu, System.Type play, System.Type model, System.Type view, System.Type shape)
        {
            root.AddComponent<UIAction>().EnableScoreText = true;
            GameObject c = Build.Node(root, "Ctrl", ctrl, manager, camera, audio);
            Build.Node(c, "BlockHolder");
            Component menuState = Build.Node(c, "MenuState", menu).GetComponent(menu);
            Build.Node(c, "PlayState", play);
            Build.Node(c, "Model", model).tag = "Model";
            GameObject v = Build.Node(c, "View", view);
            v.tag = "View";
            GameObject menuUI = Build.Node(v, "Menu");
            view.GetField("menuUI").SetValue(v.GetComponent(view), menuUI);
            Build.Button(menuUI, "BtnStart", (Object)menuState, "OnStartButtonClick");
            Component gm = c.GetComponent(manager);
            foreach (string a in new[] { "Up", "Down", "Left", "Right" })
            {
                Build.Button(v, "Btn" + a, gm, "OnBtn" + a + "Click");
            }
            string[] names = { "I", "O", "T", "S", "Z", "J", "L" };
            int[][] cells = { new[] { -1, 0, 0, 0, 1, 0, 2, 0 }, new[] { 0, 0, 1, 0, 0, 1, 1, 1 }, new[] { -1, 0, 0, 0, 1, 0, 0, 1 }, new[] { -1, 0, 0, 0, 0, 1, 1, 1 },
                new[] { -1, 1, 0, 1, 0, 0, 1, 0 }, new[] { -1, 1, -1, 0, 0, 0, 1, 0 }, new[] { -1, 0, 0, 0, 1, 0, 1, 1 } };
            System.Array shapes = System.Array.CreateInstance(shape, names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                GameObject template = new GameObject(names[i]);
                template.AddComponent(shape);
                for (int b = 0; b < 4; b++)
                {
                    Build.Node(template, "Block" + b, typeof(SpriteRenderer)).transform.localPosition = new Vector3(cells[i][2 * b], cells[i][2 * b + 1], 0);
                }
                float p = i < 2 ? 0.5f : 0f;
                Build.Node(template, "Pivot").transform.localPosition = new Vector3(p, p, 0);
                shapes.SetValue(template.GetComponent(shape), i);
            }
            manager.GetField("shapes").SetValue(gm, shapes);
            System.Reflection.FieldInfo colors = manager.GetField("colors");
            colors.SetValue(gm, colors.FieldType == typeof(Color[]) ? (object)new[] { Color.red, Color.green } : Folders003Sprites("block", 2));
        }

        // match-3 (sjjx_012): the overlay (score, time), the board and its four sweet templates.
        private static void Folders003Sweets(GameObject root)
        {
            UIAction overlay = root.AddComponent<UIAction>();
            overlay.EnableScoreText = overlay.EnableTimeText = true;
            root.AddComponent<sjjx_012.UIController>();
            sjjx_012.GameManager board = Build.Add<sjjx_012.GameManager>(root, "Board");
            System.Func<string, System.Type, GameObject> sweet = (name, clear) =>
            {
                GameObject go = new GameObject(name);
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<BoxCollider2D>();
                go.AddComponent<sjjx_012.GameSweet>();
                go.AddComponent<sjjx_012.MovedSweet>();
                if (clear != typeof(sjjx_012.ClearColorSweet))
                {
                    go.AddComponent<sjjx_012.ColorSweet>().colorSprites = Folders003Sprites("sweet", 6);
                }
                go.AddComponent(clear);
                return go;
            };
            board.normalPrefab = sweet("Normal", typeof(sjjx_012.ClearedSweet));
            board.rowClearPrefab = sweet("RowClear", typeof(sjjx_012.ClearLineSweet));
            board.rowClearPrefab.GetComponent<sjjx_012.ClearLineSweet>().isRow = true;
            board.columnClearPrefab = sweet("ColumnClear", typeof(sjjx_012.ClearLineSweet));
            board.rainbowPrefab = sweet("Rainbow", typeof(sjjx_012.ClearColorSweet));
        }

        // animal to pen (prinotra): two animal and pen templates (an animal shows one of its six
        // pictures; the pen moves and senses the animal); the sounds go through the AudioManager.
        private static void Folders003Ktdw(GameObject root)
        {
            AudioManager audio = root.AddComponent<AudioManager>();
            audio.audioSource = root.AddComponent<AudioSource>();
            prinotra.ktdw game = root.AddComponent<prinotra.ktdw>();
            game.bgAudioSource = root.AddComponent<AudioSource>();
            game.winImg = Build.Hide(Build.Node(root, "Canvas/Win", typeof(Image)));
            game.loseImg = Build.Hide(Build.Node(root, "Canvas/Lose", typeof(Image)));
            game.animalList = new List<GameObject>();
            game.coopList = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                GameObject animal = new GameObject("Animal" + i);
                animal.AddComponent<prinotra.AinmalControlelr>();
                for (int k = 0; k < 6; k++)
                {
                    Build.Hide(Build.Node(animal, "Picture" + k, typeof(SpriteRenderer), typeof(Stero2D)));
                }
                game.animalList.Add(Folders003Art(animal));
                GameObject coop = new GameObject("Coop" + i);
                coop.AddComponent<SpriteRenderer>();
                coop.AddComponent<Stero2D>();
                coop.AddComponent<prinotra.MoveController>();
                coop.AddComponent<BoxCollider>().isTrigger = true;
                coop.AddComponent<prinotra.TriggerDecide>();
                game.coopList.Add(Folders003Art(coop));
            }
        }

        // moving E (sjjx_017, also sjjx_015's E): the overlay (score, time), the E and its
        // backdrop, the arrows.
        private static void Folders003MovingE(GameObject root)
        {
            UIAction overlay = root.AddComponent<UIAction>();
            overlay.EnableScoreText = overlay.EnableTimeText = true;
            root.AddComponent<AudioSource>();
            sjjx_017.GameRoot_017 game = root.AddComponent<sjjx_017.GameRoot_017>();
            game.audionizhenbang = Build.Add<AudioSource>(root, "Sound");
            game.audio = new[] { (AudioClip)Host.Placeholder(typeof(AudioClip), "right"), (AudioClip)Host.Placeholder(typeof(AudioClip), "wrong") };
            game.canvas = Build.Add<Canvas>(root, "Canvas");
            game.scoreText = Build.Text(root, "Canvas/Score");
            game.Notext = Build.Hide(Build.Node(root, "Canvas/No", typeof(Image)));
            sjjx_017.E3_017 e = Build.Add<sjjx_017.E3_017>(root, "E");
            e.gameObject.AddComponent<Image>();
            e.bgTrans = Build.Node(root, "Ebg", typeof(Image)).transform;
            string[] arrows = { "Up", "Down", "Left", "Right" };
            foreach (string a in arrows)
            {
                Build.Button(root, "Canvas/Btn" + a, game, "OnBtn" + a + "Click");
            }
        }

        // E chart (sjjx_016): a page of symbols, each with its four facings (up, left, down,
        // right), the arrows and the page buttons.
        private static void Folders003EChart(GameObject root)
        {
            sjjx_016.GameController game = root.AddComponent<sjjx_016.GameController>();
            game.AudioPlayer = root.AddComponent<AudioSource>();
            game.bgAudioSource = root.AddComponent<AudioSource>();
            game.audio = new[] { (AudioClip)Host.Placeholder(typeof(AudioClip), "right"), (AudioClip)Host.Placeholder(typeof(AudioClip), "wrong") };
            game.gameCanvas = Build.Add<Canvas>(root, "Canvas");
            game.gameObjects = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                GameObject symbol = Build.Node(root, "Canvas/Page/E" + i);
                foreach (string facing in new[] { "Up", "Left", "Down", "Right" })
                {
                    Build.Node(symbol, facing, typeof(Image));
                }
                game.gameObjects.Add(symbol);
            }
            game.FanYe = Build.Hide(Build.Node(root, "Canvas/FanYe"));
            game.btnNextPage = Build.Button(root, "Canvas/BtnNext", game, "NextAddClick").gameObject;
            game.btnPrevPage = Build.Button(root, "Canvas/BtnPrev", game, "LastAddClick").gameObject;
            foreach (string a in new[] { "Up", "Down", "Left", "Right" })
            {
                Build.Button(root, "Canvas/Btn" + a, game, "OnBtn" + a + "Click");
            }
        }

        // number ring toss (sjjx_005): eleven numbered sticks (the number on child 0, the ring's
        // place on child 1), the question, the ring that flies to the right stick.
        private static void Folders003RingToss(GameObject root)
        {
            sjjx_005.NewLevelController_sjjx_005 level = root.AddComponent<sjjx_005.NewLevelController_sjjx_005>();
            level.uiCanvas = Build.Add<Canvas>(root, "Canvas");
            sjjx_005.NewGameController_sjjx_005 game = Build.Add<sjjx_005.NewGameController_sjjx_005>(root, "controller");
            game.bgAudioSource = game.gameObject.AddComponent<AudioSource>();
            game.level = 10;
            game.num1Text = Build.Add<TextMesh>(root, "Question/Num1");
            game.num2Text = Build.Add<TextMesh>(root, "Question/Num2");
            game.operateSum = Build.Node(root, "Question/Sum");
            game.operateSub = Build.Node(root, "Question/Sub");
            Build.Node(root, "moveRing");
            game.ring = new GameObject("Ring");
            game.ring.AddComponent<SpriteRenderer>();
            game.ring.AddComponent<sjjx_005.RingMove_sjjx_005>();
            Folders003Art(game.ring);
            game.numTextArray = new TextMesh[11];
            for (int i = 0; i < 11; i++)
            {
                GameObject stick = Build.Node(root, "Sticks/Stick" + i, typeof(BoxCollider), typeof(sjjx_005.Sticks_sjjx_005));
                stick.transform.localPosition = new Vector3(i - 5, 0, 0);
                game.numTextArray[i] = Build.Add<TextMesh>(stick, "Num");
                Build.Node(stick, "Arm");
            }
        }

        // add and subtract (sjjx_004): the two digit pictures (ten each, with their number),
        // the sign, the four answers.
        private static void Folders003AddSub(GameObject root)
        {
            sjjx_004.GameController game = Build.Add<sjjx_004.GameController>(root, "GameController");
            game.gameObject.AddComponent<sjjx_004.NumManager>();
            game.bgAudioSource = game.gameObject.AddComponent<AudioSource>();
            game.uiCanvas = Build.Add<Canvas>(root, "Canvas");
            game.right = Build.Hide(Build.Node(root, "Canvas/Right", typeof(Image)));
            game.wrong = Build.Hide(Build.Node(root, "Canvas/Wrong", typeof(Image)));
            sjjx_004.Jiajian sign = Build.Add<sjjx_004.Jiajian>(root, "sumOrSub");
            sign.sumImg = Build.Node(sign.gameObject, "Sum", typeof(Image));
            sign.subImg = Build.Node(sign.gameObject, "Sub", typeof(Image));
            foreach (string digits in new[] { "Num1Img", "Num2Img" })
            {
                for (int i = 0; i < 10; i++)
                {
                    Build.Hide(Build.Node(root, digits + "/N" + i, typeof(SpriteRenderer))).AddComponent<sjjx_004.NumID>().numID = i;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                GameObject answer = Build.Node(root, "anList/A" + i, typeof(Text), typeof(BoxCollider));
                answer.AddComponent<sjjx_004.Decides>().t = answer.GetComponent<Text>();
            }
        }

        // frog crosses the river (lts_006): the water (WaterCon), the goal (WinPoints), the ball
        // template the player steers, and its start point.
        private static void Folders003Frog(GameObject root)
        {
            lts_006.WaterCon water = Build.Add<lts_006.WaterCon>(root, "Water");
            water.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            water.bgStero2D = Build.Node(root, "Bg", typeof(SpriteRenderer), typeof(Stero2D)).GetComponent<Stero2D>();
            water.point = Build.Node(root, "StartPoint").transform;
            water.point.localPosition = new Vector3(0, -4, 0);
            GameObject ball = new GameObject("Ball");
            ball.tag = "Player";
            ball.AddComponent<SpriteRenderer>();
            ball.AddComponent<BoxCollider>();
            lts_006.PLayerController player = ball.AddComponent<lts_006.PLayerController>();
            player.stero = ball.AddComponent<Stero2D>();
            water.player = Folders003Art(ball);
            lts_006.WinPoints goal = Build.Add<lts_006.WinPoints>(root, "Goal");
            goal.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            goal.point = water.point;
            goal.player = ball;
            foreach (string a in new[] { "Up", "Down", "Left", "Right" })
            {
                Build.Button(root, "Canvas/Btn" + a, water, "OnBtn" + a + "Click");
            }
        }
    }

    /// <summary>A persistent listener of a button calling target.method(argument) with an object argument.</summary>
    public class Folders003Listener : MonoBehaviour
    {
        public Object target;
        public string method;
        public Object argument;

        private void Awake()
        {
            // Unlike a persistent call set in Unity's inspector, this is a runtime listener added
            // in Awake: onClick.GetPersistentEventCount does not count it, it exists only once
            // this component has awakened, and Type.GetMethod(string) reaches only a public method
            // of that name.
            GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(method).Invoke(target, new object[] { argument }));
        }
    }
}

// Part of the start (stubs/Player): the prefabs of the games in the folders of 003_EyeYogaV2/src
// (issues 7 and 8), as their prefab files hold them, written as code: the entry class, and the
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
        internal static void RegisterGames003Folders()
        {
            Folders003Prefab("countingtheanimals", Folders003Counting);
            Folders003Prefab("maze", Folders003Maze);
            Folders003Prefab("sjjx_002", Folders003Cards);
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

        // G16 counting the animals (Games_sjjx_011)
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

        // G22 link-up (lts_001 with Scripts/): the board holds the tiles MapManager builds from the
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

        // G20 maze (Maze): the UI, the generator drawing the walls, the player, the sounds.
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

        // G30 card memory (sjjx_002): level 1 is a template that UIController puts under "game1"; it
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
    }

    /// <summary>A persistent listener of a button calling target.method(argument) with an object argument.</summary>
    public class Folders003Listener : MonoBehaviour
    {
        public Object target;
        public string method;
        public Object argument;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(method).Invoke(target, new object[] { argument }));
        }
    }
}

// Part of the start (stubs/Player): the prefabs of the games at the root of 003_EyeYogaV2/src, as
// their prefab files hold them (written as code: the entry class, and the objects whose components
// the entry class's serialized fields and Find paths need; blank placeholders fill the rest).
using System.Collections.Generic;
using System.Reflection;
using EyeYogaV2.Bahaviour;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace StandIn.Player
{
    static partial class Prefabs
    {
        internal static void RegisterGames003Root()
        {
            Host.RegisterPrefab(Root003Scene("rhs_zhaoxiangtong"), Root003Zhaoxiangtong);
            Host.RegisterPrefab(Root003Scene("lts_bianshishibiao"), Root003Bianshishibiao);
            Host.RegisterPrefab(Root003Scene("lts_jianshuiguo"), Root003Jianshuiguo);
            Host.RegisterPrefab(Root003Scene("lts_zhaoyuanjin"), root =>
            {
                NreReplayerZhaoyuanjin replayer = root.AddComponent<NreReplayerZhaoyuanjin>();
                replayer.game = Host.BuildPrefab("zhaoyuanjin", Root003Zhaoyuanjin);
            });
            Host.RegisterPrefab(Root003Scene("rhs_tuxiang3dyundong"), Root003Tuxiang);
            Host.RegisterPrefab(Root003Scene("rhs_weixiaogou"), Root003Weixiaogou);
            Host.RegisterPrefab(Root003Scene("tss_dacaidan"), Root003Dacaidan);
            Host.RegisterPrefab(Root003Scene("tss_sheqiqiu"), Root003Sheqiqiu);
            Host.RegisterPrefab(Root003Scene("sjcj_zhishengjifeiya"), Root003Feiya);
            Host.RegisterPrefab(Root003Scene("pickingeggs"), Root003Eggs);
            // Listed in SceneManager.array_SceneName: the prefab is chosen by the screen's aspect.
            Host.RegisterPrefab(ScenePath + "16_9/stardetective.prefab", Root003Stardetective);
            Host.RegisterPrefab(ScenePath + "4_3/stardetective.prefab", Root003Stardetective);
        }

        private static string Root003Scene(string name)
        {
            return ScenePath + name + ".prefab";
        }

        private static List<Sprite> Root003Sprites(string name, int count)
        {
            List<Sprite> list = new List<Sprite>();
            for (int i = 0; i < count; i++)
            {
                list.Add((Sprite)Host.Placeholder(typeof(Sprite), name + i));
            }
            return list;
        }

        /// <summary>A sprite object (its renderer or image shows a blank sprite, which its Stero2D copies).</summary>
        private static GameObject Root003Sprite(GameObject go)
        {
            Sprite sprite = (Sprite)Host.Placeholder(typeof(Sprite), go.name);
            if (go.GetComponent<SpriteRenderer>() != null)
            {
                go.GetComponent<SpriteRenderer>().sprite = sprite;
            }
            else
            {
                go.GetComponent<Image>().sprite = sprite;
            }
            return go;
        }

        /// <summary>An EventTrigger entry of the object calling target.method (a persistent listener of the inspector).</summary>
        private static void Root003Trigger(GameObject go, EventTriggerType type, Component target, string method)
        {
            Root003TriggerListener l = go.AddComponent<Root003TriggerListener>();
            l.eventID = type;
            l.target = target;
            l.method = method;
        }

        // find the same picture (fusion)
        private static void Root003Zhaoxiangtong(GameObject root)
        {
            GameController_zhaoxiangtong game = root.AddComponent<GameController_zhaoxiangtong>();
            ShaderControoler_zhaoxiangotong shader = root.AddComponent<ShaderControoler_zhaoxiangotong>();
            shader.canvas = Build.Add<Canvas>(root, "Canvas");
            shader.Text_Tip01 = Build.Text(root, "Canvas/Tip01");
            shader.Text_Tip02 = Build.Text(root, "Canvas/Tip02");
            game.spriteList1 = Root003Sprites("a", 6);
            game.spriteList2 = Root003Sprites("b", 6);
            game.spriteList3 = Root003Sprites("c", 6);
            game.spriteList4 = Root003Sprites("d", 6);
            game.spriteList6 = Root003Sprites("f", 6);
            game.animalObjList = new List<GameObject>();
            game.btnList = new List<GameObject>();
            for (int i = 0; i < 6; i++)
            {
                game.animalObjList.Add(Build.Node(root, "Animals/Animal" + i, typeof(SpriteRenderer), typeof(Animal_zhaoxiangtong), typeof(Stero2D)));
                game.btnList.Add(Build.Node(root, "Canvas/Buttons/Btn" + i, typeof(Image), typeof(Button), typeof(Btn_zhaoyuanjin)));
            }
            game.centerAnimal = Build.Node(root, "Animals/Center", typeof(SpriteRenderer), typeof(CenterAnimal_zhaoxiangtong), typeof(Stero2D));
            game.correctImg = Build.Hide(Build.Node(root, "Canvas/Correct", typeof(Image)));
            game.wrongImg = Build.Hide(Build.Node(root, "Canvas/Wrong", typeof(Image)));
            game.inValidClick = Build.Add<InValidClick>(root, "Canvas/Buttons");
            ChoneBtn chone = Build.Add<ChoneBtn>(root, "Canvas/Chone");
            chone.btnSanKai = Build.Button(root, "Canvas/Chone/BtnSanKai", shader, "BtnSanKaiClick").gameObject;
            chone.btnJiHe = Build.Button(root, "Canvas/Chone/BtnJiHe", shader, "BtnJiHeClick").gameObject;
            chone.handSanKai = Build.Node(root, "Canvas/Chone/HandSanKai", typeof(Image));
            chone.handJiHe = Build.Node(root, "Canvas/Chone/HandJiHe", typeof(Image));
            game.chone = chone;
            Build.Button(root, "Canvas/Smile", shader, "SmalieClick");
        }

        /// <summary>A RandomPoint with its template child and the layers (layer 0 the background, at the centre).</summary>
        private static RandomPoint Root003RandomPoint(GameObject root, string path, int layers, bool active)
        {
            RandomPoint point = Build.Add<RandomPoint>(root, path);
            Root003Sprite(Build.Node(point.gameObject, "Point", typeof(Image), typeof(SteroUI)));
            point.randomImages = new List<RandomImage>();
            point.randomImages.Add(new RandomImage { size = new Vector2(1920, 1080) });
            for (int i = 1; i < layers; i++)
            {
                // Points on a grid of 7 columns, 200 apart, clear of each other.
                point.randomImages.Add(new RandomImage
                {
                    texture = (Sprite)Host.Placeholder(typeof(Sprite), "point" + i),
                    position = new Vector2(((i - 1) % 7 - 3) * 200, 300 - (i - 1) / 7 * 200),
                    size = new Vector2(80, 80),
                    activeSelf = active
                });
            }
            return point;
        }

        // pick the point that stands out in depth (stereopsis)
        private static void Root003Bianshishibiao(GameObject root)
        {
            root.AddComponent<AudioSource>();
            root.AddComponent<AudioSource>();
            root.AddComponent<AudioSource>();
            LtsBianshishibiao game = root.AddComponent<LtsBianshishibiao>();
            game.gameCanvas = Build.Add<Canvas>(root, "Canvas");
            game.canvasScaler = Build.Add<CanvasScaler>(root, "Canvas");
            game.randomPoint = Root003RandomPoint(root, "Canvas/RandomPoint", 27, false);
            game.dPad = Build.Node(root, "Canvas/DPad");
            for (int i = 0; i < 26; i++)
            {
                GameObject item = Build.Node(game.dPad, "Item" + (i + 1));
                Build.Button(item, "Button");
                game.list_gos.Add(item);
            }
            game.resultObj = Build.Hide(Build.Node(root, "Canvas/Result", typeof(Text), typeof(Animation)));
            game.BottomTips = Build.Text(root, "Canvas/BottomTips");
        }

        // pick the fruit that stands out (stereopsis): the game and its shell
        private static void Root003Jianshuiguo(GameObject root)
        {
            LTS_JianShuiGuoManager game = root.AddComponent<LTS_JianShuiGuoManager>();
            game.gameCanvas = Build.Node(root, "Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(AudioSource)).GetComponent<Canvas>();
            game.gameCanvas.gameObject.AddComponent<AudioSource>();
            game.gameCanvas.gameObject.AddComponent<AudioSource>();
            game.radomPoint = Root003RandomPoint(root, "Canvas/RandomPoint", 6, true);
            game.offsetText = Build.Text(root, "Canvas/Offset");
            // The shell beside it: the overlay, the time and the game-over panel.
            LTS_JianShuiGuoNew shell = root.AddComponent<LTS_JianShuiGuoNew>();
            shell.randomPoint = game.radomPoint;
            shell.canvasScaler = game.gameCanvas.GetComponent<CanvasScaler>();
            shell.BottomTips = Build.Text(root, "Canvas/BottomTips");
            game.correctObj = Build.Hide(Build.Node(root, "Canvas/Correct", typeof(Image)));
            game.wrongObj = Build.Hide(Build.Node(root, "Canvas/Wrong", typeof(Image)));
        }

        // find near/far (stereopsis): the game that NreReplayerZhaoyuanjin spawns
        private static void Root003Zhaoyuanjin(GameObject root)
        {
            root.AddComponent<AudioSource>();
            root.AddComponent<Lts_004.NewLevel_lts_004>();
            root.AddComponent<Lts_004.GameController>();
            GameObject canvas = Build.Node(root, "Canvas", typeof(Canvas), typeof(CanvasScaler));
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            ShaderController game = Build.Add<ShaderController>(canvas, "Shader");
            game.animalsSprites = Root003Sprites("animal", 6);
            game.steroUIs = new List<SteroUI>();
            game.positions = new List<Vector2>();
            for (int i = 0; i < 6; i++)
            {
                game.steroUIs.Add(Root003Sprite(Build.Node(game.gameObject, "Image" + (i + 1), typeof(Image), typeof(SteroUI))).GetComponent<SteroUI>());
                game.positions.Add(new Vector2((i % 3 - 1) * 500, i < 3 ? 250 : -250));
            }
            game.size = new Vector2(200, 200);
        }

        // image 3D motion (fusion)
        private static void Root003Tuxiang(GameObject root)
        {
            root.AddComponent<Canvas>();
            TuXiang3DYDManager game = root.AddComponent<TuXiang3DYDManager>();
            game.bg = Root003Sprite(Build.Node(root, "Bg", typeof(Image), typeof(SteroUI))).GetComponent<SteroUI>();
            game.icon = Root003Sprite(Build.Node(root, "Icon", typeof(Image), typeof(SteroUI))).GetComponent<SteroUI>();
            game.bgImg = Build.Hide(Build.Node(root, "BgPicker"));
            game.qgImg = Build.Hide(Build.Node(root, "QgPicker"));
            for (int i = 0; i < 6; i++)
            {
                Build.Button(game.bgImg, "Bg" + i, game, "GetBg", i);
            }
            for (int i = 0; i < 10; i++)
            {
                Build.Button(game.qgImg, "Qg" + i, game, "GetSprite", i);
            }
            Build.Button(root, "BtnBg", game, "BgBtn");
            Build.Button(root, "BtnQg", game, "QgBtn");
            Build.Button(root, "BtnSanKaiJiHe", game, "BtnSanKaiJiHeClick");
            Build.Button(root, "BtnSmile", game, "SmalieClick");
            game.toggleStart = Build.Add<Toggle>(root, "ToggleStart");
            Build.On(game.toggleStart.gameObject, game, "ToogleStartValueChanged");
            string[] holds = { "Bigger", "Smaller", "JiHe", "SanKai" };
            string[] downs = { "BtnBiggerDown", "BtnSmallerDown", "OnJiHeBtnDown", "OnSanKaiBtnDown" };
            string[] ups = { "BtnBiggerUp", "BtnSmallerUp", "OnJiHeBtnUp", "OnSanKaiBtnUp" };
            for (int i = 0; i < holds.Length; i++)
            {
                GameObject hold = Build.Node(root, "Btn" + holds[i], typeof(Image));
                Root003Trigger(hold, EventTriggerType.PointerDown, game, downs[i]);
                Root003Trigger(hold, EventTriggerType.PointerUp, game, ups[i]);
            }
            game.OutString02 = Build.Text(root, "OutString02");
        }

        // feed the puppy (fusion)
        private static void Root003Weixiaogou(GameObject root)
        {
            WeiXiaoGou game = root.AddComponent<WeiXiaoGou>();
            game.canvas = Build.Add<Canvas>(root, "Canvas");
            game.Up = Root003Sprite(Build.Node(root, "Canvas/Up", typeof(Image), typeof(SteroUI)));
            Build.Button(root, "Canvas/Up", game, "OnUpClick");
            game.Down = Root003Sprite(Build.Node(root, "Canvas/Down", typeof(Image), typeof(SteroUI)));
            Build.Button(root, "Canvas/Down", game, "OnDownClick");
            game.Dog = Root003Sprite(Build.Node(root, "Canvas/Dog", typeof(Image), typeof(SteroUI)));
            game.sprites = Root003Sprites("food", 4).ToArray();
            game.textTips = Build.Text(root, "Canvas/Tips");
            game.bottomTips = Build.Text(root, "Canvas/BottomTips");
            game.correctImg = Build.Hide(Build.Node(root, "Canvas/Correct", typeof(Image)));
            game.wrongImg = Build.Hide(Build.Node(root, "Canvas/Wrong", typeof(Image)));
            Build.Button(root, "Canvas/Smile", game, "OnBtnSimleClick");
        }

        // cannon and coloured eggs (simultaneous vision)
        private static void Root003Dacaidan(GameObject root)
        {
            Tss_001_MainControl game = Build.Add<Tss_001_MainControl>(root, "MainController");
            game.paodanText = Build.Text(root, "Canvas/Paodan");
            game.blackPannel = Build.Node(root, "Canvas/Black", typeof(Image));
            game.ballGroup = Build.Node(root, "BallGroup");
            Sprite[] colors = Root003Sprites("egg", 3).ToArray();
            for (int i = 0; i < 6; i++)
            {
                GameObject ball = Build.Node(game.ballGroup, "BallSprite" + i, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Tss_001_BallAction));
                ball.transform.localPosition = new Vector3(i * 1.5f - 3.75f, 2f, 0f);
                ball.GetComponent<Tss_001_BallAction>().colorBall = colors;
            }
            game.Paotong1 = Root003Sprite(Build.Node(root, "Paotong1", typeof(SpriteRenderer), typeof(Stero2D))).GetComponent<Stero2D>();
            game.Paotong2 = Root003Sprite(Build.Node(root, "Paotong2", typeof(SpriteRenderer), typeof(Stero2D))).GetComponent<Stero2D>();
            game.Paotong3 = Root003Sprite(Build.Node(root, "Paotong3", typeof(SpriteRenderer), typeof(Stero2D))).GetComponent<Stero2D>();
            game.RoleTrans = Build.Node(root, "Role", typeof(SpriteRenderer)).transform;
            Tss_001_PaoAction pao = Build.Add<Tss_001_PaoAction>(root, "Paotong1");
            pao.controller = game;
            pao.shootPoint = Build.Node(root, "Paotong1/ShootPoint");
            pao.bulletPrefab = Host.BuildPrefab("Bullet", bullet =>
            {
                Root003Sprite(bullet.AddComponent<SpriteRenderer>().gameObject);
                bullet.AddComponent<Rigidbody2D>();
                bullet.AddComponent<AudioSource>();
                bullet.AddComponent<CircleCollider2D>().isTrigger = true;
                bullet.AddComponent<Tss_001_BulletAction>().exploder_prefab = Host.BuildPrefab("Exploder", e => e.AddComponent<AudioSource>());
            });
        }

        // shoot the bubbles (simultaneous vision)
        private static void Root003Sheqiqiu(GameObject root)
        {
            Tss_003_MainAction game = root.AddComponent<Tss_003_MainAction>();
            game.canvas = Build.Add<Canvas>(root, "Canvas");
            game.canvas2 = Build.Add<Canvas>(root, "Canvas2");
            game.miaozhunjing_obj = Root003Sprite(Build.Node(root, "Canvas/MiaoZhunJing", typeof(Image), typeof(SteroUI))).GetComponent<RectTransform>();
            game.miaozhunjing_obj.GetComponent<Image>().raycastTarget = false;
            game.timeText = Build.Text(root, "Canvas2/Time");
            game.exploder_prefab = Host.BuildPrefab("Exploder", e =>
            {
                Root003Sprite(e.AddComponent<SpriteRenderer>().gameObject);
                e.AddComponent<Stero2D>();
                e.AddComponent<AudioSource>();
            });
            Tss_003_CreatQipao creat = Build.Add<Tss_003_CreatQipao>(root, "CreatQipao");
            creat.LimitBox = Build.Node(root, "CreatQipao/LimitBox");
            creat.LimitBox.transform.localScale = new Vector3(10f, 4f, 0f);
            creat.QiqiuPrefabs = new[]
            {
                Host.BuildPrefab("BallSprite", ball =>
                {
                    Root003Sprite(ball.AddComponent<SpriteRenderer>().gameObject);
                    ball.AddComponent<Stero2D>();
                    ball.AddComponent<CircleCollider2D>();
                    ball.AddComponent<Rigidbody2D>();
                    ball.AddComponent<Tss_003_BallAction>();
                })
            };
        }

        /// <summary>The game's own camera: games that switch the stereo rig off (BVController.SwitchToOld) bring one.</summary>
        private static void Root003Camera(GameObject root)
        {
            GameObject camera = Build.Node(root, "Main Camera", typeof(Camera), typeof(AudioSource));
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        }

        // fly through the doors (visual stimulation)
        private static void Root003Feiya(GameObject root)
        {
            Root003Camera(root);
            GameObject plane = Build.Node(root, "Plane", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D));
            Sjcj_005_MainAction game = plane.AddComponent<Sjcj_005_MainAction>();
            game.bg = Build.Node(root, "Bg", typeof(SpriteRenderer), typeof(Sjcj_005_bgRoll));
            // The grating of the acuity check's stripe width (the game's own camera turns the rig's band off).
            Build.Node(root, "Canvas/Bg", typeof(RawImage), typeof(Games_sjjx_feiya.BgAction)).GetComponent<Games_sjjx_feiya.BgAction>().mat_group = Folders2Materials("bg", 3);
            game.plane_born_point = Build.Node(root, "PlaneBornPoint");
            game.plane_born_point.transform.localPosition = new Vector3(-4f, 0f, 0f);
            game.wallbornpoint = Build.Node(root, "WallBornPoint").transform;
            game.wallbornpoint.localPosition = new Vector3(12f, 0f, 0f);
            game.daojishi_time_txt = Build.Text(root, "Canvas/Daojishi");
            game.helpTips = Build.Node(root, "Canvas/HelpTips");
            game.wallPrefab = Host.BuildPrefab("Wall", wall =>
            {
                wall.AddComponent<Sjcj_005_MoveAction>();
                Build.Node(wall, "WallUp", typeof(BoxCollider2D)).transform.localPosition = new Vector3(0f, 4f, 0f);
                Build.Node(wall, "Door", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
                Build.Node(wall, "WallDown", typeof(BoxCollider2D)).transform.localPosition = new Vector3(0f, -4f, 0f);
            });
            game.cloudGroup = new[] { Host.BuildPrefab("Cloud", cloud => cloud.AddComponent<SpriteRenderer>()) };
        }

        // collect the golden eggs (visual fineness); the eggs find the game on the object "EventSystem"
        private static void Root003Eggs(GameObject root)
        {
            Root003Camera(root);
            Sjjx_010_MainAction game = Build.Add<Sjjx_010_MainAction>(root, "EventSystem");
            game.canvas = Build.Node(root, "Canvas", typeof(Canvas)).transform;
            game.basket_obj = Build.Node(root, "Canvas/BasketImage", typeof(Image), typeof(BoxCollider2D)).GetComponent<RectTransform>();
            Build.Node(root, "Canvas/GroundPlane", typeof(BoxCollider2D));
            game.egg_prefab = Host.BuildPrefab("Egg", egg =>
            {
                egg.AddComponent<RectTransform>();
                egg.AddComponent<Image>();
                egg.AddComponent<Rigidbody2D>();
                egg.AddComponent<CircleCollider2D>();
                egg.AddComponent<Sjjx_010_EggAction>();
            });
            game.chicken_objs = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                game.chicken_objs[i] = Build.Node(root, "Canvas/Chicken" + i, typeof(Image), typeof(Animator));
            }
            game.GameSuccessPanel = Build.Node(root, "Canvas/GameSuccess");
            Build.Button(game.GameSuccessPanel, "Next", game, "NextGame");
            Build.Button(game.GameSuccessPanel, "Replay", game, "ReplayGame");
            game.FullEggTipsPanel = Build.Node(root, "Canvas/FullEggTips");
            game.basket_egg_grounp = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                game.basket_egg_grounp[i] = Build.Node(root, "Canvas/BasketImage/Egg" + i, typeof(Image));
            }
            game.basketAnimata = Build.Hide(Build.Node(root, "Canvas/BasketAnimate", typeof(Image)));
            game.bigBasket = Build.Node(root, "Canvas/BigBasket", typeof(Animation));
            Build.Button(root, "Canvas/BigBasket", game, "DelayClearBasket");
            game.brokenEggAnimatePrefab = Host.BuildPrefab("BrokenEgg", e => e.AddComponent<AudioSource>());
            game.voiceDownEggPrefab = Host.BuildPrefab("VoiceDownEgg", e => e.AddComponent<AudioSource>());
            game.helpTips = Build.Node(root, "Canvas/HelpTips");
        }

        // star detective: the level map and the level
        private static void Root003Stardetective(GameObject root)
        {
            root.AddComponent<AudioSource>();
            GameObject map = Build.Node(root, "map");
            stardetectiveUI ui = map.AddComponent<stardetectiveUI>();
            ui.uiCanvas = Build.Add<Canvas>(root, "Canvas");
            Build.Button(map, "Role");
            Build.Node(map, "Role/Role0", typeof(Image));
            Build.Hide(Build.Node(map, "Role/Role1", typeof(Image)));
            Build.Text(map, "Role/RoleName");
            Build.Node(map, "Map/Scroll View", typeof(ScrollRect));
            for (int i = 0; i < 10; i++)
            {
                Build.Button(map, "Map/Scroll View/Viewport/Content/Level" + i);
                Build.Hide(Build.Node(map, "Map/Scroll View/Viewport/Content/Level" + i + "/Done", typeof(Image)));
            }

            GameObject gameObj = Build.Node(root, "game");
            Build.Node(gameObj, "Level/Viewport/Content");
            stardetectiveGame game = gameObj.AddComponent<stardetectiveGame>();
            Build.Node(gameObj, "Single/Answer/Viewport/Content");
            Build.Hide(Build.Node(gameObj, "Single/Answer/Viewport/Content/answerObj", typeof(Image)));
            Build.Hide(Build.Node(gameObj, "Single/Answer/Viewport/Content/answerObj/Found", typeof(Image)));
            Build.Button(gameObj, "Single/Image/tip");
            Build.Add<Slider>(gameObj, "Slider");
            Build.Button(gameObj, "Back");
            Build.Hide(Build.Node(gameObj, "GameOver"));
            Build.Button(gameObj, "GameOver/Button");
            Build.Text(gameObj, "GameOver/TextTimer");
            Build.Node(gameObj, "GameOver/Win");
            game.rightObj = Build.Hide(Build.Node(gameObj, "Right", typeof(Image), typeof(AudioSource)));
            game.falseObj = Build.Hide(Build.Node(gameObj, "False", typeof(Image), typeof(AudioSource)));
            game.lv = new GameObject[10];
            for (int l = 0; l < 10; l++)
            {
                GameObject level = Build.Hide(Build.Node(gameObj, "Levels/Level" + l, typeof(Image), typeof(Button)));
                for (int i = 0; i < 12; i++)
                {
                    Build.Button(level, "Item" + i).GetComponent<Image>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), "item" + i);
                }
                game.lv[l] = level;
            }
            gameObj.SetActive(false);
        }
    }

    /// <summary>One EventTrigger entry of the inspector: the event of the object calls target.method.</summary>
    public class Root003TriggerListener : MonoBehaviour
    {
        public Component target;
        public string method;
        public EventTriggerType eventID;

        /// <summary>
        /// Unity's EventTrigger keeps the entries set in the inspector from the moment the object
        /// loads. This stub adds its entry only in Awake, so the event calls nothing until the
        /// object has first been active.
        /// </summary>
        private void Awake()
        {
            EventTrigger trigger = GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = eventID;
            entry.callback.AddListener(data => target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null));
            trigger.triggers.Add(entry);
        }
    }
}

// Part of the start (stubs/Player): the prefabs of the rest of the games in the folders of
// 003_EyeYogaV2/src, as their prefab files hold them, written as code: the entry
// class, and the objects whose components the entry class's serialized fields, Find paths and
// child indexes need, with the inspector's button listeners. Blank placeholders fill the rest.
// Lts_004's GameController and NewLevel_lts_004 sit in the lts_zhaoyuanjin prefab (Games003Root).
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
        /// Registers the rest of the games through the same Folders003Prefab build, plus bundle
        /// prefabs under fixed Assets paths: the three number pictures main0 to main2, and the
        /// pinyin game's bullet, egg, boom and clock. The pinyin and butterfly games get unset
        /// actions that destroy the object behind a field the game fills itself and set that field
        /// to null. Folders2Picture clears each tss_006 picture's selection frame the same way. The
        /// brick builder serves both the 16_9 and 4_3 paths, so both aspects get one layout, and
        /// the jigsaw is built as its own prefab and handed to NewReplayeGame_pintu.gameObj.
        /// </summary>
        internal static void RegisterGames003Folders2()
        {
            Folders003Prefab("sjcj_huangjinkuanggong", Folders2GoldMiner);
            Folders003Prefab("sjcj_pinyincaidan", Folders2Pinyin, root =>
            {
                // GameRoot adds its BornPrefabs itself (Init).
                PinyinEggs.GameRoot game = root.GetComponent<PinyinEggs.GameRoot>();
                Object.DestroyImmediate(game.bornPrefabs.gameObject);
                game.bornPrefabs = null;
            });
            Folders003Prefab("sjcj_dadiji", Folders2Dadiji);
            Folders003Prefab("tss_happyshooting", Folders2HappyShooting);
            Folders003Prefab("tss_zhaopipei", Folders2Zhaopipei);
            Folders003Prefab("rhs_dongtaishicharonghe", Folders2Butterfly, root =>
            {
                // HuDie drives the MoveManager of BVController (Awake).
                dyd_005.HuDie game = root.GetComponent<dyd_005.HuDie>();
                Object.DestroyImmediate(game.move.gameObject);
                game.move = null;
            });
            Folders003Prefab("rhs_3dyd_001", Folders2Separating);
            Folders003Prefab("sjjx_caibilainshuzi", Folders2ConnectNumbers);
            for (int n = 0; n < 3; n++)
            {
                Host.RegisterPrefab("Assets/Res/Prefabs/Other/sjjx_caibilainshuzi/main" + n + ".prefab", Folders2NumberPicture);
            }
            Folders003Prefab("sjjx_009", Folders2Fishing);
            Folders003Prefab("sjjx_003", root => root.AddComponent<NewReplayeGame_pintu>().gameObj = Host.BuildPrefab("pintu", Folders2Jigsaw));
            Folders003Prefab("sjjx_013", Folders2Maze3D);
            Folders003Prefab("sjjx_014", Folders2Tracing);
            // Listed in SceneManager.array_SceneName: the prefab is chosen by the screen's aspect.
            Folders003Prefab("16_9/sjjx_dazhuankuai", Folders2Bricks);
            Folders003Prefab("4_3/sjjx_dazhuankuai", Folders2Bricks);
            // The things the pinyin game loads from its bundle: the bullet, the egg and the two props.
            const string pinyin = "Assets/Res/Prefabs/Other/sjcj_pinyincaidan/";
            Host.RegisterPrefab(pinyin + "bullet.prefab", bullet =>
            {
                bullet.AddComponent<PinyinEggs.Bullet>();
                bullet.AddComponent<BoxCollider>().isTrigger = true;
                bullet.AddComponent<PinyinEggs.BulletTrigger>();
            });
            Host.RegisterPrefab(pinyin + "egg.prefab", egg => Folders2Balloon(egg, "dacaidan_pinyin"));
            Host.RegisterPrefab(pinyin + "boom.prefab", boom => Folders2Balloon(boom, "dacaidan_shell"));
            Host.RegisterPrefab(pinyin + "clock.prefab", clock => Folders2Balloon(clock, "dacaidan_clock"));
        }

        // gold miner (GoldMiner): children 1 and 2 are the two ropes, each with its hook on
        // child 0; the things on the field are named as GetGrade reads them.
        private static void Folders2GoldMiner(GameObject root)
        {
            Folders003Camera(root);
            GameObject rope = Build.Node(root, "Rope");
            GameObject hook = Build.Node(rope, "Hook", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(GoldMiner.CheckObjects));
            hook.transform.localPosition = new Vector3(0, -1, 0);
            Build.Node(Build.Node(root, "Rope1"), "Hook1", typeof(SpriteRenderer));
            GoldMiner.GameManage game = root.AddComponent<GoldMiner.GameManage>();
            root.AddComponent<GoldMiner.BtnGuize_sjcj_001>().gobg = Build.Hide(Build.Node(root, "Canvas/Guize"));
            game.icons = Build.Node(root, "Canvas/Icons").transform;
            for (int i = 0; i < 10; i++)
            {
                Build.Node(game.icons.gameObject, "Icon" + i, typeof(Image)).SetActive(i == 0);
            }
            game.nextbg = Build.Hide(Build.Node(root, "Canvas/NextBg", typeof(AudioSource)));
            foreach (string item in new[] { "Rock", "SmallGold", "Gold", "BigGold", "Diamond", "Mouse", "boom" })
            {
                Build.Node(root, "Items/" + item, typeof(SpriteRenderer), typeof(BoxCollider2D)).transform.localPosition = new Vector3(0, -6, 0);
            }
        }

        // pinyin eggs (PinyinEggs): the turret under "GameObject/paotai", the start and
        // next-level screens, the prompt, the spawn points, the sounds on "UIAudio".
        private static void Folders2Pinyin(GameObject root)
        {
            Folders003Camera(root);
            PinyinEggs.GameRoot game = root.AddComponent<PinyinEggs.GameRoot>();
            root.AddComponent<PinyinEggs.BtnGuize_sjcj_002>();
            Build.Node(root, "bg", typeof(RawImage), typeof(PinyinEggs.TiaoWenGe_BG)).GetComponent<PinyinEggs.TiaoWenGe_BG>().mat_group = Folders2Materials("bg", 3);
            GameObject turret = Build.Node(root, "GameObject");
            PinyinEggs.RotateBattery battery = Build.Add<PinyinEggs.RotateBattery>(turret, "paotai");
            battery.batteryParent = turret;
            battery.battery = Build.Node(battery.gameObject, "battery");
            battery.bt = Build.Text(root, "BulletNum");
            game.rotateBattery = battery;
            game.imgBlackBG = Build.Add<Image>(root, "BlackBG");
            game.bornParent = Build.Node(root, "bornParent").transform;
            battery.btnStart = Build.Button(root, "start/startBtn");
            battery.btnNextLevel = Build.Button(root, "levelSpeek/btnNext");
            battery.levelSpeek = Build.Hide(battery.btnNextLevel.transform.parent.gameObject);
            Build.Text(root, "imgTipsPinyin/txtLeft");
            battery.imgTipsPinyin = Build.Text(root, "imgTipsPinyin/txtRight").transform.parent.gameObject;
            battery.goTimeBG = Build.Node(root, "imgTimeBG", typeof(Image));
            Build.Node(root, "bg2", typeof(Image));
            for (int i = 1; i <= 3; i++)
            {
                Build.Node(root, "pyBornLeft" + i).transform.localPosition = new Vector3(-900, 300 - i * 100, 0);
                Build.Node(root, "pyBornRight" + i).transform.localPosition = new Vector3(900, 300 - i * 100, 0);
            }
            PinyinEggs.AudioBattery audio = game.audioBattery = Build.Add<PinyinEggs.AudioBattery>(root, "UIAudio");
            audio.uiClickAudio = audio.gameObject.AddComponent<AudioSource>();
            audio.surroundAudio = audio.gameObject.AddComponent<AudioSource>();
            Build.Button(root, "GameOverUI/BtnRestart", Build.Add<PinyinEggs.GameOver>(root, "GameOverUI"), "OnClickBtnRestart");
        }

        /// <summary>The game's own orthographic camera (the stereo rig is off), looking at the origin from 10 units back.</summary>
        private static Camera Folders2Camera(GameObject root, float size)
        {
            Camera cam = Folders003Camera(root);
            cam.orthographic = true;
            cam.orthographicSize = size;
            cam.transform.localPosition = new Vector3(0, 0, -10);
            return cam;
        }

        // shoot the bubbles (Games_sjcj_dadiji): the crosshair, the bubble spawner in its box,
        // the bubble and the explosion, the stimulation background.
        private static void Folders2Dadiji(GameObject root)
        {
            Folders2Camera(root, 5);
            Games_sjcj_dadiji.MainAction game = root.AddComponent<Games_sjcj_dadiji.MainAction>();
            game.canvas = Build.Add<Canvas>(root, "Canvas");
            game.miaozhunjing_obj = Build.Node(root, "Canvas/Crosshair", typeof(Image)).GetComponent<RectTransform>();
            game.helpTips = Build.Hide(Build.Node(root, "Canvas/HelpTips"));
            game.exploder_prefab = Host.BuildPrefab("Exploder", e => e.AddComponent<AudioSource>());
            root.AddComponent<Games_sjcj_dadiji.MouseChange>();
            Build.Node(root, "Bg", typeof(SpriteRenderer), typeof(Games_sjcj_dadiji.BgAction)).GetComponent<Games_sjcj_dadiji.BgAction>().mat_group = Folders2Materials("bg", 3);
            Games_sjcj_dadiji.CreatQipao spawner = root.AddComponent<Games_sjcj_dadiji.CreatQipao>();
            spawner.LimitBox = Build.Node(root, "LimitBox");
            spawner.LimitBox.transform.localScale = new Vector3(6, 4, 0);
            spawner.QiqiuPrefabs = new[]
            {
                Host.BuildPrefab("BallSprite", ball =>
                {
                    ball.AddComponent<SpriteRenderer>();
                    ball.AddComponent<CircleCollider2D>().radius = 0.5f;
                    ball.AddComponent<Rigidbody2D>();
                    ball.AddComponent<Games_sjcj_dadiji.BallAction>().colorBall = Folders003Sprites("ball", 3);
                })
            };
        }

        // happy shooting (Games_tss_005): the crosshair (left eye), the targets that the spawner
        // and the pop-up targets (Bazi) bring (right eye), the explosion.
        private static void Folders2HappyShooting(GameObject root)
        {
            Games_tss_005.MainAction game = root.AddComponent<Games_tss_005.MainAction>();
            game.canvas = Build.Add<Canvas>(root, "Canvas");
            game.canvasUI = Build.Add<Canvas>(root, "CanvasUI");
            game.MiaoZhunQi = Build.Node(root, "MiaoZhunQi", typeof(SpriteRenderer), typeof(Stero2D));
            game.exploder_prefab = Host.BuildPrefab("Exploder", e =>
            {
                e.AddComponent<SpriteRenderer>();
                e.AddComponent<Stero2D>();
                e.AddComponent<AudioSource>();
                Folders003Art(e);
            });
            System.Func<string, Games_tss_005.BallAction.MoveType, GameObject> target = (name, move) => Host.BuildPrefab(name, t =>
            {
                t.AddComponent<SpriteRenderer>();
                t.AddComponent<Stero2D>();
                t.AddComponent<CircleCollider2D>().radius = 0.5f;
                t.AddComponent<Rigidbody2D>().gravityScale = 0;
                Games_tss_005.BallAction ball = t.AddComponent<Games_tss_005.BallAction>();
                ball.colorBall = Folders003Sprites("ball", 3);
                ball.status = move;
                Folders003Art(t);
            });
            Games_tss_005.CreatQipao spawner = Build.Add<Games_tss_005.CreatQipao>(root, "CreatQipao");
            spawner.LimitBox = Build.Node(spawner.gameObject, "LimitBox");
            spawner.LimitBox.transform.localScale = new Vector3(8, 4, 0);
            spawner.QiqiuPrefabs = new[] { target("ObjMoveBall", Games_tss_005.BallAction.MoveType.MoveRight) };
            game.Bazi_objs = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                Games_tss_005.CreatModel_A bazi = Build.Add<Games_tss_005.CreatModel_A>(root, "Bazi/Bazi" + i);
                bazi.LimitBox = Build.Node(bazi.gameObject, "LimitBox");
                bazi.LimitBox.transform.localPosition = new Vector3(i * 3 - 3, 0, 0);
                bazi.QiqiuPrefabs = new[] { target("ObjMoveBazi", Games_tss_005.BallAction.MoveType.StopMove) };
                game.Bazi_objs[i] = Build.Hide(bazi.gameObject);
            }
        }

        // find the match (tss_006): 24 pictures for the left eye and their 24 partners for the
        // right (a picture's sprite is named by its number), their places on the two halves, the
        // selection frame and the joining line.
        private static void Folders2Zhaopipei(GameObject root)
        {
            root.AddComponent<Color_zpp>();
            tss_006.Controller_tss_006 game = root.AddComponent<tss_006.Controller_tss_006>();
            tss_006.LevelController_tss_006 level = root.AddComponent<tss_006.LevelController_tss_006>();
            game.canvas = Build.Add<Canvas>(root, "Canvas");
            level.winImg = Build.Hide(Build.Node(root, "Canvas/Win", typeof(Image)));
            Build.Node(root, "object");
            game.redpoint = Build.Node(root, "redpoint");
            game.bluepoint = Build.Node(root, "bluepoint");
            game.redPrefabsList = new List<GameObject>();
            game.bluePrefabsList = new List<GameObject>();
            for (int i = 0; i < 24; i++)
            {
                Build.Node(game.redpoint, "P" + i).transform.localPosition = new Vector3(-7.5f + i % 6 * 1.2f, 3.5f - i / 6 * 1.5f, 0);
                Build.Node(game.bluepoint, "P" + i).transform.localPosition = new Vector3(1.5f + i % 6 * 1.2f, 3.5f - i / 6 * 1.5f, 0);
                string id = i.ToString();
                System.Action<GameObject> picture = p =>
                {
                    p.AddComponent<SpriteRenderer>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), id);
                    p.AddComponent<BoxCollider2D>().size = Vector2.one;
                    p.AddComponent<tss_006.FruitController_tss_006>();
                    p.AddComponent<SteroUI>();
                };
                game.redPrefabsList.Add(Folders2Picture(Host.BuildPrefab("Red" + id, picture)));
                game.bluePrefabsList.Add(Folders2Picture(Host.BuildPrefab("Blue" + id, picture)));
            }
            game.kuang = Host.BuildPrefab("Kuang", k =>
            {
                k.AddComponent<SpriteRenderer>();
                k.AddComponent<SteroUI>();
                Folders003Art(k);
            });
            game.line = Build.Hide(Build.Node(root, "Line", typeof(SpriteRenderer), typeof(Stero2D))).GetComponent<SpriteRenderer>();
        }

        // butterfly nearer/farther (dyd_005): the target picture above, the moving one below,
        // the background, the prompts in both languages, the confirm button.
        private static void Folders2Butterfly(GameObject root)
        {
            dyd_005.Level_3dyd_005 level = root.AddComponent<dyd_005.Level_3dyd_005>();
            dyd_005.HuDie game = root.AddComponent<dyd_005.HuDie>();
            level.canvas = game.canvas = Build.Add<Canvas>(root, "Canvas");
            level.correctImg = Build.Hide(Build.Node(root, "Canvas/Correct", typeof(Image)));
            level.wrongImg = Build.Hide(Build.Node(root, "Canvas/Wrong", typeof(Image)));
            game.bgSteroUI = Build.Node(root, "Canvas/Bg", typeof(Image), typeof(SteroUI)).GetComponent<SteroUI>();
            game.upSteroUI = Build.Node(root, "Canvas/Up", typeof(Image), typeof(SteroUI)).GetComponent<SteroUI>();
            game.downSteroUI = Build.Node(root, "Canvas/Down", typeof(Image), typeof(SteroUI)).GetComponent<SteroUI>();
            game.pics = Folders003Sprites("butterfly", 3);
            game.cn = Build.Node(root, "Canvas/CN");
            game.en = Build.Node(root, "Canvas/EN");
            game.TipsTopCN1 = Build.Text(game.cn, "Top1");
            game.TipsTopEN1 = Build.Text(game.en, "Top1");
            game.btnDown = Build.Button(root, "Canvas/BtnDown", game, "OnDownArrowClick").gameObject;
            Build.Button(root, "Canvas/BtnSmile", game, "OnBtnSmileClick");
            game.bgm = root.AddComponent<AudioSource>();
        }

        // separating picture (Dyd_001): the picture (RawImage) on the shader's material, its
        // MoveManager, the run toggle, the smiley, the hold buttons, the background and picture menus.
        private static void Folders2Separating(GameObject root)
        {
            Folders003Camera(root);
            Material shader = (Material)Host.Placeholder(typeof(Material), "hudie");
            root.AddComponent<RawImage>().material = shader;
            Dyd_001.HuDieController_3dyd_001 game = root.AddComponent<Dyd_001.HuDieController_3dyd_001>();
            Dyd_001.SpeedPicController_3dyd_001 pics = root.AddComponent<Dyd_001.SpeedPicController_3dyd_001>();
            game.move = root.AddComponent<MoveManager>();
            game.hudieShader = pics.shader = shader;
            game.OutString02 = Build.Text(root, "Canvas/OutString02");
            game.toggleStart = Build.Add<Toggle>(root, "Canvas/ToggleStart");
            Build.On(game.toggleStart.gameObject, game, "ToogleStartValueChanged");
            Build.Button(root, "Canvas/BtnSmile", game, "SmalieClick");
            Build.Button(root, "Canvas/BtnStart", game, "BtnSanKaiJiHeClick");
            foreach (string hold in new[] { "SanKai", "JiHe", "Bigger", "Smaller" })
            {
                Build.Button(root, "Canvas/Btn" + hold + "Down", game, "Btn" + hold + "Down");
                Build.Button(root, "Canvas/Btn" + hold + "Up", game, "Btn" + hold + "Up");
            }
            Build.Button(root, "Canvas/BtnBg", pics, "BgBtn");
            Build.Button(root, "Canvas/BtnQg", pics, "QgBtn");
            Build.Button(root, "Canvas/BtnFaster", pics, "SpeedAdd", true);
            Build.Button(root, "Canvas/BtnSlower", pics, "SpeedAdd", false);
            pics.bgImg = Build.Hide(Build.Node(root, "Canvas/BgPicker"));
            pics.qgImg = Build.Hide(Build.Node(root, "Canvas/QgPicker"));
            for (int i = 0; i < 10; i++)
            {
                if (i < 6)
                {
                    Build.Button(pics.bgImg, "Bg" + i, pics, "GetBg", i);
                }
                Build.Button(pics.qgImg, "Qg" + i, pics, "GetSprite", i);
            }
        }

        // connect the numbers (sjcj_003): the panorama with a button and a cover for each
        // picture; a picture (bundle main{n}) holds the numbered tiles to tap in order.
        private static void Folders2ConnectNumbers(GameObject root)
        {
            sjcj_003.UIController ui = root.AddComponent<sjcj_003.UIController>();
            ui.bgCanvas = Build.Add<Canvas>(root, "BgCanvas");
            ui.uiCanvas = Build.Add<Canvas>(root, "UICanvas");
            ui.bgAudioSource = root.AddComponent<AudioSource>();
            ui.picImg = Build.Node(root, "UICanvas/Pic", typeof(Image));
            ui.oclImg = new List<GameObject>();
            for (int n = 0; n < 3; n++)
            {
                Build.Button(ui.picImg, "Picture" + n, ui, "ImageEvent", n);
                ui.oclImg.Add(Build.Node(ui.picImg, "Cover" + n, typeof(Image)));
            }
            ui.regulationText = Build.Hide(Build.Node(root, "UICanvas/Regulation", typeof(Text)));
            Build.Button(root, "UICanvas/BtnRegulation", ui, "RegulationCon");
            Build.Button(root, "UICanvas/BtnRetry", ui, "OnRetryClick");
        }

        private static void Folders2NumberPicture(GameObject root)
        {
            Build.Node(root, "Canvas", typeof(Canvas), typeof(sjcj_003.CanvasCon));
            sjcj_003.GameController game = root.AddComponent<sjcj_003.GameController>();
            game.numsParent = Build.Node(root, "Nums");
            for (int i = 0; i < 6; i++)
            {
                GameObject tile = Build.Node(game.numsParent, "Num" + i, typeof(SpriteRenderer), typeof(BoxCollider), typeof(sjcj_003.NumInfo));
                tile.transform.localPosition = new Vector3(i * 2 - 5, i % 2, 0);
                Build.Node(tile, "Text", typeof(Text), typeof(UnityEngine.UI.Shadow), typeof(Outline));
            }
            game.bgImg = Build.Hide(Build.Node(root, "Canvas/Bg", typeof(Image)));
            game.regulationText = Build.Hide(Build.Node(root, "Canvas/Regulation", typeof(Text)));
            Folders003Art(root);
        }

        // fishing (sjjx_009): the player with its rope and hook, the five fish, the target fish
        // and its pictures, the catch counts on "ScoreBg", the start and next buttons.
        private static void Folders2Fishing(GameObject root)
        {
            Folders003Camera(root);
            sjjx_009.Main game = root.AddComponent<sjjx_009.Main>();
            sjjx_009.Btn btn = root.AddComponent<sjjx_009.Btn>();
            game.audioSvc = Build.Add<sjjx_009.AudioSvc>(root, "Audio");
            game.audioSvc.audioUI = game.audioSvc.gameObject.AddComponent<AudioSource>();
            game.audioSvc.clip = new AudioClip[4];
            for (int i = 0; i < 4; i++)
            {
                game.audioSvc.clip[i] = (AudioClip)Host.Placeholder(typeof(AudioClip), "clip" + i);
            }
            game.goStart = Build.Node(root, "Canvas/Start");
            Build.Button(game.goStart, "btnStart", btn, "OnClickBtnStart");
            game.goBtnNext = Build.Button(root, "Canvas/BtnNext", btn, "BtnNext").gameObject;
            game.goTimer = Build.Node(root, "Canvas/Timer");
            game.goScore = Build.Node(root, "Canvas/Score");
            for (int i = 0; i < 5; i++)
            {
                Build.Text(root, "ScoreBg/Fish" + i + "/Text");
            }
            game.goPlayer = Build.Node(root, "Player");
            game.goPlayer.transform.localPosition = new Vector3(0, 640, 0);
            sjjx_009.Player player = game.goPlayer.AddComponent<sjjx_009.Player>();
            sjjx_009.FishgordTrigger hook = Build.Add<sjjx_009.FishgordTrigger>(game.goPlayer, "Rope/Hook");
            hook.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            hook.txtFishScore = new Text[5];
            hook.ScoreText = Build.Text(root, "Canvas/Score/Text");
            hook.GoalText = Build.Text(root, "Canvas/Goal");
            player.fishgord = btn.fishgordTrigger = hook;
            game.goanswerParent = Build.Node(root, "Canvas/AnswerParent");
            game.answer = Build.Add<sjjx_009.Answer>(game.goanswerParent, "Answer");
            Build.Node(game.answer.gameObject, "Image", typeof(Image));
            game.answer.sprites = new GameObject[5];
            game.bornPrefab = Build.Add<sjjx_009.BornPrefab>(root, "Born");
            game.bornPrefab.bornLeft = Build.Node(root, "Born/Left").transform;
            game.bornPrefab.bornLeft.localPosition = new Vector3(-1000, -200, 0);
            game.bornPrefab.bornRight = Build.Node(root, "Born/Right").transform;
            game.bornPrefab.bornRight.localPosition = new Vector3(1000, -200, 0);
            game.bornPrefab.parent = Build.Node(root, "Fishes").transform;
            game.bornPrefab.fishArr = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                game.answer.sprites[i] = Build.Node(game.goanswerParent, "Sprite" + i, typeof(Image));
                game.bornPrefab.fishArr[i] = Host.BuildPrefab("Fish" + i, fish =>
                {
                    fish.tag = "gofishing_fish";
                    fish.AddComponent<Image>();
                    fish.AddComponent<BoxCollider>().isTrigger = true;
                    fish.AddComponent<sjjx_009.Fish>();
                });
            }
        }

        // brick breaker (sjjx_001): the controller, the ball and its template, the paddle, the
        // floor, the force points and the five brick layouts of two bricks each.
        private static void Folders2Bricks(GameObject root)
        {
            Material red = (Material)Host.Placeholder(typeof(Material), "red1");
            GameObject[] rewards = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                rewards[i] = Host.BuildPrefab("reward" + (i + 1), r =>
                {
                    r.AddComponent<BoxCollider>().isTrigger = true;
                    r.AddComponent<sjjx_001.RewardController_sjjx_001>();
                });
            }
            System.Action<GameObject> ball = b =>
            {
                b.tag = "boll";
                b.AddComponent<SphereCollider>();
                b.AddComponent<Rigidbody>();
                b.AddComponent<sjjx_001.BollController_sjjx_001>();
            };
            sjjx_001.NewController_sjjx_001 game = Build.Add<sjjx_001.NewController_sjjx_001>(root, "controller");
            sjjx_001.NewLevelController_sjjx_001 levels = game.gameObject.AddComponent<sjjx_001.NewLevelController_sjjx_001>();
            game.uiCanvas = Build.Add<Canvas>(root, "Canvas");
            game.bloodText = Build.Text(root, "Canvas/Blood");
            game.brickText = Build.Text(root, "Canvas/Bricks");
            game.winObject = Build.Hide(Build.Node(root, "Canvas/Win", typeof(Image)));
            game.instanBrick = Host.BuildPrefab("boll", ball);
            game.insPoint = Build.Node(root, "insPoint").transform;
            game.insPoint.localPosition = new Vector3(0, -20, 0);
            game.brickList = new List<GameObject>();
            ball(Build.Node(root, "boll"));
            Build.Node(root, "boll").transform.localPosition = new Vector3(0, -20, 0);
            for (int i = 0; i < 4; i++)
            {
                Build.Node(root, "forcesPoint/F" + i).transform.localPosition = new Vector3(i * 10 - 15, 30, 0);
            }
            sjjx_001.BoradController_sjjx_001 paddle = Build.Add<sjjx_001.BoradController_sjjx_001>(root, "borad");
            paddle.gameObject.AddComponent<BoxCollider>();
            paddle.transform.localScale = new Vector3(10, 1, 1);
            paddle.brickR = Host.BuildPrefab("boll2", ball);
            Build.Node(root, "floor", typeof(BoxCollider), typeof(sjjx_001.FloorTrigger_sjjx_001));
            for (int i = 0; i < 5; i++)
            {
                levels.list_Texts.Add((Texture2D)Host.Placeholder(typeof(Texture2D), "brick" + i));
            }
            levels.levelList = new List<GameObject>();
            for (int lv = 0; lv < 5; lv++)
            {
                GameObject level = Build.Hide(Build.Node(root, "Level" + lv));
                for (int i = 0; i < 2; i++)
                {
                    sjjx_001.Bricks_sjjx_001 brick = Build.Add<sjjx_001.Bricks_sjjx_001>(level, "Brick" + i);
                    brick.gameObject.AddComponent<MeshRenderer>().sharedMaterial = red;
                    brick.gameObject.AddComponent<BoxCollider>();
                    brick.transform.localPosition = new Vector3(i * 6 - 3, 20, 0);
                    brick.HP = 1;
                    brick.red1 = red;
                    brick.reward1 = rewards[0];
                    brick.reward2 = rewards[1];
                    brick.reward3 = rewards[2];
                    brick.reward4 = rewards[3];
                }
                levels.levelList.Add(level);
            }
        }

        // jigsaw (sjjx_003), the game that NewReplayeGame_pintu spawns: two levels of four
        // pieces, each level with its slots under "point<n>", its picture and its cover; a level's
        // levelNum is the index of the level that follows it (the last one stays).
        private static void Folders2Jigsaw(GameObject root)
        {
            sjjx_003.NewLevelController_sjjx_003 game = root.AddComponent<sjjx_003.NewLevelController_sjjx_003>();
            game.uiCanvas = Build.Add<Canvas>(root, "Canvas");
            game.bgAudioSource = root.AddComponent<AudioSource>();
            game.levelList = new List<GameObject>();
            for (int lv = 0; lv < 2; lv++)
            {
                GameObject level = Build.Hide(Build.Node(root, "Level" + lv));
                sjjx_003.GameController_sjjx_003 control = level.AddComponent<sjjx_003.GameController_sjjx_003>();
                control.levelNum = 1;
                control.pointName = "point" + lv;
                control.picture = Build.Node(level, "Picture", typeof(SpriteRenderer));
                control.OcclusionImg = Build.Node(level, "Cover", typeof(SpriteRenderer));
                for (int i = 0; i < 4; i++)
                {
                    Build.Node(level, control.pointName + "/P" + i).transform.localPosition = new Vector3(i % 2 * 2 - 1, i / 2 * 2, 0);
                    GameObject piece = Build.Node(level, "Pieces/Piece" + i, typeof(SpriteRenderer), typeof(BoxCollider));
                    piece.transform.localPosition = new Vector3(4 + i % 2 * 1.5f, i / 2 * 2 - 3, 0);
                    sjjx_003.Picture_sjjx_003 picture = piece.AddComponent<sjjx_003.Picture_sjjx_003>();
                    picture.id = i;
                    picture.pictureFrame = Build.Hide(Build.Node(piece, "Frame", typeof(SpriteRenderer)));
                }
                game.levelList.Add(level);
            }
            Folders003Art(root);
        }

        // 3D maze (sjjx_013): the overlay (the flags the player sets, the clock started), the
        // level choice, two fixed mazes with their end points, the player (16-unit steps) with a
        // wall sensor on each side, the arrows, the sounds.
        private static void Folders2Maze3D(GameObject root)
        {
            Folders2Camera(root, 60);
            UIAction overlay = root.AddComponent<UIAction>();
            overlay.EnableTipsPanel = overlay.EnableTimeText = overlay.EnableRankPanel = overlay.EnableScoreText = overlay.EnableGuanKaText = overlay.EnableCloseBtn = overlay.AotoStartTime = true;
            Maze.MazeAudioManager audio = Build.Add<Maze.MazeAudioManager>(root, "Audio");
            audio.bgAudioSource = audio.gameObject.AddComponent<AudioSource>();
            audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
            sjjx_013.LevelController levels = root.AddComponent<sjjx_013.LevelController>();
            levels.main = root;
            levels.camObject = Build.Node(root, "OverviewCamera", typeof(Camera));
            levels.buttonClose = Build.Button(root, "Canvas/BtnClose");
            levels.ChoseImg = Build.Hide(Build.Node(root, "Canvas/Chose", typeof(Image)));
            Build.Button(root, "Canvas/BtnChose", levels, "OpenChosePanel");
            levels.levelArray = new GameObject[2];
            levels.endList = new List<GameObject>();
            for (int lv = 0; lv < 2; lv++)
            {
                Build.Button(levels.ChoseImg, "Level" + lv, levels, "LevelChose", lv);
                levels.levelArray[lv] = Build.Hide(Build.Node(root, "Maze" + lv));
                GameObject end = Build.Node(levels.levelArray[lv], "End", typeof(MeshRenderer), typeof(sjjx_013.blink));
                end.transform.localPosition = new Vector3(lv * 16, 0, 32);
                levels.endList.Add(end);
            }
            sjjx_013.PlayerController player = Build.Add<sjjx_013.PlayerController>(root, "Player");
            player.gameObject.AddComponent<BoxCollider>();
            player.endPoint = levels.endList[0];
            foreach (string side in new[] { "up", "down", "left", "right" })
            {
                sjjx_013._TriggerEvents sensor = Build.Add<sjjx_013._TriggerEvents>(player.gameObject, side);
                sensor.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                sensor.enterText = side + "Enter";
                sensor.exitText = side + "Exit";
            }
            player.gameObject.AddComponent<sjjx_013.playerMark>().mark = Build.Node(player.gameObject, "Mark");
            levels.EtcInput = Build.Node(root, "Canvas/Arrows");
            foreach (string a in new[] { "Up", "Down", "Left", "Right" })
            {
                Build.Button(levels.EtcInput, "Btn" + a, player, "OnBtn" + a + "Click");
            }
            Build.Node(root, "Wall", typeof(BoxCollider));
        }

        // tracing (sjjx_014): the overlay, the mode and picture choice; each picture under
        // "BackGround" holds its tracer (GameController) and the outline's points under "point",
        // placed in screen pixels as the tracer reads them; the line that the pictures take.
        private static void Folders2Tracing(GameObject root)
        {
            Folders2Camera(root, 5);
            root.AddComponent<UIAction>();
            root.AddComponent<AudioSource>();
            sjjx_014._GameController game = root.AddComponent<sjjx_014._GameController>();
            root.AddComponent<sjjx_014.GameContro>();
            sjjx_014.CameraScreenshot shot = root.AddComponent<sjjx_014.CameraScreenshot>();
            shot.Canvas_Par = Build.Add<Canvas>(root, "Canvas").gameObject;
            shot.Obj = Build.Node(root, "Line");
            shot.ImageName = Build.Input(root, "Canvas/Save/Name");
            shot.SaveUI = Build.Hide(shot.ImageName.transform.parent.gameObject);
            game.ModelUI = Build.Node(root, "Canvas/Model");
            Build.Button(game.ModelUI, "BtnEasy", game, "EasyModel");
            Build.Button(game.ModelUI, "BtnDifficulty", game, "DifficultyModel");
            game.chosePictureImg = Build.Node(root, "Canvas/Chose");
            game.Pens = new List<GameObject> { Build.Hide(Build.Node(root, "Canvas/Pens", typeof(Toggle))) };
            for (int n = 0; n < 2; n++)
            {
                Build.Button(game.chosePictureImg, "Picture" + n, game, "OnClickPicture", n);
                GameObject picture = Build.Hide(Build.Node(root, "BackGround/Picture" + n, typeof(SpriteRenderer)));
                sjjx_014.GameController tracer = picture.AddComponent<sjjx_014.GameController>();
                tracer.winImg = Build.Hide(Build.Node(root, "Canvas/Win" + n, typeof(Image)));
                tracer.loseImg = Build.Hide(Build.Node(root, "Canvas/Lose" + n, typeof(Image)));
                for (int i = 0; i < 4; i++)
                {
                    Build.Node(picture, "point/P" + i).transform.position = new Vector3(800 + i * 100, 500 - n * 100, 0);
                }
            }
        }

        /// <summary>A picture's selection frame is made when it is first selected: it starts empty.</summary>
        private static GameObject Folders2Picture(GameObject picture)
        {
            tss_006.FruitController_tss_006 fruit = picture.GetComponent<tss_006.FruitController_tss_006>();
            Object.DestroyImmediate(fruit.kuang);
            fruit.kuang = null;
            return picture;
        }

        private static Material[] Folders2Materials(string name, int count)
        {
            Material[] materials = new Material[count];
            for (int i = 0; i < count; i++)
            {
                materials[i] = (Material)Host.Placeholder(typeof(Material), name + i);
            }
            return materials;
        }

        /// <summary>A drifting balloon of the pinyin game: its picture, its text, the collider a bullet meets.</summary>
        private static void Folders2Balloon(GameObject go, string tag)
        {
            go.tag = tag;
            go.AddComponent<RectTransform>();
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<PinyinEggs.PinYin>().Array_sp = Folders003Sprites("balloon", 3);
            Build.Node(go, "Image", typeof(Image));
            Build.Text(go, "txt");
        }
    }
}

// Part of the start (stubs/Player): the start scene, the program's one Unity scene. It holds the
// boot object (Loading, with its progress panel and the first-launch panel InitGuid) and the
// objects the program keeps for its whole run, which the mainscene prefab and the games reach
// through their statics: BVController (with the overlay UIFrame, the timer label, the licence
// viewer, the video source panel, the stereo rig Zero, the fusion and contrast engines), the
// message boxes, TipsController, TreatManager, JoystickWatcher, MainController, VisualCheck, the
// eye tracer and the EventSystem with BvInputModule, the toast and the licence texts (TextDATA).
// Every object is built inactive, its fields set as the scene file sets them, blank placeholders
// fill the rest, and then the roots wake in order, as the player loads a scene.
using System;
using System.Collections.Generic;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static StandIn.Player.Build;

namespace StandIn.Player
{
    public static class StartScene
    {
        public const string Name = "start";

        /// <summary>The scene builder: creates the start scene's objects.</summary>
        public static void Create()
        {
            List<GameObject> roots = new List<GameObject>();
            Func<string, Type[], GameObject> root = (name, types) =>
            {
                GameObject go = Root(name, types);
                roots.Add(go);
                return go;
            };

            // The boot object and its panels.
            GameObject loadingRoot = root("Loading", new[] { typeof(Canvas), typeof(Loading) });
            Loading loading = loadingRoot.GetComponent<Loading>();
            loading.loading = Hide(Node(loadingRoot, "LoadingPanel"));
            loading.slider = Add<Slider>(loading.loading, "Slider");
            loading.text = Build.Text(loading.loading, "Text");
            loading.canvasInit = Hide(Node(loadingRoot, "CanvasInit", typeof(Canvas)));
            BuildInitGuid(loading.canvasInit);

            // The main canvas (TreatManager finds it as "Canvas") with the overlay and the panels BVController holds.
            GameObject canvas = root("Canvas", new[] { typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster) });
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            UIFrame ui = Add<UIFrame>(canvas, "UIFrame");
            BuildUIFrame(ui);
            Timer timer = Add<Timer>(canvas, "Timer");
            AgreeLicense license = Add<AgreeLicense>(canvas, "AgreeLicense");
            BuildAgreeLicense(license);
            Hide(license.gameObject);
            GetVideoFile video = Add<GetVideoFile>(canvas, "GetVideoFile");
            Hide(video.gameObject);
            Toast toast = Add<Toast>(canvas, "Toast");
            toast.panel = Node(toast.gameObject, "Panel");
            toast.text = Build.Text(toast.panel, "Text");

            // The stereo rig.
            GameObject zero = root("Zero", new[] { typeof(SteroController) });
            SteroController stero = zero.GetComponent<SteroController>();
            stero.Zero = zero;
            stero.cameraNormal = Node(zero, "cameraNormal", typeof(Camera), typeof(AudioSource));
            stero.cameraNormal.tag = "MainCamera";
            stero.cameraNormal.GetComponent<Camera>().orthographic = true;
            stero.CanvasUnderlay = Add<Canvas>(zero, "CanvasUnderlay");

            GameObject bv = root("BVController", new[] { typeof(BVController), typeof(MoveManager), typeof(AlphaManager) });
            BVController controller = bv.GetComponent<BVController>();
            controller._loading = loading;
            controller._ui = ui;
            controller._license = license;
            controller.timer = timer;
            controller.getVideoFile = video;
            controller.canvas = canvas.GetComponent<Canvas>();
            controller.text = Build.Text(canvas, "FPS");
            At(controller.text.gameObject, 880, -500);
            controller.Zero = zero.transform;
            controller.move = bv.GetComponent<MoveManager>();
            controller.alpha = bv.GetComponent<AlphaManager>();

            // Message boxes: the box prefabs by index (0 plain, 1 check notice, 2 device activation, 3 agreement, 4 version).
            GameObject boxes = root("MessageBox", new[] { typeof(Canvas), typeof(MessageBox) });
            MessageBox messageBox = boxes.GetComponent<MessageBox>();
            messageBox.loading = Hide(Node(boxes, "loading"));
            messageBox.BoxUnits = new[]
            {
                BoxUnit("BoxUnit", 0), BoxUnit("BoxUnitCheck", 0), BoxUnit("BoxUnitActive", 2), BoxUnit("BoxUnitAgree", 3), BoxUnit("BoxUnitVersion", 0)
            };

            root("TipsController", new[] { typeof(AudioSource), typeof(TipsController) });
            root("TreatManager", new[] { typeof(TreatManager) });
            root("JoystickWatcher", new[] { typeof(JoystickWatcher) });
            root("AppMainController", new[] { typeof(MainController) });
            root("VisualCheck", new[] { typeof(VisualCheck) });
            root("AllCheck", new[] { typeof(AllCheck) });
            TextDATA texts = root("TextDATA", new[] { typeof(TextDATA) }).GetComponent<TextDATA>();
            LoadTexts(texts);
            BVEyeTracer tracer = root("BVEyeTracer", new[] { typeof(Canvas), typeof(BVEyeTracer) }).GetComponent<BVEyeTracer>();
            tracer.canvas = tracer.GetComponent<Canvas>();
            tracer.EyeTracerPanel = Hide(Node(tracer.gameObject, "EyeTracerPanel"));
            tracer.SettingPanel = Node(tracer.EyeTracerPanel, "SettingPanel");
            tracer.BtnCalibration = Build.Button(tracer.SettingPanel, "Calibration", tracer, "OnBtnCalibrationClick");
            tracer.BtnTrace = Build.Button(tracer.SettingPanel, "Trace", tracer, "OnBtnTraceClick");
            Build.Button(tracer.SettingPanel, "Close", tracer, "OnBtnCloseSettingPanelClick");
            tracer.Calibration = Hide(Node(tracer.EyeTracerPanel, "Calibration"));
            GameObject events = root("AppEventSystem", new[] { typeof(EventSystem), typeof(BvInputModule) });
            events.GetComponent<BvInputModule>().eyeTracer = tracer;

            // The roots wake in the order they were added to roots above, Loading first and
            // AppEventSystem last. Unity sets no such order between the root objects of a loaded
            // scene unless a script execution order is set, so an order of Awake calls seen here
            // need not hold in the player.
            Wake(roots.ToArray());
        }

        // Loading.canvasInit: page 0 chooses the language, page 1 the server.
        private static void BuildInitGuid(GameObject panel)
        {
            InitGuid guid = panel.AddComponent<InitGuid>();
            guid.audioButtonClick = panel.AddComponent<AudioSource>();
            guid.Panel0 = Node(panel, "Panel0");
            guid.btnLangEnglish = Build.Button(guid.Panel0, "English", guid, "OnLangEnglishClick");
            guid.SelectLangEnglish = Node(guid.btnLangEnglish.gameObject, "Selected");
            guid.btnLangChinese = Build.Button(guid.Panel0, "Chinese", guid, "OnLangChineseClick");
            guid.SelectLangChinese = Node(guid.btnLangChinese.gameObject, "Selected");
            guid.btnPanel0Go = Build.Button(guid.Panel0, "Go", guid, "OnPanel0GoClick");
            guid.Panel1 = Node(panel, "Panel1");
            guid.textSelectServer = Build.Text(guid.Panel1, "Title");
            Button china = Build.Button(guid.Panel1, "China", guid, "OnServerChinaClick");
            guid.textServerChina = Build.Text(china.gameObject, "Text");
            guid.SelectServerChina = Node(china.gameObject, "Selected");
            Button africa = Build.Button(guid.Panel1, "Africa", guid, "OnServerAfricaClick");
            guid.textServerAfrica = Build.Text(africa.gameObject, "Text");
            guid.SelectServerAfrica = Node(africa.gameObject, "Selected");
            guid.btnServerAsia = Build.Button(guid.Panel1, "Asia", guid, "OnServerAsiaClick");
            guid.textServerAsia = Build.Text(guid.btnServerAsia.gameObject, "Text");
            guid.SelectServerAsia = Node(guid.btnServerAsia.gameObject, "Selected");
            guid.btnPanel1Go = Build.Button(guid.Panel1, "Go", guid, "OnPanel1GoClick");
            guid.btnPanel1Back = Build.Button(guid.Panel1, "Back", guid, "OnPanel1BackClick");
        }

        // The in-game overlay: the paths UIFrame.Awake finds and the fields its callers use.
        private static void BuildUIFrame(UIFrame ui)
        {
            GameObject go = ui.gameObject;
            Build.Button(go, "RightTop/Position1/QuitGame");
            Build.Button(go, "RightTop/Position2/HelpTipsBtn", ui, "OpenHelpTips");
            Build.Button(go, "RightTop/Position3/RankTipsBtn", ui, "OpenRankPanel");
            Node(Build.Button(go, "RightTop/Position4/StopTips", ui, "StopBgSound").gameObject, "sound/closeSound");
            Node(Build.Button(go, "RightTop/Position5/StopTips", ui, "StopTips").gameObject, "sound/closeSound");
            foreach (string item in new[] { "Time", "Score", "GuanKa" })
            {
                GameObject slot = Node(go, "LeftTop/" + item, typeof(Image));
                Build.Text(slot, "Title");
                Build.Text(slot, "Value");
            }
            ui.LeftTop = Node(go, "LeftTop");
            ui.ProtoLeftTop = Hide(Node(go, "ProtoLeftTop", typeof(Image)));
            Build.Text(ui.ProtoLeftTop, "Title");
            Build.Text(ui.ProtoLeftTop, "Value");
            ui.SpritesTopLeft = new[] { (Sprite)Host.Placeholder(typeof(Sprite), "time"), (Sprite)Host.Placeholder(typeof(Sprite), "score"), (Sprite)Host.Placeholder(typeof(Sprite), "guanka"), (Sprite)Host.Placeholder(typeof(Sprite), "target") };

            GameObject tips = Hide(Node(go, "TipsPanel"));
            ui.TipsTextCN = Build.Text(tips, "TextCN");
            ui.TipsTextEN = Add<TextMeshProUGUI>(tips, "TextEN");
            Build.Button(tips, "Close", ui, "CloseHelpTips");

            GameObject over = Hide(Node(go, "GameOverPanel", typeof(AudioSource)));
            ui.GameOverTitleText = Build.Text(over, "Title");
            ui.GameOverBtnRank = Build.Button(over, "RankBtn", ui, "OpenRankPanel").gameObject;
            ui.GameOverBtnRetry = Build.Button(over, "Retry", ui, "ReplayGame").gameObject;
            ui.GameOverBtnBack = Build.Button(over, "Back", ui, "BackMainGame").gameObject;

            GameObject level = Hide(Node(go, "LevelCompletePanel", typeof(AudioSource)));
            Build.Text(level, "Bg/Title");
            Build.Text(level, "Bg/Content");
            Build.Text(Build.Button(level, "Bg/Button").gameObject, "BtnText");
            Hide(Node(go, "ArrowPad"));
            ui.FusionPad = Hide(Node(go, "FusionPad"));

            GameObject rank = Hide(Node(go, "RankPanel", typeof(Canvas), typeof(RankList), typeof(Rank)));
            ui.RankPanel = rank;
            RankList list = rank.GetComponent<RankList>();
            list.objParent = Node(rank, "List");
            list.nameObj = Host.BuildPrefab("Row", row =>
            {
                foreach (string cell in new[] { "Rank", "Name", "Score", "createTime" })
                {
                    Build.Text(row, cell);
                }
            });
            Build.Button(rank, "Close", list, "OnCloseClick");

            ui.TTSParamRect = Add<RectTransform>(go, "TTSParamRect");
            ui.TTSContrastText = Build.Text(go, "TTSParamRect/Contrast");
            ui.TTSLevelText = Build.Text(go, "TTSParamRect/Level");
            ui.TTSAddLevelBtn = Build.Button(go, "TTSParamRect/Add");
            ui.TTSMinusLevelBtn = Build.Button(go, "TTSParamRect/Minus");
            ui.LTSParamRect = Node(go, "LTSParamRect", typeof(HorizontalLayoutGroup)).GetComponent<RectTransform>();
            ui.LTSContrastText = Node(go, "LTSParamRect/Contrast", typeof(Text), typeof(ContentSizeFitter)).GetComponent<Text>();
            ui.LTSLevelText = Node(go, "LTSParamRect/Level", typeof(Text), typeof(ContentSizeFitter)).GetComponent<Text>();
            ui.LTSAddLevelBtn = Build.Button(go, "LTSParamRect/Add");
            ui.LTSMinusLevelBtn = Build.Button(go, "LTSParamRect/Minus");
            ui.RHSParamRect = Node(go, "RHSParamRect");
            Node(go, "RHSParamRect/Out", typeof(HorizontalLayoutGroup), typeof(ContentSizeFitter));
            ui.RHSOutString = Node(go, "RHSParamRect/Out/Text", typeof(Text), typeof(ContentSizeFitter)).GetComponent<Text>();
            ui.RHSButtons = Node(go, "RHSButtons");
            ui.audioWin = go.AddComponent<AudioSource>();
        }

        // The licence viewer (BVController._license).
        private static void BuildAgreeLicense(AgreeLicense license)
        {
            GameObject go = license.gameObject;
            license.licenseToggle = Add<Toggle>(go, "Toggle1");
            license.license2Toggle = Add<Toggle>(go, "Toggle2");
            license.scrollRect = Add<ScrollRect>(go, "Scroll1");
            license.scrollRect.content = Add<RectTransform>(go, "Scroll1/Content");
            license.licenseText = Build.Text(go, "Scroll1/Content/Text");
            license.scrollRect2 = Add<ScrollRect>(go, "Scroll2");
            license.scrollRect2.content = Add<RectTransform>(go, "Scroll2/Content");
            license.licenseText2 = Build.Text(go, "Scroll2/Content/Text");
            license.buttonYES = Build.Button(go, "Yes", license, "OnButtonYESClick");
            Build.Text(license.buttonYES.gameObject, "Text");
            license.buttonNO = Build.Button(go, "No", license, "OnButtonNOClick");
            Build.Text(license.buttonNO.gameObject, "Text");
        }

        // A message box prefab: Level/Info|Sure|Warn, Content/TextCN|TextEN, OK and Close (with the
        // eye tracer's triggers); kind 2 adds the activation texts, kind 3 the agreement links at child 2.
        private static GameObject BoxUnit(string name, int kind)
        {
            return Host.BuildPrefab(name, go =>
            {
                MessageBoxUnit unit = go.AddComponent<MessageBoxUnit>();
                go.AddComponent<RectTransform>();
                foreach (string level in new[] { "Info", "Sure", "Warn" })
                {
                    Hide(Node(go, "Level/" + level));
                }
                unit.textMsg = Build.Text(go, "Content/TextCN");
                Add<TextMeshProUGUI>(go, "Content/TextEN");
                if (kind == 3)
                {
                    Build.Text(go, "Links/Text0");
                    Build.Text(go, "Links/Text1");
                    Build.Button(go, "Links/UserAgreement");
                    Build.Text(go, "Links/Text3");
                    Build.Button(go, "Links/PrivacyPolicy");
                }
                unit.btnOK = Build.Button(go, "OK");
                Add<EventTrigger>(go, "OK");
                unit.btnClose = Build.Button(go, "Close");
                Add<EventTrigger>(go, "Close");
                if (kind == 2)
                {
                    Build.Text(go, "TextActiveInfo");
                    Build.Text(go, "TextUUID");
                    Build.Text(go, "TextExpire");
                }
            });
        }

        // The licence, privacy policy, product label and SDK texts TextDATA holds: the text assets
        // under Assets/Res/Txt/TextDATA/ named after its fields (a missing one stays empty, as in Unity).
        private static void LoadTexts(TextDATA texts)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile("txt_textdata");
            foreach (var field in typeof(TextDATA).GetFields())
            {
                if (field.FieldType == typeof(TextAsset))
                {
                    field.SetValue(texts, bundle.LoadAsset<TextAsset>("Assets/Res/Txt/TextDATA/" + field.Name + ".txt"));
                }
            }
        }
    }
}

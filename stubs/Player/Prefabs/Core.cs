// Part of the start (stubs/Player): the prefabs of the app core. "mainscene" is the main menu that
// SceneManager.load_main_async instantiates: MainScene on the root with the login panel (Login,
// LoginKey, the password recovery FindPassword, the device activation SNPanel), the training type
// chooser (lobby1), the game list (Lobby2 with its GameUnit icon prototype and the icon art under
// "Icons"), today's progress (middleTip), the top bar (Top, with the settings, personal centre,
// notice and help panels), the update checker and the log panel. "lts_tetris" is the stereopsis
// Tetris, "debugger" the Lua message component. The names and paths are the ones the classes
// find; the buttons call what the prefab's persistent listeners call.
using System.Collections;
using Assets.Res.Scenes.mainscene.Scripts;
using EyeYogaV2.Bahaviour;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static StandIn.Player.Build;

namespace StandIn.Player
{
    public static partial class Prefabs
    {
        internal static void RegisterCore()
        {
            Host.RegisterPrefab(ScenePath + "mainscene.prefab", MainScenePrefab);
            Host.RegisterPrefab(ScenePath + "lts_tetris.prefab", TetrisPrefab);
            Host.RegisterPrefab("Assets/Res/Prefabs/Components/debugger.prefab", DebuggerPrefab);
        }

        // The Lua component "debugger" (ComponentManager.LoadComponent): a message with Sure, Cancel
        // and Close, its behaviour in the Lua script Assets/Res/Lua/debugger.lua.txt.
        private static void DebuggerPrefab(GameObject root)
        {
            root.AddComponent<RectTransform>();
            root.AddComponent<Canvas>();
            LuaCompontent lua = root.AddComponent<LuaCompontent>();
            lua.scriptFile = AssetBundle.LoadFromFile("lua").LoadAsset<TextAsset>("Assets/Res/Lua/debugger.lua.txt");
            GameObject box = Node(root, "Image/Image", typeof(Image));
            Build.Text(box, "Text");
            Node(box, "Icon", typeof(Image));
            Build.Button(box, "Sure");
            Build.Button(box, "Cancel");
            Build.Button(box, "Close");
        }

        private static void MainScenePrefab(GameObject root)
        {
            root.AddComponent<RectTransform>();
            Canvas canvas = root.AddComponent<Canvas>();
            root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            root.AddComponent<GraphicRaycaster>();
            MainScene main = root.AddComponent<MainScene>();
            root.AddComponent<SoftwareUpdate>();
            main.canvas = canvas;

            GameObject sn = Hide(Node(root, "SNPanel", typeof(SNPanel)));
            BuildSNPanel(sn.GetComponent<SNPanel>());
            root.AddComponent<OfflineKeys>().SNPanel = sn;

            // Login (state 1).
            GameObject login = Node(root, "login", typeof(Login), typeof(LoginKey));
            main.login = login;
            Login loginPart = login.GetComponent<Login>();
            main.accountInput = Build.Input(login, "Account");
            main.passwordInput = Build.Input(login, "Password");
            main.passwordInput.inputType = InputField.InputType.Password;
            login.GetComponent<LoginKey>().tbxAcc = main.accountInput.gameObject;
            login.GetComponent<LoginKey>().tbxPwd = main.passwordInput.gameObject;
            main.RememberPassword = Add<Toggle>(login, "RememberPassword");
            main.ShowPassword = Add<Toggle>(login, "ShowPassword");
            On(main.ShowPassword.gameObject, main, "OnToggleClickShowPassword");
            loginPart.Licences = Node(login, "Licences");
            loginPart.LicencesToggle = Add<Toggle>(loginPart.Licences, "Toggle");
            main.LicencesToggle = loginPart.LicencesToggle;
            On(loginPart.LicencesToggle.gameObject, loginPart, "OnLicencesToggleChange");
            Build.Button(loginPart.Licences, "License", loginPart, "ShowLicense");
            Build.Button(loginPart.Licences, "PrivacyPolicy", loginPart, "ShowPrivacyPolicy");
            main.signIn = Build.Button(login, "SignIn", main, "OnLoginClick");
            Translated(main.signIn.gameObject, "登录");
            main.txtLoginTimer = Build.Text(login, "LoginTimer");
            loginPart.ButtonClose = Build.Button(login, "ButtonClose", main, "OnQuitClick").gameObject;
            loginPart.LogoLANVANIALeftUp = Build.Button(login, "LogoLeftUp", loginPart, "OnBtnLogoClick").gameObject;
            loginPart.LogoLANVANIACenter = Build.Button(login, "LogoCenter", loginPart, "OnBtnLogoClick").gameObject;
            loginPart.LogoCenter1 = Node(login, "LogoCenter1", typeof(Image));
            loginPart.LogoCenter2 = Node(login, "LogoCenter2", typeof(Image));
            Build.Button(login, "LogEnable", loginPart, "LogEnableButtonClick");
            loginPart.SNPanel = sn;
            // Where the login screen's parts lie (the eye tracer clicks what the gaze rests on).
            At(main.accountInput.gameObject, 0, 120, 400);
            At(main.passwordInput.gameObject, 0, 40, 400);
            At(main.RememberPassword.gameObject, -150, -40);
            At(main.ShowPassword.gameObject, 150, -40);
            At(loginPart.Licences, 0, -100, 400);
            At(main.signIn.gameObject, 0, -180, 300, 80);
            At(main.txtLoginTimer.gameObject, 0, -240, 300);
            At(loginPart.ButtonClose, 880, 480, 80, 80);
            At(loginPart.LogoLANVANIALeftUp, -840, 480);
            At(loginPart.LogoLANVANIACenter, 0, 300, 400, 120);
            At(loginPart.LogoCenter1, 0, 420, 400);
            At(loginPart.LogoCenter2, 0, 420, 400);
            At(login.transform.Find("LogEnable").gameObject, -900, -500, 40, 40);
            GameObject find = Hide(Node(root, "FindPassword"));
            BuildFindPassword(find);
            loginPart.ForgetPasssword = At(Build.Button(login, "ForgetPassword", find, "SetActive", true).gameObject, 200, -280);

            // Training types and "start training" (state 2); the chooser's buttons in screen order: stages 3, 4, 0, 1, 2.
            GameObject lobby1 = Node(root, "lobby1");
            main.lobby1 = lobby1;
            GameObject types = Node(lobby1, "TrainTypes");
            main.trainTypeButton = types.transform;
            string[] names = { "视觉精细", "视觉刺激", "同时视", "融合视", "立体视" };
            int[] stages = { 3, 4, 0, 1, 2 };
            GameObject[] buttons = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                buttons[i] = Build.Button(types, names[i], main, "TrainTypeChange" + stages[i]).gameObject;
                Node(buttons[i], "Selected", typeof(Image));
                Node(buttons[i], "Normal", typeof(Image));
                Translated(buttons[i], names[i]);
            }
            main.trainType0 = buttons[0];
            main.trainType1 = buttons[1];
            main.trainType2 = buttons[2];
            main.trainType3 = buttons[3];
            main.trainType4 = buttons[4];
            main.btnGoTrain = Build.Button(lobby1, "GoTrain", main, "OnGoTrainClick").gameObject;
            Translated(main.btnGoTrain, "开始训练");
            main.UserName = Build.Text(lobby1, "UserName");
            main.middleTip = At(Node(root, "middleTip"), 0, -420, 800, 120);
            main.toDayfinishCount = Build.Text(main.middleTip, "TodayFinishCount");
            main.totalCount = Build.Text(main.middleTip, "TotalCount");
            main.toDayProgress = Build.Text(main.middleTip, "TodayProgress");
            main.text_distance = Build.Text(main.middleTip, "Distance");

            // The game list (state 3) and the icon art it picks by iconName.
            BuildLobby2(root, main);

            // The top bar and its panels.
            BuildTop(root, main, sn);

            // The log panel (SettingPanel).
            SettingPanel log = Add<SettingPanel>(root, "SettingPanel");
            At(log.gameObject, -1100, 0, 240, 600);
            log.grid = Add<RectTransform>(log.gameObject, "Grid");
            Add<Slider>(log.grid.gameObject, "Row6/Slider");
            Build.Text(log.grid.gameObject, "Row6/TextNum");
            log.buttonOpen = Build.Button(log.gameObject, "Open", log, "ButtonOpen");
            log.buttonClose = Build.Button(log.gameObject, "CloseLog", log, "ButtonClose");
            log.toggle1 = Add<Toggle>(log.gameObject, "Server1");
            On(log.toggle1.gameObject, log, "OnValueChanged1");
            log.toggle2 = Add<Toggle>(log.gameObject, "Server2");
            On(log.toggle2.gameObject, log, "OnValueChanged2");
            log.toggle3 = Add<Toggle>(log.gameObject, "Server3");
            On(log.toggle3.gameObject, log, "OnValueChanged3");
        }

        // A label whose text the prefab holds in Chinese and WordSelector translates.
        private static void Translated(GameObject parent, string text)
        {
            Node(parent, "Text", typeof(Text), typeof(WordSelector)).GetComponent<Text>().text = text;
        }

        private static void BuildSNPanel(SNPanel panel)
        {
            GameObject go = panel.gameObject;
            panel.snWindow = Node(go, "SNWindow");
            panel.txtUdid = Build.Text(panel.snWindow, "机器码SN");
            panel.cardNo = Build.Input(panel.snWindow, "CardNo").textComponent;
            panel.snNo = Build.Input(panel.snWindow, "SnNo").textComponent;
            panel.msg = Build.Text(panel.snWindow, "Msg");
            panel.btnCancel = Build.Button(panel.snWindow, "Cancel", panel, "OnCancelClick");
            panel.btnSure = Build.Button(panel.snWindow, "Sure", panel, "OnSureClick");
        }

        private static void BuildFindPassword(GameObject go)
        {
            FindPassword find = go.AddComponent<FindPassword>();
            GameObject step1 = Node(go, "BackGroup1");
            Build.Input(step1, "zhanghao");
            Build.Input(step1, "Phone");
            Build.Input(step1, "InputCode");
            Build.Button(step1, "GetCode");
            Hide(Node(step1, "GetCode/GetCodeTime"));
            Build.Text(step1, "GetCode/GetCodeTime/Text");
            Build.Button(step1, "Next1");
            GameObject step2 = Node(go, "BackGroup2");
            Build.Input(step2, "Password").inputType = InputField.InputType.Password;
            Build.Input(step2, "ConfirmPassword").inputType = InputField.InputType.Password;
            Build.Button(step2, "Next2");
            GameObject step3 = Node(go, "BackGroup3");
            Build.Text(step3, "Text", "密码修改成功");
            Build.Button(step3, "Finish", go, "SetActive", false);
            Build.Button(go, "Close", go, "SetActive", false);
        }

        private static void BuildLobby2(GameObject root, MainScene main)
        {
            Lobby2 lobby2 = Add<Lobby2>(root, "lobby2");
            GameObject go = lobby2.gameObject;
            main.lobby2 = lobby2;
            lobby2.mainScene = main;
            ScrollRect scroll = Add<ScrollRect>(go, "游戏列表");
            scroll.content = Add<RectTransform>(go, "游戏列表/Viewport/Content");
            lobby2.ScrollRect = scroll;
            main.ScrollRect = scroll;
            lobby2.btnLeft = Build.Button(go, "Left");
            lobby2.btnRight = Build.Button(go, "Right");
            main.btnLeft = lobby2.btnLeft;
            main.btnRight = lobby2.btnRight;
            main.EyeValue = Hide(Node(go, "EyeValue"));
            lobby2.EyeValue = main.EyeValue;
            lobby2.dropdownEyeValue = Dropdown(main.EyeValue, "Dropdown", lobby2, "OnEyeValueChange", "双眼", "右眼", "左眼");
            main.BLValue = Hide(Node(go, "BLValue"));
            lobby2.dropdownBLValue = Dropdown(main.BLValue, "Dropdown", lobby2, "OnBLValueChange", "1:0", "1:1", "1:2", "1:3", "3:1", "2:1", "0:1");

            GameObject unit = Hide(Node(go, "unitProto", typeof(GameUnit)));
            lobby2.unitProto = unit;
            Add<Image>(Build.Button(unit, "btnStar").gameObject, "Image");
            Build.Text(Build.Button(unit, "btnBlue").gameObject, "Text");
            Hide(Node(unit, "SelectBox", typeof(Image)));

            // The icon art: one Image per icon name of the scene list (Resources/Txt/scene).
            GameObject icons = Hide(Node(root, "Icons"));
            if (ApiDefaultJson.scene != null)
            {
                foreach (DictionaryEntry list in ApiDefaultJson.scene)
                {
                    ArrayList scenes = list.Value as ArrayList;
                    if (scenes == null)
                    {
                        continue;
                    }
                    foreach (object item in scenes)
                    {
                        Hashtable scene = item as Hashtable;
                        object icon = scene == null ? null : scene["iconName"] ?? scene["sceneName"];
                        if (icon != null && icons.transform.Find(icon.ToString()) == null)
                        {
                            // In this stub each icon under Icons holds a placeholder sprite named
                            // after the icon, where the real prefab holds the icon art; the Find
                            // check keeps a single node when several scenes share an icon name.
                            Node(icons, icon.ToString(), typeof(Image)).GetComponent<Image>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), icon.ToString());
                        }
                    }
                }
            }
        }

        private static Dropdown Dropdown(GameObject parent, string path, Object target, string method, params string[] options)
        {
            Dropdown dropdown = Add<Dropdown>(parent, path);
            foreach (string option in options)
            {
                dropdown.options.Add(new Dropdown.OptionData { text = option });
            }
            dropdown.captionText = Build.Text(dropdown.gameObject, "Label");
            if (target != null)
            {
                On(dropdown.gameObject, target, method);
            }
            return dropdown;
        }

        private static void BuildTop(GameObject root, MainScene main, GameObject sn)
        {
            Top top = Add<Top>(root, "top");
            GameObject go = top.gameObject;
            go.AddComponent<AudioSource>();
            main.top = go;
            top.mainScene = main;
            top.textUserName = Build.Text(go, "UserName");
            top.btnNotice = Build.Button(go, "Notice", top, "btnNoticClick").gameObject;
            top.btnHelp = Build.Button(go, "Help", top, "btnHelpClick").gameObject;
            top.btnWeb = Build.Button(go, "Web", top, "btnWebClick").gameObject;
            top.btnSetting = Build.Button(go, "Setting", top, "btnSetttingClick").gameObject;
            top.btnClose = Build.Button(go, "Close", top, "btnQuitClick").gameObject;
            top.btnLogout = Build.Button(go, "Logout", main, "OnLogoutClick").gameObject;
            top.face = Build.Button(go, "Face", top, "btnPersonalClick").gameObject;
            top.logoJalroTro = Build.Button(go, "LogoJalroTro", top, "btnLogoClick").gameObject;
            top.logoJalnoTia = Build.Button(go, "LogoJalnoTia", top, "btnLogoClick").gameObject;
            top.time = Build.Text(go, "Clock/Time").gameObject;
            Node(go, "DownLoading", typeof(Image), typeof(DownLoading));
            top.snPanel = sn;

            top.publicnotice = Hide(Node(go, "publicnotice"));
            Build.Text(top.publicnotice, "Text");
            Build.Button(top.publicnotice, "Close", top, "OnBtnCloseNotice");
            top.help = Hide(Node(go, "help"));
            Build.Button(top.help, "Telephone", top, "Help_TelephoneClick");
            Build.Button(top.help, "QQ", top, "Help_QQClick");
            Build.Button(top.help, "WeChat", top, "Help_WeChatClick");
            Build.Button(top.help, "WebSite", top, "Help_WebClick");
            Build.Button(top.help, "Close", top, "Help_CloseClick");
            top.helpLP = Hide(Node(go, "helpLP"));
            Build.Button(top.helpLP, "Close", top, "Help_CloseClick");

            GameObject setting = Hide(Node(go, "setting"));
            top.setting = setting;
            BuildSetting(setting.AddComponent<Setting>());
            Build.Button(setting, "Close", top, "OnBtnCloseSetting");

            GameObject personal = Hide(Node(go, "personal", typeof(PersonalPanel)));
            top.personal = personal;
            BuildPersonal(personal);
        }

        private static void BuildSetting(Setting setting)
        {
            GameObject go = setting.gameObject;
            foreach (string slider in new[] { "Sound_BG", "Sound_Sound", "Sound_Tips" })
            {
                Add<Slider>(go, slider);
            }
            Build.Button(go, "3DMode/HowToVR");
            Build.Text(go, "3DMode/HowToVR/Status");
            Build.Button(go, "3DMode/Close");
            Build.Button(go, "3DMode/Sure", setting, "OnSureClick");
            Hide(Node(go, "HowToVR"));
            Add<Scrollbar>(go, "HowToVR/Scroll View/Scrollbar Vertical");
            Build.Button(go, "HowToVR/Scroll View/Button_Up");
            Build.Button(go, "HowToVR/Scroll View/Button_Down");
            Build.Button(go, "HowToVR/Close");
            setting.dropdown_lang = Dropdown(go, "Language", setting, "Lang_OnValueChange");
            setting.dropdown_DrawLevel = Dropdown(go, "DrawLevel", setting, "Atlas_OnValueChange");
            setting.dropdown_RenderDevice = Dropdown(go, "RenderDevice", null, null);
            setting.btnEyeTracer = Build.Button(go, "EyeTracer", setting, "OnEyeTracerClick");
            setting.btnEyeSwitcher = Build.Button(go, "EyeSwitcher", setting, "OnEyeSwitcherClick");
            setting.titleLangCN = Node(go, "TitleLangCN");
            setting.titleLangEN = Node(go, "TitleLangEN");
            setting.ButtonLicenes = Node(go, "ButtonLicenes");
            setting.ButtonPolicy = Node(go, "ButtonPolicy");
            setting.ButtonSDK = Node(go, "ButtonSDK");
            Build.Button(go, "Reset", setting, "OnResetClick");
            Build.Button(go, "CheckColor", setting, "OnCheckColorClick");
        }

        // The personal centre: the account type, training records, check records and version pages
        // (the version page's two toggles switch between its update information and its licence).
        private static void BuildPersonal(GameObject go)
        {
            PersonalBasic basic = Add<PersonalBasic>(go, "Basic");
            basic.Text = Build.Text(basic.gameObject, "Text");

            TrainingRecordsPanel records = Hide(Node(go, "TrainingRecords", typeof(TrainingRecordsPanel))).GetComponent<TrainingRecordsPanel>();
            records.UpPage = Build.Button(records.gameObject, "UpPage", records, "OnUpPageClick");
            records.DownPage = Build.Button(records.gameObject, "DownPage", records, "OnDownPageClick");
            records.PageMax = Build.Text(records.gameObject, "PageMax");
            records.Content = Node(records.gameObject, "Content");
            records.Item = Hide(Node(records.gameObject, "Item"));
            foreach (string cell in new[] { "No", "Type", "Game", "Score", "LoginTime", "LogoutTime" })
            {
                Build.Text(records.Item, cell);
            }

            CheckRecordPanel checks = CheckRecordPanel(go, "CheckRecord");
            go.GetComponent<PersonalPanel>().CheckRecord = checks.gameObject;

            VersionInfo version = Hide(Node(go, "Version", typeof(VersionInfo))).GetComponent<VersionInfo>();
            version.license = Node(version.gameObject, "License");
            version.licenseCN = Build.Text(version.license, "TextCN");
            version.licenseEN = Add<TextMeshProUGUI>(version.license, "TextEN");
            version.UPContent = Hide(Node(version.gameObject, "UPContent"));
            version.upContent = Build.Text(version.UPContent, "Text");
            version.versionLine = Build.Text(version.gameObject, "VersionLine");
            On(Add<Toggle>(version.gameObject, "Toggle1").gameObject, version, "OnToggle1ValueChanged", true);
            On(Add<Toggle>(version.gameObject, "Toggle2").gameObject, version, "OnToggle2ValueChanged", true);

            GameObject[] pages = { basic.gameObject, records.gameObject, checks.gameObject, version.gameObject };
            foreach (GameObject page in pages)
            {
                // A tab shows its page and hides the others: one page at a time.
                Button tab = Build.Button(go, "Tabs/" + page.name, page, "SetActive", true);
                foreach (GameObject other in pages)
                {
                    if (other != page)
                    {
                        Build.On(tab.gameObject, other, "SetActive", false);
                    }
                }
            }
            Build.Button(go, "Close", go, "SetActive", false);
        }

        // lts_tetris: a canvas with the game, four sounds (drop, clear, option, background), the
        // cell prototype, the background and the help tips.
        private static void TetrisPrefab(GameObject root)
        {
            root.AddComponent<RectTransform>();
            root.AddComponent<Canvas>();
            CanvasScaler scaler = root.AddComponent<CanvasScaler>();
            for (int i = 0; i < 4; i++)
            {
                // In this stub the four AudioSource components are added without clips or other
                // settings.
                root.AddComponent<AudioSource>();
            }
            lts_tetris game = root.AddComponent<lts_tetris>();
            game.canvasScaler = scaler;
            game.bg = Add<SteroUI>(root, "BG");
            Add<Image>(root, "BG");
            game.prefab = Hide(Node(root, "Map/Cell", typeof(Image), typeof(SteroUI)));
            Build.Button(root, "Tips/Content/CloseHelpTipsBtn");
            Build.Button(root, "Tips/Content/CloseHelpTipsBtn1");
        }
    }
}

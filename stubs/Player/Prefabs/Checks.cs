// Part of the start (stubs/Player): the vision-check prefabs (visual acuity and contrast sensitivity,
// fusion, stereopsis, simultaneous perception and eye position) and the check records panel of the
// main scene, written as code: each holds its entry class and the objects its serialized fields and
// its code (Find, GetChild) name, with the inspector's button listeners. Blank placeholders fill the
// other fields.
using System;
using EyeYogaV2.Bahaviour;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace StandIn.Player
{
    public static partial class Prefabs
    {
        internal static void RegisterChecks()
        {
            // "visualchack" loads the prefab "visualchack1" (SceneManager.get_scene_path).
            Host.RegisterPrefab(ScenePath + "visualchack1.prefab", VisualCheckPrefab);
            Host.RegisterPrefab(ScenePath + "CSFcheck.prefab", VisualCheckPrefab);
            Host.RegisterPrefab(ScenePath + "fusioncheck.prefab", FusionCheckPrefab);
            Host.RegisterPrefab(ScenePath + "stereopsischeck.prefab", StereopsisCheckPrefab);
            Host.RegisterPrefab(ScenePath + "simultaneousvisioncheck.prefab", SimultaneousCheckPrefab);
            Host.RegisterPrefab(ScenePath + "eyepositioncheck.prefab", SimultaneousCheckPrefab);
        }

        /// <summary>A stereo UI element (seen by one eye or both, with its own offset).</summary>
        private static SteroUI Stereo(GameObject parent, string path)
        {
            GameObject go = Build.Node(parent, path, typeof(Image));
            go.GetComponent<Image>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), go.name);
            return go.AddComponent<SteroUI>();
        }

        private static Dropdown DistanceDropdown(GameObject parent, Component target, string method)
        {
            Dropdown dropdown = Build.Add<Dropdown>(parent, "Bar/Dropdown");
            dropdown.captionText = Build.Text(dropdown.gameObject, "Label");
            Build.On(dropdown.gameObject, target, method);
            return dropdown;
        }

        // visualchack / visualchack1 / CSFcheck: the tumbling-E chart and the Gabor patches.
        private static void VisualCheckPrefab(GameObject root)
        {
            root.AddComponent<RectTransform>();
            VisualCheckGame game = root.AddComponent<VisualCheckGame>();
            game.btnShuoMing = Build.Button(root, "Bar/BtnShuoMing", game, "BtnShuoMingClick");
            game.btnSkip = Build.Button(root, "Bar/BtnSkip", game, "BtnSkipClick");
            game.btnUp = Build.Button(root, "ECheck/Pad/BtnUp", game, "BtnUpClick");
            game.btnDown = Build.Button(root, "ECheck/Pad/BtnDown", game, "BtnDownClick");
            game.btnLeft = Build.Button(root, "ECheck/Pad/BtnLeft", game, "BtnLeftClick");
            game.btnRight = Build.Button(root, "ECheck/Pad/BtnRight", game, "BtnRightClick");
            game.dialogTips = Build.Node(root, "DialogTips");
            game.btnTips = Build.Button(root, "DialogTips/BtnTips", game, "BtnTipsClick");
            game.dialogChange = Build.Node(root, "DialogChange");
            game.btnChange = Build.Button(root, "DialogChange/BtnChange", game, "BtnChangeClick");
            game.textDialogChange = Build.Text(root, "DialogChange/Text");
            game.dialogFinish = Build.Node(root, "DialogFinish");
            game.textResult = Build.Text(root, "DialogFinish/TextResult");
            game.textRemain = Build.Text(root, "DialogFinish/TextRemain");
            game.btnBack = Build.Button(root, "DialogFinish/BtnBack", game, "OnBackClick").gameObject;
            game.btnReturn = Build.Button(root, "DialogFinish/BtnReturn", game, "BtnBackNowClick").gameObject;
            game.dropdown = DistanceDropdown(root, game, "OnCheckDistanceChange");
            game.ECheck = Build.Node(root, "ECheck");
            game.imgLeftE = Build.Add<Image>(root, "ECheck/LeftE");
            game.imgMiddleE = Build.Add<Image>(root, "ECheck/MiddleE");
            game.imgRightE = Build.Add<Image>(root, "ECheck/RightE");
            game.textValue1 = Build.Text(root, "ECheck/Value1");
            game.textValue2 = Build.Text(root, "ECheck/Value2");
            game.imgRight = Build.Add<Image>(root, "ECheck/Right");
            game.imgWrong = Build.Add<Image>(root, "ECheck/Wrong");
            Build.Hide(game.imgRight.gameObject);
            Build.Hide(game.imgWrong.gameObject);

            // The Gabor page: nine patches (each a button over a material the check sets), and two
            // markers whose distance is the panel's width on the screen.
            game.ObjGaborCheck = Build.Node(root, "GaborCheck");
            game.GaborCheck = game.ObjGaborCheck.AddComponent<GaborCheck>();
            game.txtCD = Build.Text(root, "GaborCheck/TextCD");
            game.textTipGabor = Build.Text(root, "GaborCheck/TextTip");
            string[] clicks = { "BtnGabor1Click", "BtnGabor2Click", "BtnGabor3Click", "BtnGabor4Click", "BtnGabor5Click", "BtnGabor6Click", "BtnGabor7Click", "BtnGabor8Click", "BtnGabor9Click" };
            GameObject[] patches = new GameObject[9];
            for (int i = 0; i < 9; i++)
            {
                Button patch = Build.Button(root, "GaborCheck/Panel/Gabor" + (i + 1), game, clicks[i]);
                patch.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
                patch.GetComponent<Image>().material = new Material(Shader.Find("Gabor")) { name = "Gabor" };
                game.gabors.Add(patch.GetComponent<Image>());
                patches[i] = patch.gameObject;
            }
            game.gabor1 = patches[0];
            game.gabor2 = patches[1];
            game.gabor3 = patches[2];
            game.gabor4 = patches[3];
            game.gabor5 = patches[4];
            game.gabor6 = patches[5];
            game.gabor7 = patches[6];
            game.gabor8 = patches[7];
            game.gabor9 = patches[8];
            game.point1 = Build.Node(root, "GaborCheck/Panel/Point1");
            game.point2 = Build.Node(root, "GaborCheck/Panel/Point2");
            game.point1.transform.position = new Vector3(-300, 0, 0);
            game.point2.transform.position = new Vector3(300, 0, 0);
            Build.Hide(game.ObjGaborCheck);

            game.GaborGraph = Graph(root, "GaborGraph");
            Build.On(game.GaborGraph.buttonClose.gameObject, game, "BtnCloseGraphClick");
        }

        /// <summary>The contrast-sensitivity graph: six points an eye (one a page of the test) and a line prototype.</summary>
        private static GaborGraph Graph(GameObject parent, string path)
        {
            GameObject go = Build.Node(parent, path);
            GaborGraph graph = go.AddComponent<GaborGraph>();
            graph.graph = Build.Hide(Build.Node(go, "Graph"));
            graph.container_left = Build.Node(go, "Graph/Left");
            graph.container_right = Build.Node(go, "Graph/Right");
            graph.proto_Line = Build.Hide(Build.Node(go, "Graph/Line", typeof(Image)));
            for (int i = 0; i < GaborCheck.CPDValues.Count; i++)
            {
                GameObject left = Build.Hide(Build.Node(go, "Graph/Left/Point" + i, typeof(Image)));
                GameObject right = Build.Hide(Build.Node(go, "Graph/Right/Point" + i, typeof(Image)));
                left.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 50, 0);
                right.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 50, 0);
                graph.PointsLeft.Add(left);
                graph.PointsRight.Add(right);
            }
            for (int i = 0; i < GaborCheck.CPDScale.Count; i++)
            {
                graph.CPDScaleLeft.Add(Build.Text(go, "Graph/Left/CPD" + i));
                graph.CPDScaleRight.Add(Build.Text(go, "Graph/Right/CPD" + i));
            }
            for (int i = 0; i < GaborCheck.CSFScale.Count; i++)
            {
                graph.CSFScaleLeft.Add(Build.Text(go, "Graph/Left/CSF" + i));
                graph.CSFScaleRight.Add(Build.Text(go, "Graph/Right/CSF" + i));
            }
            graph.buttonClose = Build.Button(go, "Graph/BtnCloseGraph", graph, "btnCloseClick");
            return graph;
        }

        // fusioncheck: divergence then convergence with a tumbling arrow on a stereo panel.
        private static void FusionCheckPrefab(GameObject root)
        {
            root.AddComponent<RectTransform>();
            FusionCheck check = root.AddComponent<FusionCheck>();
            check.Canvas2D = Build.Add<Canvas>(root, "Canvas2D");
            check.CanvasUI = Build.Add<Canvas>(root, "CanvasUI");
            check.SteroBG = Stereo(root, "Canvas2D/BG");
            check.SteroPanel = Stereo(root, "Canvas2D/Panel");
            check.SteroArrow = Stereo(root, "Canvas2D/Panel/Arrow");
            check.ImgMain = Build.Add<Image>(root, "Canvas2D/Main");
            check.ImgMain.material = new Material(Shader.Find("Fusion")) { name = "Fusion" };
            check.btnSkip = Build.Button(root, "CanvasUI/Bar/BtnSkip", check, "OnBarSkipClick");
            Build.Button(root, "CanvasUI/Bar/BtnExplain", check, "OnBarExplanClick");
            check.btnUp = Build.Button(root, "CanvasUI/Pad/BtnUp", check, "OnButtonUpClick");
            check.btnDown = Build.Button(root, "CanvasUI/Pad/BtnDown", check, "OnButtonDownClick");
            check.btnLeft = Build.Button(root, "CanvasUI/Pad/BtnLeft", check, "OnButtonLeftClick");
            check.BtnRight = Build.Button(root, "CanvasUI/Pad/BtnRight", check, "OnButtonRightClick");
            check.textVal = Build.Text(root, "CanvasUI/Bar/TextVal");
            check.textTips = Build.Text(root, "CanvasUI/Bar/TextTips");
            check.dialogTips = Build.Node(root, "CanvasUI/DialogTips");
            check.btnTips = Build.Button(root, "CanvasUI/DialogTips/BtnTips", check, "OnCloseExplanlClick").gameObject;
            check.dialogChange = Build.Node(root, "CanvasUI/DialogChange");
            check.textChangeType = Build.Text(root, "CanvasUI/DialogChange/Text");
            check.btnChange = Build.Button(root, "CanvasUI/DialogChange/BtnChange", check, "OnChangeTypeClick").gameObject;
            check.dialogFinish = Build.Node(root, "CanvasUI/DialogFinish");
            check.textResult = Build.Text(root, "CanvasUI/DialogFinish/TextResult");
            check.textRemian = Build.Text(root, "CanvasUI/DialogFinish/TextRemain");
            check.btnBack = Build.Button(root, "CanvasUI/DialogFinish/BtnBack", check, "OnBackClick").gameObject;
            check.btnReturn = Build.Button(root, "CanvasUI/DialogFinish/BtnReturn", check, "OnBackNowClick").gameObject;
            check.dropdown = DistanceDropdown(root.transform.Find("CanvasUI").gameObject, check, "OnDropdownChanged");
        }

        // stereopsischeck: a tumbling arrow in front of a random-dot background, coming closer to it.
        private static void StereopsisCheckPrefab(GameObject root)
        {
            root.AddComponent<RectTransform>();
            StereopsisCheck check = root.AddComponent<StereopsisCheck>();
            check.canvas2D = Build.Add<Canvas>(root, "Canvas2D");
            check.canvasScaler = Build.Add<CanvasScaler>(root, "Canvas2D");
            check.steroUIBG = Stereo(root, "Canvas2D/BG");
            check.steroUIArrow = Stereo(root, "Canvas2D/Arrow");
            check.randomPoint = Build.Add<RandomPoint>(root, "Canvas2D/RandomPoint");
            check.btnSkip = Build.Button(root, "CanvasUI/Bar/BtnSkip", check, "OnBarSkipClick");
            Build.Button(root, "CanvasUI/Bar/BtnExplain", check, "OnBarExplanClick");
            check.btnUp = Build.Button(root, "CanvasUI/Pad/BtnUp", check, "OnButtonUpClick");
            check.btnDown = Build.Button(root, "CanvasUI/Pad/BtnDown", check, "OnButtonDownClick");
            check.btnLeft = Build.Button(root, "CanvasUI/Pad/BtnLeft", check, "OnButtonLeftClick");
            check.BtnRight = Build.Button(root, "CanvasUI/Pad/BtnRight", check, "OnButtonRightClick");
            check.textVal = Build.Text(root, "CanvasUI/Bar/TextVal");
            check.dialogTips = Build.Node(root, "CanvasUI/DialogTips");
            check.btnTips = Build.Button(root, "CanvasUI/DialogTips/BtnTips", check, "OnCloseExplanlClick").gameObject;
            check.dialogFinish = Build.Node(root, "CanvasUI/DialogFinish");
            check.textResult = Build.Text(root, "CanvasUI/DialogFinish/TextResult");
            check.textRemian = Build.Text(root, "CanvasUI/DialogFinish/TextRemain");
            check.btnBack = Build.Button(root, "CanvasUI/DialogFinish/BtnBack", check, "OnBackClick").gameObject;
            check.btnReturn = Build.Button(root, "CanvasUI/DialogFinish/BtnReturn", check, "OnBackNowClick").gameObject;
            check.dropdown = DistanceDropdown(root.transform.Find("CanvasUI").gameObject, check, "OnDropdownChanged");
        }

        // simultaneousvisioncheck / eyepositioncheck: count the balls, whack the moles, then drag
        // the cross (one eye) onto the circle (the other eye).
        private static void SimultaneousCheckPrefab(GameObject root)
        {
            root.AddComponent<RectTransform>();
            root.AddComponent<AudioSource>();
            Simutaneousvisioncheck check = root.AddComponent<Simutaneousvisioncheck>();
            check.Canvas2D = Build.Add<Canvas>(root, "Canvas2D");
            check.CanvasUI = Build.Add<Canvas>(root, "CanvasUI");
            check.CanvasUI.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            check.Scaler = Build.Add<CanvasScaler>(root, "CanvasUI");
            check.Scaler.referenceResolution = new Vector2(1920, 1080);
            check.bgUI = Build.Node(root, "CanvasUI/BG");
            check.txtLeft = Build.Text(root, "CanvasUI/TextLeft");

            // Step 1: four balls and the answer buttons (2, 3, 4 or 5 balls).
            check.step4Circle = Build.Node(root, "Canvas2D/Step4Circle");
            check.circle1 = Stereo(check.step4Circle, "Circle1").gameObject;
            check.circle2 = Stereo(check.step4Circle, "Circle2").gameObject;
            check.circle3 = Stereo(check.step4Circle, "Circle3").gameObject;
            check.circle4 = Stereo(check.step4Circle, "Circle4").gameObject;
            check.step4CircleUI = Build.Node(root, "CanvasUI/Step4Circle");
            check.btnCircle2 = Build.Button(check.step4CircleUI, "Btn2", check, "State1_2Click").gameObject;
            check.btnCircle3 = Build.Button(check.step4CircleUI, "Btn3", check, "State1_3Click").gameObject;
            check.btnCircle4 = Build.Button(check.step4CircleUI, "Btn4", check, "State1_4Click").gameObject;
            check.btnCircle5 = Build.Button(check.step4CircleUI, "Btn5", check, "State1_5Click").gameObject;

            // Step 2: six holes, two mole prototypes (children 6 and 7) and the hammer; the hit
            // and miss sounds are the step's first and second AudioSource.
            check.stepHitMouse = Build.Node(root, "Canvas2D/StepHitMouse");
            check.stepHitMouse.AddComponent<AudioSource>();
            check.stepHitMouse.AddComponent<AudioSource>();
            check.stepHitMouseUI = Build.Node(root, "CanvasUI/StepHitMouse");
            for (int i = 0; i < 6; i++)
            {
                Build.Node(check.stepHitMouse, "Hole" + i);
                Build.Node(check.stepHitMouseUI, "Hole" + i);
            }
            for (int i = 0; i < 2; i++)
            {
                Build.Hide(Build.Node(check.stepHitMouse, "Mole" + i, typeof(Image), typeof(CircleCollider2D)));
            }
            check.cursor = Stereo(root, "Canvas2D/Hammer").GetComponent<RectTransform>();
            check.boomObj = Build.Hide(Build.Node(root, "CanvasUI/Boom", typeof(Image)));

            // Steps 4 to 6: the cross and the circle, the sure button and the result.
            check.stepEyePosition = Build.Node(root, "Canvas2D/StepEyePosition");
            check.circle = Stereo(check.stepEyePosition, "Circle").gameObject;
            check.cross = Stereo(check.stepEyePosition, "Cross").gameObject;
            Build.On(Build.Add<Button>(check.cross, "").gameObject, check, "OnCrossClick");
            check.stepEyePositionUI = Build.Node(root, "CanvasUI/StepEyePosition");
            check.btnShuoMing = Build.Button(check.stepEyePositionUI, "BtnShuoMing", check, "OnShuoMingClick");
            check.btnSure = Build.Button(check.stepEyePositionUI, "BtnSure", check, "OnSureClick");
            check.dropdown = DistanceDropdown(check.stepEyePositionUI, check, "OnDropdownChange");

            check.dialogTips = Build.Node(root, "CanvasUI/DialogTips");
            check.txtDialogTips = Build.Text(root, "CanvasUI/DialogTips/Text");
            check.btnTips = Build.Button(root, "CanvasUI/DialogTips/BtnTips", check, "OnDialogTipsClick").gameObject;
            check.dialogChange = Build.Node(root, "CanvasUI/DialogChange");
            check.txtDialogChange = Build.Text(root, "CanvasUI/DialogChange/Text");
            check.btnChange = Build.Button(root, "CanvasUI/DialogChange/BtnChange", check, "OnDialogChangeClick").gameObject;
            check.dialogFinish = Build.Node(root, "CanvasUI/DialogFinish");
            check.txtFinish = Build.Text(root, "CanvasUI/DialogFinish/TextFinish");
            check.txtRemain = Build.Text(root, "CanvasUI/DialogFinish/TextRemain");
            check.btnBack = Build.Button(root, "CanvasUI/DialogFinish/BtnBack", check, "OnBackClick").gameObject;
            check.btnReturn = Build.Button(root, "CanvasUI/DialogFinish/BtnReturn", check, "NowBackClick").gameObject;
        }

        /// <summary>
        /// The main scene's check records panel (inactive until its entry is clicked): the paged list
        /// of the user's checks from the server, each row with its detail (report) and Gabor buttons.
        /// </summary>
        internal static CheckRecordPanel CheckRecordPanel(GameObject parent, string path = "CheckRecordPanel")
        {
            GameObject go = Build.Node(parent, path);
            CheckRecordPanel panel = go.AddComponent<CheckRecordPanel>();
            panel.CheckLogUpPage = Build.Button(go, "BtnUpPage");
            panel.CheckLogDownPage = Build.Button(go, "BtnDownPage");
            panel.CheckLogPageMin = Build.Text(go, "PageMin");
            panel.CheckLogPageMax = Build.Text(go, "PageMax");
            panel.scroll_view = Build.Add<ScrollRect>(go, "Scroll");
            panel.Content = Build.Node(go, "Scroll/Content");
            // A row: Info/{OrderNum, VisionType, Time (the detail button), Detail, Gabor}.
            panel.Item = Build.Hide(Build.Node(go, "Item"));
            Build.Text(panel.Item, "Info/OrderNum");
            Build.Text(panel.Item, "Info/VisionType");
            Build.Node(panel.Item, "Info/Time", typeof(Text), typeof(Button));
            Build.Text(panel.Item, "Info/Detail");
            Build.Button(panel.Item, "Info/Gabor");
            panel.GaborGraph = Graph(go, "GaborGraph");
            panel.CheckReport = BuildCheckReport(go, "CheckReport");
            Build.Hide(go);
            return panel;
        }

        private static CheckReport BuildCheckReport(GameObject parent, string path)
        {
            GameObject go = Build.Node(parent, path);
            CheckReport report = go.AddComponent<CheckReport>();
            report.graph = Graph(go, "Graph");
            Build.Button(go, "BtnClose", report, "OnCloseClick");
            Build.Button(go, "BtnPrint", report, "OnPrintClick");
            Build.Hide(go);
            return report;
        }
    }
}

/*
 * Builds and switches the camera and canvas rig used for stereo display, keeping all settings in
 * static fields so other components can read and set them without a reference. Awake stores the
 * scene instance in _instance, and every static method goes through it, so Awake must run and Load
 * must be called before ApplyChange or any Change method. Load loads materials, creates render
 * textures, and builds a 2D rig and a 3D rig, each with a face camera and left and right eye
 * cameras, plus an underlay canvas. After that, callers set steroType, modelType and gameType and
 * call ApplyChange, which picks one camera path and sets CurrentCamera. Update then keeps the
 * underlay camera aligned with CurrentCamera, and ResetCamera puts transforms and flags back to
 * their defaults.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALLERO.Stero
{
    /// <summary>
    /// A single scene component that owns the camera objects, while the stereo settings live in
    /// static fields shared across the program.
    /// </summary>
    public class SteroController : MonoBehaviour
    {
        //主干数据
        public static int gameType = 0; //游戏客户端类型
        /// <summary>
        /// Fish is 1, so it takes the 2D path in every gameType check below.
        /// </summary>
        public static class Type { public const int Fish = 1; } //游戏客户端类型的取值
        /// <summary>
        /// SINGLE is 0, which is the value Load resets gameType to.
        /// </summary>
        public static class GameType { public const int SINGLE = 0; } //游戏客户端类型的取值（另一版本的名字）
        /// <summary>
        /// ApplyChange dispatches on this value. 0 is normal, 1 to 3 use the eye rig, 2 also adds
        /// the underlay camera, 4 uses the band camera, and 5 shows the normal camera with the
        /// underlay background. Other values switch no camera but still update colors and the
        /// model.
        /// </summary>
        public static int steroType = 0; //立体模式
        /// <summary>
        /// Passed with steroType to SteroColor.Change at the start of every ApplyChange.
        /// </summary>
        public static int modelType = 0; //模式类型 （0，Color 1，4B）
        public static int deviceType = 0; //0-非三方device 1-三方device
        public static class DeviceType { public const int Auto = 0; } //deviceType 的取值：非三方device
        /// <summary>
        /// The four values are 0 to 3 and are meant for modelType.
        /// </summary>
        public static class ModelType { public const int RedLeft = 0, BlueLeft = 1, RedLeftController = 2, BlueLeftController = 3; } //modelType 的取值：右蓝左红，右红左蓝，右绿左红，右红左绿
        public static string deviceName; //三方device名称
        public static float dpmm; //手机毫米与像素转换比例
        public static float mpw; //移动厘米与移动世界距离的转换比例
        public static float degree_delta; //视野夹角的比例
        public static float degree_fusion; //多重正色的转化线
        public static float degree_focus; //焦点夹角度数
        public static float degree_camera; //相机视野夹角度数
        public static float focus_z_mm; //焦点到人的距离
        public static float focus_z_world; //焦点到视轴的距离
        //------------------------
        //移动带3D参数
        public static int bandTime = 15;
        public static float bandWidth = 30;
        public static float bandAlpha = 0.5f;
        //多点视觉参数
        public static int pointSize = 2;
        //2D显隐朝向
        public static SteroSide steroSide;

        //竖橫設置
        public static bool UseUIObjectActive = false; //是否打开UI激活状态

        /// <summary>
        /// ResetCamera sets this, UseUIObjectActive and UseRLLable back to false.
        /// </summary>
        public static bool UseHalfMixer = false; //是否上下合并
        public static bool UseRLLable = false; //是否显示LR标签

        /// <summary>
        /// Load and SetUIScaleModel read this. ScaleWithScreenSize sets a 1920x1080 reference with
        /// match 0.5, and ConstantPixelSize only switches the mode. If it is never assigned, it
        /// holds the enum's first member, ConstantPixelSize.
        /// </summary>
        public static UnityEngine.UI.CanvasScaler.ScaleMode scaleModeUI; //UI缩放模式

        //------------------------
        public static List<AudioSource> audioSources = new List<AudioSource>();

        //------------------------
        public static float OrthographicSize = 5;

        //------------------------
        public static List<Stero2D> Container2D = new List<Stero2D>();
        /// <summary>
        /// CleanContainer empties both lists when the normal mode is applied. Only Container2D is
        /// walked by ChangeEye.
        /// </summary>
        public static List<Stero3D> Container3D = new List<Stero3D>();
        //------------------------

        public static float rtScale = 1;

        //相机--------
        public GameObject cameraNormal;
        public GameObject thirdParty;
        /// <summary>
        /// Created by EnableCameraBand for mode 4 and destroyed by DestoryCamera at the start of
        /// every ApplyChange, so at most one band camera stays across mode changes.
        /// </summary>
        private GameObject cameraBand;
        /// <summary>
        /// ResetCamera deactivates this light's GameObject.
        /// </summary>
        public Light directionalLight;
        //UI--------------
        public Canvas CanvasUnderlay;
        /// <summary>
        /// ResetCamera destroys both labels when they exist.
        /// </summary>
        private GameObject LabelR;
        private GameObject LabelL;
        //---------------
        public static SteroController _instance;

        /// <summary>
        /// ApplyChange raises this by one on each call, so it counts mode changes. It starts at 0
        /// and is not reset by Load or ResetCamera.
        /// </summary>
        internal static int updateID = 0;

        //2D-------------------------
        //2D总控制
        internal GameObject camera2D;
        //眼-------
        internal GameObject camera2DLeft;
        /// <summary>
        /// The two eye cameras sit at the face camera's local origin. ResetCamera puts them back
        /// there, with zero rotation.
        /// </summary>
        internal GameObject camera2DRight;
        //背景相机--------
        internal GameObject cameraUnderLay;
        //UI--------
        public GameObject Zero;
        /// <summary>
        /// The left and right canvases render in ScreenSpaceCamera mode through whichever eye
        /// cameras ChangeMode123 assigns to them.
        /// </summary>
        internal Canvas CanvasLeft;
        internal Canvas CanvasRight;
        /// <summary>
        /// The parent for spawned content. CleanContainer destroys its children when the normal
        /// mode is applied.
        /// </summary>
        internal GameObject Container;

        //3D-------------------------
        //3D总控制
        internal GameObject camera3D;
        //眼-------
        internal GameObject camera3DLeft;
        /// <summary>
        /// The 3D eye cameras get no target texture in Load, so when active they draw straight to
        /// the screen.
        /// </summary>
        internal GameObject camera3DRight;

        //LightYacht深度插入
        public Canvas LY3DCanvas;
        public UnityEngine.UI.RawImage LY3DRawImage;
        public Camera LY3DCamera;
        public Texture LY3DTexture;

        //--------------材质球-----------------
        internal static Material Mat2D01;
        internal static Material Mat2D02;
        internal static Material Mat2D03;
        internal static Material Mat3DLine;
        internal static Material Mat3DRandom;
        internal static Material MatCameraBlend01;
        internal static Material MatCameraBlend02;
        internal static Material MatCameraBlend03;
        internal static Material MatGabor;
        /// <summary>
        /// GetMaterial hands this out for the name "E", and MatGabor for "Gabor".
        /// </summary>
        internal static Material MaterialE;

        /// <summary>
        /// Filled by Load in a fixed order: 0 FullScreenFlash, 1 Grid, 2 ColBand, 3 RowBand, 4
        /// RotateBand, 5 CircleBand, 6 Diamond, 7 Square.
        /// </summary>
        public static List<Material> materialsBG;
        /// <summary>
        /// Filled in the same order as materialsBG, so index i in both lists refers to the same
        /// pattern name. For example, index 4 is RotateBand in each.
        /// </summary>
        public static List<Material> materialsCamera;

        /// <summary>
        /// The three textures are sized to the screen when Load runs. The 2D eye cameras render
        /// into rtLeft and rtRight, and the underlay camera renders into rtUnderLay.
        /// </summary>
        internal static RenderTexture rtLeft;
        internal static RenderTexture rtRight;
        internal static RenderTexture rtUnderLay;

        /// <summary>
        /// Load adds three colors only when this list is null. An existing list, even an empty one,
        /// is kept as it is.
        /// </summary>
        public static List<Color> colorCamera;

        /// <summary>
        /// ResetCamera sets this back to 0.
        /// </summary>
        public static int MatStartIndex = 0;

        //---------------
        internal static Sprite BandSprite;
        //---------------
        public static Canvas GameCanvas;
        /// <summary>
        /// The camera that is currently rendering. Each Change method sets it. Update copies its
        /// pose to the underlay camera, and UseUnderlayBG uses it as the canvas camera. ChangeNone
        /// and ResetCamera set it to null.
        /// </summary>
        public static Camera CurrentCamera;

        /// <summary>
        /// Every static method dereferences _instance, so calling any of them before this runs
        /// throws a NullReferenceException.
        /// </summary>
        void Awake()
        {
            _instance = this;
        }
        // Use this for initialization
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {
            // The underlay camera exists only after ChangeMode123 runs with steroType 2. Each
            // frame it copies the current camera's position and projection so rtUnderLay lines up
            // with what is on screen. Rotation is not copied.
            if (CurrentCamera != null)
            {
                if (cameraUnderLay != null)
                {
                    cameraUnderLay.transform.position = CurrentCamera.transform.position;
                    cameraUnderLay.GetComponent<Camera>().orthographic = CurrentCamera.GetComponent<Camera>().orthographic;
                    cameraUnderLay.GetComponent<Camera>().orthographicSize = CurrentCamera.GetComponent<Camera>().orthographicSize;
                }
            }
        }

        /// <summary>
        /// Needs cameraNormal to be assigned and to carry a Camera and an AudioSource, because
        /// later lines call GetComponent on it. Each call creates new rigs, textures and canvases,
        /// and appends three more entries to audioSources. The material lists are reused once they
        /// are filled.
        /// </summary>
        public void Load()
        {
            steroType = 0;
            gameType = 0;

            // The color pair array is built here, before any ApplyChange calls SteroColor.Change.
            SteroColor.BuildColorPairArray();

            //加载特殊材质球
            Mat2D01 = Resources.Load<Material>("Material/common/Stero2D01");
            Mat2D02 = Resources.Load<Material>("Material/common/Stero2D02");
            Mat2D03 = Resources.Load<Material>("Material/common/Stero2D03");

            MatCameraBlend01 = Resources.Load<Material>("Material/common/CameraBlend01");
            MatCameraBlend02 = Resources.Load<Material>("Material/common/CameraBlend02");
            MatCameraBlend03 = Resources.Load<Material>("Material/common/CameraBlend03");

            Mat3DLine = Resources.Load<Material>("Material/common/SteroLine");
            MaterialE = Resources.Load<Material>("Material/common/SteroE");
            Mat3DRandom = Resources.Load<Material>("Material/common/SteroRandom");

            MatGabor = Resources.Load<Material>("Material/garbor");

            // The guard lets a repeated Load keep the existing list instead of loading the
            // materials again.
            if (materialsBG == null || materialsBG.Count == 0)
            {
                materialsBG = new List<Material>();

                Material BG01 = Resources.Load<Material>("Material/camera/EyeYoga_CircleBand");
                Material BG02 = Resources.Load<Material>("Material/camera/EyeYoga_ColBand");
                Material BG03 = Resources.Load<Material>("Material/camera/EyeYoga_Diamond");
                Material BG04 = Resources.Load<Material>("Material/camera/EyeYoga_FullScreenFlash");
                Material BG05 = Resources.Load<Material>("Material/camera/EyeYoga_Grid");
                Material BG06 = Resources.Load<Material>("Material/camera/EyeYoga_RotateBand");
                Material BG07 = Resources.Load<Material>("Material/camera/EyeYoga_RowBand");
                Material BG08 = Resources.Load<Material>("Material/camera/EyeYoga_Square");

                // The order of these Add calls fixes the index of each pattern, and
                // materialsCamera below must follow the same order.
                materialsBG.Add(BG04);
                materialsBG.Add(BG05);
                materialsBG.Add(BG02);
                materialsBG.Add(BG07);
                materialsBG.Add(BG06);
                materialsBG.Add(BG01);
                materialsBG.Add(BG03);
                materialsBG.Add(BG08);

                // Resources.Load returns the shared asset, so SetFloat changes the value for every
                // renderer using these materials. Only CircleBand and RotateBand get a _Delta
                // value.
                BG01.SetFloat("_Delta", 0.03f);
                BG06.SetFloat("_Delta", 0.02f);
            }

            if (materialsCamera == null || materialsCamera.Count == 0)
            {
                materialsCamera = new List<Material>();

                Material CAMERA01 = Resources.Load<Material>("Material/camera/Camera_CircleBand");
                Material CAMERA02 = Resources.Load<Material>("Material/camera/Camera_ColBand");
                Material CAMERA03 = Resources.Load<Material>("Material/camera/Camera_Diamond");
                Material CAMERA04 = Resources.Load<Material>("Material/camera/Camera_FullScreenFlash");
                Material CAMERA05 = Resources.Load<Material>("Material/camera/Camera_Grid");
                Material CAMERA06 = Resources.Load<Material>("Material/camera/Camera_RotateBand");
                Material CAMERA07 = Resources.Load<Material>("Material/camera/Camera_RowBand");
                Material CAMERA08 = Resources.Load<Material>("Material/camera/Camera_Square");

                materialsCamera.Add(CAMERA04);
                materialsCamera.Add(CAMERA05);
                materialsCamera.Add(CAMERA02);
                materialsCamera.Add(CAMERA07);
                materialsCamera.Add(CAMERA06);
                materialsCamera.Add(CAMERA01);
                materialsCamera.Add(CAMERA03);
                materialsCamera.Add(CAMERA08);

                CAMERA01.SetFloat("_Delta", 0.03f);
                CAMERA06.SetFloat("_Delta", 0.02f);
            }

            // Unlike the two material lists, this check looks only for null.
            if (colorCamera == null)
            {
                colorCamera = new List<Color>();

                colorCamera.Add(new Color(1.0f, 0.3411f, 0.3411f));
                colorCamera.Add(new Color(0, 1.0f, 0.0f));
                colorCamera.Add(new Color(1.0f, 0.0f, 1.0f));
            }

            // The screen size is read once, so all three render textures stay at the resolution
            // the screen had when Load was called.
            int width = Screen.width;
            int height = Screen.height;

            // Each texture gets a 24-bit depth buffer so the cameras can depth-test while
            // rendering into it.
            rtLeft = new RenderTexture(width, height, 24);
            rtRight = new RenderTexture(width, height, 24);
            rtUnderLay = new RenderTexture(width, height, 24);

            rtLeft.name = "rtLeft";
            // The textures use bilinear filtering, clamp wrapping and no mipmaps. Clamp keeps
            // samples at the border from wrapping to the opposite edge.
            rtLeft.anisoLevel = 1;
            rtLeft.autoGenerateMips = false;
            rtLeft.filterMode = FilterMode.Bilinear;
            rtLeft.wrapMode = TextureWrapMode.Clamp;


            rtRight.name = "rtRight";
            rtRight.anisoLevel = 1;
            rtRight.autoGenerateMips = false;
            rtRight.filterMode = FilterMode.Bilinear;
            rtRight.wrapMode = TextureWrapMode.Clamp;


            rtUnderLay.name = "rtUnderLay";
            rtUnderLay.anisoLevel = 1;
            rtUnderLay.autoGenerateMips = false;
            rtUnderLay.filterMode = FilterMode.Bilinear;
            rtUnderLay.wrapMode = TextureWrapMode.Clamp;

            // Created only once: a blank texture the size of the screen, turned into a sprite with
            // its pivot at the center.
            if (BandSprite == null)
            {
                Texture2D texture = new Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height);
                BandSprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }

            // A mask of 0 culls every layer, so the 2D and 3D face cameras draw nothing themselves
            // and only their eye children draw.
            int maskDef = 0;
            // Each 2D eye sees its own eye layer plus the shared canvas2d layer, so content on
            // canvas2d appears in both eyes. The 3D eyes below pair Default with their own eye
            // layer.
            int maskLeft = LayerMask.GetMask(new string[] { "leftEye", "canvas2d" });
            int maskRight = LayerMask.GetMask(new string[] { "rightEye", "canvas2d" });
            int maskGLeft = LayerMask.GetMask(new string[] { "Default", "leftEye" });
            int maskGRight = LayerMask.GetMask(new string[] { "Default", "rightEye" });
            int maskUnderlay = LayerMask.GetMask(new string[] { "underlay" });

            //--------------------2D-------------------------
            camera2D = new GameObject();
            camera2D.name = "camera2D";
            camera2D.transform.SetParent(this.transform);
            // The 2D rig sits 5 units back on z, the same value ResetCamera restores.
            camera2D.transform.localPosition = new Vector3(0, 0, -5);


            camera2D.AddComponent<Camera>();
            camera2D.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            camera2D.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);
            camera2D.GetComponent<Camera>().orthographic = true;
            camera2D.GetComponent<Camera>().orthographicSize = 5;
            camera2D.GetComponent<Camera>().cullingMask = maskDef;

            // The AudioListener and AudioSource on each rig are only heard while that rig's
            // GameObject is active, and the Change methods keep only one rig active at a time.
            camera2D.AddComponent<AudioListener>();
            camera2D.AddComponent<AudioSource>();
            camera2D.AddComponent<Stero2DController>();

            camera2DLeft = new GameObject();
            camera2DLeft.name = "cameraLeft";
            camera2DLeft.transform.SetParent(camera2D.transform);
            camera2DLeft.transform.localPosition = new Vector3(0, 0, 0);

            camera2DLeft.AddComponent<Camera>();
            camera2DLeft.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            camera2DLeft.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);
            camera2DLeft.GetComponent<Camera>().orthographic = true;
            camera2DLeft.GetComponent<Camera>().orthographicSize = 5;
            camera2DLeft.GetComponent<Camera>().cullingMask = maskLeft;
            // The eye cameras render off screen into rtLeft and rtRight rather than to the
            // display.
            camera2DLeft.GetComponent<Camera>().targetTexture = rtLeft;


            camera2DRight = new GameObject();
            camera2DRight.name = "cameraRight";
            camera2DRight.transform.SetParent(camera2D.transform);
            camera2DRight.transform.localPosition = new Vector3(0, 0, 0);

            camera2DRight.AddComponent<Camera>();
            camera2DRight.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            camera2DRight.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);
            camera2DRight.GetComponent<Camera>().orthographic = true;
            camera2DRight.GetComponent<Camera>().orthographicSize = 5;
            camera2DRight.GetComponent<Camera>().cullingMask = maskRight;
            camera2DRight.GetComponent<Camera>().targetTexture = rtRight;

            // The controller is wired to the face camera and both eye cameras here, right after
            // they exist.
            Stero2DController c2d02 = camera2D.GetComponent<Stero2DController>();
            c2d02.cameraFace = camera2D.GetComponent<Camera>();
            c2d02.cameraLeft = camera2DLeft.GetComponent<Camera>();
            c2d02.cameraRight = camera2DRight.GetComponent<Camera>();

            GameObject goCCanvasLeft = new GameObject();
            goCCanvasLeft.name = "CanvasLeft";
            // The canvas layers match the eye masks, so each canvas is culled by the opposite
            // eye's camera.
            goCCanvasLeft.layer = LayerMask.NameToLayer("leftEye");
            goCCanvasLeft.transform.SetParent(camera2D.transform);
            goCCanvasLeft.AddComponent<Canvas>();
            goCCanvasLeft.AddComponent<UnityEngine.UI.CanvasScaler>();


            GameObject goCCanvasRight = new GameObject();
            goCCanvasRight.name = "CanvasRight";
            goCCanvasRight.layer = LayerMask.NameToLayer("rightEye");
            goCCanvasRight.transform.SetParent(camera2D.transform);
            goCCanvasRight.AddComponent<Canvas>();
            goCCanvasRight.AddComponent<UnityEngine.UI.CanvasScaler>();


            this.CanvasLeft = goCCanvasLeft.GetComponent<Canvas>();
            // The canvases sit 500 units in front of their eye cameras. That is inside the default
            // far clip of 1000 and in front of the underlay canvas at 900.
            CanvasLeft.planeDistance = 500f;
            CanvasLeft.renderMode = RenderMode.ScreenSpaceCamera;
            CanvasLeft.worldCamera = camera2DLeft.GetComponent<Camera>();

            this.CanvasRight = goCCanvasRight.GetComponent<Canvas>();
            CanvasRight.planeDistance = 500f;
            CanvasRight.renderMode = RenderMode.ScreenSpaceCamera;
            CanvasRight.worldCamera = camera2DRight.GetComponent<Camera>();

            //深度
            camera2DLeft.transform.SetSiblingIndex(0);
            camera2DRight.transform.SetSiblingIndex(1);
            goCCanvasLeft.transform.SetSiblingIndex(2);
            goCCanvasRight.transform.SetSiblingIndex(3);

            //设置canvas比例
            if (scaleModeUI == UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize)
            {
                // Looking up the scaler and then the Canvas returns the same canvas, since both
                // are on one GameObject.
                Canvas aCanvas = CanvasLeft.GetComponent<UnityEngine.UI.CanvasScaler>().GetComponent<Canvas>();
                {
                    UnityEngine.UI.CanvasScaler canvasScaler = aCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
                    canvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
                    canvasScaler.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
                    canvasScaler.referenceResolution = new Vector2(1920, 1080);
                    canvasScaler.matchWidthOrHeight = 0.5f;
                }

                Canvas bCanvas = CanvasRight.GetComponent<UnityEngine.UI.CanvasScaler>().GetComponent<Canvas>();
                {
                    UnityEngine.UI.CanvasScaler canvasScaler = bCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
                    canvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
                    canvasScaler.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
                    canvasScaler.referenceResolution = new Vector2(1920, 1080);
                    canvasScaler.matchWidthOrHeight = 0.5f;
                }
            }

            //--------------------3D-------------------------
            camera3D = new GameObject();
            camera3D.name = "camera3D";
            camera3D.transform.SetParent(this.transform);
            camera3D.transform.localPosition = new Vector3(0, 0, 0);

            camera3D.AddComponent<Camera>();
            camera3D.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            camera3D.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);
            camera3D.GetComponent<Camera>().orthographic = true;
            camera3D.GetComponent<Camera>().orthographicSize = 15;
            camera3D.GetComponent<Camera>().cullingMask = maskDef;

            camera3D.AddComponent<AudioListener>();
            camera3D.AddComponent<AudioSource>();
            camera3D.AddComponent<Stero3DController>();

            camera3DLeft = new GameObject();
            camera3DLeft.name = "cameraLeft";
            camera3DLeft.transform.SetParent(camera3D.transform);
            camera3DLeft.transform.localPosition = new Vector3(0, 0, 0);

            camera3DLeft.AddComponent<Camera>();
            camera3DLeft.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            camera3DLeft.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);
            camera3DLeft.GetComponent<Camera>().orthographic = true;
            camera3DLeft.GetComponent<Camera>().orthographicSize = 15;
            camera3DLeft.GetComponent<Camera>().cullingMask = maskGLeft;

            camera3DRight = new GameObject();
            camera3DRight.name = "cameraRight";
            camera3DRight.transform.SetParent(camera3D.transform);
            camera3DRight.transform.localPosition = new Vector3(0, 0, 0);

            camera3DRight.AddComponent<Camera>();
            camera3DRight.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            camera3DRight.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);
            camera3DRight.GetComponent<Camera>().orthographic = true;
            camera3DRight.GetComponent<Camera>().orthographicSize = 15;
            camera3DRight.GetComponent<Camera>().cullingMask = maskGRight;

            // The 3D controller is wired the same way as the 2D one. SetPupillary, SetViewZ and
            // SetDegree later reach this component.
            Stero3DController c3d02 = camera3D.GetComponent<Stero3DController>();
            c3d02.cameraFace = camera3D.GetComponent<Camera>();
            c3d02.cameraLeft = camera3DLeft.GetComponent<Camera>();
            c3d02.cameraRight = camera3DRight.GetComponent<Camera>();


            //---------------------------------
            GameObject Container = new GameObject();
            Container.name = "Container";
            Container.transform.SetParent(this.transform);
            Container.transform.localPosition = new Vector3(0, 0, 0);
            this.Container = Container;


            //---------Canvas轉換-------------
            GameObject goCCanvasUnderlay = new GameObject();
            goCCanvasUnderlay.name = "CanvasUnderLay";
            goCCanvasUnderlay.transform.SetParent(this.transform);
            goCCanvasUnderlay.AddComponent<Canvas>();
            goCCanvasUnderlay.AddComponent<UnityEngine.UI.CanvasScaler>();

            this.CanvasUnderlay = goCCanvasUnderlay.GetComponent<Canvas>();
            CanvasUnderlay.planeDistance = 900f;
            CanvasUnderlay.renderMode = RenderMode.ScreenSpaceCamera;

            // The underlay canvas starts out drawn by cameraNormal. UseUnderlayBG later moves it
            // to CurrentCamera.
            CanvasUnderlay.worldCamera = cameraNormal.GetComponent<Camera>();

            //UnderLay
            GameObject goBG = new GameObject();
            goBG.name = "ImageBG";
            goBG.transform.SetParent(goCCanvasUnderlay.transform);
            goBG.transform.localPosition = new Vector3(0, 0, 0);
            goBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            goBG.AddComponent<RectTransform>();
            goBG.AddComponent<UnityEngine.UI.Image>();
            goBG.AddComponent<SteroUnderlayBG>();

            goBG.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            goBG.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            goBG.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            goBG.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

            // The underlay canvas keeps one screen pixel per UI unit, whatever scaleModeUI is set
            // to.
            goCCanvasUnderlay.GetComponent<UnityEngine.UI.CanvasScaler>().uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ConstantPixelSize;

            // These calls fix the order of these objects among their siblings in the hierarchy.
            cameraNormal.transform.SetSiblingIndex(0);
            camera2D.transform.SetSiblingIndex(3);
            camera3D.transform.SetSiblingIndex(4);
            Container.transform.SetSiblingIndex(5);
            CanvasUnderlay.transform.SetSiblingIndex(6);

            // The starting state matches steroType 0: the normal camera is on, and both rigs and
            // the underlay canvas are off.
            cameraNormal.SetActive(true);
            //临时隐藏
            camera2D.SetActive(false);
            camera3D.SetActive(false);
            CanvasUnderlay.gameObject.SetActive(false);

            CurrentCamera = cameraNormal.GetComponent<Camera>();

            // audioSources index 0 is the normal camera, 1 is the 2D rig and 2 is the 3D rig, for
            // the first Load call.
            audioSources.Add(cameraNormal.GetComponent<AudioSource>());
            audioSources.Add(camera2D.GetComponent<AudioSource>());
            audioSources.Add(camera3D.GetComponent<AudioSource>());

            // With playOnAwake off, activating a rig does not start its clip on its own.
            cameraNormal.GetComponent<AudioSource>().playOnAwake = false;
            camera2D.GetComponent<AudioSource>().playOnAwake = false;
            camera3D.GetComponent<AudioSource>().playOnAwake = false;
        }
        /// <summary>
        /// Replaces any previous band camera. A mask of -1 renders every layer, and with no target
        /// texture the camera draws to the screen. Band2D uses the current OrthographicSize, Band3D
        /// uses a perspective view with a 60 degree field of view, and any other value leaves the
        /// camera's default projection.
        /// </summary>
        private void EnableCameraBand(SteroCamera steroCamera)
        {

            if (cameraBand != null)
            {
                // Destroy takes effect at the end of the frame, so the old and new band cameras
                // both exist until then.
                GameObject.Destroy(cameraBand.gameObject);
            }


            int maskDef = -1;

            cameraBand = new GameObject();
            cameraBand.name = "cameraBand";
            cameraBand.transform.SetParent(this.transform);
            cameraBand.transform.localPosition = new Vector3(0, 0, -5);

            cameraBand.AddComponent<Camera>();
            cameraBand.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            cameraBand.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);

            cameraBand.GetComponent<Camera>().cullingMask = maskDef;

            cameraBand.AddComponent<CameraBand>();
            cameraBand.AddComponent<AudioListener>();
            cameraBand.AddComponent<AudioSource>();

            if (steroCamera == SteroCamera.Band2D)
            {
                cameraBand.GetComponent<Camera>().orthographic = true;
                cameraBand.GetComponent<Camera>().orthographicSize = SteroController.OrthographicSize;

            }
            else if (steroCamera == SteroCamera.Band3D)
            {
                cameraBand.GetComponent<Camera>().orthographic = false;
                cameraBand.GetComponent<Camera>().fieldOfView = 60;
            }

        }
        /// <summary>
        /// Creates a camera that renders only the underlay layer into rtUnderLay. Update then keeps
        /// it on the position and projection of CurrentCamera.
        /// </summary>
        private void EnableCameraUnderlay()
        {
            if (cameraUnderLay != null)
            {
                GameObject.Destroy(cameraUnderLay.gameObject);
            }

            int maskDef = LayerMask.GetMask(new string[] { "underlay" });

            cameraUnderLay = new GameObject();
            cameraUnderLay.name = "cameraUnderLay";
            cameraUnderLay.transform.SetParent(this.transform);
            cameraUnderLay.transform.localPosition = new Vector3(0, 0, -5);

            cameraUnderLay.AddComponent<Camera>();
            cameraUnderLay.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            cameraUnderLay.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 0);
            cameraUnderLay.GetComponent<Camera>().orthographic = true;
            cameraUnderLay.GetComponent<Camera>().orthographicSize = 5;

            cameraUnderLay.GetComponent<Camera>().cullingMask = maskDef;

            cameraUnderLay.GetComponent<Camera>().targetTexture = rtUnderLay;
        }
        /// <summary>
        /// Setting both fields to null after destroying them lets Update, SetOrthographicSize and
        /// ResetCamera skip the cameras through their null checks.
        /// </summary>
        private void DestoryCamera()
        {
            if (cameraBand != null)
            {
                GameObject.Destroy(cameraBand.gameObject);
                cameraBand = null;
            }
            if (cameraUnderLay != null)
            {
                GameObject.Destroy(cameraUnderLay.gameObject);
                cameraUnderLay = null;
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive. Any other name returns null.
        /// </summary>
        public static Material GetMaterial(string name)
        {
            if (name == "E")
            {
                return MaterialE;
            }
            else if (name == "Gabor")
            {
                return MatGabor;
            }
            return null;
        }
        /// <summary>
        /// Only Stero2D items are updated; Container3D is not touched.
        /// </summary>
        public static void ChangeEye()
        {
            foreach (var item in Container2D)
            {
                item.steroSide = SteroController.steroSide;
            }
        }

        //切换到当前渲染模式
        public static void ApplyChange()
        {
            // Removes the band and underlay cameras first, so each mode starts without leftovers.
            // ChangeMode4 and ChangeMode123 create again only what they need.
            SteroController._instance.DestoryCamera();

            // Colors and updateID change before the camera switch, even for steroType values that
            // match no case below.
            SteroColor.Change(SteroController.steroType, SteroController.modelType);

            SteroController.updateID += 1;

            // Cases 1 to 3 share the eye rig path. Inside it, steroType 2 also creates the
            // underlay camera.
            switch (SteroController.steroType)
            {
                case 0:
                    ChangeNormal();
                    break;
                case 1:
                    ChangeMode123();
                    break;
                case 2:
                    ChangeMode123();
                    break;
                case 3:
                    ChangeMode123();
                    break;
                case 4:
                    ChangeMode4();
                    break;
                case 5:
                    ChangeMode5();
                    break;
            }

            // Example: steroType 2 with gameType 1 destroys the extra cameras, updates the colors,
            // raises updateID, turns on camera2D and the underlay camera, and then refreshes
            // Stero2DController's model. A gameType outside 0 to 2 skips this refresh.
            if (gameType == 0 || gameType == 1)
            {
                Stero2DController.ChangeModel();
            }
            else if (gameType == 2)
            {
                Stero3DController.ChangeModel();
            }
        }
        /// <summary>
        /// Turns off the normal camera and activates one rig according to gameType, pointing the
        /// eye canvases at that rig's eye cameras.
        /// </summary>
        public static void ChangeMode123()
        {
            // Applies scaleModeUI again on each switch, so a change made after Load takes effect
            // here.
            _instance.SetUIScaleModel();

            _instance.cameraNormal.SetActive(false);

            if (gameType == 0 || gameType == 1)
            {
                _instance.camera2D.SetActive(true);
                _instance.camera3D.SetActive(false);

                _instance.CanvasLeft.worldCamera = _instance.camera2DLeft.GetComponent<Camera>();
                _instance.CanvasRight.worldCamera = _instance.camera2DRight.GetComponent<Camera>();

                _instance.CanvasLeft.planeDistance = 500f;
                _instance.CanvasRight.planeDistance = 500f;


                // Only the 2D branch moves GameCanvas onto the rig's face camera.
                if (GameCanvas != null)
                {
                    GameCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                    GameCanvas.worldCamera = _instance.camera2D.GetComponent<Camera>();
                }


                CurrentCamera = _instance.camera2D.GetComponent<Camera>();
            }
            else if (gameType == 2)
            {
                _instance.camera2D.SetActive(false);
                _instance.camera3D.SetActive(true);

                _instance.CanvasLeft.worldCamera = _instance.camera3DLeft.GetComponent<Camera>();
                _instance.CanvasRight.worldCamera = _instance.camera3DRight.GetComponent<Camera>();

                _instance.CanvasLeft.planeDistance = 500f;
                _instance.CanvasRight.planeDistance = 500f;

                CurrentCamera = _instance.camera3D.GetComponent<Camera>();
            }

            // Only steroType 2 gets the underlay camera, which Update then keeps aligned with
            // CurrentCamera.
            if (steroType == 2)
            {
                _instance.EnableCameraUnderlay();
            }
        }
        /// <summary>
        /// Both rigs and the normal camera are turned off, leaving the band camera as the only
        /// camera created here for this mode.
        /// </summary>
        public static void ChangeMode4()
        {
            _instance.cameraNormal.SetActive(false);

            _instance.camera2D.SetActive(false);
            _instance.camera3D.SetActive(false);

            if (gameType == 0 || gameType == 1)
            {
                _instance.EnableCameraBand(SteroCamera.Band2D);
            }
            else if (gameType == 2)
            {
                _instance.EnableCameraBand(SteroCamera.Band3D);
            }

            // GameCanvas is drawn by the band camera, so it stays visible when every other camera
            // is off.
            if (GameCanvas != null)
            {
                GameCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                GameCanvas.worldCamera = _instance.cameraBand.GetComponent<Camera>();
            }

            CurrentCamera = _instance.cameraBand.GetComponent<Camera>();
        }
        /// <summary>
        /// CurrentCamera is set before UseUnderlayBG, because UseUnderlayBG reads CurrentCamera as
        /// the underlay canvas camera.
        /// </summary>
        public static void ChangeMode5()
        {
            _instance.cameraNormal.SetActive(true);

            _instance.camera2D.SetActive(false);
            _instance.camera3D.SetActive(false);


            if (GameCanvas != null)
            {
                GameCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                GameCanvas.worldCamera = _instance.cameraNormal.GetComponent<Camera>();
            }

            CurrentCamera = _instance.cameraNormal.GetComponent<Camera>();

            UseUnderlayBG();
        }
        /// <summary>
        /// ApplyChange does not call this. With CurrentCamera null, Update stops moving the
        /// underlay camera.
        /// </summary>
        public static void ChangeNone()
        {
            _instance.cameraNormal.SetActive(false);

            _instance.camera2D.SetActive(false);
            _instance.camera3D.SetActive(false);

            CurrentCamera = null;
        }
        /// <summary>
        /// Besides switching to the normal camera, this hides the underlay canvas and clears all
        /// spawned content.
        /// </summary>
        public static void ChangeNormal()
        {
            _instance.cameraNormal.SetActive(true);

            _instance.camera2D.SetActive(false);
            _instance.camera3D.SetActive(false);

            if (GameCanvas != null)
            {
                GameCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                GameCanvas.worldCamera = _instance.cameraNormal.GetComponent<Camera>();
            }

            CurrentCamera = _instance.cameraNormal.GetComponent<Camera>();
            UnUseUnderlayBG();

            // Destroys Container's children and empties Container2D and Container3D.
            CleanContainer();
        }

        //覆盖层刺激条的画布
        public static GameObject CanvasOverLay;

        //显示或隐藏覆盖层刺激条
        public static void ShowCanvasOverLay(bool show)
        {
            // When no overlay canvas is assigned, the call does nothing.
            if (CanvasOverLay != null)
            {
                CanvasOverLay.SetActive(show);
            }
        }

        //重置
        public static void ResetCamera()
        {
            // Zero is activated and returned to the world origin with no rotation.
            _instance.Zero.gameObject.SetActive(true);
            //Zero
            _instance.Zero.transform.position = new Vector3(0, 0, 0);
            _instance.Zero.transform.localEulerAngles = new Vector3(0, 0, 0);

            if (_instance.cameraBand != null)
            {
                GameObject.Destroy(_instance.cameraBand);
            }

            // Every rig camera goes back to orthographic, undoing the perspective view that Band3D
            // sets.
            _instance.cameraNormal.GetComponent<Camera>().orthographic = true;

            _instance.camera2D.GetComponent<Camera>().orthographic = true;

            _instance.camera2DLeft.GetComponent<Camera>().orthographic = true;
            _instance.camera2DRight.GetComponent<Camera>().orthographic = true;

            _instance.camera3D.GetComponent<Camera>().orthographic = true;

            _instance.camera3DLeft.GetComponent<Camera>().orthographic = true;
            _instance.camera3DRight.GetComponent<Camera>().orthographic = true;

            // cameraNormal is moved 5 units back on z, and the rigs return to the positions Load
            // gave them.
            _instance.cameraNormal.transform.localPosition = new Vector3(0, 0, -5);

            _instance.camera2D.transform.localPosition = new Vector3(0, 0, -5);
            _instance.camera3D.transform.localPosition = new Vector3(0, 0, 0);

            _instance.cameraNormal.transform.localEulerAngles = new Vector3(0, 0, 0);

            _instance.camera2D.transform.localEulerAngles = new Vector3(0, 0, 0);
            _instance.camera3D.transform.localEulerAngles = new Vector3(0, 0, 0);


            //2d
            _instance.camera2DLeft.transform.localPosition = new Vector3(0, 0, 0);
            _instance.camera2DRight.transform.localPosition = new Vector3(0, 0, 0);

            _instance.camera2DLeft.transform.localEulerAngles = new Vector3(0, 0, 0);
            _instance.camera2DRight.transform.localEulerAngles = new Vector3(0, 0, 0);

            //3d
            _instance.camera3DLeft.transform.localPosition = new Vector3(0, 0, 0);
            _instance.camera3DRight.transform.localPosition = new Vector3(0, 0, 0);

            _instance.camera3DLeft.transform.localEulerAngles = new Vector3(0, 0, 0);
            _instance.camera3DRight.transform.localEulerAngles = new Vector3(0, 0, 0);

            // Unlike Load's end state, all cameras are left off and CurrentCamera is null. Nothing
            // is shown until ApplyChange or a Change method runs.
            _instance.cameraNormal.SetActive(false);
            _instance.camera2D.SetActive(false);
            _instance.camera3D.SetActive(false);

            // This sets every camera, the 3D rig included, to size 5. For example, the 3D eyes go
            // from Load's 15 to 5.
            SetOrthographicSize(5);

            UnUseUnderlayBG();

            // GameCanvas is cleared, so later Change methods skip redirecting it until it is
            // assigned again.
            GameCanvas = null;
            CurrentCamera = null;

            _instance.directionalLight.gameObject.SetActive(false);

            MatStartIndex = 0;

            UseHalfMixer = false;
            UseUIObjectActive = false;

            UseRLLable = false;

            if (_instance.LabelL != null)
            {
                GameObject.Destroy(_instance.LabelL);
            }
            if (_instance.LabelR != null)
            {
                GameObject.Destroy(_instance.LabelR);
            }
        }

        /// <summary>
        /// CurrentCamera must be set first. The canvas moves to the "Near" sorting layer and is
        /// shown 900 units in front of the current camera.
        /// </summary>
        public static void UseUnderlayBG()
        {
            _instance.CanvasUnderlay.GetComponent<Canvas>().planeDistance = 900f;
            _instance.CanvasUnderlay.GetComponent<Canvas>().worldCamera = SteroController.CurrentCamera;
            _instance.CanvasUnderlay.GetComponent<Canvas>().sortingLayerName = "Near";
            _instance.CanvasUnderlay.gameObject.SetActive(true);
        }

        /// <summary>
        /// Points the underlay canvas back to the normal camera and the "Default" sorting layer,
        /// then hides it.
        /// </summary>
        public static void UnUseUnderlayBG()
        {
            _instance.CanvasUnderlay.GetComponent<Canvas>().planeDistance = 900f;
            _instance.CanvasUnderlay.GetComponent<Canvas>().worldCamera = SteroController._instance.cameraNormal.GetComponent<Camera>();
            _instance.CanvasUnderlay.GetComponent<Canvas>().sortingLayerName = "Default";
            _instance.CanvasUnderlay.gameObject.SetActive(false);
        }

        /// <summary>
        /// GetComponent also finds the component while camera3D is inactive, so these calls work in
        /// any mode after Load.
        /// </summary>
        public static void SetPupillary(float mm)
        {
            SteroController._instance.camera3D.GetComponent<Stero3DController>().SetPupillary(mm);
        }

        public static void SetViewZ(float mm)
        {
            SteroController._instance.camera3D.GetComponent<Stero3DController>().SetViewZ(mm);
        }

        public static void SetDegree(float deg)
        {
            SteroController._instance.camera3D.GetComponent<Stero3DController>().SetDegreeDelta(deg);
        }

        /// <summary>
        /// The value is stored first so that band cameras created later by EnableCameraBand start
        /// at this size. The null checks let this run before Load has built the rigs. A perspective
        /// band camera keeps the value but does not use it.
        /// </summary>
        public static void SetOrthographicSize(float size)
        {
            OrthographicSize = size;

            if (_instance.cameraNormal != null)
            {
                _instance.cameraNormal.GetComponent<Camera>().orthographicSize = OrthographicSize;
            }

            if (_instance.cameraUnderLay != null)
            {
                _instance.cameraUnderLay.GetComponent<Camera>().orthographicSize = OrthographicSize;
            }

            if (_instance.cameraBand != null)
            {
                _instance.cameraBand.GetComponent<Camera>().orthographicSize = OrthographicSize;
            }

            if (_instance.camera2D != null)
            {
                _instance.camera2D.GetComponent<Camera>().orthographicSize = OrthographicSize;
                _instance.camera2DLeft.GetComponent<Camera>().orthographicSize = OrthographicSize;
                _instance.camera2DRight.GetComponent<Camera>().orthographicSize = OrthographicSize;
            }

            if (_instance.camera3D != null)
            {
                _instance.camera3D.GetComponent<Camera>().orthographicSize = OrthographicSize;
                _instance.camera3DLeft.GetComponent<Camera>().orthographicSize = OrthographicSize;
                _instance.camera3DRight.GetComponent<Camera>().orthographicSize = OrthographicSize;
            }
        }



        /// <summary>
        /// Destroy is deferred to the end of the frame, so childCount stays the same during the
        /// loop and the index walk reaches every child. Any exception is logged instead of thrown,
        /// so ChangeNormal still finishes.
        /// </summary>
        static private void CleanContainer()
        {
            try
            {

                //釋放 2D
                for (int i = 0; i < _instance.Container.transform.childCount; i++)
                {
                    Transform go = _instance.Container.transform.GetChild(i);

                    if (go.gameObject != null)
                    {
                        GameObject.Destroy(go.gameObject);
                    }

                }


                // The lists are cleared after the children are scheduled for destruction, so no
                // list entry outlives this call.
                Container2D.Clear();
                Container3D.Clear();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Sets both eye canvas scalers from scaleModeUI. A ConstantPhysicalSize value leaves them
        /// unchanged.
        /// </summary>
        public void SetUIScaleModel()
        {
            if (scaleModeUI == UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize)
            {
                Canvas aCanvas = CanvasLeft.GetComponent<UnityEngine.UI.CanvasScaler>().GetComponent<Canvas>();
                {
                    UnityEngine.UI.CanvasScaler canvasScaler = aCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
                    canvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
                    canvasScaler.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
                    canvasScaler.referenceResolution = new Vector2(1920, 1080);
                    canvasScaler.matchWidthOrHeight = 0.5f;
                }

                Canvas bCanvas = CanvasRight.GetComponent<UnityEngine.UI.CanvasScaler>().GetComponent<Canvas>();
                {
                    UnityEngine.UI.CanvasScaler canvasScaler = bCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
                    canvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
                    canvasScaler.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
                    canvasScaler.referenceResolution = new Vector2(1920, 1080);
                    canvasScaler.matchWidthOrHeight = 0.5f;
                }
            }
            else if (scaleModeUI == UnityEngine.UI.CanvasScaler.ScaleMode.ConstantPixelSize)
            {
                Canvas aCanvas = CanvasLeft.GetComponent<UnityEngine.UI.CanvasScaler>().GetComponent<Canvas>();
                {
                    UnityEngine.UI.CanvasScaler canvasScaler = aCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
                    canvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ConstantPixelSize;
                }

                Canvas bCanvas = CanvasRight.GetComponent<UnityEngine.UI.CanvasScaler>().GetComponent<Canvas>();
                {
                    UnityEngine.UI.CanvasScaler canvasScaler = bCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
                    canvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ConstantPixelSize;
                }
            }
        }
    }

}

/*
 * Switches the eye-training stage, prepares the stereo renderer and updates the on-screen
 * parameter panels through static state on BVController. Awake copies inspector references into
 * statics, and Start loads the stereo renderer, so the other static methods need both to have run.
 * ChangeTreat loads the current stage's check data, calls one ChangeTreatN routine to set renderer
 * flags, per-object eye sides or depth offsets, then shows the matching panel. Update refreshes
 * that panel's text every frame. GameParam holds shared settings, and Edata keeps key/value
 * settings in a JSON file under persistentDataPath with in-memory caches. Three small components
 * cycle band materials over an image, load a camera material and shake an object on an invalid
 * click.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using JALLERO.Stero;
using UnityEngine.UI;
using System.Collections.Generic;
using static EyeYogaV2.Engine.TreatManager;
using EyeYogaV2.Engine;
using DG.Tweening;

/// <summary>
/// Scene singleton whose static members are called without a reference; Instance is only needed for
/// the move field.
/// </summary>
public class BVController : MonoBehaviour {
    /// <summary>
    /// Disparity in pixels shown by SetOffsetString2; ChangeTreat2 copies it from the loaded check
    /// data's disPix.
    /// </summary>
    public static float changeDisPix;
    public static int treat0n;
    /// <summary>
    /// treat2n is a running step count and treat2d the step size in pixels used by
    /// GenerateSteroOffset; SetStaticSteroOffset sets treat2d to 2 when it is still 0.
    /// </summary>
    public static int treat2n;
    public static int treat2d;
    #region Public Param

    public AgreeLicense _license;
    public UIFrame _ui;
    public Loading _loading;
    public Timer timer;
    public GetVideoFile getVideoFile;

    public Sprite SelectBox;

    /// <summary>
    /// 这个Canvas 不是 Stero.canvas
    /// 是指默认UI放置位置
    /// </summary>
    public Canvas canvas;

    public UnityEngine.UI.Text text;

    public Transform Zero;

    public MoveManager move;

    public AlphaManager alpha;

    #endregion
    #region Static Param
    public static BVController Instance;
    public static Canvas GameCanvas {
        get {
            return JALLERO.Stero.SteroController.GameCanvas;
        } set {
            JALLERO.Stero.SteroController.GameCanvas = value;
        }
    }
    public static Camera CurrentCamera {
        get {
            return JALLERO.Stero.SteroController.CurrentCamera;
        } set {
            JALLERO.Stero.SteroController.CurrentCamera = value;
        }
    }
    public static bool IsMainSceneActive = false;
    public static UIFrame UI;

    public static Transform ZERO;

    /// <summary>
    /// Check result for the active stage, replaced by LoadCheckData, FlushE and
    /// SetStaticSteroOffset; GenerateSteroOffset and ChangeTreat2 read it without a null check.
    /// </summary>
    public static EyeYogaV2.Engine.TreatManager.AdjuectData checkData;

    public static AgreeLicense agreeLicense;
    #endregion



    public static Loading loading;

    /// <summary>
    /// Frame counter state for the fps label: seconds elapsed and frames counted since the last
    /// display.
    /// </summary>
    private float time_delta; 
   
    private float fps;
  
    /// <summary>
    /// Publishes the inspector references as statics before any Start runs, so other scripts can
    /// use UI, ZERO, loading and Instance from their own Start.
    /// </summary>
    private void Awake() {
        UI = _ui;
        agreeLicense = _license;
        loading = _loading;
        Instance = this;
        BLL.text = text;
        EyeYogaV2.Engine.SceneManager.text = text;
        ZERO = Zero;

        DevicePerformanceGrader.Init();
        StereopsisCheck.OFFSET_DPI = Screen.dpi;
        StereopsisCheck.DISTANCE = 40f;
        float scale = 1.1111112f;
        // Screen.dpi divided by 2.54 gives pixels per centimetre, and dividing by 10 gives pixels
        // per millimetre; for example 254 dpi gives f3 = 10.
        float f3 = StereopsisCheck.OFFSET_DPI / 2.54f / 10;
        // With f3 = 10, scale * f3 is about 11.11 and CeilToInt makes it 12, so OFFSET_START ends
        // up 12 pixels below OFFSET_BG.
        StereopsisCheck.OFFSET_START = StereopsisCheck.OFFSET_BG - Mathf.CeilToInt(scale * f3);
    }

    /// <summary>
    /// Load runs while modelType is still 0, before the stored renderdevice and rendermodel values
    /// are read, so those stored values only affect code that runs later.
    /// </summary>
    private void Start() {
        SteroController.UseUIObjectActive = false;
        SteroController.scaleModeUI = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        SteroController.pointSize = 2;

        SteroController.modelType = 0;

        ZERO.GetComponent<SteroController>().Load();

        VisualCheck.Instance.Init();

        // int.Parse needs a numeric stored value; GetData writes the default "0" when the key is
        // missing.
        SteroController.deviceType = int.Parse(Edata.GetData("renderdevice", "0"));
       
        SteroController.modelType = int.Parse(Edata.GetData("rendermodel", "0"));
        // A stored device type of 1 is treated as 0.
        if (SteroController.deviceType == 1) {
            SteroController.deviceType = 0;
        } 
    }

    /// <summary>
    /// Frames are counted until at least one second has built up. The timer is then reset to 0, not
    /// reduced by one second, so the extra fraction of a second is dropped.
    /// </summary>
    private void Update() {
        fps++;
        time_delta += Time.deltaTime;
        if (time_delta >= 1f) {
            time_delta = 0f;
            text.text = "fps : " + fps.ToString();
            fps = 0f;
        }

        // Only stages 0 and 1 have text that changes every frame; for the other stages Update only
        // keeps the fps label current.
        if (EyeYogaV2.Engine.TreatManager.currentStage == 0)
        {
            SetOffsetString0();
            return;
        }

        if (EyeYogaV2.Engine.TreatManager.currentStage == 1)
        {
            SetOffsetString1();
        }
    }

    #region Public Method
    /// <summary>
    /// StartTime and StopTime only flip FilePath.IsPLAY; whatever reads that flag does the actual
    /// timing.
    /// </summary>
    public static void StartTime()
    {
        FilePath.IsPLAY = true;
    }

    public static void StopTime()
    {
        FilePath.IsPLAY = false;
    }

   

   

    /// <summary>
    /// Turns the UI root on and enables its close button, tips, stop tips, background sound and
    /// rank panel together.
    /// </summary>
    public static void InitUI()
    {
        UI.gameObject.SetActive(true);
        UI.EnableCloseBtn = true;        
        UI.EnableTipsPanel = true;
        UI.EnableStopTips = true;
        UI.EnableBgSound = true;
        UI.EnableRankPanel = true;
       
    }

    public static void HideUI()
    {
        UI.gameObject.SetActive(false);
    }

    public static void ChangeTreatToCurrent() {
        ChangeTreat(EyeYogaV2.Engine.TreatManager.currentStage);
    }

    /// <summary>
    /// LoadCheckData picks its check by TreatManager.currentStage, not by treat. Calling with a
    /// treat that differs from the current stage still loads the current stage's data, and treat 5
    /// skips loading entirely.
    /// </summary>
    public static void ChangeTreat(int treat) {
        SteroController.scaleModeUI = CanvasScaler.ScaleMode.ScaleWithScreenSize;

        if (treat != 5) {
            LoadCheckData();
        }
        // Stage routines set the renderer flags and per-object state. The panel visibility below
        // runs after them and overrides anything they changed, such as the RHS panel ChangeTreat1
        // turns on.
        switch (treat) {
            case (int)VisionTrainType.SimultaneousVision:
                ChangeTreat0();
                break;
            case (int)VisionTrainType.FusionVision:
                ChangeTreat1();
                break;
            case (int)VisionTrainType.SteroVison:
                ChangeTreat2();
                break;
            case (int)VisionTrainType.VisionAcuity:
                ChangeTreat3();
                break;
            case (int)VisionTrainType.VisionAcuity1:
                ChangeTreat4();
                break;
            case 5:
                ChangeTreat5();
                break;
        }

        bool isStage0 = treat == (int)VisionTrainType.SimultaneousVision;
        UI.TTSParamRect.gameObject.SetActive(isStage0);
        UI.TTSParamRect.sizeDelta = new Vector2(457.8f, 48);
        //附加
        UI.TTSAddLevelBtn.gameObject.SetActive(checkData != null && checkData.mainEye != EyeType.正常.ToString() && checkData.mainEye != EyeType.斜视.ToString());
        // Both level buttons use the same rule: they show only when check data exists and its
        // mainEye is neither the 正常 nor the 斜视 EyeType name.
        UI.TTSMinusLevelBtn.gameObject.SetActive(checkData != null && checkData.mainEye != EyeType.正常.ToString() && checkData.mainEye != EyeType.斜视.ToString());
        UI.TTSLevelText.gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(UI.TTSParamRect);

        // Each stage panel is visible only for its own stage, so switching stage hides the others.
        bool isStage1 = treat == (int)VisionTrainType.FusionVision;
        UI.RHSParamRect.SetActive(isStage1);
        UI.RHSButtons.SetActive(isStage1);

        bool isStage2 = treat == (int)VisionTrainType.SteroVison;
        UI.LTSParamRect.gameObject.SetActive(isStage2);
        UI.LTSAddLevelBtn.gameObject.SetActive(true);
        UI.LTSMinusLevelBtn.gameObject.SetActive(true);
        UI.LTSLevelText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Simultaneous-vision setup. Alpha control is on and movement off, and every object's eye side
    /// is taken from its simul setting. SetOffsetString2 also refreshes the LTS text from the
    /// current changeDisPix.
    /// </summary>
    static void ChangeTreat0() {
        AlphaManager.IsEnable = true;
        MoveManager.IsEnable = false;
        SteroController.steroType = 2;
        SteroController.ApplyChange();
        AlphaManager.Init();
        SetStaticSteroSideSimul();
        // SetOffsetString2 reads changeDisPix, which keeps whatever value it had before this call.
        SetOffsetString2();
    }

    /// <summary>
    /// Fusion setup. The eye sides are cleared to None before ApplyChange, then the move controller
    /// is reset and started in state 1 with isContinue set.
    /// </summary>
    static void ChangeTreat1() {
        AlphaManager.IsEnable = false;
        MoveManager.IsEnable = true;
        SteroColor.UserAlpha = false;
        foreach (var item in SteroController.Container2D) {
            item.steroSide = SteroSide.None;
        }
        SteroController.UseRLLable = true;
        SteroController.steroType = 1;
        SteroController.ApplyChange();

        Instance.move.Init();
        Instance.move.state = 1;
        Instance.move.isContinue = true;
        UI.RHSParamRect.SetActive(true);
    }

    /// <summary>
    /// Stereo setup. changeDisPix is taken from checkData first, so SetOffsetString2 at the end
    /// shows the disparity loaded by ChangeTreat.
    /// </summary>
    static void ChangeTreat2() {
        AlphaManager.IsEnable = false;
        MoveManager.IsEnable = false;
        SteroColor.UserAlpha = false;
        changeDisPix = checkData.disPix;
        foreach (var item in SteroController.Container2D) {
            item.steroSide = SteroSide.None;
        }
        SteroController.steroType = 1;
        SteroController.ApplyChange();
        // SetStaticSteroOffset reloads checkData from the stereopsis check itself, so the offsets
        // it generates use that check's disPix.
        SetStaticSteroOffset();
        SetOffsetString2();
    }

    /// <summary>
    /// FlushE sets bandWidth before ApplyChange, so the renderer works from the new band width.
    /// </summary>
    static void ChangeTreat3() {
        AlphaManager.IsEnable = false;
        MoveManager.IsEnable = false;
        SteroColor.UserAlpha = false;
        SteroController.steroType = 4;
        FlushE();
        SteroController.ApplyChange();
    }

    /// <summary>
    /// Same as ChangeTreat3 with steroType 5, and the underlay background is switched on before
    /// ApplyChange.
    /// </summary>
    static void ChangeTreat4() {
        AlphaManager.IsEnable = false;
        MoveManager.IsEnable = false;
        SteroColor.UserAlpha = false;
        SteroController.steroType = 5;
        FlushE();
        SteroController.UseUnderlayBG();
        SteroController.ApplyChange();
    }
    /// <summary>
    /// Turns off alpha and movement and resets gameType and steroType to 0. ChangeTreat skips
    /// LoadCheckData for this case.
    /// </summary>
    static void ChangeTreat5() {
        AlphaManager.IsEnable = false;
        MoveManager.IsEnable = false;
        SteroColor.UserAlpha = false;
        SteroController.gameType = 0;
        SteroController.steroType = 0;
        SteroController.ApplyChange();
    }

    /// <summary>
    /// Loads the check data and returns the renderer to normal mode, turning alpha control back on
    /// only for stage 0.
    /// </summary>
    public static void ChangeTreatOld() {
        LoadCheckData();
        SteroController.ChangeNormal();
        if (EyeYogaV2.Engine.TreatManager.currentStage == 0) {
            AlphaManager.IsEnable = true;
        }
    }

    /// <summary>
    /// Sets the acuity check distance and SteroController.bandWidth from the stored acuity result
    /// of the eye being trained.
    /// </summary>
    public static void FlushE() {
        // This always loads "visualchack", whatever the stage, so it replaces the data
        // LoadCheckData loaded for stage 3.
        checkData = AdjustSetting("visualchack");
        int result = 2;
        string ed = Edata.GetData("CheckDistance", "2");
        // int.TryParse writes 0 into result when parsing fails, so a non-numeric CheckDistance
        // value selects 0.6 here, not 0.4.
        int.TryParse(ed, out result);
        // Setting index to distance: 0 gives 0.6, 1 gives 0.5, 2 gives 0.4, 3 gives 0.3, and any
        // other index gives 0.4.
        switch (result)
        {
            case 0:
                VisualCheck.Instance.distance = 0.6f;
                break;
            case 1:
                VisualCheck.Instance.distance = 0.5f;
                break;
            case 2:
                VisualCheck.Instance.distance = 0.4f;
                break;
            case 3:
                VisualCheck.Instance.distance = 0.3f;
                break;
            default:
                VisualCheck.Instance.distance = 0.4f;
                break;
        }
        string e = "";
        TreatPlan treatInfo = GetTreatInfoByStage(EyeYogaV2.Engine.TreatManager.currentStage);
        var eye = treatInfo.trainEyeType;
        // 双眼 (both eyes), 左眼 (left eye) and unknown values use el. 右眼 (right eye) uses er. For
        // 右眼+左眼 (right eye plus left eye), er is used only while eyeCompletedStatus is 0.
        if (eye == "双眼") {
            e = BVController.checkData.el;
        }
        else if (eye == "右眼") {
            e = BVController.checkData.er;
        }
        else if (eye == "左眼") {
            e = BVController.checkData.el;
        }
        else if (eye == "右眼+左眼") {
            if (treatInfo.eyeCompletedStatus == 0) {
                e = BVController.checkData.er;
            }
            else if (treatInfo.eyeCompletedStatus == 1) {
                e = BVController.checkData.el;
            }
            else {
                e = BVController.checkData.el;
            }
        }
        else {
            e = BVController.checkData.el;
        }
       
        // Searches the refreshed list for the entry whose value2 matches e. An exact string match
        // is tried first, then a numeric match, so "0.50" matches "0.5".
        VisualCheck.Instance.RefreshList();
        VisualCheck.EyeValue eyeValue = null;
        for (int i = 0; i < VisualCheck.Instance.eyeValues.Count; i++) {
            var item = VisualCheck.Instance.eyeValues[i];
            if (item.value2 == e) {
                eyeValue = item;
                break;
            }
            else {
                try {
                    if (float.Parse(item.value2) == float.Parse(e)) {
                        eyeValue = item;
                        break;
                    }
                }
                catch (System.Exception) {
                    // If either value fails to parse, the exception ends the whole search, not
                    // just this entry, and the fallback below applies.
                    break;
                }
            }
        }
        // With no match the first entry is used, so eyeValues must not be empty.
        if (eyeValue == null) {
            eyeValue = VisualCheck.Instance.eyeValues[0];
        }
        // At the default visionValue of 5, bandWidth equals w_pixel; for example, w_pixel 12 with
        // visionValue 4 gives 12 / 5 * 4 = 9.6.
        JALLERO.Stero.SteroController.bandWidth = eyeValue.w_pixel / 5f * GameParam.visionValue;
    }

    /// <summary>
    /// Loads the check data and hides the ZERO object that holds the stereo controller.
    /// </summary>
    public static void SwitchToOld() {
        LoadCheckData();
        ZERO.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives every 2D object its simul eye side, with Random resolved into L or R at equal odds,
    /// and sets text prefabs to opaque white.
    /// </summary>
    static void SetStaticSteroSideSimul() {
        foreach (var item in SteroController.Container2D) {
            item.steroSide = item.steroSideSimul;
            if (item.SteroProto == SteroProtoType.PrefabText) {
                item.GetComponent<UnityEngine.UI.Text>().color = new Color(1, 1, 1, 1);
            }
            if (item.steroSideSimul == SteroSide.Random) {
                item.steroSide = GenerateSteroSide();
            } else {
                item.steroSide = item.steroSideSimul;
            }
        }
    }
    /// <summary>
    /// Places background objects at OFFSET_BG and gives logos, then text prefabs, their depth
    /// offsets. Each generated offset is deeper than the last by treat2d times the running count.
    /// </summary>
    static void SetStaticSteroOffset() {
        checkData = AdjustSetting("stereopsischeck");
        if (treat2d == 0) {
            treat2d = 2;
        }
        foreach (var item in SteroController.Container2D) {
            if(item.steroObjectType == SteroObjectType.BG) {
                item.offset = StereopsisCheck.OFFSET_BG;
            } else if(item.steroObjectType == SteroObjectType.Logo) {
                if (item.UseSteroOffset) {
                    item.offset = item.steroOffset;
                } else {
                    item.offset = GenerateSteroOffset();
                    // GenerateSteroOffset has already advanced treat2n, so each generated logo
                    // moves the count up by two steps.
                    treat2n++;
                }
            }
        }

        // This runs after the logo pass, so a text prefab that is also a logo ends up with this
        // pass's offset. A steroOffset of exactly 0 counts as unset.
        foreach (var item in SteroController.Container2D) {
            if(item.SteroProto == SteroProtoType.PrefabText) {
                if (item.steroOffset != 0f) {
                    item.offset = item.steroOffset;
                } else {
                    item.offset = BVController.GenerateSteroOffset();
                }
            }
        }
    }
    /// <summary>
    /// Reapplies the stage-0 eye sides or the stage-2 offsets to every 2D object; other stages are
    /// left alone.
    /// </summary>
    public static void SetTreatData() {

        if (EyeYogaV2.Engine.TreatManager.currentStage == 0)
        {
            SetStaticSteroSideSimul();
        }
        if (EyeYogaV2.Engine.TreatManager.currentStage == 2)
        {
            SetStaticSteroOffset();
        }
    }

    /// <summary>
    /// The single-object versions set the object's own authored value and set its Use flag. The Use
    /// flag makes the bulk passes keep that value, for example a logo with UseSteroOffset in
    /// SetStaticSteroOffset.
    /// </summary>
    public static void SetTreatDataOne(SteroUI steroUI) {

        if (EyeYogaV2.Engine.TreatManager.currentStage == 0) {
            SetTreat0EyeStateOne(steroUI);
        }

        if (EyeYogaV2.Engine.TreatManager.currentStage == 2) {
            SetTreat2OffsetOne(steroUI);
        }
    }

    public static void SetTreatDataOne(Stero2D stero2D) {

        if (EyeYogaV2.Engine.TreatManager.currentStage == 0) {
            SetTreat0EyeStateOne(stero2D);
        }

        if (EyeYogaV2.Engine.TreatManager.currentStage == 2) {
            SetTreat2OffsetOne(stero2D);
        }
    }

    static void SetTreat0EyeStateOne(SteroUI steroUI) {
        steroUI.steroSide = steroUI.steroSideSimul;
        steroUI.UseSteroSideSimul = true;
    }

    static void SetTreat0EyeStateOne(Stero2D stero2D) {
        stero2D.steroSide = stero2D.steroSideSimul;
        stero2D.UseSteroSideSimul = true;
    }

    static void SetTreat2OffsetOne(SteroUI steroUI) {
        steroUI.offset = steroUI.steroOffset;
        steroUI.UseSteroOffset = true;
    }

    static void SetTreat2OffsetOne(Stero2D stero2D) {
        stero2D.offset = stero2D.steroOffset;
        stero2D.UseSteroOffset = true;
    }

    /// <summary>
    /// The integer Random.Range excludes its maximum, so 0 and 1 are the only results, each giving
    /// R or L half the time.
    /// </summary>
    public static SteroSide GenerateSteroSide() {
        if(Random.Range(0, 2) == 0) {
            return SteroSide.R;
        }
        return SteroSide.L;
    }

    /// <summary>
    /// Returns a negative offset that grows by treat2d per call. With disPix 10, treat2d 2 and
    /// treat2n starting at 0, the results are -10, -12, -14 and so on.
    /// </summary>
    public static float GenerateSteroOffset() {
        float addOL = -(checkData.disPix + treat2n * treat2d);
        // The wrap happens after the offset is computed. When treat2n is 16 the result is -(10 +
        // 32) = -42, then the count restarts at 1 and rises to 2.
        if (treat2n > 15) {
            treat2n = 1;
        }
        treat2n++;
        return addOL;
    }


    /// <summary>
    /// Returns the object's existing SteroUI, adding one first if it has none; Create2D does the
    /// same for Stero2D.
    /// </summary>
    public static SteroUI CreateUI(GameObject gameObject) {
        SteroUI steroUI;
        steroUI = gameObject.GetComponent<SteroUI>();
        if (steroUI == null) {
            gameObject.AddComponent<SteroUI>();
            steroUI = gameObject.GetComponent<SteroUI>();
        }
        return steroUI;
    }

    public static Stero2D Create2D(GameObject gameObject) {
        Stero2D stero2D;
        stero2D = gameObject.GetComponent<Stero2D>();
        if (stero2D == null) {
            gameObject.AddComponent<Stero2D>();
            stero2D = gameObject.GetComponent<Stero2D>();
        }
        return stero2D;
    }

    /// <summary>
    /// Maps the current stage to the name of its stored check. For stages outside 0 to 4, checkData
    /// keeps its previous value.
    /// </summary>
    public static void LoadCheckData() {
        if (EyeYogaV2.Engine.TreatManager.currentStage == (int)VisionTrainType.SimultaneousVision)
        {
            checkData = AdjustSetting("simultaneousvisioncheck");
            return;
        }

        if (EyeYogaV2.Engine.TreatManager.currentStage == (int)VisionTrainType.FusionVision)
        {
            checkData = AdjustSetting("fusioncheck");
            return;
        }

        if (EyeYogaV2.Engine.TreatManager.currentStage == (int)VisionTrainType.SteroVison)
        {
            checkData = AdjustSetting("stereopsischeck");
            return;
        }
        // Stage 3's check is "visualchack1", stage 4's "visualchack" (TreatManager's check names).
        if (EyeYogaV2.Engine.TreatManager.currentStage == 3) {
            checkData = AdjustSetting("visualchack1");
            return;
        }
        if (EyeYogaV2.Engine.TreatManager.currentStage == 4) {
            checkData = AdjustSetting("visualchack");
            return;
        }

    }

    /// <summary>
    /// Called every frame during stage 0; the immediate layout rebuild fits the panel to the new
    /// text within the same frame.
    /// </summary>
    public static void SetOffsetString0() {
        //每次打开或修改字符串
        UI.TTSContrastText.text = AlphaManager.OutputString();
        UI.TTSLevelText.text = AlphaManager.OutputLevelString();
        LayoutRebuilder.ForceRebuildLayoutImmediate(UI.TTSParamRect);
    }

    public static void SetOffsetString1() {
        //每次打开或修改字符串
        UI.RHSOutString.text = Instance.move.OutPutString02();
        // The label's size fitter runs first, then the parent's horizontal group, then the
        // parent's fitter. This order lets each level size itself from the width just computed
        // below it.
        UI.RHSOutString.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        ((HorizontalLayoutGroup)UI.RHSOutString.transform.parent.GetComponent<HorizontalLayoutGroup>()).SetLayoutHorizontal();
        UI.RHSOutString.transform.parent.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(UI.RHSParamRect.GetComponent<RectTransform>());
    }
    /// <summary>
    /// Shows the current disparity in degrees and a difficulty level: level = (|OFFSET_START| -
    /// changeDisPix) * 2 + 1. With OFFSET_START -12 and changeDisPix 8, that is 4 * 2 + 1 = 9.
    /// </summary>
    public static void SetOffsetString2() {
        float deg = TreatManager.UnitToDegInStero(changeDisPix, StereopsisCheck.OFFSET_BG);
        UI.LTSContrastText.text = TreatManager.DegToStringInStero(deg);

        float diff = Mathf.Abs(StereopsisCheck.OFFSET_START) - changeDisPix;
        float level = (diff) * 2 + 1;

        // The panel is switched off while its children measure their widths and switched back on
        // before the forced rebuild.
        UI.LTSParamRect.gameObject.SetActive(false);
        UI.LTSLevelText.text = "难度等级：" + level.ToString();
        UI.LTSContrastText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        UI.LTSLevelText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        UI.LTSParamRect.GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();
        UI.LTSParamRect.gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(UI.LTSParamRect);
    }

    /// <summary>
    /// Background objects are pinned to OFFSET_BG while logos move by offset added to their current
    /// value, so repeated calls add up. Other object types are not changed.
    /// </summary>
    public static void UpLTSOffset(float offset) {
        foreach (var item in SteroController.Container2D) {
            if (item.steroObjectType == SteroObjectType.BG) {
                item.offset = StereopsisCheck.OFFSET_BG;
            }
            else if (item.steroObjectType == SteroObjectType.Logo) {
                item.offset += offset;
            }
        }
    }

    /// <summary>
    /// Returns the nearest of three aspect ratios: 0 for 16:9, 1 for 16:10, 2 for 4:3. For example,
    /// 1920x1200 has a ratio of exactly 1.6 and returns 1, and 2560x1080 (about 2.37) is closest to
    /// 16:9 and returns 0.
    /// </summary>
    public static int ScreenEx() {

        float current = (float)(Screen.width) / Screen.height;
        float a = Mathf.Abs(16f / 9f - current);
        float b = Mathf.Abs(16f / 10f - current);
        float c = Mathf.Abs(4f / 3f - current);

        // On an exact tie the earlier ratio wins because of the order of these checks. The last
        // branch is reached only when none of the comparisons hold.
        if (Mathf.Min(Mathf.Min(a, b), c) == a) {
            Debug.Log("屏幕比例16 :9");
            return 0;
        } else if (Mathf.Min(Mathf.Min(a, b), c) == b) {
            Debug.Log("屏幕比例16 :10");
            return 1;
        } else if (Mathf.Min(Mathf.Min(a, b), c) == c) {
            Debug.Log("屏幕比例4 :3");
            return 2;
        } else {
            Debug.Log("屏幕比例 其他");
            return 100;
        }
    }
    #endregion
}
/// <summary>
/// Process-wide settings and flags held as static fields; nothing here is saved by itself.
/// </summary>
public static class GameParam {
    /// <summary>
    /// Marks every check and update as needed again and clears the eye-rule tip flag.
    /// </summary>
    public static void ResetFlag()
    {
        NeedCheck_SimultaneousVision = true;
        NeedCheck_FusionVision = true;
        NeedCheck_Stereopsis = true;
        NeedCheck_Visual = true;
        NeedUpdate_SimultaneousVision = true;
        NeedUpdate_FusionVision = true;
        NeedUpdate_Stereopsis = true;
        NeedUpdate_Visual = true;
        IsTipsEyeRule = false;
    }

    /// <summary>
    /// Builds a new AdjuectData with the current data's fields assigned one by one, or an empty one
    /// when no data is loaded. Callers can change the result without touching data.
    /// </summary>
    public static TreatManager.AdjuectData CopyCheck()
    {
        if (data == null)
        {
            return new TreatManager.AdjuectData();
        }
        return new TreatManager.AdjuectData()
        {
            mode = data.mode,
            colorL = data.colorL,
            colorR = data.colorR,
            mainEye = data.mainEye,
            Alpha = data.Alpha,
            disPix = data.disPix,
            dispersed = data.dispersed,
            polymerization = data.polymerization,
            E = data.E,
            el = data.el,
            er = data.er,
        };  
    }

    public static float colorIntensity;
    
    public static float residueDays = 5;
    
    public static float stereopsis = 0;
    
    public static float fusionVisualSet = 0;
    
    public static float fusionOpticDispersion = 0;
    
    public static float sameTimeVal;
    
    public static int onlineInspectionCycle = 30;
    
    public static bool forcedTerminationGame = true;
    
    /// <summary>
    /// FlushE divides w_pixel by 5 and multiplies by this value, so the default 5 leaves the band
    /// width equal to w_pixel.
    /// </summary>
    public static float visionValue = 5f;
    
    public static int treatCount = 2;
    
    public static int userLife;
    
    public static int loginNumber = 200;
    
    public static int bl_SanKai = 1;
    
    public static int bl_JiHe = 1;
    
    public static int fuseType = 2;
    
    public static int todayFinishCount = 0;

    public static float jh_training_initial_value;

    public static float sk_training_initial_value;

    // Fields
    public static int loginCount = 0;

    public static int userCount = 0;

    public static int maxPalyCount = 0;

    public static int enableLog;

    public static string updateClient;

    public static TreatManager.AdjuectData data;

    public static float video_bg_gray = 0f;

    public static int presentation_mode = 0;

    public static bool NeedCheck_SimultaneousVision = true;


    public static bool NeedCheck_FusionVision = true;


    public static bool NeedCheck_Stereopsis = true;


    public static bool NeedCheck_Visual = true;


    public static bool NeedUpdate_SimultaneousVision = true;


    public static bool NeedUpdate_FusionVision = true;


    public static bool NeedUpdate_Stereopsis = true;


    public static bool NeedUpdate_Visual = true;


    public static bool IsTipsEyeRule = false;
}
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Edata : MonoBehaviour {
    #region Volume
    /// <summary>
    /// -1 means not yet read; the first call loads the value from storage and keeps it.
    /// </summary>
    public static float _VolBGM = -1f;
    public static float _VolSound = -1f;

    /// <summary>
    /// Reads the Sound_BG setting, which defaults to "1" and is stored if missing. An unparsable
    /// value becomes 1. A stored value of exactly -1 is never cached and is reread on every call.
    /// </summary>
    public static float VolBGM() {
        if (_VolBGM != -1) {
            return _VolBGM;
        } else {
            if (float.TryParse(Edata.GetData("Sound_BG", "1"), out _VolBGM)) {
                return _VolBGM;
            } else {
                _VolBGM = 1;
                return _VolBGM;
            }
        }
    }

    public static float VolSound() {
        if (_VolSound != -1) {
            return _VolSound;
        } else {
            if (float.TryParse(Edata.GetData("Sound_Sound", "1"), out _VolSound)) {
                return _VolSound;
            } else {
                _VolSound = 1;
                return _VolSound;
            }
        }
    }
    #endregion

    public static float checkDistance_cm = 0;
    /// <summary>
    /// Returns the check distance in centimetres. softWareType 4 always gets 40, and any other
    /// result is read once and cached, with 0 meaning not yet read.
    /// </summary>
    public static float CheckDistanceCM() {
        if(Loading.softWareType == 4) {
            return 40;
        }
        if(checkDistance_cm != 0) {
            return checkDistance_cm;
        } else {
            int result = 0;
            // A non-numeric value becomes index 1, which is 50 cm. FlushE's parse of the same key
            // falls back to index 0 instead.
            if (!int.TryParse(Edata.GetData("CheckDistance", "2"), out result)) {
                result = 1;
            }
            switch (result) {
                case 0:
                    checkDistance_cm = 60;
                    break;
                case 1:
                    checkDistance_cm = 50;
                    break;
                case 2:
                    checkDistance_cm = 40;
                    break;
                case 3:
                    checkDistance_cm = 30;
                    break;
                // Index 4 gives -1, which is cached because it is non-zero. FlushE has no case for
                // 4 and uses 0.4 for it.
                case 4:
                    checkDistance_cm = -1;
                    break;
                default:
                    checkDistance_cm = 40;
                    break;
            }
            return checkDistance_cm;
        }
    }


    #region E_Data
    /// <summary>
    /// Every write rereads the whole file into MainHash before changing one key and writing it back
    /// as indented JSON, so the cache always reflects the file after a SetData.
    /// </summary>
    public static void SetData(string k, string v) {
        try {
            string CacheData2 = Application.persistentDataPath + @"/ConfigData.e";
            if (!System.IO.File.Exists(CacheData2)) {
                InitConfig();
            }
            MainHash = JSON.jsonDecode(System.IO.File.ReadAllText(CacheData2)) as System.Collections.Hashtable;
            if (MainHash.ContainsKey(k)) {
                MainHash[k] = v;
            } else {
                MainHash.Add(k, v);
            }
            System.IO.File.WriteAllText(CacheData2, Newtonsoft.Json.JsonConvert.SerializeObject(MainHash, Newtonsoft.Json.Formatting.Indented));
        } catch (System.Exception e) {
            // Any failure, including unreadable JSON, rewrites the file from the defaults in
            // InitConfig, so all stored settings return to their default values.
            InitConfig();
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// After the first successful read, values come from the cached MainHash, not the file. A
    /// missing key is added with def and saved at once, so later calls return that same value.
    /// </summary>
    public static string GetData(string k, string def = "0") {
        Debug.Log("GetData :" + k);

        try {
            string CacheData2 = Application.persistentDataPath + @"/ConfigData.e";
            if (!System.IO.File.Exists(CacheData2)) {
                InitConfig();
            }
            if (MainHash == null) {
                MainHash = JSON.jsonDecode(System.IO.File.ReadAllText(CacheData2)) as System.Collections.Hashtable;
            }
            if (MainHash.ContainsKey(k)) {
                return MainHash[k].ToString();
            } else {
                MainHash.Add(k, def);
                System.IO.File.WriteAllText(CacheData2, Newtonsoft.Json.JsonConvert.SerializeObject(MainHash, Newtonsoft.Json.Formatting.Indented));
                return MainHash[k].ToString();
            }
        } catch (System.Exception e) {
            // The file is reset to defaults but the cached MainHash is left as it was. If it was
            // null, the next call reads the fresh defaults.
            InitConfig();
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
            return def;
        }
    }

    /// <summary>
    /// Same loading as GetData, but a missing key is only reported, not added.
    /// </summary>
    public static bool HasData(string k) {
        Debug.Log("HasData :" + k);

        try {
            string CacheData2 = Application.persistentDataPath + @"/ConfigData.e";
            if (!System.IO.File.Exists(CacheData2)) {
                InitConfig();
            }
            if (MainHash == null) {
                MainHash = JSON.jsonDecode(System.IO.File.ReadAllText(CacheData2)) as System.Collections.Hashtable;
            }
            return MainHash.ContainsKey(k);
        } catch (System.Exception e) {
            InitConfig();
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
            return false;
        }
    }

    /// <summary>
    /// In-memory copy of the config file shared by GetData, HasData and SetData; it stays null
    /// until one of them first reads the file.
    /// </summary>
    public static System.Collections.Hashtable MainHash;

    /// <summary>
    /// Writes the default config text to the config path, loading the defaults first if needed. Any
    /// exception is silently ignored, so the file may still be missing afterwards.
    /// </summary>
    public static void InitConfig() {
        try {
            if (!ApiDefaultJson.IsLoaded) {
                ApiDefaultJson.Load();
            }
            System.IO.File.WriteAllText(Application.persistentDataPath + @"/ConfigData.e", ApiDefaultJson.configE);
        } catch (System.Exception) {
            return;
        }
    }
    #endregion

    #region suan
    public static int stardetective_level = 0; //目前开启的关卡
    public static int stardetective_level_max = 0; //允许开启的关卡
    /// <summary>
    /// Saves both values through SetData, each call rereading and rewriting the config file;
    /// load_stardetective reads them back with int.Parse.
    /// </summary>
    public static void save_stardetective() {
        Edata.SetData("stardetective_level", stardetective_level.ToString());
        Edata.SetData("stardetective_level_max", stardetective_level_max.ToString());
    }
    public static void load_stardetective() {
        stardetective_level = int.Parse(Edata.GetData("stardetective_level", "0"));
        stardetective_level_max = int.Parse(Edata.GetData("stardetective_level_max", "0"));
    }
    #endregion
}
public class CameraColor : MonoBehaviour {
    public Material material;
    /// <summary>
    /// Falls back to the Camera_Color material from Resources when none was assigned in the
    /// inspector.
    /// </summary>
    void Start() {
        if (material == null) {
            material = Resources.Load<Material>("Material/camera/Camera_Color");
        }
    }

    // Update is called once per frame
    void Update() {

    }
}

/// <summary>
/// Shows a banded overlay on an image by stepping through a list of materials. Each step sets a
/// random colour and type and the current band width and alpha.
/// </summary>
public class CanvasOverLayBand : MonoBehaviour {

    public List<Material> materials;

    public Image image;
    private int mat_index = 0;
    /// <summary>
    /// MatStartIndex must be a valid index into materials. The first change happens bandTime
    /// seconds after enabling and then repeats every bandTime seconds.
    /// </summary>
    void OnEnable() {
        this.mat_index = JALLERO.Stero.SteroController.MatStartIndex;
        // The integer Random.Range gives 0 or 1, so _Type is 0 or 1 and the colour is
        // colorCamera[0] or colorCamera[1].
        int t = UnityEngine.Random.Range(0, 2);
        int f = UnityEngine.Random.Range(0, 2);
        materials[this.mat_index].SetColor("_Color1", JALLERO.Stero.SteroController.colorCamera[f]);
        materials[this.mat_index].SetFloat("_Type", t);
        materials[this.mat_index].SetFloat("_E", JALLERO.Stero.SteroController.bandWidth);
        materials[this.mat_index].SetFloat("_BandAlpha", JALLERO.Stero.SteroController.bandAlpha);
        image.material = this.materials[this.mat_index];
        InvokeRepeating("ChangeMaterial", JALLERO.Stero.SteroController.bandTime, JALLERO.Stero.SteroController.bandTime);
    }

    /// <summary>
    /// Cancelling here stops repeated enables from stacking more than one repeating call.
    /// </summary>
    void OnDisable() {
        CancelInvoke("ChangeMaterial");
    }

    /// <summary>
    /// Cycles the index, for example 0, 1, 2, 0 with three materials. Band width and alpha are read
    /// again each time, so changes made by FlushE appear on the next switch.
    /// </summary>
    void ChangeMaterial() {
        if (this.mat_index >= this.materials.Count - 1) {
            this.mat_index = 0;
        }
        else { 
            this.mat_index += 1; 
        }
        int t = UnityEngine.Random.Range(0, 2);
        int f = UnityEngine.Random.Range(0, 2);
        materials[this.mat_index].SetColor("_Color1", JALLERO.Stero.SteroController.colorCamera[f]);
        materials[this.mat_index].SetFloat("_Type", t);
        materials[this.mat_index].SetFloat("_E", JALLERO.Stero.SteroController.bandWidth);
        materials[this.mat_index].SetFloat("_BandAlpha", JALLERO.Stero.SteroController.bandAlpha);
        image.material = this.materials[this.mat_index];
    }
}
/// <summary>
/// Plays a sound and shakes the object for 0.4 seconds when a click is rejected.
/// </summary>
public class InValidClick : MonoBehaviour {
    public float volume;
    public AudioClip dudu;
    public bool isShake;
    public float shake_sec;
    public float shake_distance;
    public Vector3 position_raw;

    // Use this for initialization
    void Start() {
        volume = Edata.VolSound();
        // Overrides any inspector value, so the shake always moves up to 6 units on each axis.
        shake_distance = 6;
    }


    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Clicks during a shake are ignored. This keeps the shaken position from being saved as the
    /// resting position and stops a second coroutine from starting.
    /// </summary>
    public void InValid() {
        if (isShake) {
            return;
        }
        AudioSource.PlayClipAtPoint(dudu, TipsController.AudioPositon(), volume);
        position_raw = transform.position;
        isShake = true;
        shake_sec = 0.4f;
        StartCoroutine(Shake());
    }

    /// <summary>
    /// Each frame places the object at a random point within shake_distance of its saved position
    /// on x and y, so the offsets never build up.
    /// </summary>
    IEnumerator Shake() {
        while (shake_sec > 0) {
            shake_sec -= Time.deltaTime;
            float temp_x = Random.Range(-shake_distance, shake_distance);
            float temp_y = Random.Range(-shake_distance, shake_distance);
            transform.position = position_raw + new Vector3(temp_x, temp_y, 0);
            yield return null;
        }
        // Once time runs out the object returns exactly to its saved position and can be shaken
        // again.
        shake_sec = 0;
        isShake = false;
        transform.position = position_raw;
    }
}

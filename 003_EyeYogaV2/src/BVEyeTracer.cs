/*
 * Holds the eye-tracing UI panels and the static state that the gaze input module reads. Awake
 * sets the singleton. A shared context's isTrace flag gates gaze processing, and tracerX and
 * tracerY carry the gaze's screen position. OpenSettingPanel reaches the scene object through the
 * singleton, so Awake must have run first. SetRingColorDefault turns the input module's click
 * progress into a ring color.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BVEyeTracer : MonoBehaviour
{
    public GameObject EyeTracerPanel;
    public GameObject SettingPanel;
    public GameObject Calibration;
    public GameObject PointProto;
    public GameObject Ring;
    public Canvas canvas;
    public CanvasScaler canvasScaler;

    public Button BtnCalibration;
    public Button BtnTrace;

    /// <summary>
    /// Set in Awake; static calls such as OpenSettingPanel dereference it and throw if no instance
    /// has awoken yet.
    /// </summary>
    public static BVEyeTracer _instance;
    public static bool IsShowRing = false;

    /// <summary>
    /// Shared by the whole program; BvInputModule skips all gaze processing while ctx.isTrace is
    /// false.
    /// </summary>
    public static TracerCtx ctx = new TracerCtx();
    public static bool IsUseEyeTracering;
    /// <summary>
    /// Delegate that supplies a ring color; SetRingColorDefault matches its signature.
    /// </summary>
    public static System.Func<Color> SetRingColor;

    /// <summary>
    /// Screen-space gaze position that BvInputModule uses as the pointer position for its raycast
    /// each frame.
    /// </summary>
    public static float tracerX;
    public static float tracerY;

    public class TracerCtx
    {
        public string message;

        public bool isInit;

        public bool isStart;

        /// <summary>
        /// 标定图片是否在播放
        /// </summary>
        public bool isNextPoint;

        /// <summary>
        /// 是否开始标定
        /// </summary>
        public bool isCalibration;

        public bool isCalibrationFinish;

        public bool isCalibrationSuccess;

        public bool isTrace;

        public float gaze_x;
        public float gaze_y;

        public int index;

        public int percent = 0;

    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        _instance = this;
    }


    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {

    }
    public static void OpenSettingPanel()
    {
        // Both panels are shown before the start handler runs on the same instance.
        _instance.EyeTracerPanel.SetActive(true);
        _instance.SettingPanel.SetActive(true);
        _instance.OnBtnStartClick();
    }

    /// <summary>
    /// 开始
    /// </summary>
    public void OnBtnStartClick()
    {
    }

    /// <summary>
    /// 校准
    /// </summary>
    public void OnBtnCalibrationClick()
    {
    }

    public void OnBtnTraceClick()
    {
    }

    public void OnBtnStopClick()
    {

    }

    public void OnBtnExitClick()
    {

    }

    public void OnBtnCloseSettingPanelClick()
    {
        SettingPanel.SetActive(false);
    }

    public static Color SetRingColorDefault()
    {
        // Red and blue fade as click progress rises: at 0 the ring is white, at 0.5 it is (0.5, 1,
        // 0.5), and at 1 it is pure green.
        return new Color(1 - BvInputModule.clickRingProcess, 1, 1 - BvInputModule.clickRingProcess, 1);
    }
}

/*
 * Bridges to a native library, C02, that runs the training: it registers C# callbacks by numeric
 * slot, starts the library and minimizes the Unity window. StartTrain shows a message instead of
 * starting when Loading.IsALBVersion is set. StartTrainWin registers the three fixed callbacks
 * plus any optional delegate slots, so callers must assign those beforehand. isStarted records
 * whether UnityExit still needs calling. The constants and enums give the numbers passed to
 * SetParam, SetModel and SetCallBack.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Newtonsoft.Json;
using System;
using AOT;

public class VideoScreen : MonoBehaviour
{
    [DllImport("C02", EntryPoint = "T01")]
    public static extern string T01(int a, int b);

    [DllImport("C02", EntryPoint = "GetHandle")]
    public static extern int GetHandle();

    /// <summary>
    /// Registers cb under slot num, one of the C02_Cb constants below.
    /// </summary>
    [DllImport("C02", EntryPoint = "SetCallBack")]
    public static extern int SetCallBack(int num, UnityCallBack cb);

    [DllImport("C02", EntryPoint = "UnityStart")]
    public static extern int UnityStart();

    [DllImport("C02", EntryPoint = "UnityExit")]
    public static extern int UnityExit();

    [DllImport("C02", EntryPoint = "SetParam")]
    public static extern void SetParam(int param, float val);

    [DllImport("C02", EntryPoint = "SetModel")]
    public static extern void SetModel(int param, int val);
        
    [DllImport("C02", EntryPoint = "GetKeUpPress")]
    public static extern int GetKeUpPress();

    [DllImport("C02", EntryPoint = "GetKeDownPress")]
    public static extern int GetKeDownPress();

    /// <summary>
    /// Parameter numbers for SetParam and SetModel; ParamEnum reuses several of these values.
    /// </summary>
    public const int C02_ZERO = 0;
    public const int C02_MODEL = 1;
    public const int C02_LR = 2;
    public const int C02_SCALE = 3;
    public const int C02_BAND = 4;
    public const int C02_BR01_MAIN_EYE = 5;
    public const int C02_BR01_ALPHA = 6;
    public const int C02_BR02_OFFSET = 7;
    public const int C02_BR02_OFFSET_BG = 8;
    public const int C02_BAND_E = 9;
    public const int C02_BAND_ALPHA = 10;
    public const int C02_BAND_DELTA = 11;
    public const int C02_BAND_TYPE = 12;
    public const int C02_BAND_COL_NUM = 13;
    public const int C02_LANG = 14;

    /// <summary>
    /// Callback slot numbers for SetCallBack, matching the order StartTrainWin registers them in.
    /// </summary>
    public const int C02_CbTest = 0;
    public const int C02_CbShow = 1;
    public const int C02_CbHide = 2;
    public const int C02_CbExit = 3;
    public const int C02_CbSetParam = 4;
    public const int C02_CbEnter_Release = 5;
    public const int C02_Cb1_Release = 6;
    public const int C02_Cb2_Release = 7;
    public const int C02_Cb3_Release = 8;
    public const int C02_CbA_Release = 9;

    /// <summary>
    /// 训练模式，也是SetModel的参数号：2为左右眼颜色(C02_LR)，4为刺激条纹(C02_BAND)
    /// </summary>
    public enum ModelEnum
    {
        Simultaneous = 1,
        /// <summary>
        /// Fusion and Stimulation take C02_LR (2) and C02_BAND (4), so these mode values double as
        /// parameter numbers.
        /// </summary>
        Fusion = C02_LR,
        Stereopsis = 3,
        Stimulation = C02_BAND,
    }

    /// <summary>
    /// SetParam/SetModel的参数号，旧版的C02_常量为同一组参数
    /// </summary>
    public enum ParamEnum
    {
        TrainModel = C02_MODEL,
        Simultaneous_LineAlpha = C02_BR01_ALPHA,
        Fusion_Offset = C02_BR02_OFFSET,
        Fusion_BgOffset = C02_BR02_OFFSET_BG,
        LineE = C02_BAND_E,
        Stimulation_BandColor = C02_BAND_COL_NUM,
        Lang = C02_LANG,
        /// <summary>
        /// Members without an explicit value continue from Lang (14): Simultaneous_BgAlpha is 15,
        /// and the list runs up to Stimulation_BandSide at 20.
        /// </summary>
        Simultaneous_BgAlpha,
        Fusion_BgAlpha,
        Stereopsis_BgAlpha,
        Stereopsis_Space,
        Stereopsis_Offset,
        Stimulation_BandSide,
    }

    public enum LangEum
    {
        cn = 0,
        en = 1,
    }


    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

    [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
    private static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    public static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    public static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

    //c#调用dll导出函数 FindWindow
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    public const int SW_SHOWMINIMIZED = 2; //激活窗口并将其最小化
    public const int SW_SHOWMAXIMIZED = 3; //激活窗口并将其最大化
    public const int SW_SHOWRESTORE = 1; //激活并显示一个窗口。如果窗口最小化或最大化，则系统将窗口恢复到原来的尺寸和位置。在恢复最小化窗口时， 
    public static bool isStarted = false;//启动过脑电训练会调程序来进行关闭脑电训练
    /// <summary>
    /// MonoPInvokeCallback marks static methods that native code may call back under ahead-of-time
    /// compilation; each such method matches the UnityCallBack delegate.
    /// </summary>
    [AOT.MonoPInvokeCallbackAttribute(typeof(UnityCallBack))]
    public static string CallBackTest(string s)
    {
        UnityEngine.Debug.Log("debug:" + s);
        // Returns the string with a suffix, so the native side can confirm the round trip.
        s += " Csharp";
        return s;
    }

    [AOT.MonoPInvokeCallbackAttribute(typeof(UnityCallBack))]
    public static string CallBackShow(string s)
    {
        UnityEngine.Debug.Log("CallBackShow");
        BVController.StartTime();

        return s;
    }

    [AOT.MonoPInvokeCallbackAttribute(typeof(UnityCallBack))]
    public static string CallBackHide(string s)
    {
        UnityEngine.Debug.Log("CallBackHide");

        BVController.StopTime();

        return s;
    }

   /// <summary>
   /// Optional handlers that other code assigns before StartTrainWin; a null handler is simply not
   /// registered.
   /// </summary>
   public static UnityCallBack CbSetParam;
   public static UnityCallBack CbExit;
   public static UnityCallBack CbEnter_Release;
   public static UnityCallBack Cb1_Release;
   public static UnityCallBack Cb2_Release;
   public static UnityCallBack Cb3_Release;
    public static UnityCallBack CbA_Release;
    /// <summary>
    /// Static readonly fields keep these delegates reachable. Otherwise the garbage collector could
    /// reclaim them while native code still holds their pointers.
    /// </summary>
    private static readonly UnityCallBack cbTestHolder = CallBackTest;
    private static readonly UnityCallBack cbShowHolder = CallBackShow;
    private static readonly UnityCallBack cbHideHolder = CallBackHide;

    public static void StartTrain()
    {
        // In this build a message box is shown and nothing is started.
        if (Loading.IsALBVersion)
        {
            MessageBox.ShowMessageBox("功能开发中，敬请期待");
            return;
        }

        StartTrainWin();
    }

    /// <summary>
    /// 退出脑电训练
    /// </summary>
    public static void ExitTrain()
    {
        
        // Guards UnityExit so it runs once per start; a second ExitTrain does nothing.
        if (isStarted)
        {
            isStarted = false;
            UnityExit();
        }
    }

    public static void StartTrainWin()
    {
        GetHandle();
        SetCallBack(C02_CbTest, cbTestHolder); //调试用函数，给脑电传回一个字符串，判断是否连通
        SetCallBack(C02_CbShow, cbShowHolder); //暂时没有用，可以通过设置它让脑电恢复窗口显示
        SetCallBack(C02_CbHide, cbHideHolder); //暂时没有用，可以通过设置它让脑电隐藏窗口
        if (CbExit != null)
        {
            SetCallBack(C02_CbExit, CbExit); //当脑电训练完时，会调用该函数，可以在那时将窗口从新置顶显示，隐藏脑电的训练界面。
        }

        if (CbSetParam != null)
        { 
            SetCallBack(C02_CbSetParam, CbSetParam);
        }

        if (CbEnter_Release != null)
        {
            SetCallBack(C02_CbEnter_Release, CbEnter_Release);
        }

        if (Cb1_Release != null)
        {
            SetCallBack(C02_Cb1_Release, Cb1_Release);
        }

        if (Cb2_Release != null)
        {
            SetCallBack(C02_Cb2_Release, Cb2_Release);
        }

        if (Cb3_Release != null)
        {
            SetCallBack(C02_Cb3_Release, Cb3_Release);
        }

        if (CbA_Release != null)
        {
            SetCallBack(C02_CbA_Release, CbA_Release);
        }

        // All callbacks are registered before this call, so every slot is already set when the
        // native run begins.
        UnityStart(); //调用脑电

        //最小化本程序窗口
        ShowWindow(FindWindow(null, Application.productName), SW_SHOWMINIMIZED);
        isStarted = true;
    }


}

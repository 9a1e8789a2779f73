/*
 * Bridges a scene to the shared UI frame reached through BVController.UI. When the object wakes,
 * its inspector flags are copied into that frame, and each public method forwards its call
 * unchanged to the frame or to BVController. The flags on this component only take effect once
 * they are copied across.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIFrameEventAction : MonoBehaviour
{
    /// <summary>
    /// Both volumes are read from Edata on every access rather than stored here, so they always
    /// reflect the current settings.
    /// </summary>
    public float sound_music { get { return Edata.VolBGM();  } }
    public float sound_sound { get { return Edata.VolSound(); } }

    [Header("（默认 false）关闭任务横幅提示面板")]
    public bool EnableTipsPanel = false;
    [Header("（默认 false）关闭时间计时")]
    public bool EnableTimeText = false;
    [Header("（默认 false）关闭排行版面板")]
    public bool EnableRankPanel = false;
    [Header("（默认 false）关闭分数面板")]
    public bool EnableScoreText = false;
    [Header("（默认 false）关闭关卡面板")]
    public bool EnableGuanKaText = false;
    [Header("（默认 false）关闭面板右上角关闭场景")]
    public bool EnableCloseBtn = false;
    [Header("（默认 false）关闭关卡暂停")]
    public bool EnableStopTips = false;
    [Header("（默认 false）关闭旧摇杆")]
    public bool EnableArrowPad = false;
    [Header("（默认 false）关闭新虚拟摇杆")]
    public bool EnableFusionPad = false;
    [Header("（默认 false）自动计时")]
    public bool AotoStartTime = false;
    [Header("（默认 true）激活虚拟键盘")]
    public bool IsActiveJoyStick = false;

    void Awake()
    {
        // Init runs before the optional timer start, so the frame is configured and shown before
        // timing begins.
        Init();
        if (AotoStartTime)
        {
            BVController.StartTime();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Copies seven panel flags to the frame. The pad, joystick and auto-start flags are not copied
    /// here; only SetAllEnables writes them to the frame.
    /// </summary>
    public void Init()
    {
        BVController.UI.EnableTipsPanel = EnableTipsPanel;
        BVController.UI.EnableTimeText = EnableTimeText;
        BVController.UI.EnableRankPanel = EnableRankPanel;
        BVController.UI.EnableScoreText = EnableScoreText;
        BVController.UI.EnableGuanKaText = EnableGuanKaText;
        BVController.UI.EnableCloseBtn = EnableCloseBtn;
        BVController.UI.EnableStopTips = EnableStopTips;
        //设置音乐和音效音量，刷新静音按钮状态
        BVController.UI.EnableBgSound = true;
        //加载界面
        BVController.UI.gameObject.SetActive(true);
        // Reads back the flag just written, so a frame with score display enabled starts by
        // showing "0".
        if (BVController.UI.EnableScoreText == true)
        {
            SetScoreText("0");
        }
    }
    #region 接口
    //返回当前场景
    public void BackMainGame()
    {
        BVController.UI.BackMainGame();
    }
    //重开当前屏幕
    public void ReplayGame()
    {
        BVController.UI.ReplayGame();
    }

    //设置框体上分数的文字
    public void SetScoreText(string score)
    {
        BVController.UI.SetScoreText(score);
    }

    //设置倒计时时间text控件
    public void SetTimeText(string txt)
    {
        BVController.UI.SetTimeText(txt);
    }

    public void SetGuanKaText(string txt)
    {
        BVController.UI.SetGuanKaText(txt);
    }

    public void SetTitleAndValue1(string title, string val, int spriteIndex)
    {
        BVController.UI.SetTitleAndValue1(title, val, spriteIndex);
    }

    public void SetTitleAndValue2(string title, string val, int spriteIndex)
    {
        BVController.UI.SetTitleAndValue2(title, val, spriteIndex);
    }

    public void SetTitleAndValue3(string title, string val, int spriteIndex)
    {
        BVController.UI.SetTitleAndValue3(title, val, spriteIndex);
    }

    public void AddToLeftTop(GameObject gameObject)
    {
        BVController.UI.AddToLeftTop(gameObject);
    }

    /// <summary>
    /// Gives all eleven flags the same value on this component and on the frame at once, keeping
    /// the two in step. Unlike Init, it neither activates the frame nor resets the score.
    /// </summary>
    public void SetAllEnables(bool isEnable)
    {
        BVController.UI.EnableTipsPanel = EnableTipsPanel = isEnable;
        BVController.UI.EnableTimeText = EnableTimeText = isEnable;
        BVController.UI.EnableRankPanel = EnableRankPanel = isEnable;
        BVController.UI.EnableScoreText = EnableScoreText = isEnable;
        BVController.UI.EnableGuanKaText = EnableGuanKaText = isEnable;
        BVController.UI.EnableCloseBtn = EnableCloseBtn = isEnable;
        BVController.UI.EnableStopTips = EnableStopTips = isEnable;
        BVController.UI.EnableArrowPad = EnableArrowPad = isEnable;
        BVController.UI.EnableFusionPad = EnableFusionPad = isEnable;
        BVController.UI.AotoStartTime = AotoStartTime = isEnable;
        BVController.UI.IsActiveJoyStick = IsActiveJoyStick = isEnable;
    }

    public void OpenGameoverPanel()
    {
        // Always passes the same fixed title text, so callers cannot choose the heading.
        BVController.UI.OpenGameoverPanel("游戏结束");
    }

    public void OpenHelpTips()
    {
        BVController.UI.OpenHelpTips();
    }

    public void CloseGameoverPanel()
    {
        BVController.UI.CloseGameoverPanel();
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
    public void Hide()
    {
        // Hides the UI through BVController itself rather than through the frame, unlike the other
        // forwarded calls.
        BVController.HideUI();
    }

    /// <summary>
    /// The transform argument is not used; every call returns a fresh instance built with new.
    /// </summary>
    public static UIFrameEventAction Load(Transform transform = null)
    {
        return new UIFrameEventAction();
    }
        #endregion
}

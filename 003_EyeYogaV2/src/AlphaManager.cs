using JALLERO.Stero;
using UnityEngine;

/// <summary>
/// 同时视训练 对比度管理
/// 同时视(stage 0)中降低主导眼一侧图像的对比度(alpha), 使被抑制眼能看到自己的图像.
/// 起始对比度来自同时视检测 (BVController.checkData.Alpha / mainEye).
/// 游戏中: 连续答对 upCountMax 次 Up 提高一级(更难), 答错 Down 降低一级(更易),
/// StartDownTime 之后每 downTime 秒没有答对就降低一级; UIFrame 的 +/- 按钮直接调整.
/// Inverse 交换被降低对比度的一侧.
/// </summary>
public class AlphaManager : MonoBehaviour
{
    public static AlphaManager _Instance;

    /// <summary>
    /// 是否由 AlphaManager 接管对比度
    /// </summary>
    public static bool IsEnable = false;

    /// <summary>
    /// 交换降低对比度的眼睛
    /// </summary>
    public static bool Inverse = false;

    /// <summary>
    /// 当前对比度 0~1
    /// </summary>
    public static float alpha = 1f;

    /// <summary>
    /// 每一级的对比度
    /// </summary>
    public float step = 0.05f;

    /// <summary>
    /// 最低对比度
    /// </summary>
    public float minAlpha = 0.05f;

    /// <summary>
    /// 提高一级所需答对的次数
    /// </summary>
    public int upCountMax = 5;

    /// <summary>
    /// 没有答对时自动降低一级的间隔(秒)
    /// </summary>
    public float downTime = 30f;

    private static int upCount;
    private static bool isDownTime;
    private static float downTimeCount;

    private void Awake()
    {
        _Instance = this;
    }

    private void Update()
    {
        if (!IsEnable || !isDownTime)
        {
            return;
        }
        downTimeCount += Time.deltaTime;
        if (downTimeCount >= _Instance.downTime)
        {
            DownAlpha();
        }
    }

    /// <summary>
    /// 从检测数据取起始对比度
    /// </summary>
    public static void Init()
    {
        upCount = 0;
        isDownTime = false;
        downTimeCount = 0;
        alpha = BVController.checkData != null ? BVController.checkData.Alpha : 1f;
        if (alpha <= 0 || alpha > 1)
        {
            alpha = 1f;
        }
        Apply();
    }

    /// <summary>
    /// 开始计时: 每 downTime 秒没有答对就降低一级
    /// </summary>
    public static void StartDownTime()
    {
        isDownTime = true;
        downTimeCount = 0;
    }

    /// <summary>
    /// 答对一次
    /// </summary>
    public static void Up()
    {
        downTimeCount = 0;
        upCount++;
        if (upCount >= _Instance.upCountMax)
        {
            UpAlpha();
        }
    }

    /// <summary>
    /// 答错一次
    /// </summary>
    public static void Down()
    {
        DownAlpha();
    }

    /// <summary>
    /// 对比度提高一级
    /// </summary>
    public static void UpAlpha()
    {
        upCount = 0;
        downTimeCount = 0;
        alpha = Mathf.Min(1f, alpha + _Instance.step);
        Apply();
    }

    /// <summary>
    /// 对比度降低一级
    /// </summary>
    public static void DownAlpha()
    {
        upCount = 0;
        downTimeCount = 0;
        alpha = Mathf.Max(_Instance.minAlpha, alpha - _Instance.step);
        Apply();
    }

    public static string OutputString()
    {
        return TipsController.Text("对比度") + ":" + Mathf.RoundToInt(alpha * 100) + "%";
    }

    public static string OutputLevelString()
    {
        return TipsController.Text("难度等级") + ":" + Mathf.RoundToInt(alpha / _Instance.step);
    }

    /// <summary>
    /// 把对比度给主导眼一侧的颜色; 正常/斜视 两眼都不降低
    /// </summary>
    private static void Apply()
    {
        if (!IsEnable)
        {
            return;
        }
        string mainEye = BVController.checkData != null ? BVController.checkData.mainEye : "";
        bool left = mainEye == "右眼为主导眼" || mainEye == "右眼被抑制";
        bool right = mainEye == "左眼为主导眼" || mainEye == "左眼被抑制";
        if (Inverse)
        {
            bool temp = left;
            left = right;
            right = temp;
        }
        SteroColor.UserAlpha = true;
        SteroColor.LeftAlpha = left ? alpha : 1f;
        SteroColor.RightAlpha = right ? alpha : 1f;
        SteroColor.ChangeAlpha();
        SteroController.updateID += 1;
    }
}

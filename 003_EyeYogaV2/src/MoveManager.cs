using System;
using System.Collections.Generic;
using JALLERO.Stero;
using UnityEngine;

/// <summary>
/// 融合视训练 图像运动管理
/// 左右眼图像按状态队列 散开(offset 增大, 最大 max_polymerization) / 集合(offset 减小, 最小 -max_dispersed),
/// 悬停 stopTime 秒后回到 0. 手动时按住 散开/集合 按钮(或键盘 上/下)移动.
/// 状态: 0 等待, 1 散开远离, 2 集合远离, 3/4 悬停, 5 散开靠近, 6 集合靠近, 7 结束
/// 模式 model: 1 散开, 2 集合, 3 散开/集合
/// 点击笑脸(一幅图变成两幅图) ButtonReset 记下破裂点, 回到 0.
/// 启用时(IsEnable) BVController 的 MoveManager 把 offset/offsetBG 给 UseMoveManager 的 Stero2D.
/// </summary>
public class MoveManager : MonoBehaviour
{
    /// <summary>
    /// 是否由 MoveManager 接管
    /// </summary>
    public static bool IsEnable = false;

    #region 运动
    public float offset;
    public float offsetBG;
    public float scale = 1;
    public float scale_init = 1;
    /// <summary>
    /// 速度 像素/秒
    /// </summary>
    public float speed = 15;
    public float speed_dispersed = 15;
    public float speed_polymerization = 15;
    public float max_polymerization;
    public float max_dispersed;
    /// <summary>
    /// 悬停时间 秒
    /// </summary>
    public float stopTime = 2;
    public float stopTimeCount;

    public int state;
    public int model = 3;
    public Queue<int> stateQueue = new Queue<int>();
    public Action OnState7;

    public bool pause;
    public bool isAuto = true;
    public bool isContinue = true;
    public bool isMoving;
    public bool enableKeyBoard;
    public bool enableDynamicSpeed;
    #endregion

    #region 结果
    public int bl_SanKai = 1;
    public int bl_JiHe = 1;
    /// <summary>
    /// 散开/集合 连续答对次数
    /// </summary>
    public int rt0;
    public int rt1;
    /// <summary>
    /// 散开/集合 最多连续答对次数
    /// </summary>
    public int maxRT0;
    public int maxRT1;
    public int wrongCount;
    public int smile_sankai;
    public int smile_jihe;
    /// <summary>
    /// 散开破裂点 像素
    /// </summary>
    public float fusionOpticDispersion;
    /// <summary>
    /// 集合破裂点 像素
    /// </summary>
    public float fusionVisualSet;
    #endregion

    private bool sanKaiDown;
    private bool jiHeDown;

    public void Init()
    {
        offset = 0;
        offsetBG = 0;
        scale = 1;
        scale_init = 1;
        speed_dispersed = speed;
        speed_polymerization = speed;
        stopTime = 2;
        stopTimeCount = 0;
        state = 0;
        stateQueue = new Queue<int>();
        pause = false;
        isAuto = true;
        isMoving = false;
        sanKaiDown = false;
        jiHeDown = false;
        rt0 = 0;
        rt1 = 0;
        maxRT0 = 0;
        maxRT1 = 0;
        wrongCount = 0;
        smile_sankai = 0;
        smile_jihe = 0;
        InitMaxValue();
    }

    /// <summary>
    /// 按模式排好状态
    /// </summary>
    public void InitQueue()
    {
        stateQueue = new Queue<int>();
        if (model == 1 || model == 3)
        {
            stateQueue.Enqueue(1);
            stateQueue.Enqueue(3);
            stateQueue.Enqueue(5);
        }
        if (model == 2 || model == 3)
        {
            stateQueue.Enqueue(2);
            stateQueue.Enqueue(4);
            stateQueue.Enqueue(6);
        }
        stateQueue.Enqueue(7);
    }

    /// <summary>
    /// 最大距离来自融合视检测
    /// </summary>
    public void InitMaxValue()
    {
        var data = BVController.checkData != null ? BVController.checkData : GameParam.data;
        if (data == null)
        {
            return;
        }
        max_polymerization = data.polymerization * scale_init * scale;
        max_dispersed = data.dispersed * scale_init * scale;
    }

    void Update()
    {
        if (!IsEnable || pause)
        {
            isMoving = false;
            return;
        }
        if (enableKeyBoard)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow)) BtnSanKaiDown();
            if (Input.GetKeyUp(KeyCode.UpArrow)) BtnSanKaiUp();
            if (Input.GetKeyDown(KeyCode.DownArrow)) BtnJiHeDown();
            if (Input.GetKeyUp(KeyCode.DownArrow)) BtnJiHeUp();
        }
        if (isAuto)
        {
            UpdateAuto();
        }
        else
        {
            isMoving = sanKaiDown || jiHeDown;
            if (sanKaiDown)
            {
                offset = Mathf.Min(max_polymerization, offset + SpeedSanKai() * Time.deltaTime);
            }
            if (jiHeDown)
            {
                offset = Mathf.Max(-max_dispersed, offset - SpeedJiHe() * Time.deltaTime);
            }
        }
        if (BVController.Instance != null && BVController.Instance.move == this)
        {
            foreach (var item in SteroController.Container2D)
            {
                if (item.UseMoveManager)
                {
                    item.offset = item.steroObjectType == SteroObjectType.Background ? offsetBG : offset;
                }
            }
        }
    }

    void UpdateAuto()
    {
        float delta = Time.deltaTime;
        switch (state)
        {
            case 1:
                offset = Mathf.Min(max_polymerization, offset + SpeedSanKai() * delta);
                if (offset >= max_polymerization) NextState();
                break;
            case 2:
                offset = Mathf.Max(-max_dispersed, offset - SpeedJiHe() * delta);
                if (offset <= -max_dispersed) NextState();
                break;
            case 3:
            case 4:
                // Held at least a second (also with stopTime 0), so a press at the limit can be
                // judged there (HuDie), and then the queue goes on.
                stopTimeCount += delta;
                if (stopTimeCount >= Mathf.Max(stopTime, 1f))
                {
                    stopTimeCount = 0;
                    NextState();
                }
                break;
            case 5:
                offset = Mathf.Max(0, offset - SpeedSanKai() * delta);
                if (offset <= 0) NextState();
                break;
            case 6:
                offset = Mathf.Min(0, offset + SpeedJiHe() * delta);
                if (offset >= 0) NextState();
                break;
            case 7:
                OnState7?.Invoke();
                if (isContinue)
                {
                    InitQueue();
                }
                NextState();
                break;
        }
        isMoving = state == 1 || state == 2 || state == 5 || state == 6;
    }

    void NextState()
    {
        state = stateQueue.Count > 0 ? stateQueue.Dequeue() : 0;
    }

    float SpeedSanKai()
    {
        return enableDynamicSpeed ? speed_dispersed : speed;
    }

    float SpeedJiHe()
    {
        return enableDynamicSpeed ? speed_polymerization : speed;
    }

    /// <summary>
    /// 答对: 连续答对次数加一, 动态速度时加快 10%
    /// </summary>
    public void Right()
    {
        if (offset >= 0)
        {
            rt0++;
            maxRT0 = Mathf.Max(maxRT0, rt0);
            if (enableDynamicSpeed) speed_dispersed *= 1.1f;
        }
        else
        {
            rt1++;
            maxRT1 = Mathf.Max(maxRT1, rt1);
            if (enableDynamicSpeed) speed_polymerization *= 1.1f;
        }
    }

    /// <summary>
    /// 答错: 连续答对次数归零, 动态速度时减慢 10%
    /// </summary>
    public void Wrong()
    {
        wrongCount++;
        if (offset >= 0)
        {
            rt0 = 0;
            if (enableDynamicSpeed) speed_dispersed *= 0.9f;
        }
        else
        {
            rt1 = 0;
            if (enableDynamicSpeed) speed_polymerization *= 0.9f;
        }
    }

    /// <summary>
    /// 笑脸: 记下破裂点, 图像回到 0
    /// </summary>
    public void ButtonReset()
    {
        if (offset > 0)
        {
            fusionOpticDispersion = offset;
            smile_sankai++;
        }
        else if (offset < 0)
        {
            fusionVisualSet = -offset;
            smile_jihe++;
        }
        offset = 0;
        offsetBG = 0;
        stopTimeCount = 0;
        state = 0;
        isMoving = false;
    }

    /// <summary>
    /// 回到自动运动
    /// </summary>
    public void ButtonAuto()
    {
        isAuto = true;
        sanKaiDown = false;
        jiHeDown = false;
        InitQueue();
        NextState();
    }

    public void BtnSanKaiDown()
    {
        isAuto = false;
        sanKaiDown = true;
    }

    public void BtnSanKaiUp()
    {
        sanKaiDown = false;
    }

    public void BtnJiHeDown()
    {
        isAuto = false;
        jiHeDown = true;
    }

    public void BtnJiHeUp()
    {
        jiHeDown = false;
    }

    public string OutPutString02()
    {
        return TipsController.Text("散开") + ":" + max_polymerization.ToString("F0") + "  "
            + TipsController.Text("集合") + ":" + max_dispersed.ToString("F0") + "  "
            + TipsController.Text("当前") + ":" + offset.ToString("F1");
    }
}

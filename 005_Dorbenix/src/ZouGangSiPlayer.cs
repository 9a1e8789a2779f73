/*
 * Drives a balancing walker. While moving, each Update reads input, advances a random imbalance
 * that pushes a target tilt, and eases the applied tilt toward it. It then derives sideways offset
 * from tilt, moves forward with the camera following, checks for a fall and awards distance score.
 * targetRotationZ collects input, drift and jitter, while currentRotationZ is the applied angle;
 * both stay within ±45. imbalanceAccumulation, kept in ±3, is the drift force added to the target
 * each frame. StartMove(true) resets and starts the walk, and a fall calls the manager's GameOver,
 * stops the walk and calls SetRestart.
 */
using UnityEngine;

public class ZouGangSiPlayer : MonoBehaviour
{
    public float speed = 5f;                     // 前进速度
    public Transform cameraTrans;                // 相机
    private float rotationSpeed = 3f;           // 旋转速度
    private float balanceSpeed = 2f;            // 平衡调整速度
    private float maxRotationAngle = 45f;       // 最大旋转角度

    // 随机失衡系统变量
    private float imbalanceRate = 0.5f;          // 失衡速度 - 每秒倾斜角度
    private float imbalanceForce = 1.5f;         // 失衡作用力
    private float minImbalanceChangeTime = 1f;   // 最小方向变更时间
    private float maxImbalanceChangeTime = 4f;   // 最大方向变更时间
    private float imbalanceTimer = 0f;           // 计时器
    private float nextImbalanceChangeTime = 0f;  // 下次变更方向的时间
    /// <summary>
    /// Only -1, 0 or 1 is ever assigned, by ChangeImbalanceDirection and ResetImbalanceSystem.
    /// </summary>
    private float currentImbalanceDirection = 0f; // 当前失衡方向 (-1=左, 0=平衡, 1=右)
    private float imbalanceAccumulation = 0f;    // 累积的失衡值

    private bool isStartMove;
    private Vector3 startPlayerPos; // 人的开始位置
    private Vector3 startCameraPos; //摄像机的开始位置
    private Vector3 cameraV3;
    private float halfScreenWidth;

    private float curPosZByScore;

    // 移动和旋转控制
    private float targetRotationZ = 0f;
    private float currentRotationZ = 0f;
    private bool isMouseDown = false;
    private float mouseHoldTimer = 0f;
    private float mouseHoldMaxTime = 1f; // 鼠标按住多久达到最大旋转速度

    // 动画控制
    public Animator playerAni;

    // 随机方向变换标志
    private bool isImbalanceChange = true;

    // 失衡系统时间相关
    private float gameTime = 0f;                  // 游戏时间
    private float imbalanceMultiplier = 1f;       // 失衡速率乘数
    private float balanceNeglectTime = 1f;        // 忽略平衡操作的时间阈值
    private float lastBalanceTime = 0f;           // 上次平衡操作时间

    // Start is called before the first frame update
    private void Start()
    {
        // 初始位置和参数设置
        startPlayerPos = new Vector3(0, 0.653f, 0);
        // The camera's start position and its x and y are captured once; later, only its z changes
        // while walking.
        startCameraPos = cameraTrans.position;
        isStartMove = false;

        cameraV3 = cameraTrans.position;
        // Screen width is read once here, so taps are split into left and right halves by the
        // width at start.
        halfScreenWidth = Screen.width / 2f;

        // 初始旋转角度
        currentRotationZ = 0f;
        targetRotationZ = 0f;

        // 初始化随机失衡系统
        ResetImbalanceSystem();

        // 立即设置第一个失衡方向
        ChangeImbalanceDirection();

        imbalanceTimer = nextImbalanceChangeTime * 0.5f; // 从中间开始
    }

    /// <summary>
    /// 开始或停止移动
    /// </summary>
    public void StartMove(bool isMove)
    {
        // Scoring counts from the camera's z at the moment walking starts or stops.
        curPosZByScore = cameraTrans.position.z;
        playerAni.SetBool("Walk", isMove);
        isStartMove = isMove;

        if (isMove)
        {
            // 重置游戏状态
            currentRotationZ = 0f;
            targetRotationZ = 0f;
            transform.localEulerAngles = Vector3.zero;
            ResetImbalanceSystem();
            gameTime = 0f;
            lastBalanceTime = Time.time;

            // 立即创建第一个失衡模式
            ChangeImbalanceDirection();
            imbalanceTimer = nextImbalanceChangeTime * 0.5f; // 从中间开始
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStartMove)
        {
            return;
        }

        // 更新游戏时间
        gameTime += Time.deltaTime;

        // 处理输入
        HandleInput();

        // 更新失衡系统
        UpdateImbalanceSystem();

        // 更新角色的旋转和位置
        UpdateRotation();
        UpdateMovement();

        // 检查是否触发结束点
        CheckGameOver();

        UpdateScore();
    }

    /// <summary>
    /// 处理鼠标和键盘输入
    /// </summary>
    private void HandleInput()
    {
        bool hasInput = false;

        // 鼠标按下事件
        if (Input.GetMouseButtonDown(0))
        {
            // A new tap marks input, which allows the next imbalance direction change to take
            // effect.
            isImbalanceChange = true;
            isMouseDown = true;
            mouseHoldTimer = 0f;
            hasInput = true;

            // 根据点击位置确定旋转方向
            if (Input.mousePosition.x < halfScreenWidth)
            {
                // 左侧 - 向左旋转
                targetRotationZ = Mathf.Clamp(currentRotationZ - 12f, -maxRotationAngle, maxRotationAngle);
                // A left tap moves the target 12 degrees left and nudges the drift force 0.5
                // toward the right. If the drift is already leftward, a further 0.8 is subtracted,
                // giving a net change of −0.3.
                imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation + 0.5f, -3f, 3f);
                if (currentImbalanceDirection < 0)
                    imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation - 0.8f, -3f, 3f);
            }
            else
            {
                // 右侧 - 向右旋转
                targetRotationZ = Mathf.Clamp(currentRotationZ + 12f, -maxRotationAngle, maxRotationAngle);
                imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation - 0.5f, -3f, 3f);
                if (currentImbalanceDirection > 0)
                    imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation + 0.8f, -3f, 3f);
            }
        }

        // 鼠标按住的持续效果
        if (Input.GetMouseButton(0) && isMouseDown)
        {
            mouseHoldTimer += Time.deltaTime;
            hasInput = true;

            // 如果是按住状态，增加旋转角度（按住越久变化越大）
            if (mouseHoldTimer > 0.2f)
            {
                float direction = (Input.mousePosition.x < halfScreenWidth) ? -1f : 1f;
                // The multiplier is 1 for holds up to 1 second and grows to 2 at 2 seconds. At 1,
                // rotationAdd is 3 × 30 = 90 degrees per second in the held direction.
                float speedMultiplier = Mathf.Clamp(mouseHoldTimer / mouseHoldMaxTime, 1f, 2f);

                // 增加旋转角度
                float rotationAdd = direction * rotationSpeed * speedMultiplier * Time.deltaTime * 30f;
                targetRotationZ = Mathf.Clamp(targetRotationZ + rotationAdd, -maxRotationAngle, maxRotationAngle);

                // With no drift the else branch always runs. Otherwise the test holds when
                // direction and drift share a sign (0 < 0.01), and also for a left hold against
                // rightward drift (−1 − 1 = −2). Only a right hold against leftward drift uses the
                // 0.8 rate.
                if (Mathf.Sign(direction) - Mathf.Sign(currentImbalanceDirection) < 0.01f && currentImbalanceDirection != 0)
                {
                    imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation - direction * 1.2f * Time.deltaTime, -3f, 3f);
                }
                else
                {
                    imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation - direction * 0.8f * Time.deltaTime, -3f, 3f);
                }
            }
        }

        // 鼠标松开
        if (Input.GetMouseButtonUp(0))
        {
            isMouseDown = false;
            mouseHoldTimer = 0f;
        }

        // 键盘输入支持 - 向右
        if (Input.GetKey(KeyCode.RightArrow))
        {
            hasInput = true;
            // Arrow keys turn the target at 90 degrees per second and shift the drift force by 0.8
            // per second against the turn. Holding both keys cancels out.
            targetRotationZ = Mathf.Clamp(targetRotationZ + rotationSpeed * Time.deltaTime * 30f, -maxRotationAngle, maxRotationAngle);
            imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation - 0.8f * Time.deltaTime, -3f, 3f);
        }

        // 键盘输入支持 - 向左
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            hasInput = true;
            targetRotationZ = Mathf.Clamp(targetRotationZ - rotationSpeed * Time.deltaTime * 30f, -maxRotationAngle, maxRotationAngle);
            imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation + 0.8f * Time.deltaTime, -3f, 3f);
        }

        // 如果有任何输入，更新最后平衡时间
        if (hasInput)
        {
            isImbalanceChange = true;
            lastBalanceTime = Time.time;
        }
    }

    /// <summary>
    /// 更新失衡系统
    /// </summary>
    private void UpdateImbalanceSystem()
    {
        // 随时间增加失衡倍数
        imbalanceMultiplier = 1f + Mathf.Clamp(gameTime / 60f, 0f, 10f);

        // 失衡方向和作用
        imbalanceTimer += Time.deltaTime;
        // The multiplier is 1 at start, 2 after 60 seconds of play and at most 11. If
        // ChangeImbalanceDirection returns early, the timer is not reset, so this check fires
        // again every frame until input sets isImbalanceChange.
        if (imbalanceTimer >= nextImbalanceChangeTime)
        {
            ChangeImbalanceDirection();
        }

        // 如果有失衡方向，应用失衡作用
        if (currentImbalanceDirection != 0)
        {
            // 累加失衡力
            imbalanceAccumulation += currentImbalanceDirection * imbalanceRate * Time.deltaTime * imbalanceMultiplier;
            imbalanceAccumulation = Mathf.Clamp(imbalanceAccumulation, -3f, 3f);

            // 应用失衡作用
            float imbalanceEffect = imbalanceAccumulation * imbalanceForce * Time.deltaTime * 10f;
            // The push is accumulation × 15 degrees per second. At the ±3 limit this is 45 degrees
            // per second, enough to reach the fall angle within a second.
            targetRotationZ = Mathf.Clamp(targetRotationZ + imbalanceEffect, -maxRotationAngle, maxRotationAngle);
        }

        // 添加轻微的随机抖动
        float microShake = Random.Range(-0.5f, 0.5f) * Time.deltaTime * imbalanceMultiplier;
        // Jitter is at most 0.5 degrees per second times the multiplier, in a random direction
        // each frame.
        targetRotationZ = Mathf.Clamp(targetRotationZ + microShake, -maxRotationAngle, maxRotationAngle);

        // 如果玩家长时间不平衡，增加额外失衡
        if (Time.time - lastBalanceTime > balanceNeglectTime)
        {
            // After more than 1 second without input, the drift force also gets a random-signed
            // kick of 1 × multiplier per second, chosen afresh each frame.
            imbalanceAccumulation += (Random.Range(0, 2) == 0 ? -1f : 1f) * imbalanceRate * 2f * Time.deltaTime * imbalanceMultiplier;
        }
    }

    /// <summary>
    /// 改变平衡方向
    /// </summary>
    private void ChangeImbalanceDirection()
    {
        // A running drift is kept until the player has given input; a balanced state (0) can
        // always change.
        if (currentImbalanceDirection != 0 && !isImbalanceChange)
        {
            return;
        }
        isImbalanceChange = false;

        // 改进随机性 - 使用不同的概率
        float random = Random.value;
        // Each direction has roughly a one-in-three chance: left below 0.33, right below 0.66, and
        // balanced otherwise.
        if (random < 0.33f)
        {
            currentImbalanceDirection = -1; // 左
        }
        else if (random < 0.66f)
        {
            currentImbalanceDirection = 1; // 右
        }
        else
        {
            currentImbalanceDirection = 0; // 平衡
        }

        imbalanceTimer = 0;
        // The wait before the next change shrinks as play goes on. At multiplier 2 it is 0.5–2
        // seconds instead of 1–4.
        nextImbalanceChangeTime = Random.Range(minImbalanceChangeTime, maxImbalanceChangeTime) / imbalanceMultiplier;

        // 当方向改变时，减少累积的失衡值（创造真正的突然性）
        if (currentImbalanceDirection == 0)
        {
            // Entering balance halves the drift force. A new drift direction instead flips it and
            // keeps 30 percent, so 2 becomes −0.6.
            imbalanceAccumulation *= 0.5f; // 平衡状态时减少一半的累积失衡
        }
        else
        {
            // 方向变化时反转一部分累积失衡
            imbalanceAccumulation = -imbalanceAccumulation * 0.3f;
        }
    }

    /// <summary>
    /// 更新角色旋转
    /// </summary>
    private void UpdateRotation()
    {
        // 使用插值平滑过渡到目标角度
        currentRotationZ = Mathf.Lerp(currentRotationZ, targetRotationZ, rotationSpeed * Time.deltaTime);

        // 应用旋转
        transform.localEulerAngles = new Vector3(0, 0, currentRotationZ);

        // 根据倾斜角度自动调整角色位置，模拟躯干重心移动
        float lateralOffset = (currentRotationZ / 40f);
        // Before this, currentRotationZ moves 3 × deltaTime of the way to the target each frame
        // (about 5 percent at 60 fps). The x position is then set from the tilt alone, tilt / 40,
        // so 40 degrees puts the walker at x = 1.
        Vector3 newPos = transform.position;
        transform.position = new Vector3(lateralOffset, newPos.y, newPos.z);
    }

    /// <summary>
    /// 更新角色前进移动
    /// </summary>
    private void UpdateMovement()
    {
        // 获取当前位置
        Vector3 currentPos = transform.position;

        // 计算前进方向（考虑旋转）
        Vector3 moveDirection = Quaternion.Euler(0, 0, currentRotationZ) * Vector3.forward;

        // 计算新的位置
        Vector3 newPosition = currentPos + moveDirection * speed * Time.deltaTime;

        // Rotating Vector3.forward about the z axis leaves it at (0, 0, 1). So each frame advances
        // z by speed × deltaTime, and x stays the tilt-derived offset, bounded to ±1.5.
        float targetX = Mathf.Clamp(newPosition.x, -1.5f, 1.5f);

        // 应用新的位置
        transform.position = new Vector3(targetX, newPosition.y, newPosition.z);

        // The camera stays 8 units ahead on z, with its starting x and y.
        cameraTrans.position = new Vector3(cameraV3.x, cameraV3.y, newPosition.z + 8);

        if (BVController.ZERO != null)
        {
            BVController.ZERO.position = cameraTrans.position;
        }
    }

    private void UpdateScore()
    {
        // One point is given each time the camera passes more than 1 unit beyond the last scored
        // z, so at speed 5 that is roughly 5 points per second.
        if (cameraTrans.position.z - curPosZByScore > 1)
        {
            curPosZByScore = cameraTrans.position.z;
            if (ZouGangSiGameManager.Ins != null)
            {
                ZouGangSiGameManager.Ins.SetScore(1);
            }
        }
    }

    /// <summary>
    /// 检查游戏结束条件
    /// </summary>
    private void CheckGameOver()
    {
        float absTilt = Mathf.Abs(currentRotationZ);
        float absOffset = Mathf.Abs(transform.position.x);

        // A fall needs more than 35 degrees of tilt or an offset above 0.9. Since offset is tilt /
        // 40, 0.9 corresponds to 36 degrees, so the tilt limit is reached first. For example, 36
        // degrees gives an offset of exactly 0.9, but 36 > 35 still ends the game.
        if (absTilt > 30 || absOffset > 0.8f)
        {
            if (absTilt > 35 || absOffset > 0.9f)
            {
                // The game only ends when a game manager instance exists; otherwise the walker
                // keeps going past the limits.
                if (ZouGangSiGameManager.Ins != null)
                {
                    ZouGangSiGameManager.Ins.GameOver();
                    StartMove(false);
                    SetRestart();
                }
            }
        }
    }

    /// <summary>
    /// 重置失衡系统
    /// </summary>
    private void ResetImbalanceSystem()
    {
        isImbalanceChange = true;
        imbalanceTimer = 0;
        imbalanceAccumulation = 0;
        currentImbalanceDirection = 0;
        imbalanceMultiplier = 1f;
        // This first interval is not divided by the multiplier, which is reset to 1 here anyway.
        nextImbalanceChangeTime = Random.Range(minImbalanceChangeTime, maxImbalanceChangeTime);
    }

    public void SetRestart()
    {
        // The walker returns to a fixed start point, not to its scene position; the camera returns
        // to where it was at Start.
        transform.position = startPlayerPos;
        transform.localEulerAngles = Vector3.zero;
        cameraTrans.transform.position = startCameraPos;

        // 重置旋转
        currentRotationZ = 0f;
        targetRotationZ = 0f;
        isMouseDown = false;
        mouseHoldTimer = 0f;

        // 重置失衡系统
        ResetImbalanceSystem();
        gameTime = 0f;
        lastBalanceTime = Time.time;

        // 立即创建第一个失衡模式
        ChangeImbalanceDirection();

        imbalanceTimer = nextImbalanceChangeTime * 0.5f; // 从中间开始
    }
}

/*
 * Runs a jump game. Holding the mouse charges a press time up to maxPressTime; releasing it jumps
 * along the current direction by pressTime × jumpFactor, in a 0.5 s DOTween move. Landing on the
 * next box scores, removes the old box and spawns a new one. Landing on neither box ends the game.
 * Input is ignored while a jump plays and after game over. ReStart puts the player and the current
 * box back at the spots recorded in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 跳一跳：按住蓄力，松开后按蓄力时间跳出，落在下一个方块上得分并生成新方块，落空则游戏结束
/// </summary>
public class Tiaoyitiao_Player : MonoBehaviour
{
    public static Tiaoyitiao_Player ins;

    public UIAction uiAction;
    public Tiaoyitiao_Float floatWin;
    public GameObject boxPrefab;            // 方块
    public Transform currentBox;            // 脚下的方块
    public float jumpFactor = 3f;           // 每秒蓄力跳出的距离
    public float maxPressTime = 2f;         // 最长蓄力时间
    public float minDistance = 2f;          // 下一个方块的最近距离
    public float maxDistance = 4f;          // 下一个方块的最远距离

    private Transform nextBox;
    private Vector3 direction = Vector3.right;
    private float pressTime;
    private bool isPressing;
    private bool isJumping;
    private bool isGameOver;
    private int score;
    private Vector3 startPos;
    private Vector3 startBoxPos;

    private void Awake()
    {
        ins = this;
    }

    void Start()
    {
        startPos = transform.position;
        // Recorded before the first ReStart, so every later restart returns to these spots.
        startBoxPos = currentBox.position;
        floatWin.Init(0, uiAction);
        floatWin.gameObject.SetActive(false);
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        ReStart();
    }

    /// <summary>
    /// 重新开始：回到第一个方块，分数清零
    /// </summary>
    public void ReStart()
    {
        floatWin.gameObject.SetActive(false);
        if (nextBox != null)
        {
            // Only the pending next box is destroyed. After any score, currentBox is a spawned
            // box, and it is this box that gets moved back to the start spot.
            Destroy(nextBox.gameObject);
        }
        currentBox.position = startBoxPos;
        transform.position = startPos;
        score = 0;
        isGameOver = false;
        isJumping = false;
        isPressing = false;
        uiAction.SetScoreText(score.ToString());
        CreateNextBox();
    }

    void Update()
    {
        if (isGameOver || isJumping)
        {
            return;
        }
        // A press over UI is ignored, so clicking a button does not start a charge.
        if (Input.GetMouseButtonDown(0) && (EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject()))
        {
            isPressing = true;
            pressTime = 0;
        }
        if (isPressing && Input.GetMouseButton(0))
        {
            // Example: holding for 3 s with maxPressTime 2 keeps 2, which gives a jump of 2 × 3 =
            // 6 units.
            pressTime = Mathf.Min(pressTime + Time.deltaTime, maxPressTime);
        }
        if (isPressing && Input.GetMouseButtonUp(0))
        {
            isPressing = false;
            Jump(pressTime);
        }
    }

    /// <summary>
    /// 按蓄力时间跳出
    /// </summary>
    public void Jump(float time)
    {
        isJumping = true;
        // The target moves only along direction; the height stays the same.
        Vector3 target = transform.position + direction * time * jumpFactor;
        transform.DOMove(target, 0.5f).OnComplete(() =>
        {
            isJumping = false;
            OnLand(target);
        });
    }

    private void OnLand(Vector3 pos)
    {
        // The next box is checked first. Landing on the current box again neither scores nor ends
        // the game, and the same next box stays in place.
        if (IsOnBox(nextBox, pos))
        {
            // 落在下一个方块上：得分，下一个方块成为脚下的方块
            score++;
            uiAction.SetScoreText(score.ToString());
            Destroy(currentBox.gameObject);
            currentBox = nextBox;
            CreateNextBox();
        }
        else if (!IsOnBox(currentBox, pos))
        {
            // 落空
            isGameOver = true;
            floatWin.gameObject.SetActive(true);
            floatWin.SetState(false);
            uiAction.OpenGameoverPanel("游戏结束");
        }
    }

    private bool IsOnBox(Transform box, Vector3 pos)
    {
        // Only x and z are compared, against half of localScale. So a box of scale 1 accepts a
        // landing within 0.5 of its centre on each axis.
        return Mathf.Abs(pos.x - box.position.x) <= box.localScale.x / 2 && Mathf.Abs(pos.z - box.position.z) <= box.localScale.z / 2;
    }

    private void CreateNextBox()
    {
        // 随机向前（z）或向右（x）
        direction = Random.Range(0, 2) == 0 ? Vector3.right : Vector3.forward;
        // The gap is a float between minDistance and maxDistance, measured from the current box's
        // centre; for example, 2 to 4 units.
        nextBox = Instantiate(boxPrefab, currentBox.position + direction * Random.Range(minDistance, maxDistance), Quaternion.identity).transform;
        nextBox.gameObject.SetActive(true);
        // 人物对准下一个方块的方向
        Vector3 pos = transform.position;
        if (direction == Vector3.right)
        {
            // The player is moved onto the current box's centre on the other axis, so the jump
            // along direction lines up with the next box.
            transform.position = new Vector3(pos.x, pos.y, currentBox.position.z);
        }
        else
        {
            transform.position = new Vector3(currentBox.position.x, pos.y, pos.z);
        }
    }
}

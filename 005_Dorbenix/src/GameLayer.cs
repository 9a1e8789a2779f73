/*
 * Runs a billiards table in turns between the player and the computer. On the player's turn the
 * arrow keys turn totalRotation and Space calls Shoot with the power bar's value. While balls
 * move, Update removes pocketed ones and calls EndShot once all have stopped or maxShotTime runs
 * out. EndShot keeps the turn when a ball went in this shot and otherwise swaps it. If the
 * computer then has the turn, EndShot starts the AITurn coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 台球：摆球、瞄准（totalRotation）、按力度条击球、等球停下后轮换回合（自己 / 电脑）
/// </summary>
public class GameLayer : MonoBehaviour
{
    public static GameLayer Ins;

    /// <summary>
    /// These lists are static and shared, so Awake clears them before this table fills them.
    /// </summary>
    public static List<GameObject> BallGroup_ONE_EIGHT = new List<GameObject>();    // 1-7 号
    public static List<GameObject> BallGroup_TWO_EIGHT = new List<GameObject>();    // 9-15 号
    public static List<GameObject> BallGroup_ONE_NINE = new List<GameObject>();     // 九球（除 8 号）
    public static List<GameObject> BallGroup_TOTAL = new List<GameObject>();
    /// <summary>
    /// Cue angle in degrees about the y axis, where 0 aims along world +z.
    /// </summary>
    public static float totalRotation;   // 球杆的角度

    public InitAllBalls initAllBalls;
    public GameObject cueBall;          // 白球
    /// <summary>
    /// Passed to initAllBalls to choose the rack.
    /// </summary>
    public int billiard = 8;            // 8 以下摆 15 球，大于 8 摆 9 球
    public float rotateSpeed = 60f;     // 每秒转动的角度
    public float forceScale = 1f;       // 每格力度的冲量
    public float maxShotTime = 10f;     // 一杆最长的等待时间
    public float stopSpeed = 0.05f;     // 低于这个速度算停下
    public float aiWaitTime = 1.5f;     // 电脑出杆前的等待时间

    private Vector3 cueBallStartPos;
    private bool isShooting;
    private float shotTime;
    private int pocketedBefore;

    void Awake()
    {
        Ins = this;
        ClearGroups();
    }

    void Start()
    {
        // Captured before StartGame, which moves the cue ball back to this spot.
        cueBallStartPos = cueBall.transform.position;
        StartGame();
    }

    private void ClearGroups()
    {
        BallGroup_ONE_EIGHT.Clear();
        BallGroup_TWO_EIGHT.Clear();
        BallGroup_ONE_NINE.Clear();
        BallGroup_TOTAL.Clear();
    }

    private void StartGame()
    {
        // Cancels any pending AITurn so a restart cannot trigger a stale computer shot.
        StopAllCoroutines();
        totalRotation = 0;
        isShooting = false;
        ResetCueBall();
        initAllBalls.initAllBalls(billiard);
        // Starts with ShowTip(true). EndShot changes turns by passing the negation of isMeHuiHe.
        TableUIManager.Ins.ShowTip(true);
    }

    public void ReStartGame()
    {
        foreach (GameObject ball in BallGroup_TOTAL)
        {
            Destroy(ball);
        }
        ClearGroups();
        StartGame();
    }

    void Update()
    {
        // During a shot no aiming input is read.
        if (isShooting)
        {
            shotTime += Time.deltaTime;
            RemovePocketed();
            if (AllStopped() || shotTime >= maxShotTime)
            {
                EndShot();
            }
            return;
        }

        // Aiming and shooting by keys happen only on the player's turn.
        if (TableUIManager.Ins.isMeHuiHe)
        {
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                totalRotation -= rotateSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                totalRotation += rotateSpeed * Time.deltaTime;
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Shoot(PowerBar.restBars);
            }
        }
    }

    /// <summary>
    /// 按 totalRotation 的方向击打白球
    /// </summary>
    public void Shoot(int power)
    {
        // A second shot cannot start until EndShot clears isShooting.
        if (isShooting)
        {
            return;
        }
        // Rotates +z by totalRotation. For example, 90 gives +x.
        Vector3 dir = Quaternion.Euler(0, totalRotation, 0) * Vector3.forward;
        cueBall.GetComponent<Rigidbody>().AddForce(dir * power * forceScale, ForceMode.Impulse);
        TableUIManager.Ins.zhuangJiSound.Play();
        // Pocketed balls keep their flag after being hidden, so the count grows over the game.
        // Comparing it with this snapshot measures only this shot.
        pocketedBefore = PocketedCount();
        shotTime = 0;
        isShooting = true;
    }

    private void EndShot()
    {
        isShooting = false;
        // Stops any ball still rolling when the time limit ended the shot.
        foreach (GameObject ball in AllBalls())
        {
            Rigidbody rb = ball.GetComponent<Rigidbody>();
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
        // Runs once more, for balls that dropped in the last frame.
        RemovePocketed();

        // 进了球继续击球，否则换对方
        if (PocketedCount() == pocketedBefore)
        {
            TableUIManager.Ins.ShowTip(!TableUIManager.Ins.isMeHuiHe);
        }
        // The AI also shoots after its own successful pocket, because the turn stays with it.
        if (!TableUIManager.Ins.isMeHuiHe && RemainBalls().Count > 0)
        {
            StartCoroutine(AITurn());
        }
    }

    /// <summary>
    /// 电脑：瞄准随机一个台面上的球出杆
    /// </summary>
    private IEnumerator AITurn()
    {
        yield return new WaitForSeconds(aiWaitTime);
        List<GameObject> remain = RemainBalls();
        if (remain.Count == 0)
        {
            yield break;
        }
        // Atan2(x, z) is the inverse of the aim in Shoot. For example, d = (1, 0, 1) gives 45°,
        // which points at the target ball's centre.
        Vector3 d = remain[Random.Range(0, remain.Count)].transform.position - cueBall.transform.position;
        totalRotation = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        // The integer Random.Range excludes the upper bound, so the power is 8 to 22.
        Shoot(Random.Range(8, 23));
    }

    /// <summary>
    /// 进袋的球移出台面，白球进袋放回开球点
    /// </summary>
    private void RemovePocketed()
    {
        foreach (GameObject ball in BallGroup_TOTAL)
        {
            // Hides each newly flagged ball, taking it out of RemainBalls and the stop check.
            if (ball.activeSelf && ball.GetComponent<BallScript>().isAlowRemove)
            {
                ball.SetActive(false);
            }
        }
        // A pocketed cue ball goes back to its start spot with no motion.
        if (cueBall.GetComponent<BallScript>().isAlowRemove)
        {
            ResetCueBall();
        }
    }

    private void ResetCueBall()
    {
        cueBall.GetComponent<BallScript>().isAlowRemove = false;
        cueBall.transform.position = cueBallStartPos;
        Rigidbody rb = cueBall.GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    private int PocketedCount()
    {
        int count = 0;
        foreach (GameObject ball in BallGroup_TOTAL)
        {
            if (ball.GetComponent<BallScript>().isAlowRemove)
            {
                count++;
            }
        }
        return count;
    }

    private List<GameObject> RemainBalls()
    {
        // FindAll returns a new list, so AllBalls can add the cue ball without changing
        // BallGroup_TOTAL.
        return BallGroup_TOTAL.FindAll(ball => ball.activeSelf);
    }

    private List<GameObject> AllBalls()
    {
        List<GameObject> balls = RemainBalls();
        balls.Add(cueBall);
        return balls;
    }

    private bool AllStopped()
    {
        foreach (GameObject ball in AllBalls())
        {
            // Any ball faster than stopSpeed keeps the shot running.
            if (ball.GetComponent<Rigidbody>().velocity.magnitude > stopSpeed)
            {
                return false;
            }
        }
        return true;
    }
}

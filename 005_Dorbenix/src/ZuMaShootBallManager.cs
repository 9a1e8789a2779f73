/*
 * Runs the launcher only while the game is in the Game state. It turns toward the mouse, fires the
 * queued ball on a click that is not over UI, and moves every flying ball, returning each ball
 * that leaves the bounds to a pool. New shots reuse pooled balls before any new ones are made.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 发射器：朝鼠标方向转动，点击发射当前的球，飞出边界的球回收
/// </summary>
public class ZuMaShootBallManager : MonoBehaviour
{
    public static ZuMaShootBallManager Instance;

    public GameObject shootBallPrefab;
    public SpriteRenderer nextBallRenderer;     // 显示将要发射的球
    public float bombRate = 0.05f;              // 出炸弹的概率

    public List<ZuMaShootBall> shootBallList = new List<ZuMaShootBall>();

    private List<ZuMaShootBall> pool = new List<ZuMaShootBall>();
    private ZuMaBallType nextType;

    private void Awake()
    {
        Instance = this;
        // The first queued type is picked here, so the preview has a value before the first shot.
        nextType = RandomType();
    }

    void Update()
    {
        if (ZuMaGameManager.Instance.zuMaGameState != ZuMaGameState.Game)
        {
            return;
        }
        nextBallRenderer.sprite = ZuMaGameManager.Instance.GetSpriteByBallType(nextType);

        // 朝向鼠标
        Vector3 mouse = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 d = mouse - transform.position;
        // Atan2 gives the angle from the +x axis, and subtracting 90 points the launcher's up axis
        // at the mouse. Example: a mouse straight above gives 90 − 90 = 0.
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg - 90);

        if (Input.GetMouseButtonDown(0) && (EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject()))
        {
            Shoot();
        }

        int idx = shootBallList.Count;
        // Walking the list backwards lets RemoveAt drop a ball without skipping the next one.
        while (idx-- > 0)
        {
            ZuMaShootBall ball = shootBallList[idx];
            ball.Move();
            if (ball.IsOutOfBounds())
            {
                shootBallList.RemoveAt(idx);
                Recovery(ball);
            }
        }
    }

    /// <summary>
    /// 沿发射器的朝向发射当前的球
    /// </summary>
    public void Shoot()
    {
        ZuMaShootBall ball;
        if (pool.Count > 0)
        {
            // Taking the last element means no other entries shift when it is removed.
            ball = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            ball = Instantiate(shootBallPrefab, ZuMaGameManager.Instance.transform).GetComponent<ZuMaShootBall>();
        }
        ball.Init(nextType, ZuMaGameManager.Instance.GetSpriteByBallType(nextType), transform);
        shootBallList.Add(ball);
        ZuMaSoundManager.Ins.PlayShoot();
        nextType = RandomType();
    }

    public void Recovery(ZuMaShootBall ball)
    {
        ball.gameObject.SetActive(false);
        pool.Add(ball);
    }

    private ZuMaBallType RandomType()
    {
        // Example: with bombRate 0.05, about one shot in twenty is a bomb; any other shot gets a
        // colour from the strategy.
        return Random.value < bombRate ? ZuMaBallType.Bomb : ZuMaGameStrategy.SpawnBallStrategy();
    }
}

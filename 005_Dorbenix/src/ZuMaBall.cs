/*
 * One ball in a chain of balls that moves along a path. The balls form a doubly linked list, and
 * each frame a ball places itself on the manager's path according to its progress. Init readies a
 * pooled ball for reuse, SameColorCount collects the run of same-colour neighbours, and Recovery
 * returns the ball to the pool while keeping its links.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 链上的一个球：前后相连（Pre 靠近起点，Next 靠近终点），progress 是在路径上的位置
/// </summary>
public class ZuMaBall : MonoBehaviour
{
    public ZuMaBall Pre;
    public ZuMaBall Next;
    public float progress;
    public ZuMaBallType zuMaBallType;
    public bool DeleteFlag;
    public ZuMaBall FallbackTarget;

    private ZuMaGameManager manager;
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// 这一段的第一个球
    /// </summary>
    public ZuMaBall Head
    {
        get
        {
            ZuMaBall ball = this;
            // Follows the Pre links, taking one step per earlier ball; the links must not form a
            // loop.
            while (ball.Pre != null)
            {
                ball = ball.Pre;
            }
            return ball;
        }
    }

    /// <summary>
    /// 这一段的最后一个球
    /// </summary>
    public ZuMaBall Tail
    {
        get
        {
            ZuMaBall ball = this;
            while (ball.Next != null)
            {
                ball = ball.Next;
            }
            return ball;
        }
    }

    /// <summary>
    /// 在球池里创建时调用一次
    /// </summary>
    public void SpawnInit()
    {
        // Init uses spriteRenderer, so this must run before a ball's first Init.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// 从球池取出时调用：设定颜色，放在起点
    /// </summary>
    public ZuMaBall Init(ZuMaGameManager mgr, ZuMaBallType type)
    {
        manager = mgr;
        zuMaBallType = type;
        progress = 0;
        // Links from a previous use are cleared here, because Recovery leaves them in place.
        Pre = null;
        Next = null;
        DeleteFlag = false;
        FallbackTarget = null;
        spriteRenderer.sprite = mgr.GetSpriteByBallType(type);
        gameObject.SetActive(true);
        UpdatePosition();
        return this;
    }

    void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // GetPosition needs 0 <= progress < pathPointList.Count - 1.
        float p = Mathf.Clamp(progress, 0, manager.zuMaMapConfig.pathPointList.Count - 1.001f);
        transform.position = manager.zuMaMapConfig.GetPosition(p);
    }

    /// <summary>
    /// 已离开起点洞口（走出一个球的距离）
    /// </summary>
    public bool IsExitStartHole()
    {
        return progress >= 1;
    }

    /// <summary>
    /// 已到达终点洞口
    /// </summary>
    public bool IsArriveFailHole()
    {
        return progress >= manager.zuMaMapConfig.EndPoint;
    }

    /// <summary>
    /// 与自己相连的同色球个数（含自己），list 为这些球
    /// </summary>
    public int SameColorCount(out List<ZuMaBall> list)
    {
        // Example: in a chain R R R G with this ball as the third R, the count is 3. The list
        // holds this ball, then the balls before it nearest first, then any after it.
        list = new List<ZuMaBall> { this };
        ZuMaBall ball = Pre;
        while (ball != null && ball.zuMaBallType == zuMaBallType)
        {
            list.Add(ball);
            ball = ball.Pre;
        }
        ball = Next;
        while (ball != null && ball.zuMaBallType == zuMaBallType)
        {
            list.Add(ball);
            ball = ball.Next;
        }
        return list.Count;
    }

    /// <summary>
    /// 回收到球池。前后的连接不清除，调用方在回收后还要沿着它们走
    /// </summary>
    public void Recovery()
    {
        DeleteFlag = false;
        gameObject.SetActive(false);
        // The pool holds the ball until a later Init brings it back.
        manager.ballPool.AddObject(this);
    }
}

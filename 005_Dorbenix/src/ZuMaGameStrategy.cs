using UnityEngine;

/// <summary>
/// 每关出球的数量和颜色
/// </summary>
public static class ZuMaGameStrategy
{
    /// <summary>
    /// 炸弹消除的球数（被击中的球和两边各一半）
    /// </summary>
    public const int BombDestroyCount = 5;

    /// <summary>
    /// 一关起点洞口一共出的球数：第 1 关 30 个，每关多 5 个
    /// </summary>
    public static int SpawnBallCount(int levelIndex)
    {
        return 30 + levelIndex * 5;
    }

    /// <summary>
    /// 链上的球随机取四种颜色之一（不出炸弹）
    /// </summary>
    public static ZuMaBallType SpawnBallStrategy()
    {
        return (ZuMaBallType)Random.Range((int)ZuMaBallType.Red, (int)ZuMaBallType.Bomb);
    }
}

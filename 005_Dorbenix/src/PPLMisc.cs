using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 六边形网格的几何：奇数行向右错开一个半径，行距 √3·r
/// </summary>
public static class PPLMisc
{
    /// <summary>
    /// 格子中心的位置
    /// </summary>
    public static Vector3 IndexToPosition(PPlLBRect rect, PPLIndex index, float z)
    {
        var r = PPLConstantData.radius;
        var x = rect.left + r + index.col * 2 * r + (index.row % 2 == 1 ? r : 0);
        var y = rect.top - r - index.row * Mathf.Sqrt(3) * r;
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// 位置所在的格子。行不设上限（可以超出网格，用来判断输），列限定在该行内
    /// </summary>
    public static PPLIndex PositionToIndex(PPlLBRect rect, Vector3 position)
    {
        var r = PPLConstantData.radius;
        var row = Mathf.Max(0, Mathf.RoundToInt((rect.top - r - position.y) / (Mathf.Sqrt(3) * r)));
        var odd = row % 2 == 1;
        var col = Mathf.RoundToInt((position.x - rect.left - r - (odd ? r : 0)) / (2 * r));
        // 奇数行错开后只放得下 cols - 1 个
        col = Mathf.Clamp(col, 0, PPLConstantData.cols - (odd ? 2 : 1));
        return new PPLIndex(row, col);
    }

    /// <summary>
    /// 六个相邻的格子（可能在网格外，调用方自己检查）
    /// </summary>
    public static IEnumerable<PPLIndex> GetNeighbours(PPLIndex index)
    {
        var row = index.row;
        var col = index.col;
        // 奇数行的上下邻居是 col 和 col + 1，偶数行是 col - 1 和 col
        var shift = row % 2 == 1 ? 1 : 0;
        yield return new PPLIndex(row, col - 1);
        yield return new PPLIndex(row, col + 1);
        yield return new PPLIndex(row - 1, col - 1 + shift);
        yield return new PPLIndex(row - 1, col + shift);
        yield return new PPLIndex(row + 1, col - 1 + shift);
        yield return new PPLIndex(row + 1, col + shift);
    }
}

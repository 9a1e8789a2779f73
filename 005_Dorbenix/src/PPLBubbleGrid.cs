using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泡泡网格：rows × cols 个格子，第 0 行在最上面
/// </summary>
public class PPLBubbleGrid : MonoBehaviour
{
    private PPLBubble[,] _bubbles = new PPLBubble[PPLConstantData.rows, PPLConstantData.cols];

    /// <summary>
    /// 清空网格，销毁留在网格里的泡泡
    /// </summary>
    public void Reset()
    {
        foreach (var bubble in _bubbles)
        {
            if (bubble != null)
            {
                Destroy(bubble.gameObject);
            }
        }
        _bubbles = new PPLBubble[PPLConstantData.rows, PPLConstantData.cols];
    }

    public void Set(int row, int col, PPLBubble bubble)
    {
        _bubbles[row, col] = bubble;
    }

    public void Set(PPLIndex index, PPLBubble bubble)
    {
        Set(index.row, index.col, bubble);
    }

    /// <summary>
    /// 网格外的索引返回 null
    /// </summary>
    public PPLBubble Get(int row, int col)
    {
        if (row < 0 || row >= PPLConstantData.rows || col < 0 || col >= PPLConstantData.cols)
        {
            return null;
        }
        return _bubbles[row, col];
    }

    public PPLBubble Get(PPLIndex index)
    {
        return Get(index.row, index.col);
    }

    public void Remove(PPLIndex index)
    {
        _bubbles[index.row, index.col] = null;
    }

    /// <summary>
    /// 按新的边界重新摆放所有泡泡（压板下降后）
    /// </summary>
    public void Recalculate(PPlLBRect rect)
    {
        for (var row = 0; row < PPLConstantData.rows; row++)
        {
            for (var col = 0; col < PPLConstantData.cols; col++)
            {
                var bubble = _bubbles[row, col];
                if (bubble != null)
                {
                    bubble.transform.position = PPLMisc.IndexToPosition(rect, new PPLIndex(row, col), bubble.transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// 泡泡个数
    /// </summary>
    public int Count
    {
        get
        {
            var count = 0;
            foreach (var bubble in _bubbles)
            {
                if (bubble != null)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// 有泡泡的最下面一行，没有泡泡时为 -1
    /// </summary>
    public int MaxRow
    {
        get
        {
            for (var row = PPLConstantData.rows - 1; row >= 0; row--)
            {
                for (var col = 0; col < PPLConstantData.cols; col++)
                {
                    if (_bubbles[row, col] != null)
                    {
                        return row;
                    }
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// 网格里现有的颜色（不重复）
    /// </summary>
    public List<PPLBubble.Type> GetAllUniqueTypes()
    {
        var types = new List<PPLBubble.Type>();
        foreach (var bubble in _bubbles)
        {
            if (bubble != null && bubble.type != PPLBubble.Type.None && !types.Contains(bubble.type))
            {
                types.Add(bubble.type);
            }
        }
        return types;
    }
}

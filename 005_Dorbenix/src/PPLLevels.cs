using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡：从 Resources/PPLLevels 读出，每关 rowsInData 行、每行 cols 个字符（'-' 为空，'0'-'7' 为颜色），关与关之间空一行；
/// 取出时补足到 rows 行
/// </summary>
public class PPLLevels
{
    /// <summary>
    /// 当前是第几关
    /// </summary>
    public int current;

    private List<string[]> _levels;

    public void Load()
    {
        if (_levels != null)
        {
            return;
        }
        _levels = new List<string[]>();
        var asset = Resources.Load<TextAsset>("PPLLevels");
        var lines = new List<string>();
        foreach (var raw in (asset.text + "\n").Split('\n'))
        {
            var line = raw.Trim();
            if (line.Length == 0)
            {
                if (lines.Count > 0)
                {
                    _levels.Add(lines.ToArray());
                    lines.Clear();
                }
                continue;
            }
            lines.Add(line);
        }
    }

    public int Count
    {
        get { return _levels.Count; }
    }

    public PPLLevelData GetLevel(int index)
    {
        var lines = _levels[index];
        var level = new PPLLevelData();
        level.data = new char[PPLConstantData.rows, PPLConstantData.cols];
        for (var row = 0; row < PPLConstantData.rows; row++)
        {
            for (var col = 0; col < PPLConstantData.cols; col++)
            {
                level.data[row, col] = row < lines.Length && col < lines[row].Length ? lines[row][col] : '-';
            }
        }
        return level;
    }
}

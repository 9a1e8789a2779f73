using UnityEngine;

[CreateAssetMenu(fileName = "LevelConfig", menuName = "LevelConfig", order = 0)]
public class LevelConfig : ScriptableObject
{
    /// <summary>
    /// One entry per level; the saved level index is wrapped to fit this length.
    /// </summary>
    public LevelData018[] levelDatas;
}

[System.Serializable]
public class LevelData018
{
    /// <summary>
    /// 步数
    /// </summary>
    public int stepNumber;
    /// <summary>
    /// 路线配置
    /// </summary>
    public PointData[] pointDatas;
}

[System.Serializable]
public class PointData
{
    /// <summary>
    /// 链接的节点索引
    /// </summary>
    public string bridgeIndexes;
    
    /// <summary>
    /// 点位置
    /// </summary>
    public Vector3 pointPos;
}

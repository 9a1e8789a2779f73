using System.Collections.Generic;

/// <summary>
/// 手动治疗方案 (BLL.TreatPlan 从 treatplan 读取): 当前节点 curr, 每个节点有时长
/// </summary>
public class Treat
{
    public int id;
    public int state;
    public int curr;
    public List<TreatNode> list;
}

/// <summary>
/// 治疗方案的一个节点: time 总时长, time_curr 剩余时长
/// </summary>
public class TreatNode
{
    public int id;
    public int state;
    public float time;
    public float time_curr;
}

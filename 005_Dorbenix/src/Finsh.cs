using UnityEngine;

/// <summary>
/// 赢了标记物体
/// </summary>
public class Finsh : MonoBehaviour
{
    public GameObject gameover;
    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start so the win panel only appears when something reaches this trigger.
        gameover.SetActive(false);
    }
    /// <summary>
    /// 玩家进入的时候调用这个方法
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Any collider entering counts as a win, and the state is set before the panel is shown.
        gameover.GetComponent<Wujinxiaoqiu_Float>().SetState(true);
        //弹窗显示
        gameover.SetActive(true);
    }
}

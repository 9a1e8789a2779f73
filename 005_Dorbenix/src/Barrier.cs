/*
 * Ends the run when an object named "player" enters this trigger: it shows the loss panel, marks
 * it lost and freezes time.
 */
using UnityEngine;

/// <summary>
/// 障碍物脚本
/// </summary>
public class Barrier : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name + "碰到了我");
        if (other.name == "player")
        {
            //如果碰到了玩家，这游戏结束
            player.ins.ShowFloat();
            player.ins.gameOver.SetState(false);
            //停掉游戏
            Time.timeScale = 0;
        }
    }
}

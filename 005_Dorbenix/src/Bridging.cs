/*
 * When the player enters this trigger, the bridge index goes up and the player is asked to spawn
 * the next barrier segment.
 */
using UnityEngine;

/// <summary>
/// 桥节，用于触发下一个桥节的生成
/// </summary>
public class Bridging : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "player")
        {
            //当玩家碰到桥节的时候，桥节的索引加1
            player.ins.curIndex++;
            //让游戏母体中的游戏对象创建下面的游戏对象
            player.ins.AddBridging();
        }
    }
}

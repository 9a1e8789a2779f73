/*
 * Moves an enemy plane down each frame until it dies or passes the bottom edge. Each hit lowers
 * its hp, and the fatal one adds its score to the game manager and destroys it after deathTime.
 */
using UnityEngine;

/// <summary>
/// 敌机：向下飞，被子弹打中掉血，血量为 0 时死亡并给玩家加分，飞出屏幕下边缘后销毁
/// </summary>
public class FJDZEnemy : MonoBehaviour
{
    public FJDZEnemyType type = FJDZEnemyType.smallEnemy;
    public int hp = 1;
    public float speed = 2f;
    public int score = 1;
    public float deathTime = 0.5f;  // 爆炸动画的时间
    public bool isDeath = false;

    void Update()
    {
        // A dying enemy stops moving while its delayed Destroy is pending.
        if (isDeath)
        {
            return;
        }
        transform.Translate(Vector3.down * speed * Time.deltaTime);
        if (transform.position.y <= -5.6f)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 被子弹打中（FJDZBullet 用 SendMessage 调用）
    /// </summary>
    public void BeHit()
    {
        hp -= 1;
        if (hp <= 0)
        {
            ToDie();
        }
    }

    public void ToDie()
    {
        // Guards against a second kill, such as a bomb hitting an enemy a bullet already finished,
        // which would otherwise score twice.
        if (isDeath)
        {
            return;
        }
        isDeath = true;
        FJDZGameManager._instance.score += score;
        Destroy(gameObject, deathTime);
    }
}

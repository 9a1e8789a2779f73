/*
 * Spawns enemies and awards at random x positions along this object's height, each kind on its own
 * InvokeRepeating timer. StartGame resets the difficulty, and each HardLevelUp call restarts every
 * timer with shorter enemy intervals. It also speeds up the enemies spawned after it. StopGame
 * cancels all timers.
 */
using UnityEngine;

/// <summary>
/// 在屏幕上方随机位置生成三种敌机和两种奖励；难度提升时生成更快、敌机飞得更快
/// </summary>
public class FJDZSpawn : MonoBehaviour
{
    public GameObject enemy0Prefab;
    public GameObject enemy1Prefab;
    public GameObject enemy2Prefab;
    public GameObject award0Prefab;
    public GameObject award1Prefab;

    public float enemy0Rate = 0.5f;
    public float enemy1Rate = 5f;
    public float enemy2Rate = 8f;
    public float award0Rate = 7f;
    public float award1Rate = 10f;
    public float minX = -2.15f, maxX = 2.15f;

    private int hardLevel;

    public void StartGame()
    {
        hardLevel = 0;
        StartSpawn();
    }

    public void StopGame()
    {
        CancelInvoke();
    }

    /// <summary>
    /// 难度提升一级：生成间隔与敌机速度都按 1 + 0.2 × 等级 变化
    /// </summary>
    public void HardLevelUp()
    {
        hardLevel++;
        StartSpawn();
    }

    private void StartSpawn()
    {
        // Clears the old schedules first so a level-up does not leave two timers spawning the same
        // kind.
        CancelInvoke();
        // For example, at hardLevel 2 the factor is 1.4, so enemy0 spawns every 0.5 / 1.4 ≈ 0.36 s
        // and a speed of 2 becomes 2.8. Restarting also restarts the first delays of 1, 3, 6 and
        // 10 s.
        float factor = 1 + 0.2f * hardLevel;
        InvokeRepeating("CreateEnemy0", 1f, enemy0Rate / factor);
        InvokeRepeating("CreateEnemy1", 3f, enemy1Rate / factor);
        InvokeRepeating("CreateEnemy2", 6f, enemy2Rate / factor);
        // Award intervals do not change with difficulty.
        InvokeRepeating("CreateAward0", 10f, award0Rate);
        InvokeRepeating("CreateAward1", 10f, award1Rate);
    }

    public void CreateEnemy0() { CreateEnemy(enemy0Prefab); }
    public void CreateEnemy1() { CreateEnemy(enemy1Prefab); }
    public void CreateEnemy2() { CreateEnemy(enemy2Prefab); }
    public void CreateAward0() { Create(award0Prefab); }
    public void CreateAward1() { Create(award1Prefab); }

    private void CreateEnemy(GameObject prefab)
    {
        // Scales the speed of the spawned copy only, so each level multiplies the prefab's base
        // speed rather than compounding.
        Create(prefab).GetComponent<FJDZEnemy>().speed *= 1 + 0.2f * hardLevel;
    }

    private GameObject Create(GameObject prefab)
    {
        float x = Random.Range(minX, maxX);
        GameObject go = Instantiate(prefab, new Vector3(x, transform.position.y, 0), Quaternion.identity);
        // Activated so a prefab kept inactive as a template still appears.
        go.SetActive(true);
        return go;
    }
}

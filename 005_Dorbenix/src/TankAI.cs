/*
 * Drives a computer tank on top of TankBase's movement: one timer picks a random direction,
 * another fires on a fixed interval, a wall hit picks a new direction at once, and any bullet not
 * named aiBullet destroys the tank.
 */
using UnityEngine;

/// <summary>
/// 电脑坦克：隔一段时间随机换方向，撞墙立即换方向，定时开火；被玩家子弹打中后摧毁
/// </summary>
public class TankAI : TankBase
{
    public float changeDirectionTime = 2f;  // 换方向的间隔
    public float fireTime = 1.5f;           // 开火的间隔

    private float directionTimer;
    private float fireTimer;

    void Start()
    {
        // Because the bullets are named aiBullet, a shot from any AI tank never destroys another
        // AI tank; the collision check skips that name.
        bulletName = "aiBullet";
        ChangeDirection();
    }

    protected override void OnUpdate()
    {
        directionTimer += Time.deltaTime;
        if (directionTimer >= changeDirectionTime)
        {
            ChangeDirection();
        }
        fireTimer += Time.deltaTime;
        if (fireTimer >= fireTime)
        {
            fireTimer = 0;
            LaunchBullet();
        }
        base.OnUpdate();
    }

    /// <summary>
    /// 随机换一个方向（朝向的角度与玩家坦克相同：0 右，90 上，180 左，270 下）
    /// </summary>
    private void ChangeDirection()
    {
        directionTimer = 0;
        // Range(0, 4) on ints gives 0 to 3, so the angle is 0, 90, 180 or 270, each equally
        // likely.
        int angle = Random.Range(0, 4) * 90;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, angle);
        tankStatus = angle == 0 ? TankStatus.RightMove : angle == 90 ? TankStatus.UpMove : angle == 180 ? TankStatus.LeftMove : TankStatus.DownMove;
        _tankCheckWallDirection = TankCheckWallDirection.None;
    }

    protected override void OnCollisionEnter(Collision other)
    {
        base.OnCollisionEnter(other);
        if (other.collider.name.Contains("Wall"))
        {
            ChangeDirection();
        }
        // 只有玩家的子弹能摧毁电脑坦克
        else if (other.collider.name.Contains("Bullet") && other.collider.name != "aiBullet")
        {
            DestroyTank();
        }
    }
}

/*
 * Holds the behaviour shared by all tanks. Each frame the tank moves in the direction of
 * tankStatus, unless that is the direction in which it last hit a wall. A wall hit records that
 * direction until something clears it. LaunchBullet places a bullet in front of the tank, lined up
 * with its facing, and then reparents it so it flies on its own. DestroyTank acts only once: it
 * spawns an explosion, calls the registered callback and removes the tank.
 */
using System;
using UnityEngine;

/// <summary>
/// 坦克的公共部分：按 tankStatus 移动（撞墙的方向不再前进）、发射子弹、被摧毁
/// </summary>
public class TankBase : MonoBehaviour
{
    public float moveSpeed = 2f;
    public GameObject bulletPrefab;         // 子弹
    public Transform bulletPool;            // 子弹飞出后的父物体
    public string bulletName = "Bullet";    // 电脑坦克的子弹名字为 aiBullet
    public float bulletOffset = 0.6f;       // 子弹从坦克中心向前的距离
    public GameObject explosionCloneObj;    // 爆炸效果

    protected TankStatus tankStatus = TankStatus.Idle;
    protected TankCheckWallDirection _tankCheckWallDirection = TankCheckWallDirection.None;

    private Action _destroyAction;
    private bool isDestroyed;

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
        Vector3 dir;
        TankCheckWallDirection wall;
        switch (tankStatus)
        {
            case TankStatus.LeftMove: dir = Vector3.left; wall = TankCheckWallDirection.Left; break;
            case TankStatus.RightMove: dir = Vector3.right; wall = TankCheckWallDirection.Right; break;
            case TankStatus.UpMove: dir = Vector3.up; wall = TankCheckWallDirection.Up; break;
            case TankStatus.DownMove: dir = Vector3.down; wall = TankCheckWallDirection.Down; break;
            // Idle, and any other status, leaves the tank where it is.
            default: return;
        }
        // 朝着撞到的墙的方向不再前进
        if (_tankCheckWallDirection == wall)
        {
            return;
        }
        // Example: moveSpeed 2 over a 0.02 s frame moves the tank 0.04 units along its parent's
        // axes, because localPosition is used.
        transform.localPosition += dir * moveSpeed * Time.deltaTime;
    }

    /// <summary>
    /// 发射子弹：子弹先作为坦克的子物体读出坦克朝向，再放到子弹池里飞行
    /// </summary>
    public void LaunchBullet()
    {
        // Destroy takes effect only at the end of the frame, so a fire timer could still call this
        // in the same frame after the tank was hit.
        if (isDestroyed)
        {
            return;
        }
        // The bullet is first made a child of the tank, so its local offset and angles are
        // measured from the tank's facing.
        GameObject bullet = Instantiate(bulletPrefab, transform);
        bullet.name = bulletName;
        bullet.SetActive(true);
        bullet.transform.localPosition = Vector3.right * bulletOffset;
        bullet.transform.localEulerAngles = Vector3.zero;
        // InitDirection runs while the bullet still sits under the tank, before it is moved out.
        bullet.GetComponent<TankBullet>().InitDirection();
        // Passing true keeps the bullet's world position. Without a bulletPool, the bullet goes
        // under the tank's parent.
        bullet.transform.SetParent(bulletPool != null ? bulletPool : transform.parent, true);
        // The rotation is reset again in the new parent's space. The heading was already taken by
        // InitDirection above.
        bullet.transform.localEulerAngles = Vector3.zero;
    }

    protected virtual void OnCollisionEnter(Collision other)
    {
        // 撞墙：记下当前方向，直到换方向前不再往这边走
        if (other.collider.name.Contains("Wall"))
        {
            switch (tankStatus)
            {
                case TankStatus.LeftMove: _tankCheckWallDirection = TankCheckWallDirection.Left; break;
                case TankStatus.RightMove: _tankCheckWallDirection = TankCheckWallDirection.Right; break;
                case TankStatus.UpMove: _tankCheckWallDirection = TankCheckWallDirection.Up; break;
                // There is no default case, so an Idle tank keeps whatever wall direction was
                // stored before.
                case TankStatus.DownMove: _tankCheckWallDirection = TankCheckWallDirection.Down; break;
            }
        }
    }

    /// <summary>
    /// 坦克被摧毁：爆炸、回调、销毁
    /// </summary>
    protected void DestroyTank()
    {
        if (isDestroyed)
        {
            return;
        }
        // Set before anything else, so a second hit in the same frame returns early and does not
        // spawn a second explosion or call the callback twice.
        isDestroyed = true;
        if (explosionCloneObj != null)
        {
            // The explosion goes under the tank's parent, so it outlives the tank.
            GameObject boomObj = Instantiate(explosionCloneObj, transform.position, Quaternion.identity, transform.parent);
            boomObj.SetActive(true);
        }
        _destroyAction?.Invoke();
        Destroy(gameObject);
    }

    public void SetDestroyAction(Action destroyAction)
    {
        // Only one callback is kept; a later call replaces the earlier one.
        _destroyAction = destroyAction;
    }
}

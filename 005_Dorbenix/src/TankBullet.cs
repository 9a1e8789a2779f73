/*
 * Moves a bullet along one of four axis directions taken from its parent's z rotation. On hitting
 * a wall, tank or bullet it spawns an explosion, hides itself and destroys itself a second later.
 * Update moves the bullet by whatever direction InitDirection last stored, so InitDirection has to
 * run while the bullet is still under the transform whose facing it should copy.
 */
using System;
using UnityEngine;

public class TankBullet : MonoBehaviour
{
    [SerializeField]
    protected GameObject explosionCloneObj;

    [SerializeField]
    protected Transform effectPool;

    /// <summary>
    /// Units per second along a local axis; Update scales it by Time.deltaTime, so at 60 fps a
    /// bullet moves about 0.083 units per frame.
    /// </summary>
    private float speed = 5f;

    private BulletDirection _bulletDirection;

    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<AudioSource>() !=null)
        {
            // Volume comes from the sound setting on the UIAction of the object named "main"; that
            // object has to exist, or Find returns null and this line throws.
            GetComponent<AudioSource>().volume = GameObject.Find("main").GetComponent<UIAction>().sound_sound;
        }
    }

    /// <summary>
    /// 初始化方向
    /// </summary>
    public void InitDirection()
    {
        // Rounds the parent's local z angle and wraps it into [0, 360), so -90 becomes 270 and
        // 359.6 becomes 0; the bullet needs a parent when this runs.
        float idleAngle = Mathf.Repeat(Mathf.Round(transform.parent.localEulerAngles.z), 360f);
        // Compared after rounding to whole degrees: only 0, 90, 180 and 270 match; any other angle
        // leaves the direction at the enum's default value.
        if (idleAngle.Equals(0f))
        {
            _bulletDirection = BulletDirection.Right;
        }
        else if (idleAngle.Equals(90f))
        {
            _bulletDirection = BulletDirection.Up;
        }
        else if (idleAngle.Equals(180))
        {
            _bulletDirection = BulletDirection.Left;
        }
        else if (idleAngle.Equals(270f))
        {
            _bulletDirection = BulletDirection.Down;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Moves only along local x or y and forces local z to 0 each frame, which keeps the bullet
        // on its parent's plane.
        switch (_bulletDirection)
        {
            case BulletDirection.Left:
                transform.localPosition = new Vector3(transform.localPosition.x - Time.deltaTime * speed,
                    transform.localPosition.y, 0);

                break;
            case BulletDirection.Right:
                transform.localPosition = new Vector3(transform.localPosition.x + Time.deltaTime * speed,
                    transform.localPosition.y, 0);

                break;
            case BulletDirection.Up:
                transform.localPosition = new Vector3(transform.localPosition.x,
                    transform.localPosition.y + Time.deltaTime * speed, 0);

                break;
            case BulletDirection.Down:
                transform.localPosition = new Vector3(transform.localPosition.x,
                    transform.localPosition.y - Time.deltaTime * speed, 0);
                break;
        }
    }

    /// <summary>
    /// 创建爆炸物体
    /// </summary>
    protected void CreateBoomEffect()
    {
        // The explosion is spawned as a child so it takes the bullet's position, and its 0.15
        // scale is relative to the bullet. It is then moved under effectPool, keeping its world
        // transform, so destroying the bullet later does not also destroy the explosion.
        GameObject boomObj = GameObject.Instantiate(explosionCloneObj, transform);
        boomObj.name = explosionCloneObj.gameObject.name;
        boomObj.transform.localPosition = new Vector3(0, 0, 0);
        boomObj.transform.localScale = Vector3.one * 0.15f;
        boomObj.transform.SetParent(effectPool);
    }

    private void OnCollisionEnter(Collision other)
    {

        // Matches on a substring of the other collider's name, so any object whose name contains
        // Wall, Tank or Bullet counts as a hit.
        if (other.collider.name.Contains("Wall") ||
             other.collider.name.Contains("Tank") ||
            other.collider.name.Contains("Bullet"))
        {
            CreateBoomEffect();

            //隐藏
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            // Sprite and collider are switched off at once, so for the one second before Destroy
            // the bullet neither shows nor collides again.
            gameObject.GetComponent<CapsuleCollider>().enabled = false;
            Destroy(gameObject, 1);
        }
    }
}

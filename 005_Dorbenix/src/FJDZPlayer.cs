/*
 * Drives the player's plane between StartGame and StopGame. A held mouse button drags it, and only
 * the top gun fires until a type 0 award swaps to the two side guns for superGunTime. A type 1
 * award kills every enemy, and touching a live enemy calls the game manager's GameOver.
 */
using UnityEngine;

/// <summary>
/// 飞机大战的玩家飞机：按住鼠标拖动飞机，主炮一直开火；吃到奖励 0 双炮一段时间，奖励 1 为全屏炸弹；撞到敌机游戏结束
/// </summary>
public class FJDZPlayer : MonoBehaviour
{
    public FJDZGun gunTop;
    public FJDZGun gunLeft;
    public FJDZGun gunRight;
    public float superGunTime = 10f;    // 双炮持续时间
    public float minX = -2.2f, maxX = 2.2f, minY = -3.8f, maxY = 3.4f;

    private bool isRunning;
    private bool isMouseDown;
    private Vector3 lastMousePosition;
    private float resetSuperGunTime;
    private Vector3 startPos;

    void Awake()
    {
        // Recorded once, so every StartGame puts the plane back at its scene position.
        startPos = transform.position;
    }

    public void StartGame()
    {
        transform.position = startPos;
        isRunning = true;
        isMouseDown = false;
        resetSuperGunTime = 0;
        gunTop.openFire();
    }

    public void StopGame()
    {
        isRunning = false;
        gunTop.stopFire();
        gunLeft.stopFire();
        gunRight.stopFire();
    }

    void Update()
    {
        // A time scale of zero is treated as paused: no dragging and no countdown of the
        // double-gun timer.
        if (!isRunning || Time.timeScale == 0)
        {
            return;
        }

        // The timer is positive only while the side guns are firing, and it runs out back to the
        // single top gun.
        if (resetSuperGunTime > 0)
        {
            resetSuperGunTime -= Time.deltaTime;
            if (resetSuperGunTime <= 0)
            {
                // 双炮结束，换回主炮
                gunLeft.stopFire();
                gunRight.stopFire();
                gunTop.openFire();
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            isMouseDown = true;
            lastMousePosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isMouseDown = false;
        }
        if (isMouseDown)
        {
            // 飞机跟随鼠标移动的距离
            Camera cam = BVController.CurrentCamera;
            // Converts both pointer positions to world space and moves by their difference, so the
            // plane follows the drag instead of jumping under the pointer. For example, a drag of
            // 0.5 world units to the right moves the plane 0.5 to the right.
            Vector3 offset = cam.ScreenToWorldPoint(Input.mousePosition) - cam.ScreenToWorldPoint(lastMousePosition);
            Vector3 pos = transform.position + new Vector3(offset.x, offset.y, 0);
            // Clamped to the play area, keeping z unchanged.
            transform.position = new Vector3(Mathf.Clamp(pos.x, minX, maxX), Mathf.Clamp(pos.y, minY, maxY), pos.z);
            lastMousePosition = Input.mousePosition;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isRunning)
        {
            return;
        }
        if (other.tag == "Award")
        {
            FJDZAward award = other.GetComponent<FJDZAward>();
            if (award.type == 0)
            {
                // 双炮
                if (resetSuperGunTime <= 0)
                {
                    gunTop.stopFire();
                    gunLeft.openFire();
                    gunRight.openFire();
                }
                resetSuperGunTime = superGunTime;
            }
            else if (award.type == 1)
            {
                // 炸弹：消灭所有敌机
                foreach (FJDZEnemy enemy in FindObjectsOfType<FJDZEnemy>())
                {
                    enemy.ToDie();
                }
            }
            Destroy(other.gameObject);
        }
        else if (other.tag == "Enemy" && !other.GetComponent<FJDZEnemy>().isDeath)
        {
            FJDZGameManager._instance.GameOver();
        }
    }
}

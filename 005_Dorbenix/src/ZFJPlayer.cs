/*
 * Drives both the player's plane and AI planes, switched by isAiPlayer: the player steers with a
 * joystick that sets rotation while the plane keeps flying forward inside the canvas, and an AI
 * flies to random points on the screen edges. Every fireInterval seconds each active entry in
 * feiJIArray, the main plane and any wingmen, fires a short volley of bullets tagged with
 * bulletName and the shooter's name. Trigger contacts cost health, absorbed first by a one-hit
 * shield, or apply pickup effects; at zero health an AI reports to ZFJManager.DesAiPlayer and the
 * player ends the round through GameOver.
 */
using System.Collections;
using UnityEngine;

public class ZFJPlayer : MonoBehaviour
{
    public Joystick _Joystick;
    public float speed = 1f; // 玩家飞机的移动速度
    public float fireRate = 0.5f;  // 射击间隔（秒）
    public float fireInterval = 2f;  // 每逢一段时间射击一次
    Vector3 direction = Vector3.up; // 玩家飞机的移动方向
    float bianJieJianJu = 50f;
    public bool isAiPlayer;

    public GameObject[] feiJIArray;

    /// <summary>
    /// 血量
    /// </summary>
    public int lifeValue = 5;

    public GameObject[] xueTiaoArray;
    //血量结束

    //保护罩
    public GameObject baoHuZhaoObj;
    //保护罩结束


    public Transform bulletParent;  // 子弹的父物体
    public GameObject bulletPrefab;
    float fireTimer = 0f;
    float xRotation = 0;
    public bool isDie = false;
    float InitSpeed;//初始速度
    bool isHaveBaoHuZhao = false;//是否持有保护罩
    Vector2 targetPos;
    private Canvas canvas;
    private int lastRandomMove = -1;
    private bool isMoveOK = true;
    public Vector2 boundary = new Vector2(1920, 1080);
    public bool clampToScreen = true;
    public float screenPadding = 10f;
    public string bulletName;

    // Start is called before the first frame update
    void Start()
    {
        InitSpeed = 1f;
        if (!isAiPlayer)
        {
            _Joystick.JoystickMoveHandle = MovIng;
        }
        // boundary is replaced by the screen size, which MarkStartMove uses to pick AI targets.
        canvas = GetComponentInParent<Canvas>();
        boundary = new Vector2(Screen.width, Screen.height);
        Init();
    }

    public void Init()
    {
        isHaveBaoHuZhao = false;
        baoHuZhaoObj.SetActive(isHaveBaoHuZhao);

        speed = InitSpeed;
        // Health restarts at the number of health bar objects, so xueTiaoArray also sets the
        // maximum.
        lifeValue = xueTiaoArray.Length;
        SetXueTiaoActive();
        // Index 0 is left as is and serves as the main plane; only the wingmen are hidden.
        for (int i = 1; i < feiJIArray.Length; i++)
        {
            feiJIArray[i].SetActive(false);
        }


        // Keeps the interval at least three shots long; with fireRate 0.5 and fireInterval 2 it
        // stays 2, while fireRate 1 would raise it to 3.
        fireInterval = Mathf.Max(fireRate * 3, fireInterval);
        isDie = false;
    }

    private void MovIng(RectTransform rectTransform)
    {
        Vector2 m_up = Vector2.up;
        //飞机转向
        Vector2 _dir = _Joystick.offsetValue - new Vector2(transform.position.x, transform.position.y);//玩家中心位置指向反向
        float _angle = Vector2.SignedAngle(m_up, _dir);
        transform.eulerAngles = new Vector3(0, 0, _angle);
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves or fires after the round ends or after this plane dies.
        if (ZFJManager.Ins.isGameOver || isDie)
            return;
        if (isAiPlayer)
        {
            MarkStartMove();
        }
        else
        {
            PlayerMove();
        }

        fireTimer += Time.deltaTime;
        if (fireTimer >= fireInterval)
        {
            for (int i = 0; i < feiJIArray.Length; i++)
            {
                if (feiJIArray[i].activeSelf)
                {
                    // Each active gun gets its own coroutine, so wingmen fire alongside the main
                    // plane.
                    StartCoroutine(FireBullets(feiJIArray[i].transform));
                }
            }
            fireTimer = 0;
        }
    }

    /// <summary>
    /// Translate works in local space, so the plane flies along the direction it faces at speed
    /// units per second.
    /// </summary>
    void PlayerMove()
    {
        // 玩家飞机的移动逻辑
        transform.Translate(direction * speed * Time.deltaTime);


        Vector2 canvasSize = canvas.GetComponent<RectTransform>().rect.size / 2;

        Vector2 currentPosition = GetComponent<RectTransform>().anchoredPosition;
        Vector2 playerSize = GetComponent<RectTransform>().rect.size;
        // Bounds are half the canvas minus the plane's extent on each side of its pivot and the
        // padding; a 1920-wide canvas, 100-wide plane, pivot 0.5 and padding 10 give -900 to 900.
        float minX = -canvasSize.x + playerSize.x * GetComponent<RectTransform>().pivot.x + screenPadding;
        float maxX = canvasSize.x - playerSize.x * (1 - GetComponent<RectTransform>().pivot.x) - screenPadding;
        float minY = -canvasSize.y + playerSize.y * GetComponent<RectTransform>().pivot.y + screenPadding;
        float maxY = canvasSize.y - playerSize.y * (1 - GetComponent<RectTransform>().pivot.y) - screenPadding;

        // 计算限制后的坐标
        if (currentPosition.x <= minX || currentPosition.x >= maxX || currentPosition.y <= minY || currentPosition.y >= maxY)
        {
            currentPosition.x = Mathf.Clamp(currentPosition.x, minX, maxX);
            currentPosition.y = Mathf.Clamp(currentPosition.y, minY, maxY);
            GetComponent<RectTransform>().anchoredPosition = currentPosition;
        }
    }

    void MarkStartMove()
    {
        if (isMoveOK)
        {
            // Re-rolls until the edge differs from the last one: 0 top, 1 left, 2 bottom, 3 right,
            // each with a random point along it.
            int randomMove = Random.Range(0, 4);
            while (randomMove == lastRandomMove)
            {
                randomMove = Random.Range(0, 4);
            }
            lastRandomMove = randomMove;
            switch (randomMove)
            {
                case 0:
                    targetPos = new Vector2(Random.Range(-boundary.x / 2, boundary.x / 2), boundary.y / 2);
                    break;
                case 1:
                    targetPos = new Vector2(-boundary.x / 2, Random.Range(-boundary.y / 2, boundary.y / 2));
                    break;
                case 2:
                    targetPos = new Vector2(Random.Range(-boundary.x / 2, boundary.x / 2), -boundary.y / 2);
                    break;
                case 3:
                    targetPos = new Vector2(boundary.x / 2, Random.Range(-boundary.y / 2, boundary.y / 2));
                    break;
            }
            isMoveOK = false;
        }
        Vector2 _dir = targetPos - transform.GetComponent<RectTransform>().anchoredPosition;
        // Atan2 measures from the x axis, so subtracting 90 turns the plane's up axis toward the
        // target.
        float _angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg;
        _angle -= 90;
        transform.rotation = Quaternion.Euler(0f, 0f, _angle);

        // AI movement is scaled to 100 units per second per unit of speed; a new target is chosen
        // once both axes are within 1 unit.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 100f * speed * Time.deltaTime);
        if (Mathf.Abs(transform.localPosition.x - targetPos.x) <= 1 && Mathf.Abs(transform.localPosition.y - targetPos.y) <= 1f)
        {
            isMoveOK = true;
        }
    }

    IEnumerator FireBullets(Transform targetTran)
    {
        int bulletCount = 3;
        if (isAiPlayer)
        {
            // AI volleys have 1 to 3 bullets, the player's always 3.
            bulletCount = Random.Range(1, 4);
        }
        for (int i = 0; i < bulletCount; i++)
        {
            if (isAiPlayer)
            {
                ZFJManager.Ins.PlayerSound(4);

            }
            else
            {
                ZFJManager.Ins.PlayerSound(2);
            }
            // Spawns half a unit ahead of the gun with its rotation, so the bullet's up-axis
            // travel continues forward.
            Vector3 shootPos = targetTran.position + targetTran.transform.up * 0.5f;
            // 实例化子弹
            GameObject bullet = Instantiate(bulletPrefab, shootPos, targetTran.transform.rotation, bulletParent);
            // Same-side bullets share bulletName and carry the shooter's name, which lets
            // ZFJBullet and the trigger handler here ignore friendly hits.
            bullet.name = bulletName;
            bullet.GetComponent<ZFJBullet>().playerName = name;
            bullet.SetActive(true);
            // 等待一段时间
            yield return new WaitForSeconds(fireRate);
        }
    }


    public void SetXueTiaoActive()
    {
        for (int i = 0; i < xueTiaoArray.Length; i++)
        {
            xueTiaoArray[i].SetActive(i < lifeValue);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isDie)
            return;
        // Hits from bullets named like this plane's own are ignored; a shield absorbs one hit and
        // is used up.
        if (collision.GetComponent<ZFJBullet>() && collision.name != bulletName)
        {
            ZFJManager.Ins.PlayerSound(1);
            Debug.Log("碰撞到子弹，血条减少" + collision.GetComponent<ZFJBullet>().playerName + " , " + bulletName);
            if (isHaveBaoHuZhao)
            {
                isHaveBaoHuZhao = false;
                baoHuZhaoObj.SetActive(isHaveBaoHuZhao);
                return;
            }
            lifeValue--;
            SetXueTiaoActive();
        }
        else if (collision.gameObject.name.Contains("AiPlayer"))
        {
            Debug.Log("碰撞敌机，血条减少");
            if (isHaveBaoHuZhao)
            {
                isHaveBaoHuZhao = false;
                baoHuZhaoObj.SetActive(isHaveBaoHuZhao);
                return;
            }
            lifeValue--;
            SetXueTiaoActive();
        }
        else if (ZFJManager.Ins.daoJuNames.Contains(collision.gameObject.name))
        {
            // Hides every pickup, the touched one included, and schedules the next; any plane
            // reaching this branch, AI included, collects it.
            ZFJManager.Ins.InvokeCreateAiPlayer();
            ZFJManager.Ins.PlayerSound(3);
            if (collision.gameObject.name == ZFJManager.Ins.daoJuNames[0])
            {
                Debug.Log("碰到道具，添加僚机");
                //添加飞机
                for (int i = 0; i < feiJIArray.Length; i++)
                {
                    // Turns on the first inactive entry; when all are active the pickup adds
                    // nothing.
                    if (!feiJIArray[i].activeSelf)
                    {
                        feiJIArray[i].SetActive(true);
                        break;
                    }
                }
            }
            else if (collision.gameObject.name == ZFJManager.Ins.daoJuNames[1])
            {
                Debug.Log("碰到道具，加血条");
                //加血条
                lifeValue++;
                // Health never goes above the bar count.
                if (lifeValue > xueTiaoArray.Length)
                {
                    lifeValue = xueTiaoArray.Length;
                }
                SetXueTiaoActive();
            }
            else if (collision.gameObject.name == ZFJManager.Ins.daoJuNames[2])
            {
                Debug.Log("碰到道具，攻速");
                //射击速度
                if (fireRate > 0.1f)
                {
                    // Each pickup cuts 0.02 s from the shot spacing until it is at or below 0.1;
                    // fireInterval is only recomputed in Init.
                    fireRate -= 0.02f;
                }
            }
            else if (collision.gameObject.name == ZFJManager.Ins.daoJuNames[3])
            {
                Debug.Log("碰到道具，无敌");
                //保护罩
                isHaveBaoHuZhao = true;
                baoHuZhaoObj.SetActive(isHaveBaoHuZhao);
            }
            else if (collision.gameObject.name == ZFJManager.Ins.daoJuNames[4])
            {
                Debug.Log("碰到道具，加速");
                //加速度
                speed += 0.2f;
            }

        }
        // Checked after every contact; isDie stops repeat reports because later triggers return
        // early.
        if (lifeValue <= 0)
        {
            isDie = true;
            ZFJManager.Ins.PlayerSound(0);
            if (isAiPlayer)
            {
                ZFJManager.Ins.DesAiPlayer(gameObject);
            }
            else
            {
                ZFJManager.Ins.GameOver();
            }
        }
    }
}

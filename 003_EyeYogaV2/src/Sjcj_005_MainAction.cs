/*
 * Runs a tap-to-fly game. Start freezes the plane's Rigidbody2D and the background scroll, then
 * BeforStart counts daojishi_time down once a second and calls GameStart at zero, which places the
 * plane, turns physics and scrolling on and starts self-restarting wall and cloud spawners. Clicks
 * not over UI set an upward velocity while isJump holds. Touching a trigger whose name contains
 * Wall ends the game by setting Time.timeScale to 0; one containing Door adds 50 points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EyeYogaV2.Engine;

public class Sjcj_005_MainAction : MonoBehaviour
{
    public bool isTime;
    public GameObject helpTips;
    private int scoreNumber;
    public bool isJump = true;
    public float jumpForce = 5;
    public float downForce = 5;
    private bool isOnClickUI = true;// 鼠标点击过ui,不在次判断
    private float s_speed = 2;

    public GameObject wallPrefab;
    public Transform wallbornpoint;
    public GameObject[] cloudGroup;

    public GameObject plane_born_point;

    /// <summary>
    /// Countdown seconds shown in daojishi_time_txt; Start sets this to 5 whatever the Inspector
    /// holds.
    /// </summary>
    public int daojishi_time = 0;
    public Text daojishi_time_txt;
    public GameObject bg;
    private void Awake()
    {
        BVController.SwitchToOld();
        BVController.InitUI();
    }

    void Start()
    {
        daojishi_time = 5;
        daojishi_time_txt.text = daojishi_time.ToString();
        scoreNumber = 0;
        BVController.UI.SetScoreText(scoreNumber.ToString());

        daojishi_time_txt.gameObject.SetActive(true);
        helpTips.SetActive(false);
        // Physics stays off until GameStart, so the plane does not fall during the countdown.
        this.gameObject.GetComponent<Rigidbody2D>().simulated = false;
        bg.GetComponent<Sjcj_005_bgRoll>().enabled = false;
        StartCoroutine(BeforStart());

        BVController.StartTime();
        TreatManager.LastGameScore = 0;
    }

    /// <summary>
    /// Toggles pause: with isTime false, its default, the call sets timeScale to 1 and isTime true;
    /// the next call sets timeScale to 0.
    /// </summary>
    public void TimeController()
    {
        if (isTime)
        {
            Time.timeScale = 0;
            isTime = false;
        }
        else
        {
            isTime = true;
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Each run waits one second, decrements and restarts itself: from 5 the text shows 4, 3, 2, 1,
    /// 0, and GameStart runs on the fifth tick.
    /// </summary>
    public IEnumerator BeforStart()
    {
        yield return new WaitForSeconds(1f);
        daojishi_time--;
        daojishi_time_txt.text = daojishi_time.ToString();
        if (daojishi_time > 0)
        {
            StartCoroutine(BeforStart());
        }
        else {
            GameStart();
        }
       
    }

    public void GameStart()
    {
        this.transform.position = plane_born_point.transform.position;
        StartCoroutine(CreatWall());
        StartCoroutine(CreatCloud());
        this.gameObject.GetComponent<Rigidbody2D>().simulated = true;
        bg.GetComponent<Sjcj_005_bgRoll>().enabled = true;
        daojishi_time_txt.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Clicks over UI, such as panel buttons, are ignored so they do not also make the plane
        // jump.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0) && isJump)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, jumpForce);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so this and CreatWall stop while GameOver holds timeScale
    /// at 0 and resume after Restart; Restart therefore starts no new spawners.
    /// </summary>
    public IEnumerator CreatCloud()
    {
        float intervalTime = Random.Range(4f, 6f);
        yield return new WaitForSeconds(intervalTime);
        float yPoint = Random.Range(2f, 5f);
        int index = Random.Range(0, cloudGroup.Length);
        GameObject cloud = GameObject.Instantiate(cloudGroup[index]);
        // Clouds hang off the plane's parent rather than the plane, so they do not follow its
        // jumps; each is destroyed after 10 seconds.
        cloud.transform.SetParent(transform.parent);
        cloud.transform.position = wallbornpoint.position + new Vector3(0, yPoint, 0);
        cloud.SetActive(true);
        Destroy(cloud, 10f);
        StartCoroutine(CreatCloud());
    }
    public IEnumerator CreatWall()
    {
        float yPoint = Random.Range(-1f, 4f);
        GameObject wall = GameObject.Instantiate(wallPrefab);
        wall.transform.SetParent(transform.parent);
        wall.transform.position = wallbornpoint.position + new Vector3(0, yPoint, 0);
        // Walls speed up on each spawn: s_speed starts at 2, so the first wall moves at 2.1, the
        // next at 2.2, and so on.
        s_speed += 0.1f;
        wall.GetComponent<Sjcj_005_MoveAction>().speed = s_speed;
        wall.SetActive(true);
        // At speed 2.1 the gap is Random(5,8) minus 2.31, so 2.69 to 5.69 seconds; once speed
        // reaches 5.5, after about 35 walls, every draw is at or below 2 and the clamp gives 2
        // seconds.
        float wallInTime = Random.Range(5f, 8f) - wall.GetComponent<Sjcj_005_MoveAction>().speed * 1.1f;
        if (wallInTime <= 2)
        {
            wallInTime = 2;
        }
        yield return new WaitForSeconds(wallInTime);
        StartCoroutine(CreatWall());
    }

    // 不能用碰撞计算分数:可能会出现2维飞行器穿过门也不确定
    public void OnTriggerEnter2D(Collider2D other)
    {
        // Matching is by substring of the other object's name, so a collider whose name holds both
        // words runs both branches.
        if (other.gameObject.name.Contains("Wall"))
        {
            GameOver();
        }
        if (other.gameObject.name.Contains("Door"))
        {
            AddScore();
        }
    }


    //玩家结束游戏
    public void GameOver()
    {
        print("gameover");
        isJump = false;
        BVController.UI.OpenGameoverPanel("游戏结束");
        // Freezing time also stops the walls, whose movement uses Time.deltaTime, until Restart
        // sets it back to 1.
        Time.timeScale = 0;
        Camera.main.GetComponent<AudioSource>().enabled = false;

    }

    public void AddScore()
    {
        scoreNumber += 50;
        BVController.UI.SetScoreText(scoreNumber.ToString());
        // LastGameScore follows the latest score and is reset to 0 in Start.
        TreatManager.LastGameScore = scoreNumber;
    }

    public void Restart()
    {
        Time.timeScale = 1;
        isJump = true;
        scoreNumber = 0;
        BVController.UI.SetScoreText(scoreNumber.ToString());
        this.transform.position = plane_born_point.transform.position;
        BVController.UI.CloseGameoverPanel();
        helpTips.SetActive(false);
        // Walls still on screen move again once time resumes; for two seconds the plane has no
        // collider or physics, so it neither falls nor triggers.
        StartCoroutine(PowerPlane());
    }
    public IEnumerator PowerPlane()
    {
        this.GetComponent<CircleCollider2D>().enabled = false;
        this.GetComponent<Rigidbody2D>().simulated = false;
        yield return new WaitForSeconds(2f);
        this.GetComponent<CircleCollider2D>().enabled = true;
        this.GetComponent<Rigidbody2D>().simulated = true;
    }

}

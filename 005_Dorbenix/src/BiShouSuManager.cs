/*
 * Runs a timed shooting round: creatures spawn from a coroutine, time counts down each second, and
 * each click fires the shared arrow while arrows remain. The round ends on time out, on the last
 * arrow, or on reaching the target score through SetScore. GameOver stops the spawner and timer,
 * then opens a win panel whose button calls NextStartGame to raise curLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BiShouSuManager : MonoBehaviour
{
    public Canvas canvas;
    public static BiShouSuManager Ins;
    public Transform aniParent;
    public Transform arrowParent;
    public GameObject[] aniObjList;
    public GameObject arrowObj;
    public Text jianNumText;
    public AudioSource bgmSource;
    public AudioSource clickSource;
    public AudioSource piaSource;
    public AudioSource sheZhongSource;
    public bool isGameOver;
    private bool isOnClickUI = true;
    public UIAction iAction;
    int curLevel;
    int curTime;
    int curScore;
    int curTargetScore;
    int totalJianNum;
    void Awake()
    {
        Ins = this;
    }

    void Start()
    {
        bgmSource.volume = iAction.sound_music;
        clickSource.volume = iAction.sound_sound;
        sheZhongSource.volume = iAction.sound_sound;
        piaSource.volume = iAction.sound_sound;

        // curLevel 0 gives the first round 60 s, a target of 30 and 15 arrows.
        isGameOver = true;
        curLevel = 0;
        StartGame();

        BVController.ZERO.position = new Vector3(-100f, 0, -80);
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }



    public void NextStartGame()
    {
        curLevel++;
        StartGame();
    }

    public void StartGame()
    {
        bgmSource.Play();
        isGameOver = false;
        curScore = 0;
        // For example, level 1 gives 120 s, a target of 60 and 30 arrows.
        curTime = 60 + curLevel * 60;
        curTargetScore = 30 + curLevel * 30;

        iAction.SetScoreText(curScore.ToString());
        iAction.SetTitleAndValue3("目标：",curTargetScore.ToString(),2);

        totalJianNum = 15 + curLevel * 15;
        SetJianNum();

        // Stopping before restarting keeps a replayed round from running two timers or two
        // spawners. The coroutine is started by name because StopCoroutine with a string only
        // stops coroutines started that way.
        CancelInvoke("UpdateTime");
        InvokeRepeating("UpdateTime", 1f, 1f);

        StopCoroutine("StartCreateAni");
        StartCoroutine("StartCreateAni");
    }

    IEnumerator StartCreateAni()
    {
        // Spawns 100 + 30 per level creatures at x -12 and a random height, waiting 3–6 s between
        // spawns. Run receives 3 + level, capped at 30.
        for (int count = 100 + curLevel * 30; count > 0; count--)
        {
            GameObject temp = Instantiate(aniObjList[Random.Range(0, aniObjList.Length)], aniParent);
            temp.SetActive(true);
            temp.transform.localPosition = new Vector3(-12, Random.Range(-1.8f, 1.8f), 0);
            temp.GetComponent<BiShouSuAni>().Run(Mathf.Min(30, 3 + curLevel));
            yield return new WaitForSeconds(Random.Range(3f, 6f));
        }
    }

    void UpdateTime()
    {
        curTime--;
        iAction.SetTimeText(curTime.ToString());
        if (curTime <= 0)
        {
            GameOver();
        }
    }

    void UpdateJianNum()
    {
        // The round ends as soon as the last arrow is fired.
        totalJianNum--;
        if (totalJianNum <= 0)
        {
            totalJianNum = 0;
            GameOver();
        }
        SetJianNum();
    }

    void SetJianNum()
    {
        jianNumText.text = string.Format("{0}支", totalJianNum);
    }

    void Update()
    {
        if (isGameOver)
            return;
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            return;
        // A shot needs the arrow at rest and an arrow in stock, and the stock is taken before
        // launch.
        if (Input.GetMouseButtonDown(0) && !arrowObj.GetComponent<BiShouSuArrow>().isMoving && totalJianNum > 0)
        {
            UpdateJianNum();
            clickSource.Play();
            arrowObj.GetComponent<BiShouSuArrow>().StartMove();
        }
    }

    public void SetScore(int score)
    {
        if (isGameOver)
            return;
        curScore += score;
        iAction.SetScoreText(curScore.ToString());

        if (curScore >= curTargetScore)
        {
            GameOver();
        }
    }
    public void PlayPiaSound()
    {
        piaSource.Play();
    }

    void GameOver()
    {
        isGameOver = true;
        StopCoroutine("StartCreateAni");
        CancelInvoke("UpdateTime");
        isGameOver = true;
        bgmSource.Stop();

        // Win or loss depends only on score, whatever ended the round.
        if (curScore >= curTargetScore)
        {
            string str = string.Format("游戏胜利 \n 本次得分：{0} \n 目标分数：{1}", curScore, curTargetScore);
            iAction.OpenLevelCompletePanel(NextStartGame, "下一关", str, true);

        }
        else
        {
            iAction.OpenGameoverPanel("游戏结束");
        }
    }
}

/*
 * Runs the dodge-the-enemies round. StartGame resets the counters, shows the player and spawns two
 * enemies. While GameStatus is Playing, Update counts down in whole seconds and awards a point
 * each scoring interval, and when the countdown runs out AddDifficulty spawns another enemy and
 * shortens the interval. DHQPlayer calls GameOver on a live enemy hit, which stores the best score
 * in PlayerPrefs and destroys every enemy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DHQGameManager : MonoBehaviour
{
    //实际机器的主画布
    public Canvas canvas;    
    /// <summary>
    /// Assigned in Awake, before DHQPlayer and DHQEnemy read it in Start.
    /// </summary>
    public static DHQGameManager Ins;

    public Canvas mainCanvas;

    //倍率文本
    public Text speedMultText;

    //下一次倒计时文本
    public Text nextTimeText;
    public Text scoreText;
    public Button startBtn;

    public GameObject winPanelObj;
    public Text maxScoreText;

    public GameObject EnemyPrefabs;

    public Transform EnemyParent;

    public DHQPlayer Player;

    //背景音乐
    public AudioSource bgmAudio;

    //按钮点击的声音
    public AudioSource clickAudio;

    public UIAction ui;
    
    
    
    //默认的敌人数量
    private int enemyCount;

    //当前倍率
    private int speedMult;

    //下一次倒计时（循环）
    private int nextTime;

    //剩余倒计时
    private int remainingTime;

    [HideInInspector]
    public DHQGameStatus GameStatus;

    //游戏得分
    private int gameScore = 0;

    int gameMaxScore
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so the first finished game's score
        // becomes the best.
        get => PlayerPrefs.GetInt("DHQGameSore");
        set => PlayerPrefs.SetInt("DHQGameSore",value);
    }

    //每秒记录一次时间 
    float oneTime = 1;

    //得分时延
    float getScoreTime = 1;

    //得分时延剩余
    float getScoreremainTime = 1;
    
    //实际机器的偏移参数
    private float offset = 0;

    //怪物控制器数组
    private List<DHQEnemy> enemyList = new List<DHQEnemy>();

    private void Awake()
    {
        Ins = this;
        mainCanvas.worldCamera = BVController.CurrentCamera;
        Player.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        GameStatus = DHQGameStatus.None;
        startBtn.onClick.AddListener(StartGame);
        bgmAudio.volume = ui.sound_music;
        clickAudio.volume = ui.sound_sound;
        speedMultText.text = "倍率：x" + speedMult.ToString();
        ui.SetTitleAndValue3("倍率：x",speedMult.ToString(),2);
        
        //初始化实际机器参数
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();

        // Start calls StartGame directly, so a round begins without pressing startBtn.
        StartGame();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameStatus == DHQGameStatus.Playing)
        {
            //每秒记录一次时间
            if (oneTime > 0)
            {
                oneTime -= Time.deltaTime;
            }
            else
            {
                oneTime = 1;
                // The countdown shows 9 down to 0 over ten seconds; the next tick then resets it
                // to nextTime and raises difficulty, giving one step about every eleven seconds.
                if (remainingTime > 0)
                {
                    remainingTime -= 1;
                    nextTimeText.text = "剩余时间：" + remainingTime.ToString();
                    ui.SetTimeText(remainingTime.ToString());

                }
                else
                {
                    Debug.Log("倒计时结束 增加难度");
                    remainingTime = nextTime;
                    AddDifficulty();
                }
            }

            //得分
            if (getScoreremainTime>0)
            {
                getScoreremainTime -= Time.deltaTime;
            }
            else
            {
                // getScoreTime shrinks by 0.02 s per difficulty step with a floor of 0.1 s: from 1
                // s, three steps give a point every 0.94 s.
                getScoreremainTime = getScoreTime;
                gameScore += 1;
                scoreText.text = "当前得分："+gameScore.ToString();
                ui.SetScoreText(gameScore.ToString());
            }
        }
    }

    //开始游戏
    void StartGame()
    {
        
        // One stero offset is drawn per round and applied to every enemy that CreatEnemy makes in
        // it.
        offset = BVController.GenerateSteroOffset();
        
        bgmAudio.Play();
        GameStatus =DHQGameStatus.Playing;
        startBtn.gameObject.SetActive(false);
        winPanelObj.SetActive(false);
        enemyCount = 2;
        gameScore = 0;
        speedMult = 1;
        nextTime = 10;
        remainingTime = nextTime;
        speedMultText.text = "倍率：x" + speedMult.ToString();
        ui.SetTitleAndValue3("倍率：x",speedMult.ToString(),2);
        Player.gameObject.SetActive(true);

        Player.StartGame();

        // Both creations use speed 10; the second also re-kicks the first, because CreatEnemy
        // pushes every listed enemy.
        for (int i = 0; i < enemyCount; i++)
        {
            CreatEnemy(10);
        }
        
        //开始左右眼交替
        BVController.StartTime();
    }


    //生成怪物
    private void CreatEnemy(int speed = 6)
    {
        GameObject enemy = GameObject.Instantiate(EnemyPrefabs,EnemyParent);
        enemy.gameObject.SetActive(true);

        Vector2 size = mainCanvas.GetComponent<RectTransform>().sizeDelta;


        // Random point within half the canvas size less a 5-unit margin: for a 1000-wide canvas,
        // Range(-990, 990) / 2 puts x in -495..495.
        Vector2 pos = new Vector2(Random.Range(-size.x + 10, size.x - 10), Random.Range(-size.y + 10, size.y - 10)) /
                      2;
        enemy.GetComponent<RectTransform>().anchoredPosition = pos;
        Debug.Log($"pos：{pos}");

        enemyList.Add(enemy.GetComponent<DHQEnemy>());

        //转出
        for (int i = 0; i < enemyList.Count; i++)
        {
            // Every existing enemy, not just the new one, gets an impulse of speed / 2 (integer
            // division: 10 gives 5, the default 6 gives 3) and restarts its fade-in, so all
            // enemies are briefly harmless after each spawn.
            enemyList[i].UpdateForce(speed / 2);
        }
        
        var stero2D = BVController.CreateUI(enemy);
        stero2D.steroSideSimul = JALLERO.Stero.SteroSide.RightEye;
        stero2D.steroOffset = offset;
        BVController.SetTreatDataOne(stero2D);
    }

    //游戏结束
    public void GameOver()
    {
        //结束左右眼交替
        BVController.StopTime();
        
        ui.OpenGameoverPanel("游戏结束");
        
        bgmAudio.Stop();
         GameStatus = DHQGameStatus.GameOver;
        //显示gameOver 面板
        Player.gameObject.SetActive(false);
        // Mathf.Max keeps the higher of this round's score and the stored best, and the result is
        // written back either way.
        int maxScore = Mathf.Max(gameScore, gameMaxScore);
        gameMaxScore = maxScore;
        maxScoreText.text = "最高得分：" + gameMaxScore.ToString();
        //删除所有敌人对象
        for (int i = 0; i < enemyList.Count; i++)
        {
            GameObject.Destroy(enemyList[i].gameObject);
        }

        enemyList.Clear();
    }

    //增加难度
    void AddDifficulty()
    {
        // speedMult only feeds the displayed text; the enemy impulse comes from CreatEnemy's
        // default speed.
        speedMult += 2;
        speedMultText.text = "倍率：x" + speedMult.ToString();
        ui.SetTitleAndValue3("倍率：x",speedMult.ToString(),2);
        getScoreTime -= 0.02f;
        if (getScoreTime < 0.1)
        {
            getScoreTime = 0.1f;
        }

        CreatEnemy();
    }
}

/*
 * Runs a timed maze game with several levels. Start shows only the first level and calls
 * StartGame. StartGame puts the player at that level's start, restarts a one-second timer and
 * lifts the isGameOver lock after one second. The player reports wall hits through UpdateScoreText
 * and reaching the goal through GameOver. GameOver adds a time bonus, saves the high score in
 * PlayerPrefs, advances or wraps the level and hands a restart callback to iAction's completion
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CYXDGameManager : MonoBehaviour
{
    public Canvas canvas;
    /// <summary>
    /// Set in Awake, so the player and other components can reach it from their Start or Update
    /// onward.
    /// </summary>
    public static CYXDGameManager Ins;
    public Transform gameTable;
    public CYXDPlayer cyxdPlayer;
    public Text timeText;
    public Text scoreText;
    public AudioSource bgmSource;
    public AudioSource loseSource;
    public AudioSource winSource;

    public GameObject gameOverPanel;
    public Text gameOverContext;
    public Text gameOverBtnText;

    public bool isGameOver;
    public UIAction iAction;
    int curLevel;
    int curTime;
    int curScore;
    int HighScore
    {
        get { return PlayerPrefs.GetInt("CYXDHighScore", 0); }
        set { PlayerPrefs.SetInt("CYXDHighScore", value); }
    }
    private void Awake()
    {
        Ins = this;
        var actionBarHeight = 200;

        // The reference width is 200 units more than the screen width, and the height equals the
        // screen height.
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width + actionBarHeight, Screen.height);
        canvas.worldCamera = BVController.CurrentCamera;
    }
    void Start()
    {
        //初始化相关的声音设置
        bgmSource.volume = iAction.sound_music;
        loseSource.volume = iAction.sound_sound;
        winSource.volume = iAction.sound_sound;

        // This stays true until InvokeStart runs, so the player neither rotates nor reacts to
        // triggers during a level's first second.
        isGameOver = true;
        curLevel = 0;
        curScore = 0;
        curTime = 0;
        for (int i = 0; i < gameTable.childCount; i++)
        {
            gameTable.GetChild(i).gameObject.SetActive(i == curLevel);
        }
        StartGame();

        BVController.StartTime();
        BVController.GameCanvas= canvas;
        BVController.ChangeTreatToCurrent();
    }

    public void StartGame()
    {
        bgmSource.Play();
        curTime = 0;

        gameOverPanel.SetActive(false);
        for (int i = 0; i < gameTable.childCount; i++)
        {
            gameTable.GetChild(i).gameObject.SetActive(i == curLevel);
            if (i == curLevel)
            {
                // The second child of the active level gives the player's start position, passed
                // on as its anchoredPosition3D.
                cyxdPlayer.ResetStartStatus(gameTable.GetChild(i).GetChild(1).GetComponent<RectTransform>().anchoredPosition3D);
            }
        }
        Invoke("InvokeStart", 1.0f);

        // Cancelling first stops repeated starts from stacking timers; the tick at delay 0 shows 0
        // at once.
        CancelInvoke("TimeUpdate");
        InvokeRepeating("TimeUpdate", 0, 1);
    }

    void InvokeStart()
    {
        isGameOver = false;
    }

    void TimeUpdate()
    {
        iAction.SetTimeText(curTime.ToString());
        timeText.text = curTime.ToString();
        // It is incremented after display, so at GameOver curTime is one more than the seconds
        // shown.
        curTime++;
    }

    public void UpdateScoreText(int score)
    {
        if (score < 0)
        {
            loseSource.Play();
        }

        curScore += score;
        // A wall hit costs a point, but the total is never allowed below zero.
        if (curScore < 0)
        {
            curScore = 0;
        }
        //扣血界面变化
        iAction.SetScoreText(curScore.ToString());

        //积分
        scoreText.text = curScore.ToString();
    }

    public void GameOver()
    {
        winSource.Play();
        bgmSource.Stop();
        CancelInvoke("TimeUpdate");
        isGameOver = true;
        // The time bonus is 60 seconds plus 30 per level index, minus the elapsed ticks, floored
        // at 0. For example, curLevel 1 with curTime 70 gives 90 - 70 = 20 points.
        UpdateScoreText( (Mathf.Max(0, (60 + curLevel * 30) - curTime)));
        if (curScore > HighScore)
        {
            HighScore = curScore;
        }
        var tipText = "";
        if (curLevel < gameTable.childCount - 1)
        {
            // The level advances before the message is built, so the number shown is the 1-based
            // number of the level just finished; finishing index 0 reports level 1.
            curLevel++;
            gameOverBtnText.text = "下一关";
            tipText = "恭喜你，完成了第" + curLevel.ToString() + "关";
        }
        else
        {
            // After the final level the level resets here; the score resets when the new run
            // starts, so the summary below still shows the accumulated score.
            curLevel = 0;
            gameOverBtnText.text = "重新挑战";
            tipText = "恭喜你，通过了全部关卡";
        }
        gameOverContext.text = tipText + "\n 本关耗时：" + timeText.text + "秒" + "\n 本次累计得分：" + curScore.ToString() + "分" + "\n 通关最高得分：" + HighScore.ToString() + "分";

        // The button restarts with curLevel already advanced or reset, and from 0 points after the
        // final level.
        iAction.OpenLevelCompletePanel(() =>
        {
            if (curLevel == 0) curScore = 0;
            StartGame();
        }, gameOverBtnText.text, tipText + "\n 本关耗时：" + timeText.text + "秒" + "\n 本次累计得分：" + curScore.ToString() + "分" + "\n 通关最高得分：" + HighScore.ToString() + "分");
    }

}

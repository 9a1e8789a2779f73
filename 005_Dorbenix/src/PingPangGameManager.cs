/*
 * Runs a match to 11 points. Start sets audio volumes and the camera, then starts the game, and a
 * repeating one-second timer counts elapsed seconds. SetScore updates both scores on the local
 * texts and on iAction, and 11 on either side calls GameOver. Between points, RestartSendBall
 * waits one second and re-serves through PingPangQiuPai. Ins is the shared instance that other
 * scripts use to read isGameOver and report points.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PingPangGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach it from their Start or Update.
    /// </summary>
    public static PingPangGameManager Ins;

    public PingPangQiuPai gameTable;
    public Text timeText;
    public Text scoreText;
    public Text scoreAiText;
    public AudioSource bgmSource;
    public AudioSource clickSource;
    public AudioSource loseSource;
    public AudioSource winSource;

    public GameObject gameOverPanel;
    public GameObject[] gameOverTitles;
    public Text gameOverContext; 
    public Text gameOverBtnText;

    public bool isGameOver = false;

    public UIAction iAction;

    public GameObject tiyuchang;

    private int curLevel;
    private int curTime;
    private int curScore;
    private int curAiScore;

    /// <summary>
    /// Stored in PlayerPrefs as the fewest seconds taken to win. A value of 0 means no win has been
    /// recorded yet.
    /// </summary>
    private int HighScore
    {
        get { return PlayerPrefs.GetInt("PingPangQiuHighScore", 0); }
        set { PlayerPrefs.SetInt("PingPangQiuHighScore", value); }
    }

    private void Awake()
    {
        Ins = this;
    }

    private void Start()
    {
        bgmSource.volume = iAction.sound_music;
        clickSource.volume = iAction.sound_sound;
        loseSource.volume = iAction.sound_sound;
        winSource.volume = iAction.sound_sound;

        // Stays true while the camera is set up, and StartGame clears it.
        isGameOver = true;
        JALLERO.Stero.SteroController.gameType = 2;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        var camera = BVController.CurrentCamera;
        camera.orthographic = false;
        camera.fieldOfView = 45;
        camera.transform.position = new Vector3(0, 0, 0);
        BVController.ZERO.position = new Vector3(0, 1.24f, -17);
        BVController.ZERO.Rotate(new Vector3(36, 0, 0));
        if (EyeYogaV2.Engine.TreatManager.currentStage == 4)
        {
            tiyuchang.SetActive(false);
        }
        JALLERO.Stero.SteroController._instance.CanvasUnderlay.worldCamera = BVController.CurrentCamera;
        StartGame();

    }

    public void StartGame()
    {
        Cursor.visible = false;
        isGameOver = false;
        bgmSource.Play();
        gameTable.StartGame();
        gameOverPanel.SetActive(false);
        curTime = 0;
        curScore = 0;
        curAiScore = 0;
        scoreText.text = curScore.ToString();
        scoreAiText.text = curAiScore.ToString();

        iAction.SetTitleAndValue2("我方：", curScore.ToString(), 1);
        iAction.SetTitleAndValue3("对方：", curAiScore.ToString(), 1);

        // Cancelling first keeps a repeated StartGame from running two timers at once.
        CancelInvoke("UpdateTime");
        InvokeRepeating("UpdateTime", 0, 1f);
    }

    public void RePlayStartGame()
    {
        iAction.ReplayGame();
        StartGame();
    }

    /// <summary>
    /// Shows the current count and then increments it, so the first tick shows 0.
    /// </summary>
    private void UpdateTime()
    {
        timeText.text = $"{curTime}";
        iAction.SetTimeText(curTime.ToString());
        curTime++;
    }

    /// <summary>
    /// True adds to curScore and false adds to curAiScore. The first side to reach 11 ends the
    /// match, with no two-point lead needed.
    /// </summary>
    public void SetScore(bool isAi)
    {
        if (isAi)
        {
            curScore += 1;
            scoreText.text = curScore.ToString();
            iAction.SetScoreText(curScore.ToString());

            iAction.SetTitleAndValue2("我方：", curScore.ToString(), 1);
        }
        else
        {
            curAiScore += 1;
            scoreAiText.text = curAiScore.ToString();

            iAction.SetTitleAndValue3("对方：", curAiScore.ToString(), 1);
        }


        if (curAiScore >= 11 || curScore >= 11)
        {
            GameOver();
        }
    }

    public void RestartSendBall()
    {
        // After one second, InvokeStart clears isGameOver and calls gameTable.StartGame, which
        // resets both paddles and serves from paddle 1.
        Invoke("InvokeStart", 1);
    }

    private void InvokeStart()
    {
        isGameOver = false;
        gameTable.StartGame();
    }

    private void GameOver()
    {
        Cursor.visible = true;
        CancelInvoke("UpdateTime");
        // Stops a pending re-serve from restarting play after the match has ended.
        CancelInvoke("InvokeStart");
        isGameOver = true;
        bgmSource.Stop();

        if (curScore > curAiScore)
        {
            // Example: with no record (0), a win at 95 s stores 95. A later win at 80 s replaces
            // it, but one at 120 s does not.
            if (curTime < HighScore) HighScore = curTime;
            if (HighScore == 0) HighScore = curTime;

            gameOverTitles[0].SetActive(true);
            gameOverTitles[1].SetActive(false);
            // Points use integer division, so 11 points in 110 s gives 11 * 10000 / 110 = 1000.
            gameOverContext.text = $"游戏胜利 \n 比分：{curScore}:{curAiScore} \n 积分：{curScore * 10000 / curTime}";
        }
        else
        {
            gameOverTitles[0].SetActive(false);
            gameOverTitles[1].SetActive(true);

            gameOverContext.text = $"游戏失败 \n 比分：{curScore}:{curAiScore} \n 积分：{curScore * 10000 / curTime}";
        }
        gameOverBtnText.text = "再玩一次";
        BVController.UI.OpenGameoverPanel("游戏结束");
    }
}

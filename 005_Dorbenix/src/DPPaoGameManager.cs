/*
 * Runs a timed bubble-popping round. A coroutine spawns bubble objects under gameTransform at
 * random intervals, and a once-per-second invoke counts the level time down. AddScore, called by
 * clicked bubbles, raises the running total and advances the level once the target is met. Each
 * level change restarts both the countdown and the spawner, with time and target scaled by
 * levelHard. GameOver can come from a timeout or from a bubble escaping the top; it stops both
 * loops and destroys every tracked bubble, and the best score is kept across sessions in
 * PlayerPrefs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DPPaoGameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. Bubbles reach the manager only through this field, so it must be set
    /// before any bubble's Start runs.
    /// </summary>
    public static DPPaoGameManager Ins;
    public Canvas canvas;

    public GameObject paoPaoPrefab;
    public GameObject paoPaoEffPrefab;

    public Transform gameTransform;
    public GameObject gameOverPanel;

    public Text gameOverContext;
    public Text gameOverBtnText;

    public AudioSource bgmAudioSource;
    public AudioSource onClickAudioSource;

    public UIAction iAction;

    public RectTransform bg;

    /// <summary>
    /// Remaining seconds of the current level. DaoJiShiTime lowers it by one every second.
    /// </summary>
    [SerializeField]
    private float curGameTime;
    /// <summary>
    /// Level time is timeBase + timeZeng * levelHard. With the defaults, level 1 gets 60 seconds
    /// and level 2 gets 120.
    /// </summary>
    public float timeBase = 60;
    public float timeZeng = 60;
    //当前过关值
    [SerializeField]
    private int curTargetScore;
    /// <summary>
    /// The level target is targetScoreBase + targetScoreZeng * levelHard. It is compared with the
    /// running total rather than a per-level score, so with the defaults the total must reach 100
    /// and then 200.
    /// </summary>
    public int targetScoreBase = 100;
    public int targetScoreZeng = 100;

    /// <summary>
    /// level is shown to the player and levelHard drives the scaling. StartGame sets them to 1 and
    /// 0 and AddScore raises both together, so levelHard stays at level - 1.
    /// </summary>
    public int level;
    public int levelHard;
    [SerializeField]
    private int score;
    /// <summary>
    /// Reads and writes go straight through PlayerPrefs, so AddScore saves each new best
    /// immediately.
    /// </summary>
    private int scoreHigh
    {
        get { return PlayerPrefs.GetInt("DPPaoPaoScoreHigh", 0); }
        set { PlayerPrefs.SetInt("DPPaoPaoScoreHigh", value); }
    }
    /// <summary>
    /// Holds live bubbles from CreatePaoPaoCor. DesPaoPao removes popped ones and clears the rest
    /// on game over.
    /// </summary>
    [SerializeField]
    private List<GameObject> paopaoList = new List<GameObject>();
    [SerializeField]
    private GameObject UIGuanKa;
    private void Awake()
    {
        Ins = this;
        canvas.worldCamera = BVController.CurrentCamera;
    }

    public bool gameOver;
    void Start()
    {
        Debug.Log(bg.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
        // Scales the background by the parent's height over 1080. A 1080-high parent keeps scale
        // 1; a 2160-high parent doubles it.
        bg.transform.localScale = Vector3.one * bg.transform.parent.GetComponent<RectTransform>().sizeDelta.y / 1080;
        bg.GetComponent<Image>().SetNativeSize();
        ((JALLERO.Stero.Stero2D)bg.GetComponent<JALLERO.Stero.SteroUI>()).UpdateScale();
        gameOver = false;
        score = 0;
        curTargetScore = targetScoreBase;
        bgmAudioSource.volume = iAction.sound_music;
        onClickAudioSource.volume = iAction.sound_sound;
        iAction.SetTitleAndValue3("目标：", curTargetScore.ToString(), 2);


        JALLERO.Stero.SteroController.gameType = 0;

        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();

        // The level label is created once here. StartGame writes the level number into its second
        // child, so StartGame must not run before this line.
        UIGuanKa = BVController.UI.CreateLeftTopUI();
        UIGuanKa.transform.GetChild(0).GetComponent<Text>().text = "关卡：";

        StartGame();
    }

    public void StartGame()
    {
        BVController.StartTime();
        gameOver = false;
        bgmAudioSource.Play();
        gameOverPanel.SetActive(false);
        level = 1;
        UIGuanKa.transform.GetChild(1).GetComponent<Text>().text = level.ToString();
        levelHard = 0;
        score = 0;
        curGameTime = timeBase;
        curTargetScore = targetScoreBase;
        iAction.SetTitleAndValue3("目标：", curTargetScore.ToString(), 2);
        // With level at 1 this skips the delayed call and only starts the countdown and the
        // spawner.
        IsChangeLevelByScore();
    }

    IEnumerator CreatePaoPaoCor()
    {
        while (true)
        {
            if (gameOver)
            {
                yield break;
            }

            // The wait before the next spawn is drawn afresh for each bubble, between 0.5 and 1.5
            // seconds.
            float timeWait = Random.Range(0.5f, 1.5f);
            var obj = GameObject.Instantiate(paoPaoPrefab, Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(gameTransform);
            // Bubbles start at a random x within ±920 and at y -480, far below the y of 540 at
            // which a rising bubble ends the game.
            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(Random.Range(-920f, 920f), -480, -1);
            obj.SetActive(true);
            JALLERO.Stero.SteroUI steroUI = obj.GetComponent<JALLERO.Stero.SteroUI>();
            ((JALLERO.Stero.Stero2D)steroUI).steroSideSimul = BVController.GenerateSteroSide();
            ((JALLERO.Stero.Stero2D)steroUI).steroOffset = BVController.GenerateSteroOffset();
            BVController.SetTreatDataOne(steroUI);

            paopaoList.Add(obj);
            yield return new WaitForSeconds(timeWait);
        }
    }

    private void IsChangeLevelByScore()
    {
        if (level != 1)
        {
            Invoke(nameof(HintGameObj), 1);
        }
        // Cancelling before restarting keeps exactly one countdown and one spawner running. The
        // string form of StopCoroutine matches the string form of StartCoroutine used below.
        CancelInvoke("DaoJiShiTime");
        StopCoroutine("CreatePaoPaoCor");
        // For example, after the first level-up levelHard is 1, so with the default fields the
        // countdown restarts at 120 seconds and the target becomes 200.
        curGameTime = timeBase + timeZeng * levelHard;
        curTargetScore = targetScoreBase + targetScoreZeng * levelHard;
        iAction.SetTitleAndValue3("目标：", curTargetScore.ToString(), 2);
        InvokeRepeating("DaoJiShiTime", 0, 1);
        StartCoroutine("CreatePaoPaoCor");
    }

    private void HintGameObj()
    {

    }

    /// <summary>
    /// The value shown is the one after the decrement. InvokeRepeating starts with no delay, so a
    /// 60-second level shows 59 at once.
    /// </summary>
    void DaoJiShiTime()
    {
        curGameTime--;
        iAction.SetTimeText(curGameTime.ToString());
        if (curGameTime <= 0)
        {
            GameOver();
        }
    }

    void ReStartGame()
    {
        iAction.ReplayGame();
        StartGame();
    }

    public void GameOver()
    {
        // gameOver must be set before DesPaoPao(null) so that call takes its clear-all branch. The
        // flag also freezes bubbles in their Update and ends the spawner loop.
        gameOver = true;
        DesPaoPao(null);
        HintGameObj();
        CancelInvoke("DaoJiShiTime");
        StopCoroutine("CreatePaoPaoCor");
        iAction.OpenGameoverPanel("游戏结束");
        bgmAudioSource.Stop();
        gameOverContext.text = "游戏结束 \n\n你的得分：" + score + "\n最高分：" + scoreHigh;
    }

    /// <summary>
    /// A null obj, or one not in the list, skips the single removal. The whole list is destroyed
    /// only while gameOver is true.
    /// </summary>
    public void DesPaoPao(GameObject obj)
    {
        if (obj && paopaoList.Contains(obj))
        {
            paopaoList.Remove(obj);
            Destroy(obj);
        }
        if (gameOver)
        {
            foreach (var item in paopaoList)
            {
                Destroy(item);
            }
            paopaoList.Clear();
        }
    }


    /// <summary>
    /// score accumulates across levels. A pop that jumps past several targets still advances only
    /// one level.
    /// </summary>
    public void AddScore(Vector3 vector3, int addScore, Vector3 scale)
    {
        onClickAudioSource.Play();
        score += addScore;
        iAction.SetScoreText(score.ToString());
        if (score > scoreHigh)
        {
            scoreHigh = score;
        }


        Debug.LogWarning($"{score} >= {curTargetScore}");
        if (score >= curTargetScore)
        {
            Debug.LogWarning($"score >= curTargetScore");
            level++;
            UIGuanKa.transform.GetChild(1).GetComponent<Text>().text = level.ToString();
            levelHard++;
            IsChangeLevelByScore();
        }
        else
        {
            gameOverBtnText.text = "再玩一次";
        }

        // The pop effect is placed at the bubble's world position at 100 times the bubble's scale,
        // and it is removed after one second.
        GameObject eff = GameObject.Instantiate(paoPaoEffPrefab, gameTransform);
        eff.transform.position = vector3;
        eff.transform.localScale = scale * 100;
        eff.SetActive(true);
        Destroy(eff, 1f);
    }
}

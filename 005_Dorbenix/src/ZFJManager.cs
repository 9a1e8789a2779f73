/*
 * Runs one round of the plane game: it holds the singleton Ins that planes and bullets call,
 * spawns AI planes under poolTrans, scores kills and stores the best score in PlayerPrefs.
 * GameStart resets the round, places two AI planes and schedules a pickup; each AI death through
 * DesAiPlayer adds 10 points and spawns a replacement, so two AI planes remain. Pickups are scene
 * objects in daoJuPrefabs that are repositioned and renamed rather than instantiated. GameOver
 * stops pickup scheduling and sets isGameOver, which halts every plane's Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZFJManager : UIAction
{
    public Canvas canvas;
    public static ZFJManager Ins;
    public Transform poolTrans;
    public GameObject[] aiPlayerPrefabs;
    List<GameObject> aiPlayerList = new List<GameObject>();
    public ZFJPlayer player;
    public Text PlayerText;
    public GameObject[] daoJuPrefabs;
    [HideInInspector] public List<string> daoJuNames;
    public AudioSource bgmSound;
    public AudioSource clickSound;
    public AudioSource[] gameingSounds;
    public Text ScoreText;
    public GameObject GameOverPanel;
    public Text gameContextText;
    public bool isGameOver;
    private int curScore;
    private int HightScore
    {
        get { return PlayerPrefs.GetInt("ZHIFEIJI_Hight_Score" ,0); }
        set { PlayerPrefs.SetInt("ZHIFEIJI_Hight_Score", value); }
    }


    private void Awake()
    {
        Ins = this;
        Init();

        BVController.ZERO.position = new Vector3(-20.83128f, -14.92807f, -2425f);
        BVController.GameCanvas = canvas;
    }


    void Start()
    {

        // The order matters: daoJuNames[i] becomes the name of daoJuPrefabs[i], and ZFJPlayer maps
        // names 0 to 4 to wingman, health, fire rate, shield and speed.
        daoJuNames = new List<string>
        {
            "DaoJuAddLiaoJi",
            "DaoJuAddXueTiao" ,
            "DaoJuAddGongSu"  ,
            "DaoJuWuDi"       ,
            "DaoJuJiaSu"      ,
        };


        bgmSound    .volume = sound_music;
        clickSound  .volume = sound_sound;
        for (int i = 0; i < gameingSounds.Length; i++)
        {
            gameingSounds[i].volume = sound_sound;
        }

        PlayerText.text = "我的飞机";

        GameStart();

        JALLERO.Stero.SteroController.gameType = 0;

        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }


    /// <summary>
    /// 重开一局游戏
    /// </summary>
    public void ReStartGame()
    {
        ReplayGame();
        GameStart();
    }

    public void GameStart()
    {
        isGameOver = false;
        aiPlayerList.Clear();
        for (int i = aiPlayerList.Count - 1; i >= 0; i--)
        {
            Destroy(aiPlayerList[i].gameObject);
        }

        // AI planes are instantiated under poolTrans, so destroying its children removes the
        // previous round's planes.
        for (int i = poolTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(poolTrans.GetChild(i).gameObject);
        }
        bgmSound.Play();
        curScore = 0;
        ScoreText.text = curScore.ToString();
        SetScoreText(curScore.ToString());
        GameOverPanel.SetActive(false);
        //玩家初始化位置
        player.Init();

        CreateAiPlayer();
        CreateAiPlayer();
        InvokeCreateAiPlayer();
    }

    /// <summary>
    /// Hides every pickup and restarts the single pending CreateDaoJu timer; the int Random.Range
    /// gives a whole delay of 3 to 9 seconds. CreateDaoJu does not reschedule itself, so a new
    /// pickup appears only after this is called again, as ZFJPlayer does when a pickup is touched.
    /// </summary>
    public void InvokeCreateAiPlayer()
    {
        //全部隐藏掉
        for (int i = 0; i < daoJuPrefabs.Length; i++)
        {
            daoJuPrefabs[i].SetActive(false);
        }
        CancelInvoke(nameof(CreateDaoJu));
        Invoke(nameof(CreateDaoJu), Random.Range(3, 10));
    }

    /// <summary>
    /// 创建道具
    /// </summary>
    void CreateDaoJu()
    {
        float canvasMaxX = Screen.width / 2f;
        float canvasMaxY = Screen.height / 2f;


        // Offsets lie within half the screen size on each side of the anchor, e.g. -960 to 960 for
        // a 1920-pixel-wide screen.
        float positionX = Random.Range(-canvasMaxX, canvasMaxX);
        float positionY = Random.Range(-canvasMaxY, canvasMaxY);


        int index = Random.Range(0, daoJuPrefabs.Length);
        daoJuPrefabs[index].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(positionX, positionY, 0);
        daoJuPrefabs[index].name = daoJuNames[index];
        daoJuPrefabs[index].SetActive(true);

    }

    /// <summary>
    /// 创建电脑
    /// </summary>
    void CreateAiPlayer()
    {
        GameObject aiPlayer = Instantiate(aiPlayerPrefabs[Random.Range(0, aiPlayerPrefabs.Length)], poolTrans);
        aiPlayerList.Add(aiPlayer);

        // Uses a fixed 1920 by 1080 area, so AI spawn offsets span -960 to 960 and -540 to 540.
        float canvasMaxX = 1920 / 2;
        float canvasMaxY = 1080 / 2;

        //取值范围为：画布宽高的一半
        float positionX = Random.Range(-canvasMaxX, canvasMaxX);
        float positionY = Random.Range(-canvasMaxY, canvasMaxY);
        aiPlayer.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(positionX, positionY, 0);
        aiPlayer.SetActive(true);
    }

    public void DesAiPlayer(GameObject aiPlayer)
    {
        aiPlayerList.Remove(aiPlayer);
        Destroy(aiPlayer);

        //加分
        SetAddScore();
        CreateAiPlayer();
    }

    public void SetAddScore()
    {
        curScore += 10;
        ScoreText.text = curScore.ToString();
        SetScoreText(curScore.ToString());
    }

    /// <summary>
    /// 设置音效
    /// </summary>
    /// <param name="index">1是中单子  2是开枪   3是加和气    4是AI开枪  </param>
    public void PlayerSound(int index)
    {
        gameingSounds[index].Play();
    }

    public void GameOver()
    {
        CancelInvoke(nameof(CreateDaoJu));
        isGameOver = true;
        Debug.Log("成功");
        OpenGameoverPanel("游戏结束");
        bgmSound.Stop();
        // The stored high score is written only when this round beats it.
        if (curScore > HightScore)
        {
            HightScore = curScore;
        }
        gameContextText.text = string.Format("游戏结束！\n本次分数：{0} \n最高分数：{1}", curScore, HightScore);
        OpenGameoverPanel("游戏结束");
    }
}

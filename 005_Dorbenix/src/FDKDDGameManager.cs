/*
 * Runs a timed stacking game: a block sweeps side to side, a mouse click drops it, and landed
 * blocks stick to a platform that can slide sideways and shrinks as the stack grows. PlayGame
 * resets the score, clears earlier blocks, and starts the DaoJiShi countdown and the first
 * CreateItem. CreateItem never spawns while _fkddkCube is set. Each block's FKDDKCubeItem calls
 * NextItem after it lands or falls, which schedules the next block and rescales the platform.
 * GameOver adds a bonus for each block still present and saves the best score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FDKDDGameManager : UIAction
{
    public Canvas canvas;
    public static FDKDDGameManager Ins;

    public FKDGGMoveQiang _FkdggMoveQiang;

    public Text timeText;
    public Text scoreText;

    public Transform perfabParent;
    public GameObject gameOverPanel;

    public GameObject[] gameOverTitle;
    public Text gameContextText;

    public AudioSource bgmSource;
    public AudioSource clickSource;
    public AudioSource pengZhuangSource;


    /// <summary>
    /// 0 is the easiest level, and the countdown raises it to 1 and 2. Above 0 the platform moves,
    /// above 1 blocks sweep faster, and any level above 0 doubles the final score.
    /// </summary>
    public int gameLevel = 0;

    /// <summary>
    /// Starts true, so Update and the platform stay idle until PlayGame clears it.
    /// </summary>
    public bool isGameOver = true;
    public int curTime = 60;
    private int CurScore = 0;
    /// <summary>
    /// PlayerPrefs-backed best score; it reads 1 when nothing is saved.
    /// </summary>
    private int MaxScore
    {
        get
        {
            return PlayerPrefs.GetInt("FKDDG_Max_Score", 1);
        }
        set
        {
            PlayerPrefs.SetInt("FKDDG_Max_Score", value);
        }
    }

    /// <summary>
    /// Template count, taken in Start before any clones exist; clones are appended as later
    /// siblings, so random indices below this count pick only templates.
    /// </summary>
    private int prefabCount;

    /// <summary>
    /// Every spawned block, used to clear the field and to compute the end bonus; destroyed entries
    /// compare equal to null.
    /// </summary>
    private List<GameObject> itemPoolList = new List<GameObject>();

    /// <summary>
    /// The block currently sweeping or falling. It is null between blocks, and that is what lets
    /// CreateItem spawn.
    /// </summary>
    private FKDDKCubeItem _fkddkCube;

    /// <summary>
    /// Scale given to new blocks so they match the platform's current scale.
    /// </summary>
    private float curScale = 1;

    void Awake()
    {
        Ins = this;
        isGameOver = true;
        Init();
    }

    void Start()
    {
        bgmSource.volume = sound_music;
        clickSource.volume = sound_sound;
        pengZhuangSource.volume = sound_sound;

        prefabCount = perfabParent.childCount;

        StartGameOnClickByLevel(0);


        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    public void StartGameOnClickByLevel(int level)
    {
        clickSource.Play();

        gameLevel = level;
        PlayGame();

    }



    private void PlayGame()
    {
       
        
        CurScore = 0;

        SetAddScore(false);
        _FkdggMoveQiang.ResetPos();
        // A game started at level 1 or above moves the platform at speed 2 from the outset.
        if (gameLevel > 0)
        {
            _FkdggMoveQiang.StartDiffMove(2);
        }

        for (int i = 0; i < itemPoolList.Count; i++)
        {
            if (itemPoolList[i] != null)
                Destroy(itemPoolList[i]);
        }
        itemPoolList.Clear();


        isGameOver = false;
        _fkddkCube = null;

        CurScore = 0;
        // 180 seconds; DaoJiShi raises the level at 120 and at 60.
        curTime = 180;
        bgmSource.Play();
        gameOverPanel.SetActive(false);

        curScale = 1f;

        _FkdggMoveQiang.transform.DOScale(Vector3.one, 0.5f);

        // Cancelling before starting keeps a restart from leaving two timers or a stray spawn.
        CancelInvoke("DaoJiShi");
        InvokeRepeating("DaoJiShi", 0.0f, 1.0f);
        CancelInvoke("CreateItem");
        Invoke("CreateItem", 0.1f);
    }

    void DaoJiShi()
    {
        if (curTime <= 0)
        {
            GameOver();
            return;
        }
        // The checks run before the display and decrement. The tick showing 120 moves to level 1
        // and starts the platform at speed 3; the tick showing 60 moves to level 2. A game started
        // at level 1 skips the first step.
        if (curTime <= 120 && gameLevel <= 0)
        {
            gameLevel++;
            _FkdggMoveQiang.StartDiffMove(3);
        }
        else if (curTime <= 60 && gameLevel <= 1)
        {
            gameLevel++;
        }



        timeText.text = curTime.ToString();
        curTime--;
        SetTimeText(curTime.ToString());
    }



    public void CreateItem()
    {
        // Keeps one block at a time and none after the game ends, even if a delayed Invoke still
        // fires.
        if (isGameOver || _fkddkCube != null)
            return;

        GameObject item = GameObject.Instantiate(
            perfabParent.GetChild(UnityEngine.Random.Range(0, prefabCount)).gameObject, perfabParent);
        itemPoolList.Add(item);

        _fkddkCube = item.GetComponent<FKDDKCubeItem>();

        // The spawn point is fixed in perfabParent's local space.
        _fkddkCube.transform.localPosition = new Vector3(-7f, 5.3f, 0.5f);
        _fkddkCube.transform.localScale = Vector3.one * curScale;
        _fkddkCube.gameObject.SetActive(true);
        // Sweep speed is 6, or 8 once gameLevel exceeds 1.
        _fkddkCube.OnStartMove(gameLevel > 1 ? 8 : 6);
    }

    void Update()
    {
        if (isGameOver)
            return;

        // Any left click drops the current block; with no block, it only plays the sound.
        if (Input.GetMouseButtonDown(0))
        {
            clickSource.Play();

            if (_fkddkCube != null)
            {
                _fkddkCube.OnStartDown();
            }
        }

    }

    /// <summary>
    /// Called by a block after its first landing or after it falls out; the next block appears
    /// after one second.
    /// </summary>
    public void NextItem()
    {
        Debug.Log("生成下一个方块");
        _fkddkCube = null;
        Invoke("CreateItem", 1);

        ChangeQiangScale();
    }

    public void SetAddScore(bool isAdd)
    {
        if (isAdd)
        {
            CurScore += 10;
        }
        scoreText.text = CurScore.ToString();
        SetScoreText(CurScore.ToString());
    }

    /// <summary>
    /// Takes back a block's 10 points. There is no lower bound, so the score can go negative.
    /// </summary>
    public void SetCelScore()
    {
        CurScore -= 10;
        scoreText.text = CurScore.ToString();
        SetScoreText(CurScore.ToString());
    }

    /// <summary>
    /// Finds the highest child local y on the platform, starting from 0 so lower children are
    /// ignored, and shrinks by 0.1 per unit, not below 0.5. A top block at y 3 gives 0.7; at y 6
    /// the raw 0.4 is clamped to 0.5.
    /// </summary>
    private void ChangeQiangScale()
    {
        curScale = 1;
        float max = 0;
        for (int i = 0; i < _FkdggMoveQiang.transform.childCount; i++) {
            if (max < _FkdggMoveQiang.transform.GetChild(i).localPosition.y)
                max = _FkdggMoveQiang.transform.GetChild(i).localPosition.y;
        }

        Debug.Log(string.Format("当前Y：{0}", max));
        curScale = Mathf.Max(1 - (max / 1f) * 0.1f, 0.5f);

        _FkdggMoveQiang.transform.DOScale(Vector3.one * curScale, 0.5f);
    }

    public void GameOver()
    {

        // ResetPos zeroes the platform speed, which keeps it still.
        _FkdggMoveQiang.ResetPos();
        isGameOver = true;
        CancelInvoke("DaoJiShi");
        bgmSource.Stop();

        OpenGameoverPanel("游戏结束");

        // Each surviving block adds 10 plus 10 times the whole part of |y|+1 in world space; a
        // block at y 2.3 adds 10 + 3×10 = 40.
        int oneScore = 10;
        for (int i = 0; i < itemPoolList.Count; i++)
        {
            oneScore = 10;
            if (itemPoolList[i] != null)
            {
                oneScore += ((int)(Math.Abs(itemPoolList[i].transform.position.y) + 1)) * 10;
                CurScore += oneScore;
            }
        }
        if (gameLevel > 0)
        {
            CurScore *= 2;
            Debug.Log("困难模式分数翻倍 ：" + CurScore.ToString());
        }
        // Because the test is >=, a tie still rewrites the stored best.
        if (CurScore >= MaxScore)
        {
            MaxScore = CurScore;
        }
        // Refreshes both displays with the final total without adding to it.
        SetAddScore(false);
        gameContextText.text = string.Format("本次游戏分数：{0} \n 历史最高分数：{1}", CurScore, MaxScore);
    }
}

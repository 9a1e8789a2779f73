/*
 * Runs a timed number-sequence game. Each level builds an ascending list of numbers, puts the
 * first two in the answer row and scatters the rest, shuffled, over the table; the player must
 * click them in ascending order. numList is the answer key, with numList[0] the next number
 * expected, and curIndex is the answer slot to fill next. GameStart resets the timer and the
 * board, and a repeating one-second invoke counts down. GameOver ends the round when time runs out
 * or when numList empties.
 */
using LitJson;
using JALLERO.Stero;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字接龙
/// </summary>
public class ShuZiJieLongManager : UIAction
{
    public Canvas canvas;
    public static ShuZiJieLongManager Ins;
    public List<ShuZiJieLongNum> tableNumsList;//中心位置产生的数字
    public List<ShuZiJieLongNum> selectNumsList;//下方选择的数字

    //音效
    public AudioSource bgmSound;
    public AudioSource clickSound;
    public AudioSource clickCuoWuSound;

    //显示部分
    public Text gameLevelText;
    public Text gameTimeText;
    public Text gameScoreText;
    public GameObject GameOverPanel;
    public GameObject[] GameOverTitle;
    public GameObject[] GameOverBtns;
    public Text gameContextText;
    public int curLevel = 1;
    private int gameTime = 0;
    public int CurNum = 1; //关数

    private int curScore = 0;//当前游戏中的分数

    /// <summary>
    /// Stored in PlayerPrefs, so it survives restarts; it reads 0 when nothing is stored yet.
    /// </summary>
    int HightScore { get { return PlayerPrefs.GetInt("ShuZiJieLong_Hight_Score", 0); } set { PlayerPrefs.SetInt("ShuZiJieLong_Hight_Score", value); } }

    private List<int> numList = new List<int>();
    /// <summary>
    /// Starts at 2 because InitTable pre-fills slots 0 and 1 of selectNumsList.
    /// </summary>
    private int curIndex = 2;//当前操作位置
    private void Awake()
    {
        Ins = this;
        Init();
    }
    // Use this for initialization
    void Start()
    {
        bgmSound.volume = sound_music;
        clickSound.volume = sound_sound;
        clickCuoWuSound.volume = sound_sound;
        // GameStart does not reset the score, so moving to the next level keeps the running total.
        curScore = 0;
        SetScoreText("0");
        GameStart();
        SteroController.gameType = 0;
        //开始时间段
        BVController.StartTime();
        //给画布赋值
        BVController.GameCanvas = canvas;
        //切换当前处理的mesh
        BVController.ChangeTreatToCurrent();
        
    }

    public void ReStartGame()
    {
        ReplayGame();
        GameStart();
    }

    public void NextStartGame()
    {
        GameStart();
    }


    public void GameStart()
    {
        bgmSound.Play();
        GameOverPanel.SetActive(false);
        gameTime = 60;
        curIndex = 2;
        gameLevelText.text = "第" + curLevel.ToString() + "关";

        SetGuanKaText(gameLevelText.text);
        SetTitleAndValue3("关卡", curLevel.ToString(), 2);

        InitTable();


        UpdateContext(false);
        // Cancelling first keeps a restart from stacking a second timer; the first tick runs at
        // once, so the display shows 59 right away.
        CancelInvoke("SetGameTime");
        InvokeRepeating("SetGameTime", 0, 1);
    }

    /// <summary>
    /// 设置游戏时间
    /// </summary>
    private void SetGameTime()
    {
        // Game over comes on the tick after the display reaches 0, giving the player 60 ticks.
        if (gameTime <= 0)
        {
            GameOver(false);
            return;
        }
        gameTime--;
        gameTimeText.text = gameTime.ToString();

        SetTimeText(gameTime.ToString());

        SetTitleAndValue1("时间", gameTime.ToString(), 0);
    }


    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitTable()
    {
        foreach (var item in selectNumsList)
        {
            item.Init();
        }
        numList.Clear();

        // For example, CurNum 1 at level 3 gives 3, 6, 9 up to 42: 14 ascending numbers.
        if(curIndex <= 9)
        {
            for (int i = 1 ; i <= 14; i++)
            {
                numList.Add(CurNum * curLevel * i);
            }
        }
        else
        {
            // The integer Range excludes its max, so both values are 0..9; the list becomes either
            // multiples of totalNum starting from 1 + randomValue, or steps of totalNum offset by
            // randomValue.
            int randomValue = UnityEngine.Random.Range(0, 10);
            int totalNum = UnityEngine.Random.Range(0, 10);
            if(UnityEngine.Random.Range(0,2) == 0)
            {
                for (int i = 1; i <= 14; i++)
                {
                    numList.Add(CurNum * totalNum  *(i + randomValue));
                }
            }
            else
            {
                for (int i = 1; i <= 14; i++)
                {
                    numList.Add(CurNum * totalNum* i + (randomValue));
                }
            }
        }
   

        //给前两个赋值
        for (int i = 0; i < 2; i++)
        {
            selectNumsList[i].SetNum(numList[0]);
            numList.RemoveAt(0);
        }


        //对剩余的数字乱序
        List<int> tempNumArray = new List<int>(numList);
        for (int i = 0; i < tableNumsList.Count; i++)
        {
            int random = (int)UnityEngine.Random.Range(0, tempNumArray.Count);
            tableNumsList[i].gameObject.SetActive(true);
            tableNumsList[i].SetNum(tempNumArray[random]);
            tempNumArray.RemoveAt(random);
        }
     Debug.Log(numList.Count.ToString() + ", " + JsonMapper.ToJson(numList));
    }

    /// <summary>
    /// 更新下方按钮内容
    /// </summary>
    private void UpdateContext(bool isAdd)
    {
        if (isAdd)
        {
            selectNumsList[curIndex].DoNotClick();
            curIndex++;
        }

        if (selectNumsList.Count > curIndex)
        {
            selectNumsList[curIndex].ScelectInit();
        }
        // An empty answer key means all 12 numbers were placed, which is the win condition.
        if (numList.Count == 0)
        {
            GameOver(true);
        }
    }

    /// <summary>
    /// 点击 播放音效
    /// </summary>
    /// <param name="index"></param>
    public void OnClickIndex(int index, Action sureAction, Action cuoWuAction)
    {
        Debug.Log("点击正确 index ： " + index.ToString());
        // index carries the clicked number, not a position, and numList must still hold a number
        // here; the 12 right picks fill slots 2 to 13.
        if (numList[0] == index)
        {
            //音效
            clickSound.Play();
            selectNumsList[curIndex].SetNum(numList[0]);
            numList.RemoveAt(0);
            sureAction.Invoke();
            this.curScore += 100;
            UpdateContext(true);
        }
        else
        {
            clickCuoWuSound.Play();
            cuoWuAction.Invoke();
            this.curScore -= 60;
        }
        // A wrong click costs 60, but the score never goes below zero; for example, 40 minus 60 is
        // clamped to 0.
        if (this.curScore < 0)
        {
            this.curScore = 0;
        }
        gameScoreText.text = this.curScore.ToString();
        SetScoreText(this.curScore.ToString());
        SetTitleAndValue2("分数", this.curScore.ToString(), 1);
    }

    private void GameOver(bool isWin)
    {
        CancelInvoke("SetGameTime");
        Debug.Log("成功");
        GameOverTitle[0].gameObject.SetActive(isWin);
        GameOverTitle[1].gameObject.SetActive(!isWin);
        GameOverBtns[0].gameObject.SetActive(isWin);
        GameOverBtns[1].gameObject.SetActive(!isWin);
        if (isWin)
        {
            // The higher level makes the next InitTable build larger multiples.
            curLevel++;
        }
        bgmSound.Stop();

        if (this.curScore > HightScore)
        {
            HightScore = this.curScore;
        }
        gameContextText.text = string.Format("本关得分：{0} ", curScore);
        if (isWin)
        {
            OpenLevelCompletePanel(NextStartGame, "下一关", "你真棒！", true);
        }
        else
        {
            OpenGameoverPanel("游戏结束");
        }
    }
}

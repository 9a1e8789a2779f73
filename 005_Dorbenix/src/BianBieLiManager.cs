/*
 * Runs a timed ordering game: each round spawns startCount distinct number buttons in shuffled
 * positions, and the player must tap them in ascending or descending order. GameStart clears old
 * buttons, resets the level state and starts a once-a-second countdown. UpdateContext fills
 * numList with the round's numbers in the required order. OnClickIndex, called by each button,
 * checks the tap against the head of that list and schedules the next round once the list is
 * empty. GameOver stops the timer and saves the best score.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using JALLERO.Stero;
using LitJson;

public class BianBieLiManager : UIAction
{
    public Canvas canvas;

    public static BianBieLiManager Ins;

    public Transform prefabParent;

    public GameObject prefabObj;

    /// <summary>
    /// bgm音效
    /// </summary>
    public AudioSource bgmSound;
    /// <summary>
    /// 点击音效
    /// </summary>
    public AudioSource clickSound;
    /// <summary>
    /// 错误音效
    /// </summary>
    public AudioSource clickCuoWuSound;

    public Text gameTimeText;
    public Text gameScoreText;

    public GameObject GameOverPanel;
    public Text gameContextText;


    /// <summary>
    /// Remaining numbers of the round in the order they must be tapped; only its head is a correct
    /// answer.
    /// </summary>
    private List<int> numList = new List<int>();

    /// <summary>
    /// Recomputed at each difficulty step but only used in a log message.
    /// </summary>
    private int startNum = 1;
    /// <summary>
    /// Buttons per round; it starts at 3 and grows by one at each difficulty step.
    /// </summary>
    private int startCount = 3;
    private int gameTime;
    /// <summary>
    /// Round counter that triggers difficulty steps in UpdateContext.
    /// </summary>
    private int zhengQuCount;
    /// <summary>
    /// Sets the number range: values are drawn from 0 up to 10 times this value, capped at 99
    /// candidates.
    /// </summary>
    private int zengZhangXiShu;

    //当前分数
    private int curScore = 0;


    //历史最高得分
    private int HightScore
    {
        get
        {
            return PlayerPrefs.GetInt("BBL_Hight_Score", 0);
        }
        set
        {
            PlayerPrefs.SetInt("BBL_Hight_Score", value);
        }
    }

    void Awake()
    {
        Ins = this;
        Init();
    }

    // Start is called before the first frame update
    void Start()
    {
        bgmSound.volume = sound_music;
        clickSound.volume = sound_sound;
        clickCuoWuSound.volume = sound_sound;

        GameStart();
        SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }


    //再玩一次
    public void ReStartGame()
    {
        ReplayGame();
        GameStart();
    }

    public void GameStart()
    {
        // Children are destroyed back to front, so the indices still to be visited do not shift.
        for (int i = prefabParent.childCount - 1; i >= 0; i--)
        {
            Destroy(prefabParent.GetChild(i).gameObject);
        }

        bgmSound.Play();

        zhengQuCount = 0;
        //每次开启游戏都是从第一关开始
        startNum = 1;
        startCount = 3;
        curScore = 0;
        // This is 4 at the start, which gives numbers 0 to 39 on the first round.
        zengZhangXiShu = startNum + startCount;

        GameOverPanel.SetActive(false);

        // 60 seconds, extended by 30 at each difficulty step.
        gameTime = 60;
        UpdateContext();
        CancelInvoke("SetGameTime");
        InvokeRepeating("SetGameTime", 0.0f, 1.0f);
    }

    void SetGameTime()
    {
        if (gameTime <= 0)
        {
            GameOver();
            return;
        }
        gameTime--;
        gameTimeText.text = gameTime.ToString();


        SetTimeText(gameTime.ToString());
    }


    void UpdateContext()
    {
        // A step fires when the counter reaches 3 and then resets it to 1, so difficulty rises on
        // rounds 3, 5, 7 and so on. On round 3, startCount becomes 4, zengZhangXiShu becomes 5
        // (range 0 to 49) and 30 seconds are added.
        zhengQuCount++;
        if (zhengQuCount % 3 == 0) {//3次刷新难度，1倍，2倍，3倍，4倍，5倍，6倍。。。
            zhengQuCount = 1;
            startCount ++;
            zengZhangXiShu += 1;
            startNum = UnityEngine.Random.Range(zengZhangXiShu, startCount + zengZhangXiShu);
            gameTime += 30;
        }


        numList.Clear();

        // 0 means ascending order and 1 descending; the same value picks each button's background
        // sprite.
        int key = UnityEngine.Random.Range(0, 2);

        List<int> addNumList = new List<int>();
        // Drawing by index and removing each pick keeps the numbers distinct, so each button's
        // value matches one numList entry.
        int maxCount = Mathf.Min(10 * zengZhangXiShu, 99);
        for (int i = 0; i < maxCount; i++) {
            addNumList.Add(i);
        }
        for (int i = 0; i < startCount; i++)
        {
            int index = UnityEngine.Random.Range(0, addNumList.Count);
            numList.Add(addNumList[index]);
            addNumList.RemoveAt(index);
        }

        // After sorting ascending, the descending case only needs a reverse.
        numList.Sort();

        //大到小
        if (key != 0) {
            numList.Reverse();
        }

        Debug.Log(numList.Count.ToString() + ", " + JsonMapper.ToJson(numList));

        for (int i = 0; i < numList.Count; i++){
            GameObject b = Instantiate(prefabObj, prefabParent);
            b.SetActive(true);
            b.GetComponent<BianBieLiNum>().SetNum(key, numList[i]);
        }

        //随机乱序
        for (int i = 0; i < prefabParent.childCount; i++){
            int index = UnityEngine.Random.Range(0, prefabParent.childCount);
            prefabParent.GetChild(i).SetSiblingIndex(index);
        }



        Debug.Log("本轮数字 ：" + numList.Count.ToString() + " ,startNum: " + startNum.ToString());
    }

    /// <summary>
    /// index is the number carried by the tapped button, not a position. A correct tap removes the
    /// head and lets the button run sureAction. A wrong tap runs cuoWuAction and costs a point,
    /// floored at 0.
    /// </summary>
    public void OnClickIndex(int index, Action sureAction, Action cuoWuAction)
    {
        Debug.Log("点击正确 index ： " + index.ToString());
        if (numList[0] == index)
        {
            clickSound.Play();
            numList.RemoveAt(0);
            sureAction.Invoke();
            curScore += 1;
        }
        else {
            clickCuoWuSound.Play();
            cuoWuAction.Invoke();
            curScore -= 1;
        }

        if (curScore < 0)
            curScore = 0;


        gameScoreText.text = curScore.ToString();
        SetScoreText(curScore.ToString());

        // Only the last correct tap empties the list, so the next round is scheduled once, one
        // second later.
        if (numList.Count == 0)
        {
            Invoke("UpdateContext", 1);
        }
    }

    //游戏结束
    void GameOver()
    {

        CancelInvoke("SetGameTime");
        Debug.Log("成功");

        bgmSound.Stop();

        // The stored best is rewritten only when it is beaten.
        if (curScore > HightScore)
        {
            HightScore = curScore;
        }
        gameContextText.text = string.Format("游戏结束！\n本次分数：{0} \n最高分数：{1}", curScore, HightScore);
        OpenGameoverPanel("游戏结束");
    }


}

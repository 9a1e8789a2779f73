/*
 * Runs a timed comparison game: each round shows a target number and either one number or a
 * two-operand sum or difference, and the player presses arrow 0 when the shown value is below the
 * target and arrow 1 otherwise. GameStart resets score and difficulty and starts a once-a-second
 * countdown that ends in GameOver. UpdateContext builds a round and sets isLeftArrow. OnClickArrow
 * scores the answer, locks input and schedules the next UpdateContext one second later.
 */
using UnityEngine;
using System;
using JALLERO.Stero;
using UnityEngine.UI;

public class BiDaXaioManager : UIAction
{
    public Canvas canvas;


    /// <summary>
    /// Static handle assigned in Awake; if several instances wake, the last one wins.
    /// </summary>
    public static BiDaXaioManager Ins;

    public BiDaXiaoScoreTextAni biDaXiaoScoreTextAni;

    public BiDaXiaoLiNum targetNum;

    public BiDaXiaoLiNum shuZiNum;

    public GameObject suanShuObj;
    public BiDaXiaoLiNum suanShuNum1;
    public BiDaXiaoLiNum suanShuNum2;
    public GameObject jiaHaoObj;
    public GameObject jianHaoObj;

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

    //历史最高得分
    private int HightScore {
        get {
            return PlayerPrefs.GetInt("BiDaXiao_Hight_Score", 0);
        }
        set {
            PlayerPrefs.SetInt("BiDaXiao_Hight_Score", value);
        }
    }


    private int gameTime;

    /// <summary>
    /// Difficulty counter; once it passes 3, rounds show arithmetic operands instead of a single
    /// number. GameStart resets it.
    /// </summary>
    private int diffUp = 0;
    /// <summary>
    /// Run of correct answers that drives the difficulty step in UpdateContext; a wrong answer sets
    /// it to 1, not 0, and GameStart does not reset it.
    /// </summary>
    private int daDuiCiShu = 0;
    /// <summary>
    /// True when the shown value (the single number, or the computed sum or difference) is smaller
    /// than the target.
    /// </summary>
    private bool isLeftArrow = false;

    /// <summary>
    /// Opened by UpdateContext and closed by the first click, so only one answer counts per round,
    /// including during the one-second wait.
    /// </summary>
    private bool isCanClick = false;

    private int curScore;

    void Awake() {
        Ins = this;
        Init();
    }

    // Start is called before the first frame update
    void Start()
    {

        // Volumes are taken from the inherited sound settings before anything plays.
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
    public void ReStartGame() {
        ReplayGame();
        GameStart();
    }

    public void GameStart() {


        bgmSound.Play();

        diffUp = 0;
        curScore = 0;

        GameOverPanel.SetActive(false);

        // The repeating timer fires immediately, so the first tick already shows 99.
        gameTime = 100;
        UpdateContext();
        // Cancelling first keeps a restart from stacking a second repeating timer.
        CancelInvoke("SetGameTime");
        InvokeRepeating("SetGameTime", 0.0f, 1.0f);
    }

    void SetGameTime() {
        // GameOver runs on the tick after the display reaches 0, and it cancels this timer.
        if (gameTime <= 0) {
            GameOver();
            return;
        }
        gameTime--;
        gameTimeText.text = gameTime.ToString();

        SetTimeText(gameTime.ToString());
        SetTitleAndValue1("时间", gameTime.ToString(), 0);
    }


    private void UpdateContext() {

        isCanClick = true;
        Debug.Log("本轮数字 ：");
        // Integer Random.Range excludes the upper bound, so the target is 1 to 99.
        int num1 = UnityEngine.Random.Range(1, 100);

        // Raised on the first round (counter 0) and then after streaks of 3, 6 and 9 correct
        // answers, so arithmetic rounds begin after a streak of 9; a wrong answer restarts the
        // streak at 1.
        if (daDuiCiShu % 3 == 0) {
            diffUp += 1;
        }


        int num2 = UnityEngine.Random.Range(1, 100);
        if (diffUp > 3) {
            shuZiNum.gameObject.SetActive(false);

            suanShuObj.SetActive(true);
            int num3 = UnityEngine.Random.Range(1, 100);
            //避免A+B-B=A
            if (num2 < num3) {
                int temp = num2;
                num2 = num3;
                num3 = temp;
            }

            suanShuNum1.SetNum(num2);
            suanShuNum2.SetNum(num3);

            // 0 selects addition and 1 selects subtraction; the upper bound 2 is excluded.
            int diff = UnityEngine.Random.Range(0, 2);
            jiaHaoObj.SetActive(diff == 0);
            jianHaoObj.SetActive(diff != 0);
            if (diff == 0) {//+
                // A tie would leave no correct arrow, so the target is lowered by one. For
                // example, 40+20 against a target of 60 becomes a target of 59, and isLeftArrow is
                // false.
                if (num2 + num3 == num1)//A+B=A
                    num1 -= 1;

                isLeftArrow = (num2 + num3) < num1;
            }
            else {//-
                if (num2 - num3 == num1)//A-B=A
                    num1 -= 1;

                isLeftArrow = (num2 - num3) < num1;
            }
        }
        else {
            shuZiNum.gameObject.SetActive(true);
            suanShuObj.SetActive(false);

            shuZiNum.SetNum(num2);

            // Same tie-break: a shown 35 against a target of 35 makes the target 34, so arrow 1 is
            // correct.
            if (num2 == num1)
                num1 -= 1;
            isLeftArrow = num2 < num1;
        }
        // The target is drawn last so that it reflects any tie adjustment.
        targetNum.SetNum(num1);
    }

    public void OnClickArrow(int left)
    {
        if (!isCanClick)
            return;

        isCanClick = false;
        Debug.Log("点击剪头方向 left ： " + left.ToString());

        biDaXiaoScoreTextAni.gameObject.SetActive(true);
        // Arrow 0 is correct only when isLeftArrow is true, and arrow 1 only when it is false; any
        // other value counts as wrong.
        if ((left == 0 && isLeftArrow) || (left == 1 && !isLeftArrow))
        {
            clickSound.Play();

            biDaXiaoScoreTextAni.ShowAni(1);
            curScore += 1;
            daDuiCiShu += 1;
        }
        else {
            clickCuoWuSound.Play();

            biDaXiaoScoreTextAni.ShowAni(-1);
            curScore -= 1;
            daDuiCiShu = 1;
        }

        // The score is floored at 0, so a wrong answer at 0 costs nothing.
        if (curScore < 0)
            curScore = 0;


        gameScoreText.text = curScore.ToString();
        SetScoreText(curScore.ToString());
        SetTitleAndValue2("分数", curScore.ToString(), 1);
        // The next round follows after one second; isCanClick stays false until then.
        Invoke("UpdateContext", 1);
    }

    //游戏结束
    void GameOver()
    {

        CancelInvoke("SetGameTime");
        Debug.Log("成功");
    
        bgmSound.Stop();

        // The stored best is rewritten only when it is beaten.
        if (curScore > HightScore) {
            HightScore = curScore;
        }
        gameContextText.text = string.Format("游戏结束！\n本次分数：{0} \n最高分数：{1}", curScore, HightScore);
        OpenGameoverPanel("游戏结束");
    }
}

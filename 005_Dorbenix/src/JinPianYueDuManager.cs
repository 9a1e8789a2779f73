/*
 * Runs a timed direction-matching round in which ten targets get random directions and the player
 * answers each one with an arrow button or an arrow key. Answers are grouped into rows of five,
 * and rows with fewer than two errors build a streak; every ten such rows in a row move the active
 * lens level by 0.5. A once-per-second timer counts down from 180, forces a wrong answer when the
 * player stays idle, and ends the round. The dropdown mode selects the plus level, the minus
 * level, or alternates between them every ten targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JinPianYueDuManager : UIAction
{
    public Text timeText;
    public Text tiShiText;
    public Button[] arrowButtons;
    private float shiBiao = 3.7f;
    public JinPianYueDuItem[] jingPianItems;
    public Transform ShiBiaoArrow;
    public GameObject gameOverPanel;
    public GameObject[] gameOverTitle;
    public Text gameContextText;
    public AudioSource bgmSound;
    public AudioSource clickSound;
    public AudioSource cuoWuSound;
    public Dropdown gameTypeDropDown;
    /// <summary>
    /// Dropdown index: 0 uses only the plus-side level and counters, 1 only the minus side, and 2
    /// alternates according to isPositive.
    /// </summary>
    private int gameType;
    
    /// <summary>
    /// Direction (0 to 3) of each of the ten current targets; each answer index is compared against
    /// this list.
    /// </summary>
    private List<int> shiBiaoFangXiang = new List<int>();
    private int clickCount = 0; //按键次数
    private int clickErrorCount = 0; //错误按键次数
    private List<int> passTime = new List<int>(); //通过每行得时间
    private List<float> passShiBiao = new List<float>(); //每行视标大小

    private float jingPianLevel_Plus; //初始镜片等级
    private float jingPianLevel_Minus; //初始镜片等级

    /// <summary>
    /// Flipped after every ten targets. In mode 2, false selects the plus side and true selects the
    /// minus side.
    /// </summary>
    private bool isPositive = false;
    private int lianXuZhengQueHangShu_Plus = 0; //连续正确行数 双行正无误
    private int lianXuZhengQueHangShu_Minus = 0; //连续正确行数 双行负无误
    private int gameTime = 0;
    private int curIndex = 0;
    /// <summary>
    /// Seconds spent on the current five-target row, copied into passTime at each row end.
    /// </summary>
    private int curHangPassTime = 0;
    /// <summary>
    /// Timer ticks since the last answer; the timer forces an answer when this reaches 5.
    /// </summary>
    private int curPassTime = 0;
    private int clickHangCount = 0;
    private int clickHangErrorCount_Plus = 0;//正
    private int clickHangErrorCount_Minus = 0;//负
    private void Awake()
    {
        Init();
    }
    // Start is called before the first frame update
    void Start()
    {
        clickSound.volume = sound_sound;
        bgmSound.volume = sound_music;
        // Choosing a mode restarts the round at once, so levels and counters start fresh for that
        // mode.
        gameTypeDropDown.onValueChanged.AddListener((value) =>
        {
            this.gameType = value;
            StartGame();
        });
        for (int i = 0; i < arrowButtons.Length; i++)
        {
            // Copy the loop variable so each lambda keeps its own index; capturing i directly
            // would make every button pass arrowButtons.Length.
            int index = i;
            arrowButtons[i].onClick.AddListener(() => OnClickArrow(index));
        }
        StartGame();
    }

    public void StartGame()
    {
        curIndex = 0;
        gameTime = 180;
        jingPianLevel_Plus = 0.5f;
        jingPianLevel_Minus = -0.5f;
        clickHangErrorCount_Minus = 0;
        clickHangErrorCount_Plus = 0;
        lianXuZhengQueHangShu_Minus = 0;
        lianXuZhengQueHangShu_Plus = 0;
        bgmSound.Play();
        shiBiao = 3.7f;
        clickCount = 0;
        clickErrorCount = 0;
        curPassTime = 0;
        curHangPassTime = 0;
        passTime.Clear();
        passShiBiao.Clear();
        ShowTiShiText();
        CreateGroupShiBiao();

        // Cancel any running countdown first; otherwise a restart would stack a second repeating
        // timer and the clock would tick twice per second.
        CancelInvoke("DaoJiShi");
        InvokeRepeating("DaoJiShi", 0f, 1f);
    }

    private void CreateGroupShiBiao()
    {
        curIndex = 0;
        ShiBiaoArrow.parent = jingPianItems[curIndex].transform;
        ShiBiaoArrow.localPosition = new Vector3(0f, 120f, 0f);
        shiBiaoFangXiang.Clear();
        // Assumes at least ten items; each one gets a random direction 0 to 3 and has its error
        // color cleared.
        for (int i = 0; i < 10; i++)
        {
            int random = UnityEngine.Random.Range(0, 4);
            shiBiaoFangXiang.Add(random);
            jingPianItems[i].SetItemColor(false);
            jingPianItems[i].SetShiBiaoFangXiang(random);
        }
    }

    /// <summary>
    /// Runs once per second: shows the remaining time, then decrements it, so 180 is shown first
    /// and GameOver(true) fires on the tick that brings the count to 0.
    /// </summary>
    void DaoJiShi()
    {
        curHangPassTime++;
        timeText.text = gameTime.ToString();
        SetTimeText(gameTime.ToString());
        gameTime--;
        if (gameTime <= 0)
        {
            GameOver(true);
        }
        // Index -1 never matches a direction, so an idle player is charged an error and moved to
        // the next target. After a manual answer resets the counter to 0, this fires on the sixth
        // tick.
        if (curPassTime == 5)
        {
            OnClickArrow(-1);
        }
        curPassTime++;
    }

    void ShowTiShiText()
    {
        float jcFloat = 0f;
        // Picks which level to display using the same mode rule that OnClickArrow uses to choose
        // its counters.
        if (gameType == 0 || (gameType == 2 && !isPositive))
        {
            jcFloat = jingPianLevel_Plus;
        }
        else if (gameType == 1 || (gameType == 2 && isPositive))
        {
            jcFloat = jingPianLevel_Minus;
        }

        tiShiText.text = string.Format("镜片等级:{0}D 视标大小:{1} 按键:{2}次 错误按键:{3}次",
         jcFloat, shiBiao, clickCount, clickErrorCount);
    }
    void Update()
    {
        // Keyboard arrows map to indices up 0, down 1, left 2 and right 3, which are checked
        // against shiBiaoFangXiang.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            OnClickArrow(0);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            OnClickArrow(1);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnClickArrow(2);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnClickArrow(3);
        }
    }

    /// <summary>
    /// 点击箭头按钮
    /// </summary>
    /// <param name="index">箭头index</param>
    void OnClickArrow(int index)
    {
        Debug.Log("OnClickArrow: " + index);
        curPassTime = 0;
        clickCount++;
        clickHangCount++;
        if (shiBiaoFangXiang[curIndex] == index)
        {
            clickSound.Play();
        }
        else
        {
            clickErrorCount++;
            // Charge the error to the side that is active for this mode; the row-end check below
            // reads the same counter.
            if (gameType == 0 || (gameType == 2 && !isPositive))
            {
                clickHangErrorCount_Plus++;
            }
            else if (gameType == 1 || (gameType == 2 && isPositive))
            {
                clickHangErrorCount_Minus++;
            }
            cuoWuSound.Play();
            jingPianItems[curIndex].SetItemColor(true);
        }
        curIndex++;
        // Every fifth answer closes a row: the row's seconds and level are logged and the streak
        // is updated.
        if (curIndex % 5 == 0)
        {
            passTime.Add(curHangPassTime);
            passShiBiao.Add(isPositive ? jingPianLevel_Minus : jingPianLevel_Plus);
            curHangPassTime = 0;
            if (gameType == 0 || (gameType == 2 && !isPositive))
            {
                // A row with zero or one error extends the streak; two or more errors reset it to
                // 0.
                if (clickHangErrorCount_Plus < 2)
                {
                    lianXuZhengQueHangShu_Plus++;
                }
                else
                {
                    lianXuZhengQueHangShu_Plus = 0;
                }
            }
            else if (gameType == 1 || (gameType == 2 && isPositive))
            {
                if (clickHangErrorCount_Minus < 2)
                {
                    lianXuZhengQueHangShu_Minus++;
                }
                else
                {
                    lianXuZhengQueHangShu_Minus = 0;
                }
            }
            if (gameType == 0 || (gameType == 2 && !isPositive))
            {
                Debug.Log(string.Format("HangErrorCount:{0} HangShu:{1}", clickHangErrorCount_Plus, lianXuZhengQueHangShu_Plus));
            }
            else if (gameType == 1 || (gameType == 2 && isPositive))
            {
                Debug.Log(string.Format("HangErrorCount:{0} HangShu:{1}", clickHangErrorCount_Minus, lianXuZhengQueHangShu_Minus));
            }
            if (gameType == 0 || (gameType == 2 && !isPositive))
            {
                // Ten qualifying rows raise the plus level by 0.5, capped at 3.0. For example, 0.5
                // becomes 1.0 after ten straight rows with fewer than two errors each.
                if (lianXuZhengQueHangShu_Plus >= 10)
                {
                    if (jingPianLevel_Plus < 3)
                    {
                        jingPianLevel_Plus += 0.5f;
                    }
                    lianXuZhengQueHangShu_Plus = 0;
                }
                // The per-row error count is cleared only for the active side.
                clickHangErrorCount_Plus = 0;
            }
            else if (gameType == 1 || (gameType == 2 && isPositive))
            {
                if (lianXuZhengQueHangShu_Minus >= 10)
                {
                    // Steps the minus level down by 0.5, with a floor of -8.5.
                    if (jingPianLevel_Minus > -8.5f)
                    {
                        jingPianLevel_Minus -= 0.5f;
                    }
                    lianXuZhengQueHangShu_Minus = 0;
                }
                clickHangErrorCount_Minus = 0;
            }

        }
        // After ten targets, switch sides and lay out a new group; otherwise move the marker to
        // the next target.
        if (curIndex >= 10)
        {
            isPositive = !isPositive;
            CreateGroupShiBiao();
        }
        else
        {
            ShiBiaoArrow.parent = jingPianItems[curIndex].transform;
            ShiBiaoArrow.localPosition = new Vector3(0f, 120f, 0f);
        }

        ShowTiShiText();
    }
    public void OnClickReStart()
    {
        StartGame();
        ReplayGame();
    }
    public void GameOver(bool isWin)
    {
        CancelInvoke("DaoJiShi");
        bgmSound.Stop();
        gameOverPanel.SetActive(true);
        gameOverTitle[0].SetActive(isWin);
        gameOverTitle[1].SetActive(!isWin);
        // Accuracy as a percentage; for example, 40 clicks with 6 errors gives 85.00.
        float zql = (clickCount - clickErrorCount) * 100f / clickCount;
        string passTimeAndShiBiao = "";
        float sumPassTime = 0;
        for (int i = 0; i < passTime.Count; i++)
        {
            sumPassTime += passTime[i];
            passTimeAndShiBiao += string.Format("{0}D第{1}行({2}S) ", passShiBiao[i], i + 1, passTime[i]);
        }
        // Mean seconds per row; for example, rows of 8 and 12 seconds give 10.0, and the result is
        // 0 when no row was completed.
        float pjTime = passTime.Count > 0 ? sumPassTime / passTime.Count : 0f;
        string contextText = "总正确率：" + zql.ToString("f2") + "%\n每行通过视标时间: \n" + passTimeAndShiBiao + "\n平均每行视标通过时间:" + pjTime.ToString("f1");
        gameContextText.text = contextText;
    }
}

/*
 * Runs a three-minute round over a row of nine cells: the player presses the arrow that matches
 * the rotated symbol under a marker, moving left to right, and each completed row is replaced by a
 * freshly randomized one. StartGame resets the counters and starts a once-per-second DaoJiShi
 * timer that times rows and ends the game at zero. OnClickArrow, fed by both on-screen buttons and
 * keyboard arrows, scores each press by tint and advances curIndex. CreateGroupShiBiao rebuilds
 * the row and steps the brightness from the previous row's errors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HongLvShiBiaoManager : UIAction
{
    public static HongLvShiBiaoManager Ins;
    public Text timeText;
    public Text tiShiText;

    public Dropdown yiZhiSeDropdown;

    public Button[] arrowButtons;
    public HongLvShiBiaoItem[] ShiBiaoItems;
    public Transform ShiBiaoArrow;

    public GameObject gameOverPanel;
    public GameObject[] gameOverTitle;
    public Text gameContextText;

    public AudioSource bgmSound;
    public AudioSource clickSound;
    public AudioSource cuoWuSound;
    public AudioSource tiShiSound;
    public AudioClip[] tiShiClips;

    float shiBiao = 4.6f;
    /// <summary>
    /// Brightness level passed to every cell; it starts at 5 and CreateGroupShiBiao keeps it within
    /// 1–5.
    /// </summary>
    int liangDu = 5;
    int redNum;
    int redErrorNum;
    int greenNum;
    int greenErrorNum;

    private int gameTime;
    /// <summary>
    /// Direction codes 0–3 for the current row; a press is correct when it equals the arrow index.
    /// </summary>
    List<int> shiBiaoFangXiang=new List<int>();
    /// <summary>
    /// Tint codes per slot (2 red, 1 green, 0 white), in the order chosen by the dropdown.
    /// </summary>
    private List<int> shiBiaoYiZhiSe=new List<int>();
    /// <summary>
    /// Flags slots 1, 4 and 7, where a wrong press counts toward yiZhiSeCuoWu instead of rerolling
    /// the symbol.
    /// </summary>
    List<int> shiBiaoYiZhiShunXu=new List<int>(){0,1,0,0,1,0,0,1,0};
    private int curIndex = 0;

    List<int> passTime=new List<int>();
    private int yiZhiSeCuoWu;
    private int curPassTime = 0;
    private int zhengQuCount = 0;
    private int cuoWuCount = 0;
    private int shiBiaoCuoWuCount = 0;

    private void Awake()
    {
        Ins = this;
        Init();
    }


    // Start is called before the first frame update
    void Start()
    {
        clickSound.volume = sound_sound;
        tiShiSound.volume = sound_sound;

        bgmSound.volume = sound_music;
        yiZhiSeDropdown.onValueChanged.AddListener((value =>
        {
            StartGame();
        }));
        for (int i = 0; i < arrowButtons.Length; i++)
        {
            // Copied on each iteration so every listener captures its own index instead of the
            // final loop value.
            var index = i;
            arrowButtons[i].onClick.AddListener((() =>
            {
                OnClickArrow(index);
            }));
        }


        StartGame();
    }

    public void StartGame()
    {
        tiShiSound.clip = tiShiClips[0];
        tiShiSound.Play();
        curIndex = 0;
        gameTime = 180;
        bgmSound.Play();
        liangDu = 5;
        redNum = 0;
        redErrorNum = 0;
        greenNum = 0;
        greenErrorNum = 0;
        passTime.Clear();
        curPassTime = 0;
        ShowTiShiText();
        CreateGroupShiBiao(true);
        // Cancelling first stops restarts from a dropdown change or a replay from stacking a
        // second repeating timer.
        CancelInvoke(nameof(DaoJiShi));
        InvokeRepeating(nameof(DaoJiShi), 0, 1);
    }

    private void CreateGroupShiBiao(bool isInit)
    {
        if (!isInit)
        {
            // Nine error steps dim the next row by one level (floor 1), an error-free row
            // brightens it by one (ceiling 5), and anything in between keeps the level. Example:
            // level 5 with 9 errors becomes 4.
            if (shiBiaoCuoWuCount >= 9)
            {
                liangDu--;
                if (liangDu < 1)
                {
                    liangDu = 1;
                }
            }
            else if(shiBiaoCuoWuCount==0)
            {
                liangDu++;
                if (liangDu > 5)
                {
                    liangDu = 5;
                }
            }

            shiBiaoCuoWuCount = 0;
        }
        
        zhengQuCount = 0;
        cuoWuCount = 0;
        // At game start curPassTime is already 0, so only rows that ran at least one tick are
        // recorded.
        if (curPassTime != 0)
        {
            passTime.Add(curPassTime);
        }

        curPassTime = 0;
        curIndex = 0;
        // Parenting the marker to the current cell with a 60-unit upward offset keeps it above
        // whichever cell is active.
        ShiBiaoArrow.parent = ShiBiaoItems[curIndex].transform;
        ShiBiaoArrow.localPosition = new Vector3(0, 60, 0);
        shiBiaoFangXiang.Clear();
        shiBiaoYiZhiSe.Clear();

        // Option 0 puts red at slots 0, 3 and 6 and green at 1, 4 and 7; option 1 swaps red and
        // green; slots 2, 5 and 8 are white either way.
        if (yiZhiSeDropdown.value == 0)
        {
            shiBiaoYiZhiSe.AddRange(new List<int>(){2,1,0,2,1,0,2,1,0});
        }
        else
        {
            shiBiaoYiZhiSe.AddRange(new List<int>(){1,2,0,1,2,0,1,2,0});
        }
        for (var j = 0; j < 9; j++)
        {
            int num = UnityEngine.Random.Range(0, 4);
            shiBiaoFangXiang.Add(num);
            var index = j;
            ShiBiaoItems[j].SetShiBiaoLianDu(liangDu, index);
            ShiBiaoItems[j].SetShiBiaoFangXiang(num);
            ShiBiaoItems[j].SetShiBiaoColor(shiBiaoYiZhiSe[j]);
        }
    }

    /// <summary>
    /// Shows the current value and then decrements, starting at time zero, so from 180 the 180th
    /// tick shows 1, reaches 0 and calls GameOver(true).
    /// </summary>
    void DaoJiShi()
    {
        curPassTime++;
        timeText.text = gameTime.ToString();
        SetTimeText(gameTime.ToString());
        gameTime--;
        if (gameTime <= 0)
        {
            GameOver(true);
        }
    }

    private void ShowTiShiText()
    {
        if (yiZhiSeDropdown.value == 0)
        {
            tiShiText.text =
                $"视标:{shiBiao} 亮度:{liangDu}级 红色按键:{redNum}次/错误:{redErrorNum}次 绿色(抑制)按键:{greenNum}次/错误:{greenErrorNum}次";
        }
        else
        {
            tiShiText.text =
                $"视标:{shiBiao} 亮度:{liangDu}级 红色(抑制)按键:{redNum}次/错误:{redErrorNum}次 绿色按键:{greenNum}次/错误:{greenErrorNum}次";
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            OnClickArrow(0);
        }else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            OnClickArrow(1);
        }else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnClickArrow(2);
        }else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnClickArrow(3);
        }
    }

    void OnClickArrow(int index)
    {
        Debug.Log("OnClickArrow: "+index);
        // A correct press counts as red only for tint 2; green and white slots both add to
        // greenNum.
        if (shiBiaoFangXiang[curIndex] == index)
        {
            zhengQuCount++;
            clickSound.Play();
            //正确
            if (shiBiaoYiZhiSe[curIndex] == 2)
            {
                //红
                redNum++;
            }
            else
            {
                //绿
                greenNum++;
            }

            curIndex++;
        }
        else
        {
            zhengQuCount = 0;
            cuoWuCount++;
            cuoWuSound.Play();
            //错误
            if (shiBiaoYiZhiShunXu[curIndex] == 1)
            {
                yiZhiSeCuoWu++;
                if (yiZhiSeCuoWu>=2)
                {
                    tiShiSound.clip = tiShiClips[shiBiaoYiZhiSe[curIndex]];
                    tiShiSound.Play();
                }
            }
            else
            {
                // On any other slot, a miss draws a new random direction for that slot, possibly
                // the same one.
                int num = UnityEngine.Random.Range(0, 4);
                shiBiaoFangXiang[curIndex] = num;
                ShiBiaoItems[curIndex].SetShiBiaoFangXiang(num);
            }

            if (shiBiaoYiZhiSe[curIndex] == 2)
            {
                //红
                redErrorNum++;
            }
            else
            {
                //绿
                greenErrorNum++;
            }

            // The count grows only while it does not exceed curIndex, so it can reach at most
            // curIndex + 1. Reaching the 9 that dims the next row takes, for example, one miss at
            // every slot or nine misses at the last slot.
            if (curIndex >= shiBiaoCuoWuCount)
            {
                Debug.LogError("错误++");
                shiBiaoCuoWuCount++;
            }
        }

        // The row is rebuilt after the ninth correct press; a miss leaves curIndex unchanged, so
        // the marker stays on the same cell.
        if (curIndex >= 9)
        {
            CreateGroupShiBiao(false);
        }
        else
        {
            ShiBiaoArrow.parent = ShiBiaoItems[curIndex].transform;
            ShiBiaoArrow.localPosition = new Vector3(0, 60, 0);
        }

        ShowTiShiText();
    }

    public void OnClickReStart()
    {
        ReplayGame();
        StartGame();
    }

    public void GameOver(bool isWin)
    {
        CancelInvoke(nameof(DaoJiShi));
        bgmSound.Stop();
        gameOverPanel.SetActive(true);
        gameOverTitle[0].SetActive(isWin);
        gameOverTitle[1].SetActive(!isWin);
        string str = "";
        float value = 0;
        for (var i = 0; i < passTime.Count; i++)
        {
            value += passTime[i];
            str += $"第{i+1}行({passTime[i]}S) ";
        }

        var passTimeRatio = 0f;
        if (passTime.Count!=0)
        {
            passTimeRatio = value / passTime.Count;
        }

        var numRatio = 0f;
        // Accuracy over all presses: for example, 18 correct and 2 wrong give 90.00. With no
        // presses, both ratios stay 0.
        if (redNum + greenNum + greenErrorNum + redErrorNum != 0)
        {
            numRatio = 100f * (redNum + greenNum) / (redNum + greenNum + greenErrorNum + redErrorNum);
        }
        
        string gameInfo = $"总正确率："+numRatio.ToString("f2")+$"%\n" +
                          $"双眼亮度对比等级：初始1级/结束{liangDu}级\n"+
                          $"每行通过视标时间" + str+
                          $"\n平均每行视标通过时间:" + passTimeRatio.ToString("f1");
        gameContextText.text = gameInfo;
    }
}

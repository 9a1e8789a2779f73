/*
 * Runs a sliding-number puzzle on a level-by-level grid of UI pieces named piece1 to pieceN, where
 * pieceN is the blank. numArray holds the current arrangement, and P_sequence reorders the grid's
 * children to match it, so sibling order is the board. A click looks up the piece's position,
 * A_exchange swaps it with the blank when the two are neighbours, and IsGameOver compares numArray
 * with the solved Order. Winning records the best time, moves the level from 3 up to 5 and then
 * back to 3, and rebuilds the table.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using EyeYogaV2.Engine;

public class HRDGameManager : MonoBehaviour
{
    private static HRDGameManager _instance;//单例
    public Canvas canvas;
    public GameObject piecePrefab;//图片对象
    public Sprite[] imageSprites;//图片资源
    public AudioSource bgmSound;//背景音乐
    public AudioSource clickSound;//点击音效
    /// <summary>
    /// Grid side length; the board holds level*level pieces, and only levels 3, 4 and 5 are
    /// reached.
    /// </summary>
    private int level = 3;//关卡等级
    /// <summary>
    /// numArray[k] is the piece number shown at grid position k+1; Order is the solved sequence
    /// 1..N.
    /// </summary>
    private int[] numArray;
    private int[] Order;
    public GameObject GameOverPanel;//游戏结束面板
    public Text gameContextText;//游戏结束文本

    public GameObject table;

    public UIAction iAction;

    private int gameTime = 0;//游戏计时

    /// <summary>
    /// 获取当前游戏实例
    /// </summary>
    /// <returns></returns>
    public static HRDGameManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HRDGameManager();
        }
        return _instance;
    }

    /// <summary>
    /// 获取本机游戏最佳成绩
    /// </summary>
    private int gameShotTime
    {
        get { return PlayerPrefs.GetInt("HRD_GameTime", 0); }
        set { PlayerPrefs.SetInt("HRD_GameTime", value); }
    }

    void Start()
    {      
        bgmSound.volume = iAction.sound_music;
        clickSound.volume = iAction.sound_sound;

        level = 3;
        CreateTable();
        GameStart();
        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    //重置矩阵表格
    private void CreateTable()
    {
        table.GetComponent<GridLayoutGroup>().constraintCount = level;
        if (level == 9)
        {
            table.GetComponent<GridLayoutGroup>().cellSize = new Vector2(100, 100);
        }
        else
        {
            table.GetComponent<GridLayoutGroup>().cellSize = level > 5 ? new Vector2(120, 120) : new Vector2(156, 156);
        }

        //1、销毁原先图片
        for (int i = table.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(table.transform.GetChild(i).gameObject);
        }
        //2、排序建立表格
        for (int i = 1; i <= level * level; i++)
        {
            GameObject piece = Instantiate(piecePrefab, table.transform);
            piece.name = "piece" + i.ToString();

            //3、排序设置图片为编号
            if (i>=10)
            {
                piece.transform.GetChild(0).GetComponent<Image>().sprite = imageSprites[(i / 10) % 10];
                piece.transform.GetChild(1).GetComponent<Image>().sprite = imageSprites[i % 10];
            }
            else
            {
                piece.transform.GetChild(0).GetComponent<Image>().sprite = imageSprites[i % 10];
            }
            
            piece.transform.GetChild(1).gameObject.SetActive(i >= 10);
            piece.SetActive(i <= level * level);
            piece.transform.GetChild(0).gameObject.AddComponent<JALLERO.Stero.SteroUI>();
            piece.transform.GetChild(1).gameObject.AddComponent<JALLERO.Stero.SteroUI>();

            // Each digit image gets its own random stereo side, independent of the other.
            piece.transform.GetChild(0).gameObject.GetComponent<JALLERO.Stero.SteroUI>().steroSideSimul = UnityEngine.Random.Range(0, 2) == 0 ? JALLERO.Stero.SteroSide.Left : JALLERO.Stero.SteroSide.Right;
            piece.transform.GetChild(1).gameObject.GetComponent<JALLERO.Stero.SteroUI>().steroSideSimul = UnityEngine.Random.Range(0, 2) == 0 ? JALLERO.Stero.SteroSide.Left : JALLERO.Stero.SteroSide.Right;
        }
        BVController.SetTreatData();
    }

    /// <summary>
    /// 游戏回退
    /// </summary>
    public void ReStartGame()
    {
        iAction.ReplayGame();
        GameStart();
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    {
        // 81 covers the largest 9x9 grid; names missing from the current table are skipped.
        for (int i = 1; i <= 9 * 9; i++)//循环 81
        {
            // The copy gives each click handler its own number, because the loop variable itself
            // is shared by every lambda.
            int index = i;
            Transform p = table.transform.Find("piece" + i.ToString());
            if (p == null)
            {
                continue;
            }
            p.gameObject.SetActive(i <= level * level);
            // Every numbered piece shows its digits; the last piece, number level*level, is the
            // blank and shows none.
            if (i < level * level)
            {
                if (i < 10)
                {
                    p.GetChild(0).gameObject.SetActive(true);
                    p.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    p.GetChild(0).gameObject.SetActive(true);
                    p.GetChild(1).gameObject.SetActive(true);
                }
            }
            else
            {
                p.GetChild(0).gameObject.SetActive(false);
                p.GetChild(1).gameObject.SetActive(false);
            }
            // Clearing first keeps restarts from stacking handlers on the same button.
            p.GetComponent<Button>().onClick.RemoveAllListeners();
            p.GetComponent<Button>().onClick.AddListener(delegate
            {
                Getsiblingindex(index);
            });
        }

        int temptimes = level * level;
        numArray = new int[temptimes];
        Order = new int[temptimes];
        for (int i = 0; i < temptimes; i++)
        {
            numArray[i] = i + 1;
            Order[i] = i + 1;
        }
        //布阵数组
        A_random(numArray, temptimes);
        P_sequence(numArray);

        bgmSound.Play();
        GameOverPanel.SetActive(false);
        gameTime = 0;

        CancelInvoke("SetGameTime");
        InvokeRepeating("SetGameTime", 0, 1.0f);
    }

    private void A_random(int[] arr, int temptimes)
    {
        for(int i = 0; i < temptimes; i++)
        {
            int x = Random.Range(0, arr.Length);
            int tmp = arr[i];
            arr[i] = arr[x];
            arr[x] = tmp;
        }
        // Only half of the shuffled boards can be slid back: the swaps must be as many, odd or
        // even, as the blank's steps home; otherwise one more swap of two numbered pieces.
        int blank = System.Array.IndexOf(arr, arr.Length);
        int inversions = 0;
        for (int i = 0; i < arr.Length; i++)
        {
            for (int j = i + 1; j < arr.Length; j++)
            {
                if (arr[i] > arr[j])
                {
                    inversions++;
                }
            }
        }
        // Example on 3x3: a blank at index 4 is one row and one column from the corner, 2 steps;
        // with 5 inversions the sum is 7, which is odd, so a swap follows.
        if ((inversions + (level - 1 - blank / level) + (level - 1 - blank % level)) % 2 != 0)
        {
            // a and b are the first two indices other than the blank: a blank at 0 gives 1 and 2,
            // at 1 gives 0 and 2, and otherwise 0 and 1. Swapping them flips the inversion parity
            // and leaves the blank in place.
            int a = blank == 0 ? 1 : 0;
            int b = blank <= 1 ? 2 : 1;
            int tmp = arr[a];
            arr[a] = arr[b];
            arr[b] = tmp;
        }
    }
    /// <summary>
    /// 布局矩阵
    /// </summary>
    /// <param name="arr"></param>
    private void P_sequence(int[] arr)
    {
        string val = "";
        foreach (int i in arr)
        {
            val += i.ToString() + ",";
            // Sending each piece to the end in array order leaves the grid children in numArray
            // order.
            table.transform.Find("piece" + i.ToString()).SetSiblingIndex(-1);
        }
        Debug.Log("num: " + val);
    }
    /// <summary>
    /// 矩阵信息转换
    /// </summary>
    /// <param name="x"></param>
    private void A_exchange(int x)
    {
        string target = "piece" + (level * level).ToString();
        // Sibling index is 0-based, so nullx and x are 1-based grid positions.
        int nullx = table.transform.Find(target).GetSiblingIndex() + 1;
        // Left and right moves are refused across row ends: on 3x3, a blank at 3 and a click at 4
        // are consecutive positions but on different rows, since 3 % 3 is 0.
        if ((nullx == x - 1 && nullx % level!=0) || (nullx == x + 1 && nullx % level != 1) || nullx + level == x || nullx - level == x)
        {
            int t = numArray[x - 1];
            numArray[x - 1] = numArray[nullx - 1];
            numArray[nullx - 1] = t;
            P_sequence(numArray);
        }
        // Checked after every click, even one that moved nothing.
        if (IsGameOver())//胜利情况
        {
            GameOver();
        }
    }
    /// <summary>
    /// 通关判断
    /// </summary>
    /// <returns></returns>
    private bool IsGameOver()
    {
        for (int i = 0; i < numArray.Length; i++)
        {
            if (Order[i] != numArray[i])
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    private void GameOver()
    {
        Debug.Log("成功");
        bgmSound.Stop();

        #region 记录游戏时间
        // 0 means no best time is stored yet, so the first win always records its time.
        if (gameShotTime == 0 || gameTime < gameShotTime)
        {
            gameShotTime = gameTime;
        }
        #endregion

        //通关------------------------------------------------------->

        if (level <= 4)
        {
            level++;
            iAction.OpenLevelCompletePanel(GameStart, "下一关", "恭喜过关 ！",true);
            gameContextText.text = "恭喜过关 ！";
        }
        else
        {
            level = 3;
            iAction.OpenLevelCompletePanel(GameStart, "下一关", "恭喜通关 ！",true);
            gameContextText.text = "恭喜通关！";
        }
        // The table is rebuilt for the new level here, while GameStart is handed to the completion
        // panel to lay out the next board.
        CreateTable();
    }

    /// <summary>
    /// 进度移动
    /// </summary>
    /// <param name="num"></param>
    public void Getsiblingindex(int num)
    {
        // The position is looked up by name because sibling order changes after every move.
        int x = table.transform.Find("piece" + num.ToString()).GetSiblingIndex();
        Debug.Log("piece" + num.ToString() + " , " + numArray.Length.ToString() + " ， " + (x + 1).ToString());
        A_exchange(x + 1);
        clickSound.Play();
    }

    /// <summary>
    /// 设置游戏计时
    /// </summary>
    private void SetGameTime()
    {
        // Shows the current count, then adds one; the timer starts with no delay, so the display
        // starts at 0 and gains one per second.
        iAction.SetTimeText(gameTime.ToString());
        gameTime++;
    }
}

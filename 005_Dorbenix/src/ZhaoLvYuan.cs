/*
 * Runs a find-the-picture round on a square grid. StartGame fills a levelHard by levelHard grid,
 * shows a target sprite and count, shuffles the cells and starts a one-second countdown. A second
 * later GridLayoutGroupFalse freezes the layout, records each cell's start position and clears
 * isGameOver so cells take input; cells report correct drops to ChangeGameOver through the static
 * Ins. Enough distinct finds win the round and grow the grid by one up to 9, then reset it to 3;
 * the timer reaching zero loses it.
 */
using DG.Tweening;
using System.Collections.Generic;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;

public class ZhaoLvYuan : MonoBehaviour
{
    [SerializeField] public Canvas canvas;
    /// <summary>
    /// Set in Awake; every cell reads the game state and reports finds through it.
    /// </summary>
    public static ZhaoLvYuan Ins;
    /// <summary>
    /// Seconds for the next round; StartGame copies it into curGameTime and then raises it by ten
    /// per level above 3.
    /// </summary>
    private int gameTime = 30;
    public Transform tableTrans;
    public Text timeText;
    public Text targetText;
    public Image targetImage;
    public GameObject gameOverPanel;
    public GameObject[] gameOverTitle;
    public Text gameContextText;
    public Text gameOverBtnText;
    public Button gameOverNextBtn;
    public Button gameOverQuitBtn;
    public AudioSource bgmAudioSource;
    public AudioSource clickAudioSource;
    public Sprite[] sprites;
    public UIAction iAction;
    private int curGameTime;
    /// <summary>
    /// Grid side length and number of targets to find, from 3 to 9.
    /// </summary>
    private int levelHard = 3;
    private List<string> spritesNameList;
    private int curLevelSpriteIndex;
    private int curLevelSpriteCount;
    private List<GameObject> findTargetList = new List<GameObject>();
    public bool isGameOver = false;

    private void Awake()
    {
        Ins = this;
    }

    void Start()
    {
        // isGameOver stays true until GridLayoutGroupFalse runs, so cells ignore input while the
        // grid is built.
        isGameOver = true;
        spritesNameList = new List<string>();
        for (int i = 0; i < sprites.Length; i++)
        {
            spritesNameList.Add(sprites[i].name);
        }

        bgmAudioSource.volume = iAction.sound_music;
        clickAudioSource.volume = iAction.sound_sound;
        
        iAction.AddToLeftTop(targetImage.transform.parent.gameObject);
        
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        levelHard = 3;

        gameOverQuitBtn.onClick.AddListener(QuitGame);
        BVController.UI.SetParameterStyle(TreatManager.currentStage == 1 ? Color.black : Color.white, 24);
        
        StartGame();
    }

    /// <summary>
    /// 开始游戏，利用随机数生成图片
    /// </summary>
    public void StartGame()
    {
        findTargetList.Clear();
        bgmAudioSource.Play();
        clickAudioSource.Play();
        // curGameTime takes the value before the raise, so extra time arrives one round late:
        // levels 3, 4 and 5 get 30, 30 and 40 seconds.
        curGameTime = gameTime;
        gameTime += (levelHard - 3) * 10;
        gameOverPanel.SetActive(false);
        tableTrans.GetComponent<GridLayoutGroup>().enabled = true;
        tableTrans.GetComponent<GridLayoutGroup>().constraintCount = levelHard;
        // Bigger grids get smaller cells: 8 and 9 use 88, 6 and 7 use 110, and 3 to 5 use 132.
        if (levelHard>=8)
        {
            tableTrans.GetComponent<GridLayoutGroup>().spacing = new Vector2(15, 15);
            tableTrans.GetComponent<GridLayoutGroup>().cellSize = new Vector2(88, 88);
        }
        else if (levelHard>5)
        {
            tableTrans.GetComponent<GridLayoutGroup>().spacing = new Vector2(20, 20);
            tableTrans.GetComponent<GridLayoutGroup>().cellSize = new Vector2(110, 110);
        }
        else
        {
            tableTrans.GetComponent<GridLayoutGroup>().spacing = new Vector2(25, 25);
            tableTrans.GetComponent<GridLayoutGroup>().cellSize = new Vector2(132, 132);
        }
        var cellSize = tableTrans.GetComponent<GridLayoutGroup>().cellSize;

        curLevelSpriteCount = levelHard;
        curLevelSpriteIndex = UnityEngine.Random.Range(0, spritesNameList.Count);
        targetText.text = "x" + curLevelSpriteCount.ToString();
        targetImage.sprite = sprites[curLevelSpriteIndex];
        // The table needs at least levelHard squared children, 81 at level 9, and only that many
        // are shown. The first levelHard get the target sprite and the rest a random one, which
        // may also be the target.
        for (int i = 0; i < tableTrans.childCount; i++)
        {
            tableTrans.GetChild(i).gameObject.SetActive(i < levelHard * levelHard);
            if (i < curLevelSpriteCount)
            {
                tableTrans.GetChild(i).GetChild(1).GetComponent<Image>().sprite = sprites[curLevelSpriteIndex];
            }
            else
            {
                tableTrans.GetChild(i).GetChild(1).GetComponent<Image>().sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
            }

            tableTrans.GetChild(i).GetComponent<ZLYDragAndDrop>().SetInitStatus();
            tableTrans.GetChild(i).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            tableTrans.GetChild(i).GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            tableTrans.GetChild(i).GetChild(0).GetComponent<RectTransform>().sizeDelta = cellSize;
            tableTrans.GetChild(i).GetChild(1).GetComponent<RectTransform>().sizeDelta = cellSize;
        }
        // Both indices stay below levelHard squared, so the shown cells keep the first positions
        // and the hidden ones stay after them.
        for (int i = 0; i < levelHard * levelHard; i++)
        {
            tableTrans.GetChild(i).SetSiblingIndex(Random.Range(0, levelHard * levelHard));
        }
        tableTrans.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();
        tableTrans.GetComponent<GridLayoutGroup>().SetLayoutVertical();

        BVController.GenerateSteroOffset();
        for (int i = 0; i < tableTrans.childCount; i++)
        {
            SteroUI rawSte = BVController.CreateUI(tableTrans.GetChild(i).GetChild(0).gameObject);
            SteroUI imgSte = BVController.CreateUI(tableTrans.GetChild(i).GetChild(1).gameObject);
            // Both children of a cell share one side and offset so the two images stay aligned.
            SteroSide steroSide = BVController.GenerateSteroSide();
            float steroOffset = BVController.GenerateSteroOffset();
            rawSte.steroSideSimul = steroSide;
            rawSte.steroOffset = steroOffset;
            rawSte.steroLayer = SteroLayer.Back;
            imgSte.steroSideSimul = steroSide;
            imgSte.steroOffset = steroOffset;
            imgSte.steroLayer = SteroLayer.Back;
            rawSte.UpdateSprite();
            imgSte.UpdateSprite();
            rawSte.UpdateRect();
            imgSte.UpdateRect();
            rawSte.UpdateLayer();
            imgSte.UpdateLayer();
            BVController.SetTreatDataOne(rawSte);
            BVController.SetTreatDataOne(imgSte);
        }
        
        // Cancelling first keeps a replayed round from running two countdowns; with zero delay the
        // first tick comes at once, so the display starts one below the round's time.
        CancelInvoke("DaoJiShi");
        InvokeRepeating("DaoJiShi", 0f, 1);
        Invoke("GridLayoutGroupFalse", 1f);
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    void DaoJiShi()
    {
        curGameTime--;
        timeText.text = curGameTime.ToString();
        iAction.SetTimeText(curGameTime.ToString());
        if (curGameTime <= 0)
        {
            GameOverLose();
        }
    }

    /// <summary>
    /// 听过一秒时间，等待cavas重新计算全部图片数据
    /// </summary>
    void GridLayoutGroupFalse()
    {
        // The grid has placed every cell by now, so each cell stores its final spot and the target
        // name before the layout is disabled and stops overriding dragged positions.
        isGameOver = false;
        for (int i = 0; i < tableTrans.childCount; i++)
        {
            tableTrans.GetChild(i).GetComponent<ZLYDragAndDrop>().ResetStartStatus(spritesNameList[curLevelSpriteIndex]);
        }
        tableTrans.GetComponent<GridLayoutGroup>().enabled = false;
    }

    /// <summary>
    /// 时间耗尽，失败
    /// </summary>
    void GameOverLose()
    {
        // Losing stops the music and countdown and sets isGameOver so cells stop taking drags.
        isGameOver = true;
        gameOverTitle[0].SetActive(false);
        gameOverTitle[1].SetActive(true);
        bgmAudioSource.Stop();
        CancelInvoke("DaoJiShi");
        gameContextText.text = "时间耗尽了，再来一次试试吧 ！";
        gameOverBtnText.text = "重新开始";
        BVController.UI.OpenGameoverPanel("游戏结束");
    }

    public void ChangeGameOver(GameObject obj)
    {
        Debug.Log($"ChangeGameOver: {curLevelSpriteCount} , {findTargetList.Contains(obj)}");
        // Repeats are ignored, so a cell reporting twice counts once; the round is won 0.2 seconds
        // after the count equals curLevelSpriteCount.
        if (!findTargetList.Contains(obj))
        {
            findTargetList.Add(obj);
        }
        
        if (findTargetList.Count == curLevelSpriteCount)
        {
            Invoke("GameOver",0.2f);
        }
    }

    /// <summary>
    /// 闯关成功
    /// </summary>
    void GameOver()
    {
        isGameOver = true;
        gameOverTitle[0].SetActive(true);
        gameOverTitle[1].SetActive(false);
        bgmAudioSource.Stop();
        CancelInvoke("DaoJiShi");
        gameOverNextBtn.gameObject.SetActive(levelHard < 9);
        gameOverQuitBtn.gameObject.SetActive(levelHard >= 9);

        
        // levelHard changes only after the panel is opened; StartGame, passed as its callback,
        // reads whatever value is current when it runs.
        iAction.OpenLevelCompletePanel(StartGame, "下一关",levelHard >= 9 ? "恭喜通关！" : "恭喜过关！", true);
        if (levelHard>=9)
        {
            levelHard = 3;
            gameTime = 30;
            gameContextText.text = "恭喜通关！";
        }
        else
        {
            levelHard += 1;
            gameContextText.text = "恭喜过关！";
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    void QuitGame()
    {
        // Setting isGameOver first stops the cells from handling input before leaving.
        isGameOver = true;
        iAction.BackMainGame();
    }
}

/*
 * Runs the block-placing level game. Start sets audio volumes, unlocks level buttons from the
 * saved highest level and sets up the shared camera and UI. StartGame clears the previous round,
 * shows one level, clones its draggable pieces and spawns a new player. It runs either from a
 * level button through StartGameSelect or as the callback handed to the level-complete panel.
 * PlayGame then hands the pieces to physics and starts the player running, and JMGLCollision calls
 * GameOver, which scores, advances the level and saves progress. JMGLMove reads isCanMove to tell
 * setup from play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JMGLManager : MonoBehaviour
{
    public Canvas canvas;
    public Canvas uiCanvas;
    public static JMGLManager Ins;
    public List<Toggle> togglesList;
    public List<GameObject> suoList;
    public Transform playerTrans;
    public Transform levelParent;
    public Transform levelSelectParent;
    public GameObject playBtnObj;
    public GameObject selectKuangObj;

    public Text levelText;

    /// <summary>
    /// Highest unlocked level, counted from 1 and kept in PlayerPrefs. It defaults to 1, so only
    /// the first level is open when nothing is saved.
    /// </summary>
    private int HighLevel
    {
        //PlayerPrefs方式
        get
        {
            return PlayerPrefs.GetInt("JiMuGongLu_MaxLevel", 1);
        }
        set
        {
            PlayerPrefs.SetInt("JiMuGongLu_MaxLevel", value);
        }
    }

    public AudioSource bgmAudioSource;
    public AudioSource clickAudioSource;

    public UIAction iAction;

    public int curGameLevel;
    private int curRealLevel;
    private List<GameObject> levelAllObjs = new List<GameObject>();

    private Vector3 playerStatPos;
    public bool isCanMove;

    private Transform player;
    private GameObject selectClone;

    public GameObject SelectButton;

    private bool isGameOver = false;

    private void Awake()
    {
        Ins = this;
    }

    private int score = 0;

    private float screenAspect = 0;
    private void Start()
    {
        bgmAudioSource.volume = iAction.sound_music;
        clickAudioSource.volume = iAction.sound_sound;

        curGameLevel = 0;
        isCanMove = false;
        isGameOver = false;

        UpdateSelectSuo();

        BVController.UI.AddTopRightTop(SelectButton);
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.GameCanvas.planeDistance = 100f;
        BVController.ChangeTreatToCurrent();
        BVController.CurrentCamera.orthographicSize = 6f;
        BVController.UI.SetScoreText(score.ToString());

        screenAspect = (float)Screen.width / Screen.height;
        Debug.Log($"当前屏幕分辨率 {Screen.width} , {Screen.height}-- 适配一下人位置 : {screenAspect}");
        // Chooses the canvas scaling from the width/height ratio. A 1920x1080 screen (1.78) or any
        // ratio under 1.6 matches width (0), and a 2400x1080 screen (2.22) matches height (1).
        if (screenAspect < 1.6)
        {
            //适配一下人位置
            uiCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
        else if (screenAspect > 1.9)
        {
            uiCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        }
        else
        {
            uiCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
    }

    private void UpdateSelectSuo()
    {
        for (int i = 0; i < suoList.Count; i++)
        {
            // With HighLevel 2, indices 0 and 1 are playable and their lock icons are hidden, and
            // index 2 onward stays locked. togglesList must be at least as long as suoList.
            suoList[i].gameObject.SetActive(HighLevel <= i);
            togglesList[i].interactable = HighLevel > i;
        }
    }

    public void StartGameSelect()
    {
        // If several toggles are on, the last one wins; if none is on, curGameLevel keeps its
        // current value.
        for (int i = 0; i < togglesList.Count; i++)
        {
            if (togglesList[i].isOn)
            {
                curGameLevel = i;
            }
        }
        StartGame();
    }

    public void StartGame()
    {
        isGameOver = false;
        ClearAllObj();
        bgmAudioSource.Play();
        playBtnObj.SetActive(true);
        selectKuangObj.SetActive(true);
        isCanMove = false;

        levelText.text = $"第 {curGameLevel + 1} 关";
        iAction.SetGuanKaText((curGameLevel + 1).ToString());

        curRealLevel = curGameLevel;
        // Level numbers past the last level child wrap to the first level. For example,
        // curGameLevel 7 with 5 children plays child 0, while the label still reads level 8.
        if (curRealLevel >= levelParent.childCount)
        {
            curRealLevel = 0;
        }
        GameObject srcSelObj = null;
        for (int i = 0; i < levelParent.childCount; i++)
        {
            levelParent.GetChild(i).gameObject.SetActive(i == curRealLevel);
            if (i == curRealLevel)
            {
                // The pieces for level i come from levelSelectParent's child at the same index.
                // That child stays as a template, and only the clone is played.
                srcSelObj = levelSelectParent.GetChild(i).gameObject;
            }
        }

        //复制出所有可选择的操作对象
        if (srcSelObj != null)
        {
            selectClone = Instantiate(srcSelObj, srcSelObj.transform.parent);
            selectClone.SetActive(true);
            selectClone.transform.position = srcSelObj.transform.position;
            // Every piece goes back to trigger colliders without gravity, so it can be dragged and
            // checked for overlap before play.
            for (int i = 0; i < selectClone.GetComponentsInChildren<JMGLMove>().Length; i++)
            {
                selectClone.GetComponentsInChildren<JMGLMove>()[i].ResetStartStatus();
            }
            // The clone and the player are tracked here so that the next StartGame's ClearAllObj
            // removes them.
            levelAllObjs.Add(selectClone);
        }

        player = Instantiate(playerTrans.gameObject, playerTrans.parent).transform;
        player.gameObject.SetActive(true);
        if (screenAspect < 1.6)
        {
            //适配一下人位置
            uiCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
            player.position = playerTrans.position + Vector3.right * 2.2f;
        }
        else
        {
            player.position = playerTrans.position;
        }
        player.GetComponent<Animator>().SetBool("idel", true);
        levelAllObjs.Add(player.gameObject);
    }

    public void PlayGame()
    {
        playBtnObj.SetActive(false);
        selectKuangObj.SetActive(false);
        isCanMove = true;

        //使用刚体
        for (int i = 0; i < selectClone.GetComponentsInChildren<JMGLMove>().Length; i++)
        {
            selectClone.GetComponentsInChildren<JMGLMove>()[i].UseRigidbody();
        }

        player.GetComponent<Animator>().SetBool("idel", false);
        player.GetComponent<Animator>().SetBool("run", true);
    }

    private void Update()
    {
        if (isCanMove && player != null)
        {
            player.position += player.forward * (Time.deltaTime * -5);
        }
    }

    public void GameOver(bool isWin)
    {
        // Several JMGLCollision objects can report in one round. Only the first report counts
        // until StartGame resets the flag.
        if (isGameOver)
        {
            return;
        }
        isGameOver = true;
        bgmAudioSource.Stop();

        iAction.OpenLevelCompletePanel(StartGame, isWin ? "下一关" : "重新开始", isWin ? "恭喜你，闯关成功！" : "很遗憾，闯关失败！", isWin);

        player.GetComponent<Animator>().SetBool("run", false);
        if (isWin)
        {
            //添加得分
            score++;
            BVController.UI.SetScoreText(score.ToString());

            player.GetComponent<Animator>().SetBool("idel", true);

            //进阶到下一关
            curGameLevel++;
            // Winning the twentieth level wraps the level back to 0 and opens the end-of-game
            // panel.
            if (curGameLevel >= 20)
            {
                curGameLevel = 0;
                BVController.UI.OpenGameoverPanel("游戏结束");
            }
        }
        else
        {
            player.GetComponent<Animator>().SetBool("die", true);
        }

        //通关了，开启下一关
        if (curGameLevel >= HighLevel)
        {
            HighLevel = curGameLevel + 1;
            UpdateSelectSuo();
        }
    }

    /// <summary>
    /// 清除所有的物品
    /// </summary>
    private void ClearAllObj()
    {
        for (int i = levelAllObjs.Count - 1; i >= 0; i--)
        {
            //清理所有障碍
            if (levelAllObjs[i] != null)
            {
                Destroy(levelAllObjs[i]);
            }
        }
        levelAllObjs.Clear();
    }
}

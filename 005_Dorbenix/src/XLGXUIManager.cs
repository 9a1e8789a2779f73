/*
 * Drives level flow for the tile game. It registers itself as Ins, applies the stored volumes to
 * its audio sources, and starts the current level on the board through OnClickStart. GameOver
 * switches the result title, and on a win advances curLevel so the button and the completion panel
 * both start the next level. A loss keeps curLevel, so the same level restarts.
 */
using DG.Tweening.Core.Easing;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking;

public class XLGXUIManager : UIAction
{
    public Canvas canvas;
    public static XLGXUIManager Ins;
    public List<Toggle> togglesList;
    public List<GameObject> suoList;

    public Text levelText;
    public GameObject gameOverPanel;

    public GameObject[] gameOverTitle;
    public Text gameContextText;

    public Button nextBtn;
    /// <summary>
    /// Reads always return 0 and assignments are discarded, so StartGameSelect sets curLevel to 1.
    /// </summary>
    int HighLevel
    {
        get => 0;
        set
        {
        }
    }
    public int curLevel;

    public AudioSource bgmAudio;
    public AudioSource clickAudio;
    public AudioSource clickCuoWuAudio;
    public AudioSource hitAudio;




    private void Awake()
    {
        Ins = this;
        Init();
    }

    /// <summary>
    /// Unity runs every Awake before any Start at scene load, so XLGXMap.Ins and its parsed stages
    /// exist before StartGameSelect calls StartGame.
    /// </summary>
    void Start()
    {

        nextBtn.onClick.AddListener(OnClickStart);
        bgmAudio.volume = sound_music;
        clickAudio.volume = sound_sound;
        clickCuoWuAudio.volume = sound_sound;
        hitAudio.volume = sound_sound;
        StartGameSelect();

        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }


    public void StartGameSelect()
    {
        curLevel = HighLevel + 1;
        Debug.Log("StartGameSelect : " + curLevel);
        OnClickStart();
    }

    void UpdateSelectSuo()
    {
    }


    void SetLevelText()
    {
        SetGuanKaText(curLevel.ToString());
        levelText.text = string.Format("第{0}关", curLevel);
    }


    void OnClickStart()
    {
        // curLevel is passed straight through as the stage index, so level 1 uses the second
        // stage, and levels past the last stage get a random one.
        XLGXMap.Ins.StartGame(curLevel);
        SetLevelText();
        bgmAudio.Play();
    }


    public void GameOver(bool isWin)
    {
        bgmAudio.Stop();
        gameOverTitle[0].SetActive(isWin);
        gameOverTitle[1].SetActive(!isWin);
        if (isWin)
        {
            if (curLevel + 1 >= HighLevel)
            {
                HighLevel = curLevel + 2;
                UpdateSelectSuo();
            }
            // Incremented before the panel opens, so OnClickStart from either the button or the
            // panel loads the next level.
            curLevel++;
            gameContextText.text = "恭喜你，闯关成功！";
            nextBtn.GetComponentInChildren<Text>().text = "下一关";
            OpenLevelCompletePanel(OnClickStart, "下一关", "你真棒！", true);
            

        }
        else
        {
            gameContextText.text = "很遗憾，闯关失败！";
            nextBtn.GetComponentInChildren<Text>().text = "重新开始";
            OpenGameoverPanel("游戏结束");

        }
    }
}

/*
 * Drives level selection and the end-of-round panels. On Start it locks levels above the saved
 * highest unlocked one and starts the current level at once. A win raises that record and offers
 * the next level; a loss opens the game-over panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZuMaUIManager : MonoBehaviour
{
    public static ZuMaUIManager Ins;

    public List<Toggle> togglesList;

    public List<GameObject> suoList;

    public GameObject selectPanel;

    /// <summary>
    /// Highest unlocked level, one-based and stored in PlayerPrefs. It defaults to 1, so only the
    /// first level is open at first.
    /// </summary>
    int HighLevel
    {
        get { return PlayerPrefs.GetInt("HSYK_ZuMa_MaxLevel", 1); }
        set { PlayerPrefs.SetInt("HSYK_ZuMa_MaxLevel", value); }
    }




    private void Awake()
    {
        Ins = this;
    }


    private void Start()
    {
        UpdateSelectSuo();
        StartGame();
    }


    void StartGame()
    {

        selectPanel.SetActive(false);

        Debug.Log("StartGameSelect : " + (ZuMaGameData.LevelIndex).ToString());
        ZuMaGameManager.Instance.StartGameOnClick();
        SetLevelText();

    }

    public void StartGameSelect()
    {
        for (int i = 0; i < togglesList.Count; i++)
        {
            if (togglesList[i].isOn)
            {
                ZuMaGameData.LevelIndex = i;
            }
        }

        StartGame();
    }

    void UpdateSelectSuo()
    {
        Debug.Log("ZuMa Max Level : " + HighLevel);
        for (int i = 0; i < suoList.Count; i++)
        {
            // Level i (zero-based) is open when HighLevel > i. With HighLevel at 3, levels 0 to 2
            // are playable and the rest show their lock.
            suoList[i].gameObject.SetActive(HighLevel <= i);
            togglesList[i].interactable = HighLevel > i;
        }
    }

    public void SetLevelText()
    {
        ZuMaGameManager.Instance.SetGuanKaText((ZuMaGameData.LevelIndex + 1).ToString());
    }

    void OnClickReStart()
    {
        ZuMaGameManager.Instance.ReplayGame();
        ZuMaGameManager.Instance.StartGameOnClick();
        SetLevelText();
    }

    void OnClickNext()
    {
        ZuMaGameData.LevelIndex++;
        ZuMaGameManager.Instance.StartGameOnClick();
        SetLevelText();
    }

    public void GameOver(bool isWin)
    {
        if (isWin)
        {
            // Winning the highest open level unlocks the next one. Clearing index 2 with HighLevel
            // at 3 sets HighLevel to 4.
            if (ZuMaGameData.LevelIndex + 1 >= HighLevel)
            {
                HighLevel = ZuMaGameData.LevelIndex + 2;
                UpdateSelectSuo();
            }
            // After index 14, the fifteenth level, the index is set to -1 so that OnClickNext's
            // increment restarts at level 0.
            bool isLastLevel = ZuMaGameData.LevelIndex + 1 == 15;
            if (isLastLevel)
            {
                ZuMaGameData.LevelIndex = -1;
            }
            ZuMaGameManager.Instance.OpenLevelCompletePanel(OnClickNext, !isLastLevel ? "下一关" : "再玩一次", !isLastLevel ? "恭喜你，闯关成功！" : "恭喜你，通关成功！", true);
        }
        else
        {
            ZuMaGameManager.Instance.OpenGameoverPanel("游戏结束");
        }
    }
}

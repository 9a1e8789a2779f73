/*
 * Central UI controller for the game scene. Awake registers the static instance, indexes the
 * panels in panelAll by name, and hooks both the on-screen buttons and the floating window's
 * buttons to shared rank, restart and back handlers. Every frame, Update copies the volume
 * settings from the UIAction component onto the music and effect audio sources. Start resets the
 * score text and game state through BVController, and GetUIByName and GetPanel let other code find
 * panels and their descendants.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JALLERO.Stero;

public class UIManager_2048 : MonoBehaviour
{
    public Canvas canvas;
    Dictionary<string, Transform> panelDic;
    static UIManager_2048 instance;
    static public UIManager_2048 Instance
    {
        get
        {
            return instance;
        }
    }
    //设置音效
    private UIAction uiAction;
    public AudioSource sound,bg;
    public AudioClip win, lose, click;
    /// <summary>
    /// uiAction is assigned in Awake, which Unity runs before any Update.
    /// </summary>
    private void Update()
    {
        bg.volume = uiAction.sound_music;
        sound.volume = uiAction.sound_sound;
    }
    public Button illustrateBtn, backBtn, rankBtn, restartBtn;
    public IllustrateWin_2048 illustrateWin;
    public GameObject floatWin;
    GameController_2048 gameController;
    void Awake()
    {
        gameController = FindObjectOfType<GameController_2048>();
        instance = this;
        uiAction = GetComponent<UIAction>();
        panelDic = new Dictionary<string, Transform>();

        // Dictionary.Add throws if two panels share the same name.
        for (int i = 0; i < panelAll.Length; i++)
        {
            panelDic.Add(panelAll[i].name, panelAll[i].transform);
        }

        illustrateBtn.onClick.AddListener(() =>
        {
            sound.PlayOneShot(click);

            illustrateWin.gameObject.SetActive(true);
        });

        backBtn.onClick.AddListener(() =>
        {
            BackEvt();
        });

        restartBtn.onClick.AddListener(() =>
        {
            Restart();
        });
        rankBtn.onClick.AddListener(() =>
        {
            RankEvt();
        });

        // The arguments map in order to rank, restart and back, so both sets of buttons run the
        // same handlers.
        floatWin.GetComponent<Float_2048>().SetClickEvent(new Float_2048.FloatEvent(() =>
        {
            RankEvt();
        },()=> {
            Restart();
        }, () =>
        {
            BackEvt();
        }));
    }

    private void Start()
    {
        BVController.UI.SetScoreText("0");
        SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    public void RankEvt()
    {
        sound.PlayOneShot(click);
    }

    public void BackEvt()
    {
        sound.PlayOneShot(click);
        uiAction.BackMainGame();
        Application.Quit();
    }

    public UIAction GetUiAction()
    {
        return uiAction;
    }

    public void Restart()
    {
        // Hides the floating window, tells UIAction to replay, and then calls Restart on the
        // GameController_2048 found in Awake.
        floatWin.SetActive(false);
        GetUiAction().ReplayGame();

        sound.PlayOneShot(click);

        gameController.Restart();

    }

    public void ShowResult()
    {
        sound.PlayOneShot(win);
        GetUiAction().OpenGameoverPanel("游戏结束");
        floatWin.SetActive(true);
    }

    public Transform GetUIByName(string panelName, string childName)
    {
        // The indexer throws KeyNotFoundException for an unknown panel name; GetPanel returns null
        // instead.
        return GetUIByName(panelDic[panelName], childName);
    }

    public Transform GetUIByName(Transform parentTf, string childName)
    {
        // Find checks only direct children, or a slash-separated path, first. Failing that, each
        // child's subtree is searched depth-first, and the first match is returned, or null if
        // there is none.
        Transform ret = parentTf.Find(childName);
        if (ret != null)
        {
            return ret;
        }
        int iChildNum = parentTf.childCount;
        for (int i = 0; i < iChildNum; ++i)
        {
            //递归查找
            ret = GetUIByName(parentTf.GetChild(i), childName);
            if (ret != null)
            {
                break;
            }
        }
        return ret;
    }

    public Transform GetPanel(string panelName)
    {
        if (panelDic.ContainsKey(panelName))
        {
            return panelDic[panelName];
        }
        return null;
    }

    public GameObject[] panelAll;

}

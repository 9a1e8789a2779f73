/*
 * Sets up the level-select map. Awake registers uiCanvas and the camera with BVController, loads
 * saved progress through Edata, sets the parent's music volume and hooks the first ten level
 * buttons to EnterLevel with indices 0 to 9. OnEnable redraws each button from
 * stardetective_level_max, and EnterLevel stores the chosen index, activates the sibling named
 * game and hides this map.
 */
using UnityEngine;
using UnityEngine.UI;

public class stardetectiveUI : MonoBehaviour
{
    public Canvas uiCanvas;
    ScrollRect levelParent;
    Button[] allLevelBtns;
    int roleIndex;
    string[] roleNames = new string[] { "狄仁杰", "福尔摩斯" };

    void Awake()
    {
        BVController.GameCanvas = uiCanvas;
        uiCanvas.worldCamera = BVController.CurrentCamera;
        BVController.ChangeTreatToCurrent();
        BVController.UI.EnableGuanKaText = false;
        BVController.UI.EnableScoreText = false;
        BVController.InitUI();

        RectTransform rect = GetComponent<RectTransform>();
        rect.anchoredPosition3D = Vector3.one;
        rect.offsetMax = new Vector2(0, 0);
        rect.offsetMin = new Vector2(0, 0);
        transform.localScale = Vector3.one;

        transform.Find("Role").GetComponent<Button>().onClick.AddListener(ChangeRole);
        levelParent = transform.Find("Map/Scroll View").GetComponent<ScrollRect>();
        // Buttons are collected from the scroll content in hierarchy order, so a button's position
        // decides its level index; at least ten are needed for the wiring below.
        allLevelBtns = levelParent.transform.GetChild(0).GetChild(0).GetComponentsInChildren<Button>();

        // Progress is loaded here, before OnEnable reads stardetective_level_max.
        Edata.load_stardetective();
        transform.parent.GetComponent<AudioSource>().volume = Edata.VolBGM();

        allLevelBtns[0].onClick.AddListener(Btn0Click);
        allLevelBtns[1].onClick.AddListener(Btn1Click);
        allLevelBtns[2].onClick.AddListener(Btn2Click);
        allLevelBtns[3].onClick.AddListener(Btn3Click);
        allLevelBtns[4].onClick.AddListener(Btn4Click);
        allLevelBtns[5].onClick.AddListener(Btn5Click);
        allLevelBtns[6].onClick.AddListener(Btn6Click);
        allLevelBtns[7].onClick.AddListener(Btn7Click);
        allLevelBtns[8].onClick.AddListener(Btn8Click);
        allLevelBtns[9].onClick.AddListener(Btn9Click);
    }

    void OnEnable()
    {
        int maxLevel = Edata.stardetective_level_max;
        // With max 3, buttons 0 to 2 lose their graphic colour and show their first child, button
        // 3 is made interactable, and 4 onward are locked.
        for (int i = 0; i < allLevelBtns.Length; i++)
        {
            if (i > maxLevel)
            {
                allLevelBtns[i].interactable = false;
            }
            else if (i < maxLevel)
            {
                allLevelBtns[i].targetGraphic.color = Color.clear;
                allLevelBtns[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                // Only this branch turns interactable back on, so a locked button reopens once its
                // index becomes the max level.
                allLevelBtns[i].interactable = true;
            }
        }
    }

    void ChangeRole()
    {
        Transform role = transform.Find("Role");
        role.GetChild(roleIndex).gameObject.SetActive(false);
        // The two roles alternate: children 0 and 1 of Role swap visibility and RoleName shows the
        // matching roleNames entry.
        if (roleIndex == 0)
        {
            roleIndex = 1;
            role.GetChild(0).gameObject.SetActive(false);
            role.GetChild(1).gameObject.SetActive(true);
            role.Find("RoleName").GetComponent<Text>().text = roleNames[1];
        }
        else if (roleIndex == 1)
        {
            roleIndex = 0;
            role.GetChild(0).gameObject.SetActive(true);
            role.GetChild(1).gameObject.SetActive(false);
            role.Find("RoleName").GetComponent<Text>().text = roleNames[0];
        }
    }

    void EnterLevel(int levelIndex)
    {
        // stardetectiveGame reads this index when it is enabled to choose its level prefab and
        // target count.
        Edata.stardetective_level = levelIndex;
        FilePath.IsPLAY = true;
        transform.parent.Find("game").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    void Btn0Click()
    {
        EnterLevel(0);
    }

    void Btn1Click()
    {
        EnterLevel(1);
    }

    void Btn2Click()
    {
        EnterLevel(2);
    }

    void Btn3Click()
    {
        EnterLevel(3);
    }

    void Btn4Click()
    {
        EnterLevel(4);
    }

    void Btn5Click()
    {
        EnterLevel(5);
    }

    void Btn6Click()
    {
        EnterLevel(6);
    }

    void Btn7Click()
    {
        EnterLevel(7);
    }

    void Btn8Click()
    {
        EnterLevel(8);
    }

    void Btn9Click()
    {
        EnterLevel(9);
    }
}

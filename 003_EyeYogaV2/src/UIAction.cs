/*
 * Scene component that forwards UI calls to the static BVController.UI. On Awake it calls
 * BVController.InitUI, then copies its time, score and GuanKa flags there, so BVController.UI must
 * exist after InitUI. Awake then calls BVController.StartTime, which EndTime pairs with through
 * StopTime. The remaining methods are one-line pass-throughs, so their behaviour lives in
 * BVController.UI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAction : MonoBehaviour
{
    public bool EnableTipsPanel;
    public bool EnableTimeText;
    public bool EnableRankPanel;
    public bool EnableScoreText;
    public bool EnableGuanKaText;
    public bool EnableCloseBtn;
    public bool EnableStopTips;
    public bool AotoStartTime;

    /// <summary>
    /// Read from Edata on each access, so a changed volume shows through without any caching here.
    /// </summary>
    public float sound_music { get { return Edata.VolBGM(); } }

    public float sound_sound { get { return Edata.VolSound(); } }

    private void Awake()
    {
        // Init runs before StartTime, and Awake precedes every Start, so scripts starting in the
        // same scene see the flags already pushed.
        Init();
        BVController.StartTime();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        BVController.InitUI();
        // Only three of the eight flags are pushed here. Tips, rank, close-button and stop-tips
        // keep BVController.UI's own values until SetAllEnables runs.
        BVController.UI.EnableTimeText = EnableTimeText;
        BVController.UI.EnableScoreText = EnableScoreText;
        BVController.UI.EnableGuanKaText = EnableGuanKaText;
        if (BVController.UI.EnableScoreText)
        {
            // Resets the shown score to "0" only when score text is enabled.
            SetScoreText("0");
        }

    }

    public void BackMainGame()
    {
        BVController.UI.BackMainGame();
    }

    public void ReplayGame()
    {
        BVController.UI.ReplayGame();
    }

    public void SetScoreText(string score)
    {
        BVController.UI.SetScoreText(score);
    }

    public void SetTimeText(string txt)
    {
        BVController.UI.SetTimeText(txt);
    }

    public void SetGuanKaText(string txt)
    {
        BVController.UI.SetGuanKaText(txt);
    }

    public void SetTitleAndValue1(string title, string val, int spriteIndex)
    {
        BVController.UI.SetTitleAndValue1(title, val, spriteIndex);
    }

    public void SetTitleAndValue2(string title, string val, int spriteIndex)
    {
        BVController.UI.SetTitleAndValue2(title, val, spriteIndex);
    }

    public void SetTitleAndValue3(string title, string val, int spriteIndex)
    {
        BVController.UI.SetTitleAndValue3(title, val, spriteIndex);
    }

    public void AddToLeftTop(GameObject gameObject)
    {
        BVController.UI.AddToLeftTop(gameObject);
    }

    public void SetAllEnables(bool isEnable)
    {
        // Chained assignment keeps this component's fields and BVController.UI in step for all
        // seven flags; AotoStartTime is left unchanged.
        BVController.UI.EnableTipsPanel = EnableTipsPanel = isEnable;
        BVController.UI.EnableTimeText = EnableTimeText = isEnable;
        BVController.UI.EnableRankPanel = EnableRankPanel = isEnable;
        BVController.UI.EnableScoreText = EnableScoreText = isEnable;
        BVController.UI.EnableGuanKaText = EnableGuanKaText = isEnable;
        BVController.UI.EnableCloseBtn = EnableCloseBtn = isEnable;
        BVController.UI.EnableStopTips = EnableStopTips = isEnable;
    }

    public void OpenGameoverPanel(string title = "游戏结束")
    {
        BVController.UI.OpenGameoverPanel(title);
    }

    /// <summary>
    /// The callback is handed on unchanged, and result defaults to true when omitted.
    /// </summary>
    public void OpenLevelCompletePanel(Action onLevelComplete, string btnText, string content, bool result = true)
    {
        BVController.UI.OpenLevelCompletePanel(onLevelComplete, btnText, content, result);
    }

    public void CloseGameoverPanel()
    {
        BVController.UI.CloseGameoverPanel();
    }

    public void EndTime()
    {
        BVController.StopTime();
    }
}

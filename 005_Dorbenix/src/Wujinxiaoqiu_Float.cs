/*
 * Result panel: Init stores uiAction and labels the restart button. Clicking restart replays
 * through uiAction, hides this panel and calls player.ins.Restart.
 */
using UnityEngine;
using UnityEngine.UI;


public class Wujinxiaoqiu_Float : MonoBehaviour {
    public Text Message;
    public Button reStartBtn;
    public Button nextLevelBtn;

    private int level = 0;
    private UIAction uiAction;
    private bool isEndLevel;
    private bool isWin;

    public void Init(UIAction uiAction)
    {
        this.uiAction = uiAction;
        reStartBtn.transform.Find("Text").GetComponent<Text>().text = "重新开始";
    }

    // Use this for initialization
    void Start () {
        reStartBtn.onClick.AddListener(() => {
            uiAction.ReplayGame();
            gameObject.SetActive(false);
            player.ins.Restart();
        });

    }


    public void SetMsgTxt(string msg)
    {
        Message.text = msg;
    }

    /// <summary>
    /// isWin is not read; a win or a loss opens BVController's game-over panel with the same text.
    /// </summary>
    public void SetState(bool isWin)
    {
        BVController.UI.OpenGameoverPanel(string.Format("游戏结束"));
    }
}

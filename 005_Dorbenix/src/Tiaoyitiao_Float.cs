/*
 * End-of-level panel. Init stores the level and the UIAction and marks level 4 or above as the
 * last level. SetState then sets a green or red message and decides whether the next-level button
 * shows and what it says. The restart button replays through uiAction and restarts
 * Tiaoyitiao_Player.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结束面板
/// </summary>
public class Tiaoyitiao_Float : MonoBehaviour {
    //消息体
    public Text Message;
    /// <summary>
    /// 重新开始
    /// </summary>
    public Button reStartBtn;
    /// <summary>
    /// 下一关
    /// </summary>
    public Button nextLevelBtn;
    private int level;
    private UIAction uiAction;
    public void Init(int level ,UIAction uiAction)
    {
        this.level = level;
        this.uiAction = uiAction;
        // For example, level 3 is not the last, so a win there labels the button "下一关".
        isEndLevel = level >= 4;
    }
    private bool isEndLevel;
    private bool isWin;
    // Use this for initialization
    void Start () {
        reStartBtn.onClick.AddListener(() => {
            // uiAction comes from Init, so Init has to run before this button is clicked.
            uiAction.ReplayGame();
            Tiaoyitiao_Player.ins.ReStart();
        });
        nextLevelBtn.onClick.AddListener(() => {
        });

	}

    /// <summary>
    /// 修改显示的文本
    /// </summary>
    /// <param name="msg"></param>
    public void SetMsgTxt(string msg)
    {
        Message.text = msg;
    }

    /// <summary>
    /// 设置游戏的输赢状态
    /// </summary>
    /// <param name="isWin"></param>
    public void SetState(bool isWin)
    {
        this.isWin = isWin;
        SetMsgTxt(isWin ? (isEndLevel ? "您通关了" : "您赢了") : "您输了");
        nextLevelBtn.gameObject.SetActive(!isEndLevel);
        // This call overrides the one above, so the button shows exactly when isWin is true, even
        // on the last level, where its label becomes "重新开始".
        nextLevelBtn.gameObject.SetActive(isWin);
        Message.color = isWin ? Color.green : Color.red;
        if (isWin)
        {
            //赢了
            if (isEndLevel)
            {
                nextLevelBtn.transform.Find("Text").GetComponent<Text>().text = "重新开始";
            }
            else
            {
                nextLevelBtn.transform.Find("Text").GetComponent<Text>().text = "下一关";
            }
        }
    }
	
}

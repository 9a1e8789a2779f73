using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结束面板
/// </summary>
public class Saolei_Float : MonoBehaviour {
    //消息体
    public Text Message;
    /// <summary>
    /// 重新开始
    /// </summary>
    public Button reStartBtn;
    private int level;
    private int score;
    private UIAction uiAction;

    /// <summary>
    /// Must run before the restart button is used, since its click calls uiAction.ReplayGame.
    /// </summary>
    public void Init(int level, UIAction uiAction, int score)
    {
        this.level = level;
        this.uiAction = uiAction;
        this.score = score;
    }

    void Start () {
        reStartBtn.onClick.AddListener(() => {
            uiAction.ReplayGame();
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 设置游戏的输赢状态
    /// </summary>
    public void SetState(bool isWin)
    {
        Message.text = isWin ? "您赢了" : "您输了";
        Message.color = isWin ? Color.green : Color.red;
        BVController.UI.OpenGameoverPanel(Message.text);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏说明
/// </summary>
public class Tiaoyitiao_IllustrateWin : MonoBehaviour {
    //说明信息
    public Text message;
    /// <summary>
    /// 退出游戏说明
    /// </summary>
    public Button closeBtn;

	// Use this for initialization
	void Start () {
        // The panel is only deactivated, not destroyed, so activating it again shows the same
        // window.
        closeBtn.onClick.AddListener(()=> {
            gameObject.SetActive(false);
        });
	}
	
	/// <summary>
    /// 设置游戏的说明
    /// </summary>
    /// <param name="msg"></param>
    public void SetMessage(string msg)
    {
        message.text = msg;
    }
}

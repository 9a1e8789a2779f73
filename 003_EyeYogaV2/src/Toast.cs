using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 短暂提示: Toast.toast.Run("已经复制到剪切板", 1.5f) 显示消息, seconds 秒后隐藏
/// </summary>
public class Toast : MonoBehaviour
{
    public static Toast toast;

    public GameObject panel;
    public Text text;

    private void Awake()
    {
        toast = this;
        panel.SetActive(false);
    }

    public void Run(string msg, float seconds)
    {
        text.text = msg;
        panel.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", seconds);
    }

    private void Hide()
    {
        panel.SetActive(false);
    }
}

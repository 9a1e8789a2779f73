/*
 * Help panel: closeBtn hides this object, and SetMessage sets the text it displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wujinxiaoqiu_IllustrateWin : MonoBehaviour
{
    public Text message;
    public Button closeBtn;

    // Use this for initialization
    void Start()
    {
        closeBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void SetMessage(string msg)
    {
        message.text = msg;
    }
}

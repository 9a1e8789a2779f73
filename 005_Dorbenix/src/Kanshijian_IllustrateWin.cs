/*
 * Help popup: its close button hides the popup, and SetMessage replaces the displayed text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Kanshijian_IllustrateWin : MonoBehaviour {

    public Text message;
    public Button closeBtn;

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

/*
 * Help panel: closeBtn hides this object, and SetMessage replaces the text it shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class Saolei_IllustrateWin : MonoBehaviour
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

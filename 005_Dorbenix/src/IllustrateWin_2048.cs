/*
 * Shows a text message in a window that hides itself when its close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class IllustrateWin_2048 : MonoBehaviour
{
    public Text message;
    public Button closeBtn;

    private void Start()
    {
        closeBtn.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });
    }

    public void SetMessage(string msg)
    {
        message.text=(msg);
    }

}

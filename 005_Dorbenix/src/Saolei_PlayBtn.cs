/*
 * On wake, plays the BGMusic track through MainAudio. On click, loads scene 1 through
 * Saolei_GameManager, which also clears its isGameOver flag.
 */
using UnityEngine;
using UnityEngine.UI;
using FENLETRA.YHB_Mono;

public class Saolei_PlayBtn : MonoBehaviour
{
    private Button thisBtn;
    // Use this for initialization

    private void Awake()
    {
        SingletonBase<MainAudio>.Instance.PlayMusic("BGMusic");
    }
    void Start()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(() =>
        {
            SingletonBase<Saolei_GameManager>.Instance.OnLoadSceneClick(1);
        });
    }
}

/*
 * Lets the user raise or lower the AlphaManager level with two buttons and shows AlphaManager's
 * text output every frame. The buttons are hidden at start when BVController.checkData.mainEye is
 * "正常" or "斜视".
 */
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;

public class Simultaneousplayer : MonoBehaviour
{
    public Text textAlpha;
    public Text textPlayTime;
    public Button btnAddAlpha;
    public Button btnMinusAlpha;
    public RawImage rawImage;
    public RawImage rawImageLeft;  
    public RawImage rawImageRight;
    public MaterialSetter setter;
    void Awake()
    {
        btnAddAlpha.onClick.AddListener(OnBtnAddClick);
        btnMinusAlpha.onClick.AddListener(OnBtnMinusClick);
    }

    private void Start()
    {

        if(BVController.checkData.mainEye == "正常" || BVController.checkData.mainEye == "斜视")
        {
            btnAddAlpha.gameObject.SetActive(false);
            btnMinusAlpha.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so the label follows changes made by these buttons or by any
        // other AlphaManager caller.
        textAlpha.text = AlphaManager.OutputString();
    }

    public void OnBtnAddClick()
    {
        AlphaManager.UpAlpha();
    }

    public void OnBtnMinusClick()
    {
        AlphaManager.DownAlpha();
    }

}

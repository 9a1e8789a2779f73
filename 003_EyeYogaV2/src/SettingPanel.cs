/*
 * A slide-out debug panel. ButtonOpen tweens the panel to x 240 over 0.3 s and loads the EnableLog
 * flag into a slider. ButtonClose tweens it back to x -235 and shows the open button again once
 * the tween ends. The slider stores its integer value as EnableLog in Edata. The clean button
 * deletes lg.txt from persistent storage, and the three toggles each assign
 * Setting.CurrentServerURL when switched on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    
    public Button buttonOpen;
    public Button buttonClose;

    public RectTransform grid;
    private Slider Log_Slider;
    private Text Log_Text;

    private void Awake()
    {
        // grid must be assigned before Awake runs, and the Row6 child paths must match the prefab.
        Log_Slider = grid.Find("Row6/Slider").GetComponent<Slider>();
        Log_Text = grid.Find("Row6/TextNum").GetComponent<Text>();

        Log_Slider.onValueChanged.AddListener(Log_Slider_VC);
    }

    private void Start()
    {
      
    }

    private void Update()
    {
    }

    public void Log_Slider_VC(float v)
    {
        // The float is truncated, so a slider value of 0.9 stores "0" (closed) and 1 stores "1".
        // Any string other than "0" is shown as open.
        string v_str = ((int)v).ToString();
     
        Edata.SetData("EnableLog", v_str);

        Log_Text.text = v_str == "0"?"已关闭": "已开启";

    }

    public void ButtonClose()
    {
        // IsOPened turns false only after the tween completes, while ButtonOpen sets it to true
        // immediately.
        GetComponent<RectTransform>().DOAnchorPosX(-235, 0.3f).OnComplete(() => { buttonOpen.gameObject.SetActive(true);IsOPened = false; });
    }

    public void ButtonOpen()
    {
        RectTransform rect = GetComponent<RectTransform>();
        
        buttonOpen.gameObject.SetActive(false);
        rect.DOAnchorPosX(240, 0.3f);
        IsOPened = true;

        string v = Edata.GetData("EnableLog", "0");
        // Assigning a different value fires Log_Slider_VC, which writes the same EnableLog value
        // back.
        Log_Slider.value = int.Parse(v);
        Log_Text.text = v == "0" ? "已关闭" : "已开启";
    }

    public void ButtonUploadLogClick()
    {
        
    }

    public void ButtonCleanLogClick()
    {
        string logpath = Application.persistentDataPath + "/lg.txt";
        if (System.IO.File.Exists(logpath))
        {
            System.IO.File.Delete(logpath);
            MessageBox.ShowMessageBox("已清理", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
        }
        else
            MessageBox.ShowMessageBox("没有日志", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
    }

    public bool IsOPened;
    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;

    public void OnValueChanged1()
    {
        if (toggle1.isOn)
            Setting.CurrentServerURL = Setting.URLServerChina;
    }
    public void OnValueChanged2()
    {
        if (toggle2.isOn)
            Setting.CurrentServerURL = Setting.URLServerChinaIP; 
    }
    public void OnValueChanged3()
    {
        if (toggle3.isOn)
            Setting.CurrentServerURL = Setting.URLServerChinaIP;
    }



    public void OnOpenLogView()
    { 
        
    }

    public void OnCloseLogView()
    {
        
    }

   
}

/*
 * Drives the top bar. Each time the bar is enabled, SetState picks a layout from
 * MainScene.topState: a two-way choice under Loading.IsALBVersion, otherwise a five-way switch.
 * Each layout toggles the buttons, logos, clock and user name, then restyles the close button.
 * Click handlers open panels, copy contact details and queue close callbacks on
 * JoystickWatcher.OnBDownQueue. Most handlers branch on Loading.softWareType and Loading.logoType.
 * While the clock is active, Update writes the local time every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Top : MonoBehaviour
{
    public MainScene mainScene;
    public Text textUserName;
    public GameObject btnNotice;
    public GameObject btnHelp;
    public GameObject btnWeb;
    public GameObject btnSetting;
    public GameObject btnClose;
    public GameObject btnLogout;
    public GameObject face;
    public GameObject logoJalroTro;
    public GameObject logoJalnoTia;
    /// <summary>
    /// Holds the clock Text. The layouts show or hide its parent rather than this object.
    /// </summary>
    public GameObject time;

    public GameObject publicnotice;
    public GameObject help;
    public GameObject helpLP;
    public GameObject setting;
    public GameObject personal;
    public GameObject snPanel;

    /// <summary>
    /// quiteSP1 marks a close button that quits after confirmation, and quiteSP2 one that returns
    /// to State2 (see btnQuitClick).
    /// </summary>
    public Sprite quiteSP1;
    public Sprite quiteSP2;

    private void Awake()
    {

    }

    void Start()
    {

    }

    private void OnEnable()
    {
        // State0 disables this object from inside OnEnable, so the bar stays hidden until
        // something enables it again.
        SetState();
    }

    void Update()
    {
        if (time.activeInHierarchy)
        {
            // HH gives a 24-hour clock, for example 14:05:09.
            time.GetComponent<Text>().text = DateTime.Now.ToString("HH:mm:ss");
        }
    }


    public void SetState()
    {
        // Under this flag, the zero value of topState hides the bar and any other value uses
        // State5.
        if (Loading.IsALBVersion)
        {
            // ALB版本
            if (MainScene.topState == 0)
            {
                State0();
            }
            else
            {
                State5();
            }
        }
        else
        {
            // A topState outside State0 to State4 matches no case and leaves the bar unchanged.
            switch (MainScene.topState)
            {
                case MainScene.TopState.State0:
                    State0();
                    break;
                case MainScene.TopState.State1:
                    State1();
                    break;
                case MainScene.TopState.State2:
                    State2();
                    break;
                case MainScene.TopState.State3:
                    State3();
                    break;
                case MainScene.TopState.State4:
                    State4();
                    break;
            }
        }
    }

    public void State0() // 隐藏
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows every button plus the face and user name, and hides both logos.
    /// </summary>
    public void State1()
    {
        gameObject.SetActive(true);
        btnNotice.SetActive(true);
        btnHelp.SetActive(true);
        btnWeb.SetActive(true);
        btnSetting.SetActive(true);
        btnLogout.SetActive(true);
        face.SetActive(true);
        logoJalroTro.SetActive(false);
        logoJalnoTia.SetActive(false);
        time.transform.parent.gameObject.SetActive(true);
        textUserName.text = EyeYogaV2.Data.AccountInfo.Name;

        SetBtnCloseState();
    }

    public void State2()
    {
        gameObject.SetActive(true);
        btnNotice.SetActive(false);
        btnHelp.SetActive(true);
        btnWeb.SetActive(false);
        btnSetting.SetActive(true);
        btnLogout.SetActive(false);
        face.SetActive(false);
        logoJalroTro.SetActive(true);
        logoJalnoTia.SetActive(false);
        time.transform.parent.gameObject.SetActive(true);

        SetBtnCloseState();
    }

    public void State3()
    {
        gameObject.SetActive(true);
        btnNotice.SetActive(false);
        btnHelp.SetActive(false);
        btnWeb.SetActive(false);
        btnSetting.SetActive(true);
        btnLogout.SetActive(false);
        face.SetActive(false);
        logoJalroTro.SetActive(false);
        logoJalnoTia.SetActive(false);
        time.transform.parent.gameObject.SetActive(false);

        SetBtnCloseState();
    }

    /// <summary>
    /// Unlike the other visible layouts, this one does not activate the bar itself; it only changes
    /// its children.
    /// </summary>
    public void State4()
    {
        btnNotice.SetActive(false);
        btnHelp.SetActive(true);
        btnWeb.SetActive(true);
        btnSetting.SetActive(true);
        btnLogout.SetActive(false);
        face.SetActive(false);
        logoJalroTro.SetActive(false);
        logoJalnoTia.SetActive(true);
        time.transform.parent.gameObject.SetActive(false);

        SetBtnCloseState();
    }

    /// <summary>
    /// Reached only under IsALBVersion.
    /// </summary>
    public void State5() // 专版
    {
        gameObject.SetActive(true);
        btnNotice.SetActive(true);
        btnHelp.SetActive(false);
        btnWeb.SetActive(false);
        btnSetting.SetActive(true);
        btnLogout.SetActive(true);
        face.SetActive(true);
        logoJalroTro.SetActive(false);
        logoJalnoTia.SetActive(false);
        time.transform.parent.gameObject.SetActive(true);
        textUserName.text = EyeYogaV2.Data.AccountInfo.Name;

        SetBtnCloseState();
    }

    public void SetBtnCloseState()
    {
        // The close button is always shown. With softWareType 3 it always gets quiteSP1; otherwise
        // MainScene.toState picks the sprite, and any other toState keeps the current sprite.
        btnClose.SetActive(true);
        if (Loading.softWareType == 3) // 独立版
        {
            btnClose.GetComponent<Image>().sprite = quiteSP1;
        }
        else
        {
            if (MainScene.toState == MainScene.State.State2)
            {
                btnClose.SetActive(true);
                btnClose.GetComponent<Image>().sprite = quiteSP1;
            }
            else if (MainScene.toState == MainScene.State.State3)
            {
                btnClose.GetComponent<Image>().sprite = quiteSP2;
            }
        }
    }

    public void btnNoticClick()
    {
        // Does nothing when softWareType is 2.
        if (Loading.softWareType != 2)
        {
            publicnotice.SetActive(true);
            // Each click queues one more close handler on the joystick queue.
            JoystickWatcher.OnBDownQueue.Enqueue(OnBtnCloseNotice);
        }
    }

    public void btnWebClick()
    {
        // Type 1 on Android shows the address in a message box instead of opening it. Type 2 opens
        // it only with logoType 2. Every other type opens it directly.
        if (Loading.softWareType == 1) // 独立版
        {
            if(Loading.IsAndroid)
            {
                MessageBox.ShowMessageBox("https://www.visiontraining.example", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.Info);
            }
            else
            {
                Application.OpenURL("https://www.visiontraining.example");
            }
        }
        else if (Loading.softWareType == 2) // 专版
        {
            if (Loading.logoType == 1) // 官方模式
            {
                return;
            }
            else if (Loading.logoType == 2) // 自定义
            {
                Application.OpenURL("https://www.visiontraining.example");
            }
        }
        else
        {
            Application.OpenURL("https://www.visiontraining.example");
        }
    }

    public void btnSetttingClick()
    {
        setting.SetActive(true);
        JoystickWatcher.OnBDownQueue.Enqueue(OnBtnCloseSetting);
    }

    public void btnQuitClick()
    {
        // Uses the same branches as SetBtnCloseState. The quiteSP1 cases quit only after OK in a
        // confirmation dialog.
        if (Loading.softWareType == 3) // 独立版
        {
            MessageBox.ShowMessageBox(TipsController.Text("确认：确定关闭软件？"), () =>
            {
                Application.Quit();
            }, null, MessageBox.Style.OKAndClose);
        }
        else
        {
            if (MainScene.toState == MainScene.State.State2)
            {
                MessageBox.ShowMessageBox(TipsController.Text("确认：确定关闭软件？"), () =>
                {
                    Application.Quit();
                }, null, MessageBox.Style.OKAndClose);
            }
            else if (MainScene.toState == MainScene.State.State3)
            {
                // From State3, the click switches back to State2 through mainScene.SetState
                // without asking for confirmation.
                MainScene.fromState = MainScene.State.State3;
                MainScene.toState = MainScene.State.State2;
                mainScene.SetState();
            }
        }
    }

    public void btnPersonalClick()
    {
        personal.SetActive(true);
    }

    public void btnHelpClick()
    {
        // Type 2 opens helpLP or help by logoType, and opens nothing for other logoType values.
        // Only the other software types queue Help_CloseClick.
        if (Loading.softWareType == 2) // 专版
        {
            if (Loading.logoType == 1) // 官方模式
            {
                helpLP.SetActive(true);
            }
            else if (Loading.logoType == 2) // 自定义
            {
                help.SetActive(true);
            }
        }
        else
        {
            help.SetActive(true);
            JoystickWatcher.OnBDownQueue.Enqueue(Help_CloseClick);
        }
    }

    public void btnLogoClick()
    {
        if (Loading.softWareType == 2) // 专版
        {
            // Runs as a coroutine on this component, so it stops if this object is disabled.
            StartCoroutine(MainScene._Instance.ShowActiveInfo());
        }
        else
        {
            snPanel.SetActive(true);
        }
    }

    //************************
    //       help 界面
    //*************************

    public void Help_TelephoneClick()
    {
        // Each Help_* handler copies one contact value to the clipboard and shows a 1.5-second
        // toast.
        GUIUtility.systemCopyBuffer = "000-12345678";
        Toast.toast.Run("已经复制到剪切板", 1.5f);
    }

    public void Help_QQClick()
    {
        GUIUtility.systemCopyBuffer = "100000000";
        Toast.toast.Run("已经复制到剪切板", 1.5f);
    }

    public void Help_WeChatClick()
    {
        GUIUtility.systemCopyBuffer = "support_example";
        Toast.toast.Run("已经复制到剪切板", 1.5f);
    }

    public void Help_WebClick()
    {
        GUIUtility.systemCopyBuffer = "https://www.visiontraining.example";
        Toast.toast.Run("已经复制到剪切板", 1.5f);
    }

    public void Help_CloseClick()
    {
        // Closes whichever panel btnHelpClick would open, using the same softWareType and logoType
        // tests.
        if (Loading.softWareType == 2) // 专版
        {
            if (Loading.logoType == 1) // 官方模式
            {
                helpLP.SetActive(false);
            }
            else if (Loading.logoType == 2) // 自定义
            {
                help.SetActive(false);
            }
        }
        else
        {
            help.SetActive(false);
        }
    }

    public void OnBtnCloseNotice()
    {
        // Queued by btnNoticClick.
        publicnotice.SetActive(false);
    }

    public void OnBtnCloseSetting()
    {
        // Queued by btnSetttingClick.
        setting.SetActive(false);
    }

}

/*
 * Runs the main menu scene by turning a pair of static indices, fromState and toState, into one
 * entry of a 5x5 grid of transition methods. Each transition sets per-panel flags for the login
 * page, the first lobby, the second lobby, the top bar and the middle tip, and activeState then
 * shows or hides the matching GameObjects. Awake picks the opening transition from
 * Loading.softWareType and TreatManager.IsLogin, and OnEnable runs it; later moves assign both
 * indices and call SetState. Transitions that need server data run BLL coroutines, then rebuild a
 * joystick navigation graph of linked JoystickMapAction nodes whose current node receives the A
 * button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using EyeYogaV2.Data;
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;


public class MainScene : MonoBehaviour
{
    /// <summary>
    /// Row index into StateGrid, meaning the page being left. Together with toState it must stay
    /// within 0..4, or invoking the grid throws IndexOutOfRangeException.
    /// </summary>
    public static int fromState;
    /// <summary>
    /// Column index into StateGrid, meaning the page being entered. ResetStick and LinekJoyStickMap
    /// also read it, so it must be assigned before SetState runs.
    /// </summary>
    public static int toState;
    /// <summary>
    /// Filled in Awake with lambdas that call this instance's transition methods. Because the array
    /// is static, a later MainScene's Awake overwrites every entry, and invoking an entry before
    /// any Awake has run throws NullReferenceException.
    /// </summary>
    public static Action[,] StateGrid = new Action[5, 5];
    #region ======页面状态索引========
    /// <summary>
    /// Each panel flag is read only by activeState: 0 hides the panel and 1 shows it. Any other
    /// value leaves the panel as it was, except topState, where any nonzero value shows the top
    /// bar.
    /// </summary>
    public static int loginState = 0;
    public static int lobby1State = 0;
    public static int lobby2State = 0;
    public static int topState = 0;
    public static int middleTipState = 0;
    #endregion

    /// <summary>
    /// fromState/toState 的值: 0 无, 1 登录, 2 大厅1, 3 大厅2, 4 游戏中
    /// </summary>
    public static class State
    {
        public const int State0 = 0, State1 = 1, State2 = 2, State3 = 3, State4 = 4;
    }

    /// <summary>
    /// topState 的值
    /// </summary>
    public static class TopState
    {
        public const int State0 = 0, State1 = 1, State2 = 2, State3 = 3, State4 = 4;
    }

    /// <summary>
    /// Assigned at the start of Awake, because InitJoyStickMap reads MainScene._Instance to bind
    /// the login and logout handlers.
    /// </summary>
    public static MainScene _Instance;
    public Canvas canvas;

    public GameObject login;
    public GameObject lobby1;
    /// <summary>
    /// Held as the Lobby2 component rather than a GameObject, so activeState toggles
    /// lobby2.gameObject. The joystick code also reads its arrow buttons and current game list.
    /// </summary>
    public Lobby2 lobby2;
    public GameObject top;


    public InputField accountInput;
    public InputField passwordInput;

    public Sprite SpriteLogging;
    public Sprite SpriteLogin;
    public Toggle RememberPassword;
    public Toggle ShowPassword;
    public Toggle LicencesToggle;
    public Text txtLoginTimer;
    public Button signIn;
    /// <summary>
    /// Guards against overlapping logins. LoginAnsyc sets it and clears it again on the
    /// network-error branch, on each rejection branch and on success.
    /// </summary>
    public bool logging;
    public float time = 5;

    /// <summary>
    /// Captured by LoginAnsyc. The account is trimmed, and the password is kept exactly as typed,
    /// because it is stored that way when Remember Password is on and is only hashed when it is
    /// posted.
    /// </summary>
    public string email;
    public string password;


    public GameObject middleTip;
    public Text toDayfinishCount;
    public Text totalCount;
    public Text toDayProgress;
    public Text text_distance;


    public Sprite SpriteGoTrain;
    public Sprite SpriteGoTrainEnter;    
    public Sprite SpriteGoTrain_En;
    public Sprite SpriteGoTrainEnter_En;

    public GameObject btnGoTrain;
    public GameObject trainType0;
    public GameObject trainType1;
    public GameObject trainType2;
    public GameObject trainType3;
    public GameObject trainType4;
    public Transform trainTypeButton;


    public ScrollRect ScrollRect;
    public Button btnLeft;
    public Button btnRight;

    public GameObject EyeValue;
    public GameObject BLValue;

    public Text UserName;

    public Sprite SupportJoySticks;
    /// <summary>
    /// Holds 15 fixed navigation nodes. Slots 0-5 are top-bar buttons, 6 is the go-train button,
    /// 7-11 are the train-type buttons, 12 is login, and 13-14 are the second lobby's left and
    /// right arrows.
    /// </summary>
    private JoystickMapAction[] joystickMapActions = new JoystickMapAction[15];

    void Awake()
    {
        // Must come before InitJoyStickMap at the end of Awake, which reads the static instance.
        _Instance = this;
        // The flags are static and outlive a scene reload, so they are zeroed here; otherwise
        // panels from the previous visit would reappear.
        loginState = 0;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        middleTipState = 0;
        // Chooses the first transition. Metaverse and the final else branch behave the same: a
        // logged-in user goes 1→2 to the first lobby, and anyone else goes 0→1 to login, with the
        // middle tip shown. Office opens 0→2 and TV opens 0→3, both without the middle tip.
        if (Loading.softWareType == Loading.SoftWareType.Metaverse)
        {
            if (TreatManager.IsLogin)
            {
                fromState = 1;
                toState = 2;
            }
            else
            {
                fromState = 0;
                toState = 1;
            }
            middleTipState = 1;
        }
        else if (Loading.softWareType == Loading.SoftWareType.Office)
        {
            fromState = 0;
            toState = 2;
            middleTipState = 0;
        }
        else if(Loading.softWareType == Loading.SoftWareType.TV)
        {
            fromState = 0;
            toState = 3;
            middleTipState = 0;
        }
        else
        {
            if (TreatManager.IsLogin)
            {
                fromState = 1;
                toState = 2;
            }
            else
            {
                fromState = 0;
                toState = 1;
            }
            middleTipState = 1;
        }
        // Wires every (from, to) pair to its method, including the empty ones, so any in-range
        // pair can be invoked without a null check.
        StateGrid[0, 0] = () => { from0to0(); };
        StateGrid[0, 1] = () => { from0to1(); };
        StateGrid[0, 2] = () => { from0to2(); };
        StateGrid[0, 3] = () => { from0to3(); };
        StateGrid[0, 4] = () => { from0to4(); };

        StateGrid[1, 0] = () => { from1to0(); };
        StateGrid[1, 1] = () => { from1to1(); };
        StateGrid[1, 2] = () => { from1to2(); };
        StateGrid[1, 3] = () => { from1to3(); };
        StateGrid[1, 4] = () => { from1to4(); };

        StateGrid[2, 0] = () => { from2to0(); };
        StateGrid[2, 1] = () => { from2to1(); };
        StateGrid[2, 2] = () => { from2to2(); };
        StateGrid[2, 3] = () => { from2to3(); };
        StateGrid[2, 4] = () => { from2to4(); };

        StateGrid[3, 0] = () => { from3to0(); };
        StateGrid[3, 1] = () => { from3to1(); };
        StateGrid[3, 2] = () => { from3to2(); };
        StateGrid[3, 3] = () => { from3to3(); };
        StateGrid[3, 4] = () => { from3to4(); };

        StateGrid[4, 0] = () => { from4to0(); };
        StateGrid[4, 1] = () => { from4to1(); };
        StateGrid[4, 2] = () => { from4to2(); };
        StateGrid[4, 3] = () => { from4to3(); };
        StateGrid[4, 4] = () => { from4to4(); };

        // Runs before OnEnable's first activeState. Transitions that assign topState, such as
        // from0to1 (0), from1to2 (1) and from0to3 (3), override this value.
        setTopState();

        // Needs the top and lobby2 references, because the nodes capture their buttons and click
        // handlers.
        InitJoyStickMap();
    }

    void Start()
    {

    }

    /// <summary>
    /// Unity calls this after Awake each time the object is enabled. It clears the previous
    /// joystick bindings, stops the BVController timer, hands it this canvas, calls ChangeTreat(5),
    /// runs the pending transition, and only then applies the panel flags.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("MainScene OnEnable");
        ResetStick();
        BVController.StopTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreat(5);
        // The transition must run before activeState. Coroutine transitions set their flags before
        // their first yield, which StartCoroutine executes immediately, so the flags are final by
        // the next line.
        StateGrid[fromState, toState]();
        activeState();
    }

    void Update()
    {

    }

    /// <summary>
    /// Same sequence as OnEnable without the BVController calls, plus a refresh of the Top
    /// component. Callers set fromState and toState first, because ResetStick chooses the X-button
    /// handler from toState.
    /// </summary>
    public void SetState()
    {
        ResetStick();
        StateGrid[fromState, toState]();
        activeState();
        top.GetComponent<Top>().SetState();
    }

    #region ========= 状态切换方法 ==========
    private void from0to0()
    {
    }

    private void from1to0()
    {
    }

    private void from2to0()
    {
    }

    private void from3to0()
    {
    }

    /// <summary>
    /// Leaving the game state restores the normal time scale.
    /// </summary>
    private void from4to0()
    {
        Time.timeScale = 1;
    }


    /// <summary>
    /// Opening the login page. The saved values are all read and parsed before any is assigned, so
    /// a stored flag that bool.Parse rejects throws FormatException, which the catch logs, and the
    /// fields keep their previous contents. Afterwards the timer is hidden, GameParam flags are
    /// reset, the user is marked logged out, and only node 12 is linked for the joystick.
    /// </summary>
    private void from0to1()
    {
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        try
        {
            string accountCookie = PlayerPrefs.GetString("BSYAccount", "");
            string passwordCookie = PlayerPrefs.GetString("BSYPassword", "");
            // The flags are written by LoginAnsyc with bool.ToString, so they hold "True" or
            // "False", which bool.Parse reads back.
            bool bSYRememberPassword = bool.Parse(PlayerPrefs.GetString("BSYRememberPassword", "False"));
            bool bSYShowPassword = bool.Parse(PlayerPrefs.GetString("BSYShowPassword", "False"));

            this.accountInput.text = accountCookie;
            this.passwordInput.text = passwordCookie;
            this.RememberPassword.isOn = bSYRememberPassword;
            this.ShowPassword.isOn = bSYShowPassword;

            if (this.ShowPassword.isOn)
            {
                this.passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                this.passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
        Timer.Hide();
        GameParam.ResetFlag();
        TreatManager.IsLogin = false;
        LinekJoyStickMap();
    }

    /// <summary>
    /// Identical to from0to1. Every entry into the login page, from any state, reloads the saved
    /// credentials and logs the user out.
    /// </summary>
    private void from1to1()
    {
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        try
        {
            string accountCookie = PlayerPrefs.GetString("BSYAccount", "");
            string passwordCookie = PlayerPrefs.GetString("BSYPassword", "");
            bool bSYRememberPassword = bool.Parse(PlayerPrefs.GetString("BSYRememberPassword", "False"));
            bool bSYShowPassword = bool.Parse(PlayerPrefs.GetString("BSYShowPassword", "False"));

            this.accountInput.text = accountCookie;
            this.passwordInput.text = passwordCookie;
            this.RememberPassword.isOn = bSYRememberPassword;
            this.ShowPassword.isOn = bSYShowPassword;

            if (this.ShowPassword.isOn)
            {
                this.passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                this.passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
        Timer.Hide();
        GameParam.ResetFlag();
        TreatManager.IsLogin = false;
        LinekJoyStickMap();
    }

    /// <summary>
    /// Identical to from0to1: used by logout from the first lobby.
    /// </summary>
    private void from2to1()
    {
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        try
        {
            string accountCookie = PlayerPrefs.GetString("BSYAccount", "");
            string passwordCookie = PlayerPrefs.GetString("BSYPassword", "");
            bool bSYRememberPassword = bool.Parse(PlayerPrefs.GetString("BSYRememberPassword", "False"));
            bool bSYShowPassword = bool.Parse(PlayerPrefs.GetString("BSYShowPassword", "False"));

            this.accountInput.text = accountCookie;
            this.passwordInput.text = passwordCookie;
            this.RememberPassword.isOn = bSYRememberPassword;
            this.ShowPassword.isOn = bSYShowPassword;

            if (this.ShowPassword.isOn)
            {
                this.passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                this.passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
        Timer.Hide();
        GameParam.ResetFlag();
        TreatManager.IsLogin = false;
        LinekJoyStickMap();
    }

    /// <summary>
    /// Identical to from0to1: used by logout from the second lobby.
    /// </summary>
    private void from3to1()
    {
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        try
        {
            string accountCookie = PlayerPrefs.GetString("BSYAccount", "");
            string passwordCookie = PlayerPrefs.GetString("BSYPassword", "");
            bool bSYRememberPassword = bool.Parse(PlayerPrefs.GetString("BSYRememberPassword", "False"));
            bool bSYShowPassword = bool.Parse(PlayerPrefs.GetString("BSYShowPassword", "False"));

            this.accountInput.text = accountCookie;
            this.passwordInput.text = passwordCookie;
            this.RememberPassword.isOn = bSYRememberPassword;
            this.ShowPassword.isOn = bSYShowPassword;

            if (this.ShowPassword.isOn)
            {
                this.passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                this.passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
        Timer.Hide();
        GameParam.ResetFlag();
        TreatManager.IsLogin = false;
        LinekJoyStickMap();
    }

    /// <summary>
    /// Identical to from0to1: used when leaving a game straight to login.
    /// </summary>
    private void from4to1()
    {
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        try
        {
            string accountCookie = PlayerPrefs.GetString("BSYAccount", "");
            string passwordCookie = PlayerPrefs.GetString("BSYPassword", "");
            bool bSYRememberPassword = bool.Parse(PlayerPrefs.GetString("BSYRememberPassword", "False"));
            bool bSYShowPassword = bool.Parse(PlayerPrefs.GetString("BSYShowPassword", "False"));

            this.accountInput.text = accountCookie;
            this.passwordInput.text = passwordCookie;
            this.RememberPassword.isOn = bSYRememberPassword;
            this.ShowPassword.isOn = bSYShowPassword;

            if (this.ShowPassword.isOn)
            {
                this.passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                this.passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
        Timer.Hide();
        GameParam.ResetFlag();
        TreatManager.IsLogin = false;
        LinekJoyStickMap();
    }

    /// <summary>
    /// Office start path. The coroutine sets the lobby flags before its first yield, so activeState
    /// in OnEnable already sees them.
    /// </summary>
    private void from0to2()
    {
        StartCoroutine(from0to2Ansyc());
    }

    /// <summary>
    /// Entry after a successful login. topState is forced to 1, so the top bar is shown whatever
    /// setTopState chose.
    /// </summary>
    private void from1to2()
    {
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;
        topState = 1;
        TreatManager.SetCurrentStage();
        // SetTrainTypeButton first shows only the buttons of unfinished plans, and
        // ChangeTrainTypeButton then highlights the selected one; the order matters, because the
        // highlight pass does not touch visibility.
        SetTrainTypeButton();
        ChangeTrainTypeButton();
        Timer.Show();
        UserName.text = AccountInfo.Name;
        // Passing a null texture restores the system default cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        StartCoroutine(from1to2Ansyc());
        // Runs while from1to2Ansyc is paused at its first yield, so the navigation graph is built
        // from the train-type buttons just made visible above.
        LinekJoyStickMap();
    }

    /// <summary>
    /// Re-entering the first lobby only recomputes the current stage. Unlike other lobby entries,
    /// it does not touch topState, the buttons or the joystick map.
    /// </summary>
    private void from2to2()
    {
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;
        TreatManager.SetCurrentStage();
    }

    /// <summary>
    /// Back from the second lobby to the first: the cursor is reset, the middle-tip counts are
    /// refreshed, tip playback is stopped, and the first-lobby graph is relinked.
    /// </summary>
    private void from3to2()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;
        MiddleTip();
        TipsController.StopPlay();
        LinekJoyStickMap();
    }

    /// <summary>
    /// Return from a game. The current scene is unloaded and the scene bookkeeping advanced:
    /// lastSceneInfo must take currentSceneInfo before currentSceneInfo is replaced by
    /// mainSceneInfo, or the previous scene would be lost. Uploading and plan refresh continue in
    /// from4to2Ansyc.
    /// </summary>
    private void from4to2()
    {
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;
        VideoScreen.ExitTrain();
        SceneManager.unload_current_scence();
        SceneManager.lastSceneInfo = SceneManager.currentSceneInfo;
        SceneManager.currentSceneInfo = SceneManager.mainSceneInfo;
        StartCoroutine(from4to2Ansyc());
    }

    /// <summary>
    /// TV start path. It goes straight to the second lobby with the top bar in style 3, and the
    /// game list waits for the base config in the coroutine.
    /// </summary>
    private void from0to3()
    {
        loginState = 0;
        lobby1State = 0;
        lobby2State = 1;
        topState = 3;
        StartCoroutine(from0to3Ansyc());
    }

    /// <summary>
    /// No flags change here; only the joystick graph for state 3 is rebuilt.
    /// </summary>
    private void from1to3()
    {
        LinekJoyStickMap();
    }

    /// <summary>
    /// From the first lobby into the game list. What else is shown depends on the software type.
    /// </summary>
    private void from2to3()
    {
        loginState = 0;
        lobby1State = 0;
        lobby2State = 1;

        Vector2 pos = ScrollRect.content.anchoredPosition;//设置为0不可注释，排列方式从左到右之间游戏列表为空bug
        pos.x = 0;
        ScrollRect.content.anchoredPosition = pos;

        // Metaverse loads the plan info for the current stage and enables the eye-rule tip before
        // showing it. Office toggles the two value panels by stage: for example, stage 1 shows
        // BLValue and hides EyeValue, and stage 3 hides BLValue and shows EyeValue. TV only resets
        // the scroll position.
        switch (Loading.softWareType)
        {
            case Loading.SoftWareType.Metaverse:
                TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
                GameParam.IsTipsEyeRule = true;
                lobby2.TipsEyeRule2();
                lobby2.ShowScences();
                EyeValue.SetActive(false);
                break;
            case Loading.SoftWareType.Office:
                lobby2.ShowScences();
                if (TreatManager.currentStage == 1) 
                {
                    BLValue.SetActive(true);
                }
                else 
                {
                    BLValue.SetActive(false);
                }

                if(TreatManager.currentStage == 3 || TreatManager.currentStage == 4)
                {                     
                    EyeValue.SetActive(true);
                }
                else
                {
                    EyeValue.SetActive(false);
                }
                break;
            case Loading.SoftWareType.TV:
                break;
        }
        // Linked after lobby2.ShowScences, so LinekJoyStickMap_3 reads the game list that was just
        // shown. For TV, the list is whatever from0to3Ansyc last populated.
        LinekJoyStickMap();
    }

    private void from3to3()
    {
        LinekJoyStickMap();
    }

    /// <summary>
    /// Return from a game to the game list. The scene-unload sequence is the same as in from4to2,
    /// and the upload work per software type runs in from4to3Ansyc.
    /// </summary>
    private void from4to3()
    {
        loginState = 0;
        lobby1State = 0;
        lobby2State = 1;
        VideoScreen.ExitTrain();
        SceneManager.unload_current_scence();
        SceneManager.lastSceneInfo = SceneManager.currentSceneInfo;
        SceneManager.currentSceneInfo = SceneManager.mainSceneInfo;
        StartCoroutine(from4to3Ansyc());
    }

    private void from0to4()
    {
    }

    private void from1to4()
    {
    }

    private void from2to4()
    {
    }

    private void from3to4()
    {
    }

    private void from4to4()
    {
    }
    #endregion

    /// <summary>
    /// Applies the five panel flags to their GameObjects. Login, lobby1, lobby2 and middleTip react
    /// only to the values 0 and 1, and the top bar is shown for any nonzero topState.
    /// </summary>
    public void activeState()
    {
        switch (loginState)
        {
            case 0:
                login.SetActive(false);
                break;
            case 1:
                login.SetActive(true);
                break;
        }
        switch (lobby1State)
        {
            case 0:
                lobby1.SetActive(false);
                break;
            case 1:
                lobby1.SetActive(true);
                break;
        }

        switch (lobby2State)
        {
            case 0:
                lobby2.gameObject.SetActive(false);
                break;
            case 1:
                lobby2.gameObject.SetActive(true);
                break;
        }
        if (topState == 0)
        {
            top.SetActive(false);
        }
        else
        {
            top.SetActive(true);
        }
        switch (middleTipState)
        {
            case 0:
                middleTip.SetActive(false);
                break;
            case 1:
                middleTip.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Maps the product to a top-bar style: Metaverse gives 1, Office with the AirTreat logo gives
    /// 2, Office with TortaDex gives 4, and TV gives 3. Office with any other logo returns without
    /// assigning, so it keeps the 0 set in Awake, and any other software type gets 0.
    /// </summary>
    public void setTopState()
    {
        if (Loading.softWareType == Loading.SoftWareType.Metaverse)
        {
            topState = 1;
            return;
        }
        else if (Loading.softWareType == Loading.SoftWareType.Office)
        {
            if (Loading.logoType == Loading.LogoType.AirTreat)
            {
                topState = 2;
                return;
            }else if (Loading.logoType == Loading.LogoType.TortaDex)
            {
                topState = 4;
                return;
            }
        }
        else if (Loading.softWareType == Loading.SoftWareType.TV)
        {
            topState = 3;
            return;
        }
        else
        {
            topState = 0;
        }
    }


    /// <summary>
    /// The flags are assigned before the first yield so that OnEnable's activeState shows the first
    /// lobby at once. Other software types stop after setting the flags and never relink the
    /// joystick here.
    /// </summary>
    IEnumerator from0to2Ansyc()
    {
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;
        if (Loading.softWareType == Loading.SoftWareType.Office) 
        {
            // Fetches the plan list first, because SetTrainTypeButton reads
            // TreatManager.treatPlanLists to decide which buttons to show.
            yield return BLL.TreatPlanByUser();

            SetTrainTypeButton();
            ChangeTrainTypeButton();
            yield return BLL.BaseConfig();
            LinekJoyStickMap();
        }
    }

    /// <summary>
    /// Post-login checks, run in order. Base config is loaded, the daily login limit is checked,
    /// the day is tested for being finished, a low-balance warning may be shown, and then the
    /// middle tip is filled while case info, the client log and device info are sent.
    /// </summary>
    IEnumerator from1to2Ansyc()
    {
        yield return BLL.BaseConfig();

        // Exceeding the daily login limit ends the coroutine, and the dialog's OK button quits the
        // application. Equality is still allowed: with loginNumber 3, a loginCount of 3 continues
        // and 4 is blocked.
        if (GameParam.loginCount > GameParam.loginNumber)
        {
            MessageBox.ShowMessageBox("提示：您今日已经达到最大登录次数", () =>
            {
                Application.Quit();
            }, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            yield break;
        }

        // When today's quota is already met, the buttons are hidden and a quit dialog is shown;
        // the remaining server calls are skipped.
        if (IsAllOverOn1to2())
        {
            AllOverOn1to2();
            yield break;
        }
        else
        {
            // Warns only non-lifetime users (userLife 0) whose remaining count is at or below the
            // threshold. For example, userCount 3 with residueDays 7 shows "当前剩余3次".
            if (GameParam.userCount <= GameParam.residueDays && GameParam.userLife == 0)
            {
                MessageBox.ShowMessageBox(TipsController.Text("当前剩余") + GameParam.userCount + TipsController.Text("次，请尽快去医院充值！"), null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            }
        }

        MiddleTip();

        yield return BLL.CaseInfo();

        // 启动日志
        yield return BLL.postClientLog();
        // 上传设备信息
        yield return BLL.putDeviceInfo();
    }

    /// <summary>
    /// A loading box covers the whole upload-and-refresh sequence. The UI is rebuilt from the
    /// refreshed plan list only after the box closes.
    /// </summary>
    IEnumerator from4to2Ansyc()
    {
        MessageBoxUnit mes = MessageBox.ShowLoading();
        yield return BLL.UpRecord();
        
        // Captured after the record upload but before UpdateTreatPlan and TreatPlanByUser replace
        // the plan data, so it reflects the plans as they were before this refresh.
        bool isAllOver = TreatManager.IsAllOverBeforeUpdate();
        yield return BLL.UpdateTreatPlan();
        yield return BLL.TreatPlanByUser();
        MessageBox.Close(mes);
        TreatManager.SetCurrentStage();
        MiddleTip();
        SetTrainTypeButton();
        ChangeTrainTypeButton();

        // Runs after the lobby has been rebuilt, so AllOverOn4to2's hidden buttons and 100% text
        // override what SetTrainTypeButton and MiddleTip just set.
        if (isAllOver)
        {
            AllOverOn4to2();
        }
        LinekJoyStickMap();
    }

    /// <summary>
    /// The game list is checked only after the base config has loaded. Both arrow buttons are
    /// hidden, and navigation is linked last so it sees the final list.
    /// </summary>
    IEnumerator from0to3Ansyc()
    {
        yield return BLL.BaseConfig();        
        lobby2.ShowScencesCheck();
        btnLeft.gameObject.SetActive(false);
        btnRight.gameObject.SetActive(false);
        LinekJoyStickMap();
    }

    /// <summary>
    /// Post-game work depends on the product. Metaverse uploads the record, refreshes the plans
    /// behind a loading box and redraws the list. Office saves the check result locally and
    /// redraws. TV uploads the check record. Any other type only relinks navigation.
    /// </summary>
    IEnumerator from4to3Ansyc()
    {
        switch (Loading.softWareType) 
        {
            case Loading.SoftWareType.Metaverse:
                {
                    MessageBoxUnit mes = MessageBox.ShowLoading();
                    yield return BLL.UpRecord();

                    yield return BLL.UpdateTreatPlan();
                    yield return BLL.TreatPlanByUser();

                    MessageBox.Close(mes);

                    lobby2.ShowScences();
                    lobby2.TipsEyeRule2();
                    TreatManager.SetCurrentStage();
                    break;
                }
            case Loading.SoftWareType.Office:
                {
                    TreatManager.SaveCheckResultLocal();
                    lobby2.ShowScences();
                    break;
                }
            case Loading.SoftWareType.TV:
                {
                    yield return BLL.UpCheckRecordAdmin();
                    break;
                }
        }    
        LinekJoyStickMap();
    }

    /// <summary>
    /// Hides every child of trainTypeButton, then shows one child per unfinished plan. The child
    /// index comes from TreatManager.GetTrainIndexByTreatmentType(Projectid - 1), so Projectid is
    /// treated as 1-based. Two plans that map to the same index simply show the same child, and an
    /// index beyond childCount makes GetChild throw.
    /// </summary>
    public void SetTrainTypeButton()
    {
        for(int i = 0; i < trainTypeButton.childCount; i++)
        {
            trainTypeButton.GetChild(i).gameObject.SetActive(false);
        }
        foreach(TreatManager.TreatPlan plan in TreatManager.treatPlanLists)
        {
            if (!plan.completed)
            {
                int index = TreatManager.GetTrainIndexByTreatmentType(plan.Projectid - 1);
                trainTypeButton.GetChild(index).gameObject.SetActive(true);
            }
        }

    }
    /// <summary>
    /// Each button has two children: child 0 is shown for the button at TreatManager.TrainIndex and
    /// child 1 for all others. For example, with five buttons and TrainIndex 2, button 2 shows
    /// child 0 and buttons 0, 1, 3 and 4 show child 1.
    /// </summary>
    public void ChangeTrainTypeButton()
    {
        for (int i = 0; i < trainTypeButton.childCount; i++)
        {
            if(i == TreatManager.TrainIndex)
            {
                trainTypeButton.GetChild(i).GetChild(0).gameObject.SetActive(true);
                trainTypeButton.GetChild(i).GetChild(1).gameObject.SetActive(false);

            }
            else
            {
                trainTypeButton.GetChild(i).GetChild(0).gameObject.SetActive(false);
                trainTypeButton.GetChild(i).GetChild(1).gameObject.SetActive(true);

            }
        }
    }

    /// <summary>
    /// The argument becomes TreatManager.currentStage. The highlight then follows whatever
    /// TrainIndex SetCurrentStage leaves behind.
    /// </summary>
    public void OnTrainTypeButtonClick(int TreatmentType)
    {
        TreatManager.currentStage = TreatmentType;
        TreatManager.SetCurrentStage();
        ChangeTrainTypeButton();
    }

    /// <summary>
    /// Does nothing once the current plan is finished. If the base config is ready it moves 2→3 at
    /// once; otherwise it waits behind a loading box and then makes the same move.
    /// </summary>
    public void OnGoTrainClick()
    {
        if (TreatManager.CurrentPlanIsFinish)
        {
            return;
        }
        if (BLL.baseConfigReady)
        {
            fromState = 2;
            toState = 3;
            SetState();
        } 
        else 
        {
            StartCoroutine(WaitBaseConfig(() =>
            {
                fromState = 2;
                toState = 3;
                SetState();
            }));
        }

    }

    /// <summary>
    /// Polls every 0.1 s with no timeout, so the loading box stays up until BLL.baseConfigReady
    /// turns true. The callback runs before the box closes, and a null callback is skipped.
    /// </summary>
    IEnumerator WaitBaseConfig(Action callback) {
        var mes = MessageBox.ShowLoading();
        while (!BLL.baseConfigReady)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (callback != null) {
            callback();
        }
        MessageBox.Close(mes);
    }

    /// <summary>
    /// The logging check drops clicks while a login is in flight. On Android, an unticked licence
    /// toggle opens an agreement dialog whose OK ticks the Login component's toggle and continues
    /// straight into validation.
    /// </summary>
    public void OnLoginClick()
    {
        Debug.Log("START TIME : " + DateTime.Now.ToString("yyyyMMdd HH:mm:ss sss"));
        if (this.logging)
        {
            return;
        }
        if (Loading.IsAndroid && !LicencesToggle.isOn)
        {
            MessageBox.ShowAgreeMessageBox("登录前请务必阅读以下用户服务协议和隐私政策，同意并登录请点击“√”。", () =>
            {
                login.GetComponent<Login>().LicencesToggle.isOn = true;
                _onLogin();
            }, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);

            return;
        }
        _onLogin();
    }

    /// <summary>
    /// Validates the raw field text in order: account empty, account over 15 characters, password
    /// empty, password outside 6-15 characters. For example, a 5-character password is rejected and
    /// a 15-character one passes. Trimming happens only later in LoginAnsyc, so the account checks
    /// see any surrounding spaces.
    /// </summary>
    private void _onLogin()
    {
        if (accountInput.text == "")
        {
            MessageBox.ShowMessageBox("请输入账号", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        if (accountInput.text.Length > 15)
        {
            MessageBox.ShowMessageBox("账号长度必须在15位以内", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        if (passwordInput.text == "")
        {
            MessageBox.ShowMessageBox("请输入密码", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        if (passwordInput.text.Length < 6 || passwordInput.text.Length > 15)
        {
            MessageBox.ShowMessageBox("密码长度在6到15位", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        StartCoroutine(LoginAnsyc());
    }

    /// <summary>
    /// Logs out from whichever page is current: the old target becomes the source and login becomes
    /// the target. For example, from the game list (toState 3), this invokes StateGrid[3,1].
    /// </summary>
    public void OnLogoutClick()
    {
        fromState = toState;
        toState = 1;
        SetState();
    }

    public void OnQuitClick()
    {
        Application.Quit();
    }

    /// <summary>
    /// 显示密码开关
    /// </summary>
    public void OnToggleClickShowPassword()
    {
        // Switches the field between plain and masked display, then calls Select to put focus back
        // on the password field.
        if (ShowPassword.isOn)
        {
            passwordInput.inputType = InputField.InputType.Standard;
        }
        else
        {
            passwordInput.inputType = InputField.InputType.Password;
        }
        passwordInput.Select();
    }    
    
    /// <summary>
    /// 切换普通视功能训练
    /// </summary>
    public void TrainTypeChange0()
    {
        // Passes 0 as the stage to OnTrainTypeButtonClick. The joystick nodes call these wrappers
        // out of order: node 7 calls TrainTypeChange3, node 8 calls 4, node 9 calls 0, node 10
        // calls 1 and node 11 calls 2.
        OnTrainTypeButtonClick(0);
    }
    /// <summary>
    /// 切换视幅游戏训练
    /// </summary>
    public void TrainTypeChange1()
    {
        OnTrainTypeButtonClick(1);
    }
    /// <summary>
    /// 切换调节功能训练
    /// </summary>
    public void TrainTypeChange2()
    {
        OnTrainTypeButtonClick(2);
    }
    /// <summary>
    /// 切换注视视标训练
    /// </summary>
    public void TrainTypeChange3()
    {
        OnTrainTypeButtonClick(3);
    }
    /// <summary>
    /// 切换扫视视标训练
    /// </summary>
    public void TrainTypeChange4()
    {
        OnTrainTypeButtonClick(4);
    }

    /// <summary>
    /// The pointer-down variants change the train type only while eye tracking is in use; normal
    /// clicks go through the TrainTypeChange methods.
    /// </summary>
    public void OnPointerDown_TrainTypeChange0()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(0);
        }
    }

    public void OnPointerDown_TrainTypeChange1()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(1);
        }
    }

    public void OnPointerDown_TrainTypeChange2()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(2);
        }
    }

    public void OnPointerDown_TrainTypeChange3()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(3);
        }
    }

    public void OnPointerDown_TrainTypeChange4()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(4);
        }
    }

    public void OnPointEnterBtnStartTrain()
    {
        // The language key "cn" selects the Chinese hover sprite; any other key selects the
        // English one.
        if (TipsController.curr_words_key == "cn")
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrainEnter;
        }
        else
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrainEnter_En;
        }
    }

    /// <summary>
    /// Restores the non-hover sprite, choosing the language by the same "cn" test as the enter
    /// handler.
    /// </summary>
    public void OnPointExitBtnStartTrain()
    {
        if (TipsController.curr_words_key == "cn")
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrain;
        }
        else
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrain_En;
        }
    }

    /// <summary>
    /// Waits for the device-bind check to finish, then shows the activation dialog with
    /// Loading.ActiveInfo and Loading.ExpireInfo.
    /// </summary>
    public IEnumerator ShowActiveInfo()
    {
        yield return BLL.checkDeviceBind();
        MessageBox.ShowActiveInfo(new MessageBoxParam0()
        {
            boxUnit = 2,
            msg = "设备已激活",
            onOKClick = null,
            onCloseClick = null,
            style = MessageBox.Style.OK,
            lavel = MessageBox.MessageLavel.None
        }, Loading.ActiveInfo, Loading.ExpireInfo);
    }

    IEnumerator LoginAnsyc()
    {
        // Waiting one frame before the guard matters. Two coroutines started in the same frame
        // both passed OnLoginClick's check, but after this yield the first sets logging and the
        // second sees it and exits.
        yield return null;

        if (logging)
        {
            yield break;
        }
        logging = true;
        time = 5;
        txtLoginTimer.text = string.Empty;
        // The button shows the in-progress sprite until one of the exit branches below restores
        // SpriteLogin.
        this.signIn.GetComponent<Image>().sprite = SpriteLogging;
        email = this.accountInput.text.Trim();
        password = this.passwordInput.text;

        LogManager.Instance.SetUserID(email);
        Hashtable keyValuesPost = new Hashtable();
        keyValuesPost.Add("email", email);
        // Only the 32-character hex MD5 of the password is sent. The plain text stays in the
        // password field for the optional save below.
        keyValuesPost.Add("password", MD5Encrypt32(password));
        keyValuesPost.Add("model", ApplicationManager.model);
        keyValuesPost.Add("sysInfo", InitGetJson(email));
        yield return HTTPAPI.POST($"login_20240220", JSON.jsonEncode(keyValuesPost));

        // On a transport error, only the button state is restored; no message is shown here.
        if (HTTPAPI.ERROR_STATE == 1)
        {
            logging = false;
            this.signIn.GetComponent<Image>().sprite = SpriteLogin;
            yield break;
        }
        else
        {

            Hashtable message = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
            string code = HashTool.RandHash(message, "code").ToString();
            string msg = HashTool.RandHash(message, "msg").ToString();
            // Only the code "10000" takes the success branch. Any other code shows the server's
            // msg as a warning and re-enables the button.
            if (code == "10000")
            {
                try
                {

                    // With Remember Password on, the account and password are saved as typed; with
                    // it off, both keys are deleted. Either way the two toggle states are saved
                    // for from0to1 to restore.
                    if (this.RememberPassword.isOn)
                    {
                        PlayerPrefs.SetString("BSYAccount", email);
                        PlayerPrefs.SetString("BSYPassword", password);
                    }
                    else
                    {
                        PlayerPrefs.DeleteKey("BSYAccount");
                        PlayerPrefs.DeleteKey("BSYPassword");
                    }
                    PlayerPrefs.SetString("BSYRememberPassword", this.RememberPassword.isOn.ToString());
                    PlayerPrefs.SetString("BSYShowPassword", this.ShowPassword.isOn.ToString());
                    PlayerPrefs.SetString("IsAgreeLicense", "true");
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }

                Hashtable Content = HashTool.ObjAsHashtable(HashTool.RandHash(message, "content"));

                int haveCaseInfo = Convert.ToInt32(HashTool.RandHash(Content, "haveCaseInfo").ToString());
                int haveTreatPlan = Convert.ToInt32(HashTool.RandHash(Content, "haveTreatPlan").ToString());
                string available = HashTool.RandHash(Content, "available").ToString();

                // These counters are written before the gating checks below, so GameParam holds
                // the new values even when the login is then refused.
                GameParam.loginCount = Convert.ToInt32(HashTool.RandHash(Content, "loginCount"));
                GameParam.userCount = Convert.ToInt32(HashTool.RandHash(Content, "expirationDays"));


                GameParam.todayFinishCount = Convert.ToInt32(HashTool.RandHash(Content, "todayFinishCount"));
                GameParam.maxPalyCount = Convert.ToInt32(HashTool.RandHash(Content, "maxPalyCount"));

                // 可用性判断
                if (available == "0")
                {
                    MessageBox.ShowMessageBox("提示：账号已停用,无法训练,请联系训练师", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
                    logging = false;
                    this.signIn.GetComponent<Image>().sprite = SpriteLogin;
                    yield break;
                }

                if (haveCaseInfo == 0)
                {
                    MessageBox.ShowMessageBox("提示：没有病例,无法训练,请联系训练师！", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
                    logging = false;
                    this.signIn.GetComponent<Image>().sprite = SpriteLogin;
                    yield break;
                }

                if (haveTreatPlan == 0)
                {
                    MessageBox.ShowMessageBox("提示：没有训练方案,无法训练,请联系训练师！", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
                    logging = false;
                    this.signIn.GetComponent<Image>().sprite = SpriteLogin;
                    yield break;
                }

                AccountInfo.LoginToken = HashTool.RandHash(Content, "token").ToString();
                AccountInfo.id = Convert.ToInt32(HashTool.RandHash(Content, "userId"));

                Hashtable user = HashTool.RandHash(Content, "user") as Hashtable;
                AccountInfo.Account = HashTool.RandHash(user, "email").ToString();
                AccountInfo.Name = HashTool.RandHash(user, "userName").ToString();
                AccountInfo.sex = Convert.ToInt32(HashTool.RandHash(user, "sex"));
                AccountInfo.age = Convert.ToInt32(HashTool.RandHash(user, "age"));
                // RandHashDefault supplies "" for optional user fields, so ToString never runs on
                // a missing value there. The fields read with RandHash are expected to be present.
                AccountInfo.id_number = HashTool.RandHashDefault(user, "idNumber", "").ToString();
                AccountInfo.address = HashTool.RandHashDefault(user, "address", "").ToString();
                AccountInfo.ImageUrl = HashTool.RandHash(user, "imgUrl").ToString();
                AccountInfo.userTypeContent = HashTool.RandHashDefault(user, "userTypeContent", "").ToString();

                GameParam.userLife = Convert.ToInt32(HashTool.RandHash(user, "applyLifelongUserStatus"));

                // Loads the plan list before the 1→2 transition, because from1to2 reads it through
                // SetCurrentStage and SetTrainTypeButton.
                BLL.updateTreatPlanList(HashTool.RandHash(Content, "treatPlanList") as ArrayList);

                TreatManager.IsLogin = true;

                logging = false;
                this.signIn.GetComponent<Image>().sprite = SpriteLogin;
                GameParam.ResetFlag();
                {
                    // Switches to the first lobby only after IsLogin is set and the button is
                    // reset.
                    fromState = 1;
                    toState = 2;
                    SetState();
                }
            }
            else
            {
                MessageBox.ShowMessageBox(TipsController.Text("警告：") + msg, null, null, MessageBox.Style.OK, MessageBox.MessageLavel.Warn);
                logging = false;
                this.signIn.GetComponent<Image>().sprite = SpriteLogin;
                yield break;
            }

        }
        yield break;
    }

    /// <summary>
    /// Returns the UTF-8 MD5 digest as lowercase hex, two digits per byte. For example, byte 0x0A
    /// becomes "0a", and the 16-byte digest always yields 32 characters.
    /// </summary>
    public string MD5Encrypt32(string password)
    {
        string pwd = password;
        string cl = "";
        //使用 MD5 创建 md5 对象
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        //加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择
        byte[] s = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(pwd));
        for (int i = 0; i < s.Length; i++)
        {
            // 加密结果"x2"结果为32位,"x3"结果为48位,"x4"结果为64位
            cl += s[i].ToString("x2");
        }
        return cl;
    }

    /// <summary>
    /// Today's quota is treatCount when maxPalyCount is 0, and otherwise the smaller of the two.
    /// For example, maxPalyCount 3 with treatCount 5 gives 3, so todayFinishCount 3 returns true
    /// and 2 returns false.
    /// </summary>
    private bool IsAllOverOn1to2()
    {


        int totalCount = 100;

        if (GameParam.maxPalyCount == 0)
        {
            totalCount = GameParam.treatCount;
        }
        else {
            totalCount = GameParam.maxPalyCount < GameParam.treatCount ? GameParam.maxPalyCount : GameParam.treatCount;
        }

        if (GameParam.todayFinishCount >= totalCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides all train-type buttons, shows the finished count with 100% and the quota, then offers
    /// only a dialog whose OK quits. The quota is computed the same way as in IsAllOverOn1to2.
    /// </summary>
    private void AllOverOn1to2()
    {
        for (int i = 0; i < trainTypeButton.childCount; i++)
        {
            trainTypeButton.GetChild(i).gameObject.SetActive(false);
        }
        int totalCount = 100;

        if (GameParam.maxPalyCount == 0)
        {
            totalCount = GameParam.treatCount;
        }
        else {
            totalCount = GameParam.maxPalyCount < GameParam.treatCount ? GameParam.maxPalyCount : GameParam.treatCount;
        }

        toDayfinishCount.text = string.Format(TipsController.Text("今日第{0}次训练"), GameParam.todayFinishCount);
        toDayProgress.text = TipsController.Text("本次完成100%");
        this.totalCount.text = string.Format(TipsController.Text("（共{0}次）"), totalCount);



        Timer.Hide();
        MessageBox.ShowMessageBox("今日训练已经完成，请点击确定，关闭软件。", () =>
        {
            Application.Quit();
        }, null, MessageBox.Style.OK, MessageBox.MessageLavel.Info);
    }

    /// <summary>
    /// Adds one to todayFinishCount for the session just ended. For example, with a quota of 3,
    /// todayFinishCount 2 gives 3 ≥ 3 and the day-done message, while 1 gives the rest message.
    /// Both dialogs quit on OK.
    /// </summary>
    private void AllOverOn4to2()
    {
        int totalCount = 100;

        if (GameParam.maxPalyCount == 0)
        {
            totalCount = GameParam.treatCount;
        }
        else
        {
            totalCount = GameParam.maxPalyCount < GameParam.treatCount ? GameParam.maxPalyCount : GameParam.treatCount;
        }
        for (int i = 0; i < trainTypeButton.childCount; i++)
        {
            trainTypeButton.GetChild(i).gameObject.SetActive(false);
        }
        toDayfinishCount.text = string.Format(TipsController.Text("今日第{0}次训练"), GameParam.todayFinishCount + 1);
        toDayProgress.text = TipsController.Text("本次完成100%");

        string msg = string.Empty;
        if (GameParam.todayFinishCount + 1 >= totalCount)
        {
            msg = "今日训练已经完成，请点击确定，关闭软件。";
        }
        else {
            msg = "本次训练已经完成，请休息15分钟，点击确定，关闭软件。";
        }

        Timer.Hide();
        MessageBox.ShowMessageBox(msg, () =>
        {
            Application.Quit();
        }, null, MessageBox.Style.OK, MessageBox.MessageLavel.Info);
    }

    /// <summary>
    /// Shows the number of the next session, todayFinishCount + 1. Above 3, the translated template
    /// is filled in. Up to 3, the whole literal is built first and used as the lookup key, so
    /// todayFinishCount 0 looks up "今日第1次训练". An empty quota text means maxPalyCount is 0.
    /// </summary>
    public void MiddleTip()
    {
        if (GameParam.todayFinishCount + 1 > 3)
        {
            toDayfinishCount.text = string.Format(TipsController.Text("今日第{0}次训练"), GameParam.todayFinishCount + 1);
        }
        else
        {
            toDayfinishCount.text = TipsController.Text("今日第" + (GameParam.todayFinishCount + 1) + "次训练");
        }

        if (GameParam.maxPalyCount == 0)
        {
            totalCount.text = "";
        }
        else
        {
            totalCount.text = string.Format(TipsController.Text("（共{0}次）"), GameParam.maxPalyCount);
        }
        SetTodayProgress();
        ReadDistance();
    }

    /// <summary>
    /// Progress is the completed time over the total planned time, with binocular plans counted
    /// twice. For example, one binocular plan with DurationTime 10 in LeftComplete with treatTime 4
    /// gives 10 + 6 = 16 out of 20, which is 80%. The int cast truncates, so 0.799 shows as 79.
    /// </summary>
    public void SetTodayProgress()
    {
        int allTime = 0;
        int completeTime = 0;

        foreach (TreatManager.TreatPlan plan in TreatManager.treatPlanLists)
        {
            allTime += plan.DurationTime;
            if (plan.trainEyeType == "右眼+左眼")
            {
                allTime += plan.DurationTime;//双眼视时间加倍
            }
        }

        foreach (TreatManager.TreatPlan plan in TreatManager.treatPlanLists)
        {
            if (plan.trainEyeType == "右眼+左眼")
            {
                if (plan.eyeCompletedStatus == (int)TreatManager.EyeCompletedStatus.NoComplete)
                {

                    if (plan.treatTime <= 0 && !plan.completed)
                    {
                        completeTime = completeTime;
                    }
                    else {
                        // plan.treatTime 为剩余时间
                        completeTime += (plan.DurationTime - plan.treatTime);
                    }
                }
                else if (plan.eyeCompletedStatus == (int)TreatManager.EyeCompletedStatus.LeftComplete)
                {//右眼未训练
                    completeTime += plan.DurationTime;
                    if (plan.treatTime > 0)
                    {
                        completeTime += (plan.DurationTime - plan.treatTime);
                    }

                }
                else
                {//两眼均训练
                    completeTime += plan.DurationTime;
                    completeTime += plan.DurationTime;
                }

            }
            else if (plan.treatTime <= 0 && !plan.completed)
            {
                completeTime = completeTime;
            }
            else {
                completeTime += (plan.DurationTime - plan.treatTime);
            }
        }
        float v = (float)completeTime / (float)allTime;
        string s = TipsController.Text("本次完成{0}%");
        toDayProgress.text = string.Format(s, ((int)(v * 100)).ToString());
    }

    /// <summary>
    /// Maps the stored CheckDistance setting, which defaults to "2", to centimetres: 0→60, 1→50,
    /// 2→40, 3→30, and any other number →40. Text that is not a number also shows 40 cm.
    /// </summary>
    public void ReadDistance()
    {
        string D = Edata.GetData("CheckDistance", "2");
        int td = 0;
        if (int.TryParse(D, out td))
        {
            string s = "";
            switch (td)
            {
                case 0:
                    s = "60";
                    break;
                case 1:
                    s = "50";
                    break;
                case 2:
                    s = "40";
                    break;
                case 3:
                    s = "30";
                    break;
                default:
                    s = "40";
                    break;

            }
            text_distance.text = TipsController.Text("注：训练距离" + s + "cm");
        }
        else
        {
            text_distance.text = TipsController.Text("注：训练距离40cm");
        }


    }

    /// <summary>
    /// Serializes the device fields from SystemInfo into indented JSON for the login's sysInfo
    /// field. Any exception is logged and "{}" is returned, so the login request is still sent.
    /// </summary>
    public static string InitGetJson(string userId)
    {
        try
        {
            UserSystem userSystem = new UserSystem
            {
                userID = userId,
                deviceModel = SystemInfo.deviceModel,
                deviceName = SystemInfo.deviceName,
                deviceType = SystemInfo.deviceType.ToString(),
                deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier,
                systemMemorySize = SystemInfo.systemMemorySize.ToString(),
                operatingSystem = SystemInfo.operatingSystem
            };
            return Newtonsoft.Json.JsonConvert.SerializeObject(userSystem, Newtonsoft.Json.Formatting.Indented);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
            return "{}";
        }

    }

    /// <summary>
    /// 设置摇杆输入映射，每帧都能获取摇杆输入，但要求处在映射中才会传播事件去执行；事件本身也是每帧执行
    /// </summary>
    private void InitJoyStickMap()
    {
        // Each node pairs a handler with the GameObject it highlights. Node 12 and the train-type
        // nodes 7-11 are created without an object.
        var topPart = top.GetComponent<Top>();

        // 0
        joystickMapActions[12] = JoystickMapAction.Init(onEnter: MainScene._Instance.OnLoginClick);
        joystickMapActions[0] = JoystickMapAction.Init(onEnter: MainScene._Instance.OnLogoutClick, obj: topPart.btnLogout);
        joystickMapActions[1] = JoystickMapAction.Init(onEnter: topPart.btnNoticClick, obj: topPart.btnNotice);
        joystickMapActions[2] = JoystickMapAction.Init(onEnter: topPart.btnWebClick, obj: topPart.btnWeb);
        joystickMapActions[3] = JoystickMapAction.Init(onEnter: topPart.btnHelpClick, obj: topPart.btnHelp);
        joystickMapActions[4] = JoystickMapAction.Init(onEnter: topPart.btnSetttingClick, obj: topPart.btnSetting);
        joystickMapActions[5] = JoystickMapAction.Init(onEnter: topPart.btnQuitClick, obj: topPart.btnClose);
        // 6
        joystickMapActions[6] = JoystickMapAction.Init(onEnter: OnGoTrainClick, obj: btnGoTrain);
        // 7 - 11
        joystickMapActions[7] = JoystickMapAction.Init(onDown: TrainTypeChange3);
        joystickMapActions[8] = JoystickMapAction.Init(onDown: TrainTypeChange4);
        joystickMapActions[9] = JoystickMapAction.Init(onDown: TrainTypeChange0);
        joystickMapActions[10] = JoystickMapAction.Init(onDown: TrainTypeChange1);
        joystickMapActions[11] = JoystickMapAction.Init(onDown: TrainTypeChange2);
        // 13 - 14
        joystickMapActions[13] = JoystickMapAction.Init(onEnter: lobby2.BtnLeftDown, obj: lobby2.btnLeft.gameObject);
        joystickMapActions[14] = JoystickMapAction.Init(onEnter: lobby2.BtnRightDown, obj: lobby2.btnRight.gameObject);
        // 13 - 14 UP
        joystickMapActions[13].OnAUp = lobby2.BtnLeftUp;
        joystickMapActions[14].OnAUp = lobby2.BtnRightUp;
    }

    /// <summary>
    /// Deselects the current node before rebuilding, then links the graph for toState 1, 2 or 3.
    /// For 0 and 4, nothing is linked after the deselect. Exceptions are logged so that a missing
    /// UI reference does not abort the calling transition.
    /// </summary>
    private void LinekJoyStickMap()
    {
        try
        {
            if (JoystickMapAction.currNode != null)
                JoystickMapAction.currNode.OnLost();
            if (toState == 1) LinekJoyStickMap_1();
            if (toState == 2) LinekJoyStickMap_2();
            if (toState == 3) LinekJoyStickMap_3();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
        Debug.Log("LinekJoyStickMap_" + toState);
    }

    /// <summary>
    /// On the login page the login node stands alone, with every direction cleared, so A always
    /// triggers OnLoginClick.
    /// </summary>
    private void LinekJoyStickMap_1()
    {
        joystickMapActions[12].up = null;
        joystickMapActions[12].down = null;
        joystickMapActions[12].left = null;
        joystickMapActions[12].right = null;
        JoystickMapAction.currNode = joystickMapActions[12];
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }

    /// <summary>
    /// Builds the first-lobby graph. The train-type nodes all point up to go-train and have no down
    /// link. They are chained left-to-right in the order of the active trainType0..4 objects,
    /// without wrapping; for example, if only trainType1 and trainType3 are active, the list is
    /// [8,10], with 8.right=10, 10.left=8 and both outer ends null.
    /// </summary>
    private void LinekJoyStickMap_2()
    {
        joystickMapActions[7].up = joystickMapActions[6];
        joystickMapActions[8].up = joystickMapActions[6];
        joystickMapActions[9].up = joystickMapActions[6];
        joystickMapActions[10].up = joystickMapActions[6];
        joystickMapActions[11].up = joystickMapActions[6];
        joystickMapActions[7].down = null;
        joystickMapActions[8].down = null;
        joystickMapActions[9].down = null;
        joystickMapActions[10].down = null;
        joystickMapActions[11].down = null;

        List<int> treatTypeIndex = new List<int>();
        if (trainType0.activeSelf) treatTypeIndex.Add(7);
        if (trainType1.activeSelf) treatTypeIndex.Add(8);
        if (trainType2.activeSelf) treatTypeIndex.Add(9);
        if (trainType3.activeSelf) treatTypeIndex.Add(10);
        if (trainType4.activeSelf) treatTypeIndex.Add(11);

        for (int i = 0; i < treatTypeIndex.Count; ++i)
        {
            if (i > 0)
            {
                joystickMapActions[treatTypeIndex[i]].left = joystickMapActions[treatTypeIndex[i - 1]];
            }
            else
            {
                joystickMapActions[treatTypeIndex[i]].left = null;
            }
            if (i < treatTypeIndex.Count - 1)
            {
                joystickMapActions[treatTypeIndex[i]].right = joystickMapActions[treatTypeIndex[i + 1]];
            }
            else
            {
                joystickMapActions[treatTypeIndex[i]].right = null;
            }
        }   
        if (treatTypeIndex.Count > 0) {
            joystickMapActions[6].down = joystickMapActions[treatTypeIndex[0]];
        }
        // The go-train node's up link defaults to top button 0 and becomes 2 for Office, whose top
        // row starts at the web button. Its down link is set only when some train type is visible;
        // otherwise the previous down link stays.
        joystickMapActions[6].up = joystickMapActions[0];
        joystickMapActions[6].left = null;
        joystickMapActions[6].right = null;
        if (Loading.softWareType == Loading.SoftWareType.Metaverse)
        {
            joystickMapActions[6].up = joystickMapActions[0];
        }
        else if (Loading.softWareType == Loading.SoftWareType.Office) 
        {
            joystickMapActions[6].up = joystickMapActions[2];
        }

        // The Metaverse top row runs 0-5 as a line with no wrap, and every button drops to
        // go-train. The Office row uses buttons 2-5 as a ring, so right from 5 returns to 2.
        if (Loading.softWareType == Loading.SoftWareType.Metaverse)
        {
            joystickMapActions[0].right = joystickMapActions[1];
            joystickMapActions[1].right = joystickMapActions[2];
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = null;

            joystickMapActions[0].left = null;
            joystickMapActions[1].left = joystickMapActions[0];
            joystickMapActions[2].left = joystickMapActions[1];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];

            joystickMapActions[0].down = joystickMapActions[6];
            joystickMapActions[1].down = joystickMapActions[6];
            joystickMapActions[2].down = joystickMapActions[6];
            joystickMapActions[3].down = joystickMapActions[6];
            joystickMapActions[4].down = joystickMapActions[6];
            joystickMapActions[5].down = joystickMapActions[6];

            joystickMapActions[0].up = null;
            joystickMapActions[1].up = null;
            joystickMapActions[2].up = null;
            joystickMapActions[3].up = null;
            joystickMapActions[4].up = null;
            joystickMapActions[5].up = null;
        }
        else if (Loading.softWareType == Loading.SoftWareType.Office)
        {
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = joystickMapActions[2];

            joystickMapActions[2].left = joystickMapActions[5];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];

            joystickMapActions[2].down = joystickMapActions[6];
            joystickMapActions[3].down = joystickMapActions[6];
            joystickMapActions[4].down = joystickMapActions[6];
            joystickMapActions[5].down = joystickMapActions[6];
        }

        // Starts on the first visible train type. With none visible, it starts on top button 0 for
        // Metaverse or 2 for Office. prevNode is cleared so that no stale node is deselected
        // later.
        if (treatTypeIndex.Count > 0)
        {
            JoystickMapAction.currNode = joystickMapActions[treatTypeIndex[0]];
        }
        else if(Loading.softWareType == Loading.SoftWareType.Metaverse)
        {
            JoystickMapAction.currNode = joystickMapActions[0];
        }
        else if (Loading.softWareType == Loading.SoftWareType.Office)
        {
            JoystickMapAction.currNode = joystickMapActions[2];
        }
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
        JoystickMapAction.prevNode = null;
    }

    /// <summary>
    /// Builds the game-list graph. A new node is created for each active game unit, and its
    /// SelectBox is resized to 450x450 at offset (24,-18). The game nodes are ringed left and
    /// right, each points up to a top button chosen by product and down to the left arrow, and the
    /// top row and the arrow pair are relinked around them.
    /// </summary>
    private void LinekJoyStickMap_3()
    {
        var appList = lobby2.CurrentGameList();

        // 非空应用节点 建图
        var enterNodes = new List<JoystickMapAction>();
        for (int i = 0; i < appList.Count; ++i)
        {
            var obj = appList[i].gameObject;
            if (obj.activeSelf)
            {
                var node = JoystickMapAction.Init(onEnter: obj.GetComponent<GameUnit>().btnEnterGameClick, obj: obj);
                enterNodes.Add(node);
                // 设置节点的mask
                RectTransform maskRect = node.obj.transform.Find("SelectBox").GetComponent<RectTransform>();
                maskRect.sizeDelta = new Vector2(450, 450);
                maskRect.anchoredPosition = new Vector2(24, -18);
            }
        }

        // 连接
        for (int i = 0; i < enterNodes.Count; ++i)
        {
            var currNode = enterNodes[i];

            // Up from a game goes to top button 0 for Metaverse, 2 for Office and 4 for TV; any
            // other type has no up link.
            if (Loading.softWareType == Loading.SoftWareType.Metaverse)
            {
                currNode.up = joystickMapActions[0];
            }
            else if (Loading.softWareType == Loading.SoftWareType.Office)
            {
                currNode.up = joystickMapActions[2];
            }
            else if (Loading.softWareType == Loading.SoftWareType.TV)
            {
                currNode.up = joystickMapActions[4];
            }
            else
            {
                currNode.up = null;
            }

            // 处理不同游戏数量下的导航
            if (enterNodes.Count == 1)
            {
                currNode.left = currNode;
                currNode.right = currNode;
            }
            else if (enterNodes.Count == 2)
            {
                if (i == 0)
                {
                    currNode.left = enterNodes[1];
                    currNode.right = enterNodes[1];
                }
                else
                {
                    currNode.left = enterNodes[0];
                    currNode.right = enterNodes[0];
                }
            }
            else
            {
                if (i == 0)
                {
                    currNode.left = enterNodes[enterNodes.Count - 1];
                    currNode.right = enterNodes[i+1];
                }
                else if (i == enterNodes.Count - 1)
                {
                    currNode.left = enterNodes[i-1]; 
                    currNode.right = enterNodes[0];
                }
                else
                {
                    currNode.left = enterNodes[i-1];
                    currNode.right = enterNodes[i+1];
                }

            }

            // Metaverse and Office games drop to the left arrow, node 13. TV games have no down
            // link, and other types keep the down link from node creation.
            if (Loading.softWareType == Loading.SoftWareType.Metaverse) 
            {
                currNode.down = joystickMapActions[13];
            }
            else if (Loading.softWareType == Loading.SoftWareType.Office)
            {
                currNode.down = joystickMapActions[13];
            }
            else if (Loading.softWareType == Loading.SoftWareType.TV)
            {
                currNode.down = null;
            }
        }

        // 顶部按钮导航
        if (Loading.softWareType == Loading.SoftWareType.Metaverse)
        {
            joystickMapActions[0].right = joystickMapActions[1];
            joystickMapActions[1].right = joystickMapActions[2];
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = null;

            joystickMapActions[0].left = null;
            joystickMapActions[1].left = joystickMapActions[0];
            joystickMapActions[2].left = joystickMapActions[1];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];

            joystickMapActions[0].up = null;
            joystickMapActions[1].up = null;
            joystickMapActions[2].up = null;
            joystickMapActions[3].up = null;
            joystickMapActions[4].up = null;
            joystickMapActions[5].up = null;

            if (enterNodes.Count > 0)
            {
                joystickMapActions[0].down = enterNodes[0];
                joystickMapActions[1].down = enterNodes[0];
                joystickMapActions[2].down = enterNodes[0];
                joystickMapActions[3].down = enterNodes[0];
                joystickMapActions[4].down = enterNodes[0];
                joystickMapActions[5].down = enterNodes[0];
            }
        }
        else if (Loading.softWareType == Loading.SoftWareType.Office)
        {
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = joystickMapActions[2];

            joystickMapActions[2].left = joystickMapActions[5];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];

            if (enterNodes.Count > 0)
            {
                joystickMapActions[2].down = enterNodes[0];
                joystickMapActions[3].down = enterNodes[0];
                joystickMapActions[4].down = enterNodes[0];
                joystickMapActions[5].down = enterNodes[0];
            }
        }
        else if (Loading.softWareType == Loading.SoftWareType.TV)
        {
            // On TV only buttons 4 and 5 take part. They swap with each other on left and right,
            // and both drop to the first game.
            joystickMapActions[4].left = joystickMapActions[5];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[4].up = null;
            joystickMapActions[4].down = enterNodes[0];

            joystickMapActions[5].left = joystickMapActions[4];
            joystickMapActions[5].right = joystickMapActions[4];
            joystickMapActions[5].up = null;
            joystickMapActions[5].down = enterNodes[0];
        }

        // 到应用节点 上下导航
        joystickMapActions[13].left = joystickMapActions[14];
        joystickMapActions[13].right = joystickMapActions[14];
        joystickMapActions[14].left = joystickMapActions[13];
        joystickMapActions[14].right = joystickMapActions[13];

        if (enterNodes.Count > 0)
        {
            joystickMapActions[13].up = enterNodes[0];
            joystickMapActions[14].up = enterNodes[0];
        }
        joystickMapActions[13].down = null;
        joystickMapActions[14].down = null;

        // 默认节点
        if (enterNodes.Count > 0)
        {
            JoystickMapAction.currNode = enterNodes[0];
        }
        else
        {
            JoystickMapAction.currNode = joystickMapActions[0];
        }
        if (JoystickMapAction.prevNode != null)
        {
            JoystickMapAction.prevNode.OnLost();
            JoystickMapAction.prevNode = null;
        }
        if (JoystickWatcher.IsUseJoySticks)
        {
            JoystickMapAction.currNode.OnSelect();
            JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
        }
    }

    /// <summary>
    /// Clears every JoystickWatcher callback, then routes the four directions to
    /// JoystickMapAction's handlers. X quits the application on the login page and uses the Top
    /// component's quit handler everywhere else, which is why toState must already hold the target
    /// page.
    /// </summary>
    private void ResetStick()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;
        // X 退出
        if (toState == 1)// 去登录页
        {
            JoystickWatcher.OnXDown = OnQuitClick;
        }
        else // 去大厅 和 去游戏
        {
            JoystickWatcher.OnXDown = top.GetComponent<Top>().btnQuitClick;

        }
    }
}

/*
 * Runs a stereo test as a state machine kept in the integer state: 1 instructions, 2 and 4 a
 * dialog before each phase, 3 the SanKai phase, 5 the JiHe phase, 6 results and a countdown out of
 * the scene. Each transition sets state and then calls the matching StateN method, which switches
 * dialogs and buttons and rebinds the joystick. In phases 3 and 5, RandArrow shows a randomly
 * turned arrow whose stereo offset grows 1.2 times per correct answer, and a wrong answer or a
 * skip moves on. State6 reports the last level answered correctly through TreatManager.
 */
using JALLERO.Stero;
using UnityEngine.UI;
using UnityEngine;
using EyeYogaV2.Engine;
using System.Collections;
using System.Text;

/// <summary> 散开度检测 </summary>
public class FusionCheck : MonoBehaviour
{
    public GameObject roleObj;
    public Text roleText;

    public GameObject dialogTips;
    public GameObject dialogChange;
    public GameObject dialogFinish;
    public GameObject mask;

    public AudioSource right;
    public AudioSource error;
    public AudioSource audioBG;

    public Text textVal;
    public Text textChangeType;
    public Text textRemian;
    public Text textResult;
    public Text textTips;

    public Button btnSkip;
    public Button btnUp;
    public Button btnDown;
    public Button btnLeft;
    public Button BtnRight;

    public GameObject btnBack;
    public GameObject btnReturn;
    public GameObject btnChange;
    public GameObject btnTips;

    public Image ImgMain;
    public SteroUI SteroArrow;
    public SteroUI SteroPanel;
    public SteroUI SteroBG;
    public Canvas Canvas2D;
    public Canvas CanvasUI;
    public Dropdown dropdown;

    /// <summary>
    /// Current step, 1 to 6. The handlers and Update branch on it, so each transition sets it
    /// before calling the matching StateN method.
    /// </summary>
    public int state;

    /// <summary>
    /// Correct direction of the arrow on screen, 0 to 3, drawn by RandArrow. Up is 0, left 1, down
    /// 2 and right 3, matching z rotations of 0, 90, 180 and 270 degrees.
    /// </summary>
    public int tempAnswer;

    /// <summary>
    /// Count of arrows shown in each phase, incremented by RandArrow.
    /// </summary>
    public int countArrow_SanKai;
    public int countArrow_JiHe;

    /// <summary>
    /// Current offset of each phase, and the offset of the level last answered correctly. State3
    /// resets all four to 4, and RandArrow saves the current value as Last before multiplying it by
    /// 1.2.
    /// </summary>
    public float offsetSanKai = 4;
    public float offsetSanKaiLast = 4;
    public float offsetJiHe = 4;
    public float offsetJiHeLast = 4;

    /// <summary>
    /// Degree values from TreatManager.PixToDegInFusion for the current and last correct offsets.
    /// The Last pair is what State6 reports.
    /// </summary>
    public float degSanKai;
    public float degSanKaiLast;
    public float degJiHe;
    public float degJiHeLast;

    /// <summary>
    /// Seconds left in the state 6 countdown. State2, State4 and State6 set it to 5, and Update
    /// decreases it.
    /// </summary>
    public float timeRemain = 5;

    /// <summary>
    /// Joystick nodes for the back and return buttons of the result dialog, linked to each other in
    /// ActiveJoyStick_State6.
    /// </summary>
    JoystickMapAction[] joystickMapActions = new JoystickMapAction[2];

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Node 0 restarts the test from state 1 through OnBackClick, and node 1 leaves the scene
        // through OnBackNowClick.
        joystickMapActions[0] = JoystickMapAction.Init(
           OnSelect: null,
           OnLost: null,
           OnADown: this.OnBackClick,
           obj: this.btnBack);
        joystickMapActions[1] = JoystickMapAction.Init(
            OnSelect: null,
            OnLost: null,
            OnADown: this.OnBackNowClick,
            obj: this.btnReturn
            );

        audioBG.volume = Edata.VolBGM();
        right.volume = Edata.VolSound();
        error.volume = Edata.VolSound();

        // Fills the dropdown with its single distance option and sets Edata.checkDistance_cm to
        // 40.
        FusionCheck.BuildDistanceOption(dropdown);

        // Sizes follow the screen height. On a 1080-pixel screen the panel is 540 by 540 and the
        // arrow is 432 by 432. The arrow sits 77 above its anchor, because 1080 / 14 is truncated
        // by integer division.
        this.SteroPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height / 2, Screen.height / 2);
        SteroArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Screen.height / 14);
        SteroArrow.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height / 2.5f, Screen.height / 2.5f);

        // The stereo settings are assigned first and then applied together by ApplyChange.
        SteroController.GameCanvas = Canvas2D;
        SteroController.steroType = 1;
        SteroController.scaleModeUI = CanvasScaler.ScaleMode.ConstantPixelSize;
        SteroController.ApplyChange();

    }
    void Start()
    {
        // State1 does not set state itself, so the step is set here first.
        state = 1;

        // The role object is only shown when SteroController.deviceType is 0.
        if (SteroController.deviceType == 0)
        {
            roleObj.SetActive(true);
        }

        else
        {
            roleObj.SetActive(false);
        }

        // Picks the glasses hint for SteroController.modelType 0 to 3. Any other value leaves
        // roleText as it was.
        switch (SteroController.modelType)
        {
            case 0:
                roleText.text = TipsController.Text("请佩戴<color=blue>右蓝</color><color=red>左红</color>3D眼镜");
                break;
            case 1:
                roleText.text = TipsController.Text("请佩戴<color=red>右红</color><color=blue>左蓝</color>3D眼镜");
                break;
            case 2:
                roleText.text = TipsController.Text("请佩戴<color=green>右绿</color><color=red>左红</color>3D眼镜");
                break;
            case 3:
                roleText.text = TipsController.Text("请佩戴<color=red>右红</color><color=green>左绿</color>3D眼镜");
                break;
        }

        State1();
    }

    // Update is called once per frame
    void Update()
    {
        // Countdown of step 6. The text shows whole seconds left, so from 5 it reads 4, 3, 2, 1.
        // Once timeRemain drops under 1, the scene ends through AllCheck when a full check run is
        // active, otherwise through TreatManager.BackToMain.
        if (state == 6)
        {
            timeRemain -= Time.deltaTime;
            if (AllCheck.enableAllCheck)
            {
                this.textRemian.text = ((int)timeRemain).ToString() + TipsController.Text("秒后进行下一项检测...");
                if (timeRemain < 1)
                {
                    AllCheck._ins.SceneFinish();
                }
            }
            else
            {
                this.textRemian.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");
                if (timeRemain < 1)
                {
                    TreatManager.BackToMain();
                }
            }
        }

        // Arrow keys answer only in phases 3 and 5, using the same direction codes as the
        // on-screen buttons. Answers are taken on key release, so one press gives one answer.
        if (state == 3 || state == 5)
        {
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                GetAnswer(tempAnswer == 0);
            }
            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                GetAnswer(tempAnswer == 2);
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                GetAnswer(tempAnswer == 1);
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                GetAnswer(tempAnswer == 3);
            }
        }
    }

    /// <summary>
    /// Step 1 shows the instructions dialog with the dropdown enabled. The shader vectors mirror
    /// each other: with offsetJiHe at 4 they are (-4, 50, 4, 50) and (4, 50, -4, 50). The current
    /// offsetJiHe is used, so after a restart through OnBackClick the grown value from the last run
    /// applies until State3 resets it.
    /// </summary>
    public void State1()
    {
        TipsController.Play("散开度检测");
        btnDisable();
        dialogTips.SetActive(true);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);
        dropdown.enabled = true;
        mask.SetActive(false);

        ImgMain.material.SetVector("_OffsetL", new Vector4(offsetJiHe - 8, 50, offsetJiHe, 50));
        ImgMain.material.SetVector("_OffsetR", new Vector4(-offsetJiHe + 8, 50, -offsetJiHe, 50));

        // The value shown here is a fixed number, not derived from the offsets.
        textVal.text = string.Format("{0}：{1:F2}△", TipsController.Text("集合度"), 1.6975);
        textTips.text = TipsController.Text("散开度检测");

        ActiveJoyStick_State1();
    }

    /// <summary>
    /// Step 2 is the dialog before the SanKai phase. A on the joystick continues through
    /// OnChangeTypeClick.
    /// </summary>
    public void State2()
    {
        TipsController.StopPlay();
        timeRemain = 5;
        btnDisable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);
        textChangeType.text = TipsController.Text("开始散开度测试");
        ActiveJoyStick_State2();
    }


    /// <summary>
    /// Step 3 resets every offset to 4 and every degree to 0 for both phases, since State5 resets
    /// nothing. It then shows the first arrow.
    /// </summary>
    public void State3()
    {

        TipsController.StopPlay();
        audioBG.Play();

        offsetSanKai = 4;
        offsetSanKaiLast = 4;
        offsetJiHe = 4;
        offsetJiHeLast = 4;
        degSanKai = 0;
        degSanKaiLast = 0;
        degJiHe = 0;
        degJiHeLast = 0;

        btnEnable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);
        RandArrow();

        ActiveJoyStick_State3();
    }

    /// <summary>
    /// Step 4 is the dialog between phases. The SanKai Last values are left untouched so State6 can
    /// report them.
    /// </summary>
    public void State4()
    {
        timeRemain = 5;
        TipsController.StopPlay();
        audioBG.Play();

        btnDisable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);
        textChangeType.text = TipsController.Text("开始集合度测试");
        TipsController.Play("集合度检测");

        ActiveJoyStick_State4();
    }

    /// <summary>
    /// The JiHe phase starts from the offset of 4 set in State3. The first RandArrow call raises it
    /// to 4.8.
    /// </summary>
    public void State5()
    {
        btnEnable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);
        RandArrow();
        ActiveJoyStick_State5();

    }

    /// <summary>
    /// Step 6 writes the result text and sends the summary to TreatManager.SetChackResult. It
    /// restarts the 5-second countdown that Update runs, and does not disable the answer buttons.
    /// </summary>
    public void State6()
    {
        timeRemain = 5;
        // Degrees are negated for display (as 0 - x, so that a 0° result shows as 0.00, not -0.00).
        // Divergence was computed from a positive offset and convergence from a stored sign, and
        // the results follow that convention.
        string sanKai = string.Format("{0}：{1:F2}°", TipsController.Text("散开度"), 0 - degSanKaiLast);
        string jiHe = string.Format("{0}：{1:F2}°", TipsController.Text("集合度"), 0 - degJiHeLast);
        textResult.text = sanKai + '\n' + jiHe;

        // Summary of four fields separated by semicolons: both last correct offsets, then both
        // degree values negated as on screen.
        StringBuilder material = new StringBuilder();
        material.Append($"集合距离:{offsetJiHeLast}");
        material.Append(";");
        material.Append($"散开距离:{offsetSanKaiLast}");
        material.Append(";");
        material.Append($"{TipsController.Text("散开度")}:{0 - degSanKaiLast:F2}°");
        material.Append(";");
        material.Append($"{TipsController.Text("集合度")}:{0 - degJiHeLast:F2}°");
        TreatManager.SetChackResult("正常", material.ToString(), "");

        dialogFinish.SetActive(true);
        TipsController.Play("检测完毕");
        ActiveJoyStick_State6();
    }

    /// <summary>
    /// Closing the instructions moves from step 1 to step 2. When the dialog was opened later
    /// through OnBarExplanClick, the same button only hides it.
    /// </summary>
    public void OnCloseExplanlClick()
    {
        if (state == 1)
        {
            state = 2;
            State2();
        }
        else
        {
            dialogTips.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves at once, without waiting for the countdown, along the same two routes as Update.
    /// </summary>
    public void OnBackNowClick()
    {
        if (AllCheck.enableAllCheck)
        {
            AllCheck._ins.SceneFinish();
        }
        else
        {
            TreatManager.BackToMain();
        }
    }

    /// <summary>
    /// Used by the dialogs of steps 2 and 4 to start the phase that follows. In any other step it
    /// does nothing.
    /// </summary>
    public void OnChangeTypeClick()
    {
        if (state == 2)
        {
            state = 3;
            State3();
        }
        else if (state == 4)
        {
            state = 5;
            State5();
        }
    }

    public void OnBarExplanClick()
    {
        dialogTips.SetActive(true);
    }

    /// <summary>
    /// Skipping ends the current phase as a wrong answer would, but without the error sound.
    /// </summary>
    public void OnBarSkipClick()
    {
        if (state == 3)
        {
            state = 4;
            State4();
        }
        else if (state == 5)
        {
            state = 6;
            State6();
        }

    }

    /// <summary>
    /// Stores the new distance choice, then recomputes and shows the degree of the current phase:
    /// SanKai before step 4, JiHe from step 4 on. It uses the same +8 offset and 1.75 display
    /// factor as RandArrow.
    /// </summary>
    public void OnDropdownChanged()
    {
        FusionCheck.OnDistanceOptionChanged(dropdown);

        if (state < 4)
        {
            degSanKai = TreatManager.PixToDegInFusion(offsetSanKai + 8);
            textVal.text = $"{TipsController.Text("散开度")}：{-degSanKai * 1.75f:F2}△";
        }
        else
        {
            degJiHe = TreatManager.PixToDegInFusion(offsetJiHe + 8);
            textVal.text = $"{TipsController.Text("集合度")}：{-degJiHe * 1.75f:F2}△";
        }
    }

    public void OnButtonUpClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 0);
        }
    }

    public void OnButtonDownClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 2);
        }
    }

    public void OnButtonLeftClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 1);
        }
    }

    public void OnButtonRightClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 3);
        }
    }

    public void OnBackClick()
    {
        state = 1;
        State1();
    }

    /// <summary>
    /// A correct answer plays the right sound, flashes the mask for 0.15 seconds and shows the
    /// next, larger arrow. A wrong one plays the error sound and ends the phase. The two ifs run in
    /// order, so step 3 only moves to step 4, because 4 fails the second test.
    /// </summary>
    public void GetAnswer(bool isRight)
    {
        if (isRight)
        {
            StartCoroutine(ShowRight());
            StartCoroutine(ShowMask());
            RandArrow();
        }
        else
        {
            StartCoroutine(ShowError());
            if (state == 3)
            {
                state = 4;
                State4();
            }
            if (state == 5)
            {
                state = 6;
                State6();
            }
        }
    }

    /// <summary> 产生新的箭头 </summary>
    public void RandArrow()
    {
        // SanKai saves the current level as Last before growing it, so Last holds the level last
        // answered correctly, or the start values 4 and 0 if the first arrow is missed. From 4,
        // the shown offsets run 4.8, 5.76, 6.912. Background and panel get offset + 8 and the
        // arrow gets offset, so they stay 8 apart.
        if (state == 3)
        {
            countArrow_SanKai++;
            offsetSanKaiLast = offsetSanKai;
            degSanKaiLast = degSanKai;
            offsetSanKai *= 1.2f;

            degSanKai = TreatManager.PixToDegInFusion(offsetSanKai + 8);

            SteroBG.offset = offsetSanKai + 8;
            this.SteroPanel.offset = offsetSanKai + 8;
            SteroArrow.offset = offsetSanKai;
            textVal.text = string.Format("{0}：{1:F2}△", TipsController.Text("散开度"), -degSanKai * 1.75f);
        }
        // JiHe mirrors SanKai with negated offsets: background and panel at -offsetJiHe, and the
        // arrow 8 further at -offsetJiHe - 8. Its degree is still computed from offsetJiHe + 8.
        if (state == 5)
        {
            countArrow_JiHe++;
            offsetJiHeLast = offsetJiHe;
            degJiHeLast = degJiHe;
            offsetJiHe *= 1.2f;

            degJiHe = TreatManager.PixToDegInFusion(offsetJiHe + 8);

            SteroBG.offset = -offsetJiHe;
            this.SteroPanel.offset = -offsetJiHe;
            SteroArrow.offset = -offsetJiHe - 8;
            textVal.text = string.Format("{0}：{1:F2}△", TipsController.Text("集合度"), -degJiHe * 1.75f);
        }
        // The int overload of Random.Range excludes its upper bound, so the direction is 0 to 3,
        // turned in 90-degree steps about z.
        tempAnswer = Random.Range(0, 4);

        this.SteroArrow.transform.eulerAngles = new Vector3(0, 0, tempAnswer * 90);
    }

    #region 界面切换功能

    /// <summary>
    /// Toggles the enabled flag of the Button components. State3 and State5 enable them, while
    /// State1, State2 and State4 disable them.
    /// </summary>
    public void btnEnable()
    {
        this.btnSkip.enabled = true;
        this.btnUp.enabled = true;
        this.btnDown.enabled = true;
        this.btnLeft.enabled = true;
        this.BtnRight.enabled = true;
    }

    public void btnDisable()
    {
        this.btnSkip.enabled = false;
        this.btnUp.enabled = false;
        this.btnDown.enabled = false;
        this.btnLeft.enabled = false;
        this.BtnRight.enabled = false;
    }

    /// <summary>
    /// Each coroutine shows its object, waits, then hides it. GetAnswer starts them without
    /// waiting, so quick answers can overlap them.
    /// </summary>
    public IEnumerator ShowMask()
    {
        mask.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        mask.SetActive(false);
    }

    public IEnumerator ShowRight()
    {
        right.gameObject.SetActive(true);
        right.Play();
        yield return new WaitForSeconds(0.60f);
        right.gameObject.SetActive(false);
    }

    public IEnumerator ShowError()
    {
        error.gameObject.SetActive(true);
        error.Play();
        yield return new WaitForSeconds(0.60f);
        error.gameObject.SetActive(false);
    }

    #endregion

    #region JoystickMap

    /// <summary>
    /// Every step clears all joystick callbacks first, so only the bindings set here remain.
    /// </summary>
    public void ActiveJoyStick_State1()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnCloseExplanlClick;
    }
    public void ActiveJoyStick_State2()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnChangeTypeClick;
    }

    /// <summary>
    /// Phases 3 and 5 share one binding: the directions answer and X skips the phase.
    /// </summary>
    public void ActiveJoyStick_State3()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = OnButtonLeftClick;
        JoystickWatcher.OnRight = OnButtonRightClick;
        JoystickWatcher.OnUp = OnButtonUpClick;
        JoystickWatcher.OnDown = OnButtonDownClick;
        JoystickWatcher.OnXDown = OnBarSkipClick;
    }

    public void ActiveJoyStick_State4()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnChangeTypeClick;
    }

    public void ActiveJoyStick_State5()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = OnButtonLeftClick;
        JoystickWatcher.OnRight = OnButtonRightClick;
        JoystickWatcher.OnUp = OnButtonUpClick;
        JoystickWatcher.OnDown = OnButtonDownClick;
        JoystickWatcher.OnXDown = OnBarSkipClick;
    }

    /// <summary>
    /// The node that had focus, if any, is told it lost it. The two nodes are linked so left and
    /// right both switch between them. Node 0, the back button, is selected, and A is bound to its
    /// action.
    /// </summary>
    public void ActiveJoyStick_State6()
    {
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost.Invoke();
        }
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;
        joystickMapActions[0].left = joystickMapActions[1];
        joystickMapActions[0].right = joystickMapActions[1];
        joystickMapActions[1].left = joystickMapActions[0];
        joystickMapActions[1].right = joystickMapActions[0];

        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[0];
        JoystickMapAction.currNode.OnSelect.Invoke();
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }

    #endregion

    /// <summary>
    /// Offers a single option, so the index stays 0. The distance is set to 40 cm directly rather
    /// than taken from the table in OnDistanceOptionChanged.
    /// </summary>
    public static float BuildDistanceOption(Dropdown dropdown)
    {
        dropdown.ClearOptions();
        dropdown.options.Add(new Dropdown.OptionData() { text = "检测距离40CM" });
        dropdown.value = 0;

        var to = 40;
        Edata.checkDistance_cm = to;
        return to;
    }

    /// <summary>
    /// Maps the dropdown index to a distance: 0 is 60, 1 is 50, 2 is 40, 3 is 30, 4 is -1, and any
    /// other index is 40. The index is also saved under CheckDistance.
    /// </summary>
    public static float OnDistanceOptionChanged(Dropdown dropdown)
    {
        float to;
        switch (dropdown.value)
        {
            case 0: to = 60; break;
            case 1: to = 50; break;
            case 2: to = 40; break;
            case 3: to = 30; break;
            case 4: to = -1; break;
            default: to = 40; break;
        }
        Edata.checkDistance_cm = to;
        Edata.SetData("CheckDistance", dropdown.value.ToString());
        return to;
    }
}

/*
 * Runs a stereo-vision test as a three-step flow kept in state. In step 1 the instructions dialog
 * is shown. In step 2 a rotated arrow is drawn over a stereo background, and answers come from
 * on-screen buttons, arrow keys or a joystick. In step 3 the result is shown and a countdown runs
 * before the scene is left. Each correct answer moves the arrow's offset 0.5 toward the
 * background's offset and records the last passed level. A wrong answer, the skip button or
 * reaching the display limit ends the test. Each StateN method rebinds the joystick callbacks, so
 * a step is entered through those methods, not only by setting state.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 检眼-立体视
/// </summary>
public class StereopsisCheck : MonoBehaviour
{
    public GameObject roleObj;
    public Text roleText;// 提示 无角色时使用

    public GameObject dialogTips;
    public GameObject dialogFinish;
    public GameObject mask;
    public AudioSource right;
    public AudioSource error;
    public AudioSource audioBG;

    public Text textRemian;
    public Text textVal;
    public Text textResult;
    public Button btnSkip;
    public Button btnUp;
    public Button btnDown;
    public Button btnLeft;
    public Button BtnRight;

    public GameObject btnBack;
    public GameObject btnReturn;
    public GameObject btnChange;
    public GameObject btnTips;

    public Dropdown dropdown;
    public EyeYogaV2.Bahaviour.RandomPoint randomPoint;
    public CanvasScaler canvasScaler;

    /// <summary>
    /// Current step: 1 instructions, 2 testing, 3 finished. Update and every answer handler check
    /// it, so it is set before the matching StateN method is called.
    /// </summary>
    public int state = 0;
    /// <summary>
    /// Direction of the arrow on screen: 0 up, 1 left, 2 down, 3 right, matching the keys and
    /// buttons that test against it. RandArrow sets it and rotates the arrow by tempAnswer * 90
    /// degrees.
    /// </summary>
    public int tempAnswer;
    /// <summary>
    /// Seconds left in the step-3 countdown; State1 resets it to 5.
    /// </summary>
    public float timeRemain;

    public SteroUI steroUIBG;
    public SteroUI steroUIArrow;
    public Canvas canvas2D;
    /// <summary>
    /// offsetLast and humiaoLast keep the offset and its converted value from the last correct
    /// answer, and State3 reports them.
    /// </summary>
    private float offset;
    private float offsetLast;
    /// <summary>
    /// Value of offset against OFFSET_BG converted by TreatManager.UnitToDegInStero, shown in
    /// textVal.
    /// </summary>
    private float humiao;
    private float humiaoLast;

    /// <summary>
    /// Starting from -10 with the background at -6, eight correct answers bring the arrow to -6,
    /// where RandArrow ends the test.
    /// </summary>
    public static float OFFSET_START = -10; // 第一个e的初始偏移量
    public static float OFFSET_BG = -6;
    public static float OFFSET_DPI = 96;    // 系统设置的DPI
    public static float DISTANCE = 40;      // 和屏幕的距离

    /// <summary>
    /// Two joystick navigation nodes used only in step 3: index 0 drives btnBack, which restarts at
    /// step 1, and index 1 drives btnReturn, which leaves the scene.
    /// </summary>
    private JoystickMapAction[] joystickMapActions = new JoystickMapAction[2];

    private void Awake()
    {
        FusionCheck.BuildDistanceOption(dropdown);
        TreatManager.arrow_MiaoInfo.PD = 5;
        TreatManager.bg_MiaoInfo.PD = 5;
        timeRemain = 5;
        offset = OFFSET_START;
        offsetLast = 0;
        joystickMapActions[0] = JoystickMapAction.Init(null, null, OnBackClick, btnBack);
        joystickMapActions[1] = JoystickMapAction.Init(null, null, OnBackNowClick, btnReturn);

        audioBG.volume = Edata.VolBGM();
        error.volume = Edata.VolSound();
        right.volume = Edata.VolSound();
        // Makes the arrow square at 60% of the screen height, e.g. 648 by 648 on a screen 1080
        // pixels high.
        steroUIArrow.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height * 0.6f, Screen.height * 0.6f);


        // These stereo settings are applied together by ApplyChange, so all of them are set before
        // that call.
        SteroController.scaleModeUI = CanvasScaler.ScaleMode.ConstantPixelSize;
        SteroController.steroType = 3;// 始终显示3D
        SteroController.GameCanvas = canvas2D;
        SteroController.ApplyChange();
    }

    private void Start()
    {
        humiao = TreatManager.UnitToDegInStero(OFFSET_START, OFFSET_BG);
        textVal.text = TreatManager.DegToStringInStero(humiao);
        // Shows the role object only when deviceType is 0.
        roleObj.SetActive(SteroController.deviceType == 0);

        // Picks the glasses hint by modelType; values outside 0-3 leave roleText unchanged.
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
            default:
                break;
        }

        // state is set before State1 so that the A-button handler bound there starts the test.
        state = 1;
        State1();
    }

    // 使用键盘方向键
    private void Update()
    {
        // Arrow keys use the same direction mapping as the on-screen buttons; inside GetAnswer, a
        // wrong key moves state to 3.
        if (state == 2)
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


        // The shown number is truncated, so it reads 4 down to 1, and the scene is left once less
        // than one second remains.
        if (state == 3)
        {
            timeRemain -= Time.deltaTime;
            // In an all-checks run the scene reports completion to AllCheck instead of returning
            // to the main menu.
            if (AllCheck.enableAllCheck)
            {
                textRemian.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");
                if (timeRemain < 1f)
                {
                    AllCheck._ins.SceneFinish();
                }
            }
            else
            {
                textRemian.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");
                if (timeRemain < 1f)
                {
                    TreatManager.BackToMain();
                }
            }
        }
    }

    /// <summary>
    /// 弹出提示
    /// </summary>
    public void State1()
    {
        // Resets every value the test changes, so a restart from the back button begins again at
        // OFFSET_START with no passed level.
        TreatManager.arrow_MiaoInfo.PD = 5;
        TreatManager.bg_MiaoInfo.PD = 5;
        timeRemain = 5;
        offset = OFFSET_START;
        offsetLast = 0;
        humiaoLast = 0f;
        steroUIBG.offset = OFFSET_BG;
        steroUIArrow.offset = offset;
        humiao = TreatManager.UnitToDegInStero(offset, OFFSET_BG);
        textVal.text = TreatManager.DegToStringInStero(humiao);
        // Answer buttons stay disabled while the instructions dialog is shown.
        btnDisable();
        TipsController.Play("立体视检测");
        dialogTips.SetActive(true);
        dialogFinish.SetActive(false);

        ActiveJoyStick_State1();
    }

    /// <summary>
    /// 检测中
    /// </summary>
    public void State2()
    {
        dialogTips.SetActive(false);
        dialogFinish.SetActive(false);
        audioBG.Play();
        btnEnable();
        // Draws the first arrow; ShowMask covers the swap for 0.15 s.
        RandArrow();

        ActiveJoyStick_State2();
    }

    /// <summary>
    /// 检测完成
    /// </summary>
    public void State3()
    {
        btnDisable();

        // offset is still OFFSET_START only if no answer was correct, so the result is reported as
        // absent with zero values.
        if (offset == OFFSET_START)
        {
            textResult.text = string.Format("{0}：{1}", TipsController.Text("立体视"), TipsController.Text("不存在"));
            TreatManager.SetChackResult("正常", string.Format("视差:0;视差:0"), "");
        }
        else
        {
            textResult.text = string.Format("{0}：{1:F2}″", TipsController.Text("视差"), humiaoLast);
            // The stored result negates the offset: a last passed offset of -7.5 is recorded as
            // 7.50.
            TreatManager.SetChackResult("正常", string.Format("视差:{0:F2};视差:{1:F2}″", -offsetLast, humiaoLast), "");
        }
        dialogFinish.SetActive(true);
        TipsController.Play("检测完毕");

        ActiveJoyStick_State3();
    }

    // [治疗提示窗口]-[按钮]-取消
    public void OnCloseExplanlClick()
    {
        // At the start this begins the test. If the dialog was reopened mid-test through
        // OnBarExplanClick, it only hides the dialog.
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

    // [治疗提示窗口]-[按钮]-弹出
    public void OnBarExplanClick()
    {
        dialogTips.SetActive(true);
    }

    // [治疗中窗口]-[按钮]-跳过
    public void OnBarSkipClick()
    {
        if (state == 2)
        {
            state = 3;
            State3();
        }
    }

    // [设置框]-[下拉列表]-视距设置
    public void OnDropdownChanged()
    {
        // After the distance option is applied, the current offset is converted again so that
        // textVal shows the value for the new setting.
        FusionCheck.OnDistanceOptionChanged(dropdown);
        humiao = TreatManager.UnitToDegInStero(offset, OFFSET_BG);
        textVal.text = TreatManager.DegToStringInStero(humiao);
    }

    // [治疗中窗口]-[按钮]-UP
    public void OnButtonUpClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 0);
        }
    }

    // [治疗中窗口]-[按钮]-DOWN
    public void OnButtonDownClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 2);
        }
    }

    // [治疗中窗口]-[按钮]-LEFT
    public void OnButtonLeftClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 1);
        }
    }

    // [治疗中窗口]-[按钮]-RIGHT
    public void OnButtonRightClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 3);
        }
    }
    // [治疗中窗口]-[按钮]-返回
    public void OnBackClick()
    {
        // Back restarts the whole test from the instructions, discarding progress.
        state = 1;
        State1();
    }

    // 交互逻辑
    public void GetAnswer(bool isRight)
    {
        // A correct answer stores the current level as passed. It then steps offset by 0.5 toward
        // OFFSET_BG and draws the next arrow.
        if (isRight)
        {
            humiaoLast = humiao;
            offsetLast = offset;
            offset += 0.5f;
            // RandArrow runs with the offset already stepped, so its range check sees the new
            // level.
            RandArrow();
            humiao = TreatManager.UnitToDegInStero(offset, OFFSET_BG);
            // textVal is left unchanged once |offset| is less than 0.5 above |OFFSET_BG|. At -6.5
            // the difference is 0.5 and the value is shown; at -6.0 it is 0 and the display stays.
            if (Mathf.Abs(offset) - Mathf.Abs(OFFSET_BG) < 0.5)
            {
                // do nothing
            }
            else
            {
                textVal.text = TreatManager.DegToStringInStero(humiao);
            }
            StartCoroutine(ShowRight());
        }
        else
        {
            // A wrong answer ends the test only during testing; ShowError plays in any step.
            if (state == 2)
            {
                state = 3;
                State3();
            }
            StartCoroutine(ShowError());
        }
    }

    //随机显示箭头
    public void RandArrow()
    {
        StartCoroutine(ShowMask());
        steroUIBG.offset = OFFSET_BG;
        steroUIArrow.offset = offset;
        // Random.Range with int bounds excludes 4, giving 0-3. A draw equal to the previous
        // direction is stepped down by one, wrapping 0 to 3, so two arrows in a row never point
        // the same way.
        int chars = Random.Range(0, 4);
        if (chars == tempAnswer)
        {
            if (chars == 0)
            {
                tempAnswer = 3;
            }
            else
            {
                tempAnswer = chars - 1;
            }
        }
        else
        {
            tempAnswer = chars;
        }
        steroUIArrow.transform.eulerAngles = new Vector3(0, 0, tempAnswer * 90);

        // At the display limit a message box is shown, and its OK runs OnBarSkipClick, ending the
        // test with the last passed level.
        if (Mathf.Abs(offset) - Mathf.Abs(OFFSET_BG) < 0.5)
        {
            MessageBox.ShowMessageBox("已超出当前显示器的显示范围，检测自动结束", new UnityEngine.Events.UnityAction(OnBarSkipClick), null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
        }
    }

    // 开启中间按钮的交互
    public void btnEnable()
    {
        // Disabling the Button components, not their objects, keeps the buttons visible but blocks
        // clicks.
        btnSkip.enabled = true;
        btnUp.enabled = true;
        btnDown.enabled = true;
        btnLeft.enabled = true;
        BtnRight.enabled = true;
    }

    // 关闭中间按钮的交互
    public void btnDisable()
    {
        btnSkip.enabled = false;
        btnUp.enabled = false;
        btnDown.enabled = false;
        btnLeft.enabled = false;
        BtnRight.enabled = false;
    }

    // [治疗中窗口]-显示遮罩
    public IEnumerator ShowMask()
    {
        // Flashes the mask for 0.15 s each time a new arrow is drawn.
        mask.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        mask.SetActive(false);
    }

    // [治疗中窗口]-显示正确的图标
    public IEnumerator ShowRight()
    {
        // The feedback object is the AudioSource's own GameObject, shown for 0.6 s while its sound
        // plays.
        right.gameObject.SetActive(true);
        right.Play();
        yield return new WaitForSeconds(0.6f);
        right.gameObject.SetActive(false);
    }

    // [治疗中窗口]-显示错误的图标
    public IEnumerator ShowError()
    {
        // Same pattern as ShowRight, for the error feedback.
        error.gameObject.SetActive(true);
        error.Play();
        yield return new WaitForSeconds(0.6f);
        error.gameObject.SetActive(false);
    }

    // closeExplane
    public void ActiveJoyStick_State1()
    {
        // Clears all joystick bindings first so that no step-2 handlers remain; only A is bound,
        // and it starts the test.
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnCloseExplanlClick;
    }

    // skip up down left right
    public void ActiveJoyStick_State2()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = OnButtonLeftClick;
        JoystickWatcher.OnRight = OnButtonRightClick;
        JoystickWatcher.OnUp = OnButtonUpClick;
        JoystickWatcher.OnDown = OnButtonDownClick;
        // X jumps to the result, like the skip button.
        JoystickWatcher.OnXDown = OnBarSkipClick;
    }

    // 上下左右切换选项
    public void ActiveJoyStick_State3()
    {
        // Deselects any node focused earlier before the two-node ring is built.
        if (JoystickMapAction.currNode != null)
            JoystickMapAction.currNode.OnLost();
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;
        // Links the two nodes both ways, so left and right each toggle between btnBack and
        // btnReturn.
        joystickMapActions[0].left = joystickMapActions[1];
        joystickMapActions[0].right = joystickMapActions[1];
        joystickMapActions[1].left = joystickMapActions[0];
        joystickMapActions[1].right = joystickMapActions[0];
        JoystickMapAction.prevNode = null;
        // Focus starts on btnBack, and A is bound to that node's OnADown.
        JoystickMapAction.currNode = joystickMapActions[0];
        JoystickMapAction.currNode.OnSelect();
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;

    }
}

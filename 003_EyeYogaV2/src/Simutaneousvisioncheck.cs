/*
 * Runs a two-part stereo vision check driven by the integer `state`, with a 2D canvas split
 * between left-eye and right-eye content through SteroUI sides. The first part shows four circles
 * split between the two eyes and asks how many balls are seen. Answering 2 or 3 starts a hammer
 * game in which targets are shown to one eye at a contrast that rises with each hit. Answering 4
 * or 5 goes straight to a timed result screen, which may then lead into the alignment part. In the
 * alignment part the user moves a cross shown to one eye onto a circle shown to the other, and the
 * offset becomes Eso/Exo and Hyper/Hypo angle values. Update dispatches per-frame work by state,
 * and each entry method rewires the static JoystickWatcher handlers for that state.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using JALLERO.Stero;

public class Simutaneousvisioncheck : MonoBehaviour
{
    public Canvas CanvasUI;
    public Canvas Canvas2D;
    public CanvasScaler Scaler;

    //界面
    public Text txtFinish;
    public Text txtRemain;
    public Text txtDialogTips;
    public Text txtDialogChange;
    public Text txtLeft;
    public Button btnShuoMing;
    public Button btnSure;
    public GameObject boomObj;
    public GameObject bgUI;
    /// <summary>
    /// Eight navigation nodes: 0–3 wrap the four answer buttons of state 1, 4–5 the back/return
    /// pair of states 3 and 6, 6 the dialog-change button of state 4, and 7 the tips button. Their
    /// left/right links are rebuilt by the ActiveJoyStick_* methods each time a state is entered.
    /// </summary>
    private JoystickMapAction[] joystickMapActions = new JoystickMapAction[8];
    /// <summary>
    /// 0 until Start picks an entry point, 1 ball question, 2 hammer game, 3 first-part result, 4
    /// alignment intro, 5 alignment, 6 alignment result. Update only acts on 2, 3, 5 and 6; 1 and 4
    /// wait for button events.
    /// </summary>
    public int state = 0;
    private string result;
    private string result_db;
    private string result_po;
    /// <summary>
    /// Cooldown between hits in seconds. StartGame sets it to 0 so the first click counts,
    /// HitByMouse resets it to 0.2 and HitByTracer to 2.
    /// </summary>
    private float clickTime=0.2f;
    /// <summary>
    /// Idle timeout of the game in seconds. A mouse hit resets it to 20 and a tracer hit to 10, and
    /// reaching 0 ends the game as a suppression result.
    /// </summary>
    private float backTime=20f;
    AudioSource hit;
    AudioSource loss;
    /// <summary>
    /// Read only by State3Update, and only when AllCheck.enableAllCheck is false: true sends the
    /// countdown into state 4, false back to the main scene.
    /// </summary>
    private bool isGoToState4 = false;
    /// <summary>
    /// 0 leaves the cross idle, 1 makes State5Update move it with the input, and 2 freezes it after
    /// OnSureClick.
    /// </summary>
    private int selectState = 0;
    /// <summary>
    /// Taken from the dropdown through FusionCheck; the value -1 selects the default scaling branch
    /// in State6.
    /// </summary>
    private float distance;

    //状态2
    private float speed_hammer = 500f;
    /// <summary>
    /// Countdown for the result screens of states 3 and 6, reset to 5 on entering each.
    /// </summary>
    public float timeRemain;
    public bool gameRuning = false;
    public string yiZhiEye;
    public string anotherEye;
    /// <summary>
    /// Contrast written by Generate to the SteroColor side not named in yiZhiEye: for example,
    /// LeftAlpha when yiZhiEye is 右眼. It starts at 0.2 and rises by GameParam.sameTimeVal on each
    /// hit. alpha_last holds the value that was shown for the target just hit, and this is the
    /// contrast that gets reported.
    /// </summary>
    public float alpha = 0.2f;
    public float alpha_last = 0.2f;

    //状态4
    public Dropdown dropdown;
    public GameObject btnBack;
    public GameObject btnReturn;
    public GameObject btnChange;
    public GameObject btnTips;
    public GameObject step4CircleUI;
    public GameObject stepHitMouseUI;
    public GameObject stepEyePositionUI;
    public GameObject step4Circle;
    public GameObject stepHitMouse;
    public GameObject stepEyePosition;
    public GameObject btnCircle2;
    public GameObject btnCircle3;
    public GameObject btnCircle4;
    public GameObject btnCircle5;
    public GameObject circle1;
    public GameObject circle2;
    public GameObject circle3;
    public GameObject circle4;
    public RectTransform cursor;

    //状态5
    public GameObject circle;
    public GameObject cross;
    public GameObject eyePositionCheck;
    public GameObject dialogTips;
    public GameObject dialogChange;
    public GameObject dialogFinish;
    /// <summary>
    /// Joystick speed of the cross in canvas units per second; speed_hammer moves the hammer cursor
    /// in screen pixels instead.
    /// </summary>
    private float speed_aim = 200f;
    private float cursor_x;
    private float cursor_y;
    private float cross_x;
    private float cross_y;
    /// <summary>
    /// Seconds the eye-tracer mode lets the cross follow the gaze before State5Update confirms on
    /// its own; ActiveTracer_State5 sets it to 5 and clears t_eyepos_curr.
    /// </summary>
    private float t_eyepos;
    private float t_eyepos_curr;
    /// <summary>
    /// Incremented by every StartGame, so a Generate coroutine left from an earlier game sees a
    /// round mismatch and stops instead of spawning alongside the new one.
    /// </summary>
    private int generateRound = 0;



    void Awake()
    {
        //按键事件注册（从左到右从上往下）
        joystickMapActions[0] = JoystickMapAction.Init(null, null, State1_2Click, btnCircle2);
        joystickMapActions[1] = JoystickMapAction.Init(null, null, State1_3Click, btnCircle3);
        joystickMapActions[2] = JoystickMapAction.Init(null, null, State1_4Click, btnCircle4);
        joystickMapActions[3] = JoystickMapAction.Init(null, null, State1_5Click, btnCircle5);
        joystickMapActions[4] = JoystickMapAction.Init(null, null, OnBackClick, btnBack);
        joystickMapActions[5] = JoystickMapAction.Init(null, null, NowBackClick, btnReturn);
        joystickMapActions[6] = JoystickMapAction.Init(null, null, OnDialogChangeClick, btnChange);
        joystickMapActions[7] = JoystickMapAction.Init(null, null, OnDialogTipsClick, btnTips);
        
        // The hammer cursor starts at the centre of the reference resolution; for example,
        // 1920×1080 gives (960, 540) in screen pixels.
        cursor_x = Scaler.referenceResolution.x / 2;
        cursor_y = Scaler.referenceResolution.y / 2;

        distance = FusionCheck.BuildDistanceOption(dropdown);

        SteroController.steroType = 2;
        SteroController.GameCanvas = Canvas2D;
    }

    void Start()
    {
        state = 0;
        gameRuning = false;

        timeRemain = 5;

        alpha = 0.2f;
        alpha_last = 0.2f;

        clickTime = 0.2f;
        backTime = 20;
        // stepHitMouse must carry at least two AudioSources: the first is used as the hit sound
        // and the second as the miss sound.
        AudioSource[] AudioSources = stepHitMouse.GetComponents<AudioSource>();
        hit = AudioSources[0];
        loss = AudioSources[1];

        // Volumes are stored as strings with "0" as the default, so a stored value that
        // float.Parse cannot read throws here.
        transform.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        hit.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        loss.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));

        // The scene name picks the entry point. In eyepositioncheck the first-part results are
        // blanked so that State6 reports only the position. Any other scene leaves state at 0,
        // where Update does nothing.
        if (SceneManager.currentSceneInfo.sceneName == "simultaneousvisioncheck")
        {
            state = 1;
            State1();
        }
        if (SceneManager.currentSceneInfo.sceneName == "eyepositioncheck"){
            result = "";
            result_db = "";
            state = 4;
            State4();
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (state == 2)
        {
            State2Update();
        }
        if (state == 3)
        {
            State3Update();
        }
        if (state == 5)
        {
            State5Update();
        }
        if (state == 6)
        {
            State6Update();
        }
    }





    //状态1开始
    public void State1()
    {
        //语音
        txtLeft.text = TipsController.Text("图中共有几个球?");
        // Plays the spoken version of the question shown in txtLeft.
        TipsController.Play("图中共有几个球");
        
        ActiveJoyStick_State1();

        step4CircleUI.SetActive(true);
        stepHitMouseUI.SetActive(false);
        stepEyePositionUI.SetActive(false);
        step4Circle.SetActive(true);
        stepHitMouse.SetActive(false);
        stepEyePosition.SetActive(false);
        dialogFinish.SetActive(false);
        bgUI.SetActive(true);

        // Two left entries, one right and one both, drawn without replacement, so every circle
        // gets exactly one side in a random order. For example, index 2 gives circle1 right, and
        // the list then becomes left, left, both for the next three draws.
        var steroSideList = new List<SteroSide>() {
            SteroSide.left,
            SteroSide.left,
            SteroSide.right,
            SteroSide.both
        };

        int index = Random.Range(0, 4);
        circle1.GetComponent<SteroUI>().steroSide = steroSideList[index];
        steroSideList.RemoveAt(index);

        index = Random.Range(0, 3);
        circle2.GetComponent<SteroUI>().steroSide = steroSideList[index];
        steroSideList.RemoveAt(index);

        index = Random.Range(0, 2);
        circle3.GetComponent<SteroUI>().steroSide = steroSideList[index];
        steroSideList.RemoveAt(index);

        circle4.GetComponent<SteroUI>().steroSide = steroSideList[0];
        
        // Applied once, after all four sides are assigned.
        SteroController.ApplyChange();
    }

    public void State2()
    {
        step4CircleUI.SetActive(false);
        stepHitMouseUI.SetActive(true);
        stepEyePositionUI.SetActive(false);
        step4Circle.SetActive(false);
        stepHitMouse.SetActive(true);
        stepEyePosition.SetActive(false);
        dialogFinish.SetActive(false);

        TipsController.Play("请用锤子敲打从洞里弹出的小地鼠");

        // Clears every joystick handler so the sticks only move the hammer cursor, which
        // State2Update reads directly.
        JoystickWatcher.RemovAllAction();

        StartGame();
    }

    public void State3()
    {
        Cursor.visible = true;

        // Only a game that just ended records a result here; answers 4 and 5 store their own
        // result before calling this with gameRuning false.
        if (gameRuning)
        {
            gameRuning = false;
            // The exact comparison works because HitYes clamps alpha_last to exactly 1 when it
            // reaches the top.
            if (alpha_last == 1)
            {
                result = "正常";
                result_db = "对比度:1";
            }
            else
            {
                result = yiZhiEye + "被抑制";
                // Rounds to two decimals for the report, so 0.6000001 becomes "0.6".
                result_db = "对比度:" + (Mathf.RoundToInt(alpha_last * 100) / 100f).ToString();
            }
            TreatManager.SetChackResult(result, result_db, "");
        }

        timeRemain = 5;
        
        dialogFinish.SetActive(true);

        ActiveJoyStick_State36();
        ActiveTracer_State3();
    }

    public void State4()
    {
        step4CircleUI.SetActive(false);
        stepHitMouseUI.SetActive(false);
        stepEyePositionUI.SetActive(true);
        step4Circle.SetActive(false);
        stepHitMouse.SetActive(false);
        stepEyePosition.SetActive(true);
        dialogChange.SetActive(true);
        dialogTips.SetActive(false);
        dialogFinish.SetActive(false);

        txtLeft.text = TipsController.Text("请将十字拖动到圆圈中并对齐");
        TipsController.Play("现在开始知觉眼位检测，请将十字拖动到圆圈中并对齐");

        if (BVEyeTracer.IsUseEyeTracering)
        {
            txtDialogChange.text = TipsController.Text("现在开始知觉眼位检测，请在6秒钟内将十字拖动到圆圈中并对齐");
        }
        else
        {
            txtDialogChange.text = TipsController.Text("现在开始知觉眼位检测，请将十字拖动到圆圈中并对齐");
        }
        txtDialogTips.text = TipsController.Text("请将十字拖动到圆圈中并对齐");

        // These controls stay disabled while the intro dialog is open; State5 enables them again.
        btnShuoMing.enabled = false;
        btnSure.enabled = false;
        dropdown.enabled = false;
        
        // The circle is drawn for one eye and the cross for the other, so aligning them needs both
        // eyes' images.
        circle.GetComponent<SteroUI>().steroSide = SteroSide.right;
        cross.GetComponent<SteroUI>().steroSide = SteroSide.left;

        ActiveJoyStick_State4();
    }

    public void State5()
    {
        bgUI.SetActive(true);
        dialogChange.SetActive(false);
        btnShuoMing.enabled = true;
        btnSure.enabled = true;
        dropdown.enabled = true;

        // Each coordinate gets a random sign and an integer magnitude of 150–499 for x and 150–299
        // for y (the upper bound of Random.Range is excluded), so the cross never starts within
        // 150 units of the centre on either axis.
        int i = Random.Range(0, 2);
        int j = Random.Range(0, 2);
        if (i == 0)
        {
            cross_x = Random.Range(150, 500);
        }
        else
        {
            cross_x = Random.Range(150, 500) * -1;
        }
        if (j == 0)
        {
            cross_y = Random.Range(150, 300);
        }
        else
        {
            cross_y = Random.Range(150, 300) * -1;
        }
        cross.GetComponent<RectTransform>().anchoredPosition = new Vector2(cross_x, cross_y);

        // Joystick and tracer users have nothing to press on the cross, so it starts following
        // their input at once; mouse users select it with OnCrossPoinerDown or OnCrossClick.
        if (JoystickWatcher.IsUseJoySticks || BVEyeTracer.IsUseEyeTracering)
        {
            selectState = 1;
        }

        ActiveJoyStick_State5();
        ActiveTracer_State5();
    }

    public void State6()
    {
        Cursor.visible = true;
        
        //计算
        RectTransform c = CanvasUI.GetComponent<RectTransform>();
        Vector2 posXY1 = cross.GetComponent<RectTransform>().anchoredPosition;
        Vector2 posXY0 = new Vector2(0, 0);
        float x = 0;
        float exoNum = 0;
        float hyperNum = 0;
        // The horizontal offset from the centre goes from canvas units to screen pixels
        // (Screen.width / canvas width), then to centimetres (Screen.dpi / 2.54 pixels per cm).
        // For example, 200 units on a 1920-wide canvas and a 1920-pixel screen at 96 dpi gives 200
        // / 37.8 ≈ 5.29.
        x = System.Math.Abs(posXY1.x - posXY0.x) * (Screen.width / c.sizeDelta.x) / (Screen.dpi / 2.54f);
        float d = 0;
        // The default branch scales x by 27.4545 and uses d = 600; otherwise the dropdown distance
        // is used unscaled. The angle in degrees is multiplied by 1.75. With 5.29, this gives x ≈
        // 145.2 and atan(145.2 / 600) ≈ 13.61°, which becomes about 23.81.
        if (distance == -1)
        {
            x *= 27.4545f;
            d = 600f;
        }
        else
        {
            d = distance;
        }
        exoNum = Mathf.Atan2(x, d) * (180 / Mathf.PI) * 1.75f;
        // The vertical offset uses the screen and canvas heights but reuses the d chosen above.
        x = System.Math.Abs(posXY1.y - posXY0.y) * (Screen.height / c.sizeDelta.y) / (Screen.dpi / 2.54f);
        if (distance == -1)
        {
            x *= 27.4545f;
        }
        hyperNum = Mathf.Atan2(x, d) * (180 / Mathf.PI) * 1.75f;

        var resutl_po_sb = new StringBuilder();

        // Left of centre is labelled Eso and anything else Exo, including exactly 0; above centre
        // is Hyper, else Hypo. This gives strings such as "Exo 23.81△,Hypo 4.10△".
        if (posXY1.x < posXY0.x)
        {
            resutl_po_sb.Append("Eso ");
        }
        else
        {
            resutl_po_sb.Append("Exo ");
        }
        resutl_po_sb.AppendFormat("{0:F2}", exoNum);
        resutl_po_sb.Append("△");
        resutl_po_sb.Append(",");
        if (posXY1.y > posXY0.y)
        {
            resutl_po_sb.Append("Hyper ");
        }
        else
        {
            resutl_po_sb.Append("Hypo ");
        }
        resutl_po_sb.AppendFormat("{0:F2}", hyperNum);
        resutl_po_sb.Append("△");
        var resutl_po = resutl_po_sb.ToString();

        timeRemain = 5;

        // Sends the first part's result and contrast together with this position, so both checks
        // arrive in one report.
        TreatManager.SetChackResult(result, result_db, resutl_po);

        txtFinish.text = resutl_po;

        dialogFinish.SetActive(true);

        TipsController.Play("检测完毕");

        ActiveJoyStick_State36();
        ActiveTracer_State6();
    }

    public void State2Update()
    {
        if (gameRuning)
        {
            // Joystick input nudges the cursor each frame; the stick's Y value is negated while
            // the d-pad's V is not. Tracer and mouse instead set the position outright in screen
            // pixels.
            if (JoystickWatcher.IsUseJoySticks)
            {
                if (JoystickWatcher.IsHandingX)
                {
                    cursor_x += (speed_hammer * Time.deltaTime * JoystickWatcher.XValue);
                }
                if (JoystickWatcher.IsHandingY)
                {
                    cursor_y += (-speed_hammer * Time.deltaTime * JoystickWatcher.YValue);
                }
                if (JoystickWatcher.HValue != 0)
                {
                    cursor_x += (speed_hammer * Time.deltaTime * JoystickWatcher.HValue);
                }
                if (JoystickWatcher.VValue != 0)
                {
                    cursor_y += (speed_hammer * Time.deltaTime * JoystickWatcher.VValue);
                }
            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {
                cursor_x = BVEyeTracer.tracerX;
                cursor_y = BVEyeTracer.tracerY;
            }
            else
            {
                cursor_x = Input.mousePosition.x;
                cursor_y = Input.mousePosition.y;
            }
            // Converts to world space and drops z so the cursor stays on the 2D plane.
            Vector3 real = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(cursor_x, cursor_y, 0f));
            cursor.transform.position = new Vector3(real.x, real.y, 0);

            // A click counts only once the cooldown has run out. In tracer mode HitByTracer runs
            // every frame with its own 2-second timer, and otherwise the cooldown keeps counting
            // down.
            if ((Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0)) && clickTime <= 0)
            {
                HitByMouse();
            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {
                HitByTracer();
            }
            else
            {
                clickTime -= Time.deltaTime;
            }
        }
        if (gameRuning)
        {
            // The game ends as suppressed when nothing is hit in time. The text reports alpha_last
            // as a percentage, so 0.6 shows as "60".
            backTime -= Time.deltaTime;
            if (backTime <= 0)
            {
                txtFinish.text = TipsController.Text(yiZhiEye + "被抑制,") + TipsController.Text(anotherEye) + TipsController.Text("对比度") + (Mathf.RoundToInt(alpha_last * 100)).ToString() + TipsController.Text("%可脱抑制");

                state = 3;
                State3();
            }
        }
    }

    public void State3Update()
    {
        timeRemain -= Time.deltaTime;
        // The priority is the AllCheck chain first, then the alignment check, then the main scene.
        // (int) truncates, so 4.7 shows "4", and the switch happens once the remaining time drops
        // below 1.
        if (AllCheck.enableAllCheck)
        {
            txtRemain.text = ((int)timeRemain).ToString() + TipsController.Text("秒后进行下一项检测...");

            if (timeRemain < 1)
            {
                AllCheck._ins.SceneFinish();
            }
        }
        else if (isGoToState4)
        {
            txtRemain.text = string.Format(TipsController.Text("{0}秒后开始知觉眼位检测"), ((int)timeRemain).ToString());

            if (timeRemain < 1)
            {
                state = 4;
                State4();
            }
        }
        else
        {
            txtRemain.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");

            if (timeRemain < 1)
            {
                SceneManager.BackToMain();
            }
        }
    }

    public void State5Update()
    {
        if (selectState == 1)
        {
            // The cross is positioned relative to the canvas centre, so the screen-to-canvas
            // results below subtract half the canvas size.
            CanvasScaler cs = GetComponent<CanvasScaler>();
            RectTransform c = CanvasUI.GetComponent<RectTransform>();
            float x = 0;
            float y = 0;
            // Joystick movement is added to the current position, while the tracer and mouse map
            // the screen point straight onto the canvas.
            if (JoystickWatcher.IsUseJoySticks)
            {
                if (JoystickWatcher.IsHandingX)
                {
                    x += (speed_aim * Time.deltaTime * JoystickWatcher.XValue);
                }
                if (JoystickWatcher.IsHandingY)
                {
                    y += (-speed_aim * Time.deltaTime * JoystickWatcher.YValue);
                }
                if (JoystickWatcher.HValue != 0)
                {
                    x += (speed_aim * Time.deltaTime * JoystickWatcher.HValue);
                }
                if (JoystickWatcher.VValue != 0)
                {
                    y += (speed_aim * Time.deltaTime * JoystickWatcher.VValue);
                }

                RectTransform rt = cross.GetComponent<RectTransform>();
                Vector2 pos = rt.anchoredPosition;
                rt.anchoredPosition = new Vector2(pos.x + x, pos.y + y);
            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {
                x = BVEyeTracer.tracerX / Screen.width * c.sizeDelta.x;
                y = BVEyeTracer.tracerY / Screen.height * c.sizeDelta.y;

                RectTransform rt = cross.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(x - c.sizeDelta.x / 2, y - c.sizeDelta.y / 2);

                // The tracer has no button, so the check confirms itself after t_eyepos seconds of
                // following the gaze.
                if (t_eyepos_curr >= t_eyepos)
                {
                    OnSureClick();
                }
                else
                {
                    t_eyepos_curr += Time.deltaTime;
                }
            }
            else
            {
                // Mouse positions are clamped to 100 units from each side, 150 from the bottom and
                // 261 from the top. For example, on a 1920×1080 canvas the bottom-left screen
                // corner clamps to (100, 150), which is anchored at (-860, -390).
                x = Input.mousePosition.x / Screen.width * c.sizeDelta.x;
                y = Input.mousePosition.y / Screen.height * c.sizeDelta.y;

                if (x < 100)
                {
                    x = 100;
                }
                else if (x > c.sizeDelta.x - 100)
                {
                    x = c.sizeDelta.x - 100;
                }

                if (y < 150)
                {
                    y = 150;
                }
                else if (y > c.sizeDelta.y - 261)
                {
                    y = c.sizeDelta.y - 261;
                }

                RectTransform rt = cross.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(x - c.sizeDelta.x / 2, y - c.sizeDelta.y / 2);
            }
        }
    }

    /// <summary>
    /// Same countdown as State3Update without the alignment branch, since the alignment part is
    /// already done here.
    /// </summary>
    public void State6Update()
    {
        timeRemain -= Time.deltaTime;
        if (AllCheck.enableAllCheck)
        {
            txtRemain.text = string.Format(TipsController.Text("{0}秒后进行下一项检测..."), ((int)timeRemain).ToString());

            if (timeRemain < 1)
            {
                AllCheck._ins.SceneFinish();
            }
        }
        else
        {
            txtRemain.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");

            if (timeRemain < 1)
            {
                SceneManager.BackToMain();
            }
        }
    }


    //button事件
    public void State1_2Click()
    {
        // The answer "2" names 右眼 as yiZhiEye, resets the contrast to 0.2 and clears isGoToState4,
        // so the result countdown after the game leads away from the alignment check.
        yiZhiEye = "右眼";
        anotherEye = "左眼";
        alpha = 0.2f;
        alpha_last = 0.2f;
        isGoToState4 = false;
        state = 2;
        State2();
    }
    public void State1_3Click()
    {
        yiZhiEye = "左眼";
        anotherEye = "右眼";
        alpha = 0.2f;
        alpha_last = 0.2f;
        isGoToState4 = false;
        state = 2;
        State2();
    }
    /// <summary>
    /// The answer "4" records 正常 at contrast 1 without playing the game. When Loading.softWareType
    /// is 3 the alignment check is skipped.
    /// </summary>
    public void State1_4Click()
    {
        result = "正常";
        result_db = "对比度:1";
        TreatManager.SetChackResult(result, result_db, "");
        txtFinish.text = TipsController.Text("正常");

        if (Loading.softWareType == 3)
        {
            isGoToState4 = false;
        }
        else
        {
            isGoToState4 = true;
        }
        state = 3;
        State3();
    }
    /// <summary>
    /// The answer "5" records 斜视 with the same routing as State1_4Click.
    /// </summary>
    public void State1_5Click()
    {
        result = "斜视";
        result_db = "对比度:1";
        TreatManager.SetChackResult(result, result_db, "");
        txtFinish.text = TipsController.Text("斜视");

        if (Loading.softWareType == 3)
        {
            isGoToState4 = false;
        }
        else
        {
            isGoToState4 = true;
        }
        state = 3;
        State3();
    }
    /// <summary>
    /// Leaves at once: to the next check in an AllCheck chain, otherwise to the main scene.
    /// </summary>
    public void NowBackClick()
    {
        TipsController.Play("检测完毕");

        if (AllCheck.enableAllCheck)
        {
            AllCheck._ins.SceneFinish();
            return;
        }

        SceneManager.BackToMain();
    }
    /// <summary>
    /// Toggles dragging between 0 and 1; once OnSureClick has set 2, clicks do nothing.
    /// </summary>
    public void OnCrossClick()
    {
        if (selectState == 0)
        {
            selectState = 1;
        }
        else if (selectState == 1)
        {
            selectState = 0;
            Debug.Log(cross.GetComponent<RectTransform>().anchoredPosition);
        }
    }
    public void OnCrossPoinerDown()
    {
        selectState = 1;
    }
    public void OnCrossPointerUp()
    {
        selectState = 0;
    }
    /// <summary>
    /// Setting 2 stops State5Update from moving the cross before State6 reads its position. The
    /// joystick A button and the tracer timer call this too.
    /// </summary>
    public void OnSureClick()
    {
        selectState = 2;
        state = 6;
        State6();
    }
    public void OnDropdownChange()
    {
        FusionCheck.OnDistanceOptionChanged(dropdown);
    }
    /// <summary>
    /// The voice plays only when the dialog is being opened, not when it closes.
    /// </summary>
    public void OnShuoMingClick()
    {
        if (!dialogTips.activeSelf)
        {
            TipsController.Play("请将十字拖动到圆圈中并对齐");
        }

        dialogTips.SetActive(!dialogTips.activeSelf);
    }
    public void OnDialogTipsClick()
    {
        dialogTips.SetActive(false);
    }
    /// <summary>
    /// Only acts in state 4, so the joystick A button bound in that state cannot re-enter State5
    /// later.
    /// </summary>
    public void OnDialogChangeClick()
    {
        if (state == 4)
        {
            state = 5;
            State5();
        }
    }
    /// <summary>
    /// From state 3 it restarts the ball question and from state 6 the alignment; any other state
    /// is ignored.
    /// </summary>
    public void OnBackClick()
    {
        if (state == 3)
        {
            state = 1;
            State1();
        }
        if (state == 6)
        {
            state = 4;
            State4();
        }
    }

    //小锤子故事
    private Vector2 getPostByIndex(int index)
    {
        // Indexes 0–3 map to fixed offsets, and any other index gives (0, 0).
        switch (index)
        {
            case 0:
                return new Vector2(0f, 100f);
            case 1:
                return new Vector2(200f, -100f);
            case 2:
                return new Vector2(0f, -300f);
            case 3:
                return new Vector2(-200f, -100f);
            default:
                return new Vector2(0f, 0f);
        }
    }
    private void HitByMouse()
    {
        backTime = 20;

        if (clickTime <= 0)
        {
            clickTime = 0.2f;
        }
        else
        {
            clickTime -= Time.deltaTime;
            return;
        }

        // Rotates the hammer 30° and back, with the return tween delayed by 0.1 s so the two
        // tweens run one after the other.
        cursor.DORotate(Vector3.forward * 30, 0.1f);
        cursor.DORotate(Vector3.zero, 0.1f).SetDelay(0.1f);
        Vector3 real = BVController.CurrentCamera.ScreenToWorldPoint(new Vector2(cursor_x, cursor_y));
        // Hits are tested in world space within radius 1.5. The tracer path tests the same way.
        Collider2D collider = Physics2D.OverlapCircle(new Vector2(real.x, real.y), 1.5f);
        if (collider != null)
        {
            HitYes(collider);
        }
        else
        {
            HitNo();
        }
    }
    private void HitByTracer()
    {
        // Called every frame in tracer mode. Each time the timer expires, it is reset to 2 and one
        // overlap test is made, so a miss only waits for the next test and never ends the game;
        // only backTime can.
        if (clickTime <= 0)
        {
            clickTime = 2f;
        }
        else
        {
            clickTime -= Time.deltaTime;
            return;
        }

        Vector3 real = BVController.CurrentCamera.ScreenToWorldPoint(new Vector2(cursor_x, cursor_y));
        Collider2D collider = Physics2D.OverlapCircle(new Vector2(real.x, real.y), 1.5f);
        if (collider != null)
        {
            clickTime = 2f;
            backTime = 10;

            cursor.DORotate(Vector3.forward * 30, 0.1f);
            cursor.DORotate(Vector3.zero, 0.1f).SetDelay(0.1f);
            HitYes(collider);
        }
    }
    private void HitYes(Collider2D collider)
    {
        hit.Play();
        int indexFather = collider.transform.parent.GetSiblingIndex();
        // The effect goes into the StepHitMouse child whose index matches the sibling index of the
        // hit object's parent. It is destroyed after 1 s, and the target is destroyed at once.
        GameObject obj = Instantiate(boomObj, CanvasUI.transform.Find("StepHitMouse").GetChild(indexFather));
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
        obj.SetActive(true);
        Destroy(obj, 1);
        Destroy(collider.gameObject);

        // The next spawned target shows the raised alpha, while alpha_last keeps the value the
        // user just managed to hit.
        alpha_last = alpha;
        alpha += GameParam.sameTimeVal;
        // Clamping to exactly 1 lets State3 report 正常 at contrast 1.
        if (alpha_last >= 1)
        {
            alpha_last = 1;
            
            txtFinish.text = TipsController.Text("正常");
            state = 3;
            State3();
        }
    }
    private void HitNo()
    {
        loss.Play();
        // A miss ends the game at once and reports the contrast of the last successful hit.
        txtFinish.text = TipsController.Text(yiZhiEye + "被抑制,") + TipsController.Text( anotherEye) + TipsController.Text("对比度") + (Mathf.RoundToInt(alpha_last * 100)).ToString() + TipsController.Text("%可脱抑制");
        state = 3;
        State3();
    }
    private void StartGame()
    {
        bgUI.SetActive(false);
        BVController.StartTime();
        
        Cursor.visible = false;
        gameRuning = true;
        clickTime = 0f;
        BVEyeTracer.IsShowRing = false;

        SteroColor.UserAlpha = true;

        // The cursor goes to the side opposite the targets: when yiZhiEye is 右眼, targets are on
        // the right and the hammer is on the left.
        if (yiZhiEye == "右眼")
        {
            cursor.GetComponent<SteroUI>().steroSide = SteroSide.left;
        }
        else if (yiZhiEye == "左眼")
        {
            cursor.GetComponent<SteroUI>().steroSide = SteroSide.right;
        }

        // Must come before StartCoroutine so the new Generate captures the new round number.
        generateRound++;
        StartCoroutine(Generate());
    }
    private IEnumerator Generate()
    {
        int round = generateRound;
        while (gameRuning && round == generateRound)
        {

            // Picks one of the template children 6–7 and one of the slots 0–5, since the upper
            // bound is excluded.
            int index = UnityEngine.Random.Range(6, 8);
            int index2 = UnityEngine.Random.Range(0, 6);

            stepHitMouse.transform.GetChild(index);

            //生成相同的小地鼠
            Transform transform = stepHitMouse.transform.GetChild(index);
            Transform transform2 = stepHitMouse.transform.GetChild(index2);
            // The copy is enlarged to 1.6, placed first under the slot, and slides up from -20 to
            // 0 over 0.6 s.
            GameObject newAnim = Instantiate(transform.gameObject, transform2);
            newAnim.transform.localScale = Vector3.one * 1.6f;
            newAnim.transform.SetAsFirstSibling();
            newAnim.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -20);
            newAnim.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.6f);
            newAnim.AddComponent<SteroUI>();
            if (yiZhiEye == "右眼")
            {
                newAnim.GetComponent<SteroUI>().steroSide = SteroSide.right;
                newAnim.GetComponent<SteroUI>().concentration = 0f;
                // Alpha is pushed to SteroColor on every spawn, so contrast changes from hits take
                // effect with the next target.
                SteroColor.LeftAlpha = alpha;
                SteroColor.RightAlpha = 1f;
                SteroColor.ChangeAlpha();
            }
            else if (yiZhiEye == "左眼")
            {
                newAnim.GetComponent<SteroUI>().steroSide = SteroSide.left;
                newAnim.GetComponent<SteroUI>().concentration = 0f;
                SteroColor.LeftAlpha = 1f;
                SteroColor.RightAlpha = alpha;
                SteroColor.ChangeAlpha();
            }

            newAnim.SetActive(true);

            // Each target lives 5 s. The null check is needed because a hit may already have
            // destroyed it, and the loop ends once the game stops or a newer round starts.
            yield return new WaitForSeconds(5f);
            if (newAnim != null)
            {
                Destroy(newAnim);
            }
        }
    }

    private void ActiveJoyStick_State1()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[0];

        //重置按键指向
        joystickMapActions[0].left = joystickMapActions[3];
        joystickMapActions[0].right = joystickMapActions[1];
        joystickMapActions[1].left = joystickMapActions[0];
        joystickMapActions[1].right = joystickMapActions[2];
        joystickMapActions[2].left = joystickMapActions[1];
        joystickMapActions[2].right = joystickMapActions[3];
        joystickMapActions[3].left = joystickMapActions[2];
        joystickMapActions[3].right = joystickMapActions[0];

        // The highlight is shown only when joysticks are in use, but A is bound either way.
        if (JoystickWatcher.IsUseJoySticks)
        {
            JoystickMapAction.currNode.OnSelect.Invoke();
        }

        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }
    private void ActiveJoyStick_State36()
    {
        // Releases the previous node's highlight before the back/return pair takes over.
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost.Invoke();
        }

        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        // The two buttons point at each other both ways, so either direction toggles between them.
        joystickMapActions[4].left = joystickMapActions[5];
        joystickMapActions[4].right = joystickMapActions[5];
        joystickMapActions[5].left = joystickMapActions[4];
        joystickMapActions[5].right = joystickMapActions[4];

        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[4];

        JoystickMapAction.currNode.OnSelect.Invoke();
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }
    private void ActiveJoyStick_State4()
    {
        // Only the A button is bound here, to the dialog-change node; no direction handlers are
        // set.
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost.Invoke();
        }

        JoystickWatcher.RemovAllAction();
        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[6];
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }
    private void ActiveJoyStick_State5()
    {
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost.Invoke();
        }

        JoystickWatcher.RemovAllAction();
        // In the alignment state the sticks move the cross through State5Update, and A confirms
        // the position.
        JoystickWatcher.OnADown = OnSureClick;
    }

    private void ActiveTracer_State3()
    {
        // The tracer ring is shown on the result screens and hidden during the alignment, where
        // ActiveTracer_State5 also restarts the auto-confirm timer.
        if (BVEyeTracer.IsUseEyeTracering)
        {
            BVEyeTracer.IsShowRing = true;
        }
    }
    private void ActiveTracer_State5()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            BVEyeTracer.IsShowRing = false;
            t_eyepos = 5;
            t_eyepos_curr = 0;
        }
    }
    private void ActiveTracer_State6()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            BVEyeTracer.IsShowRing = true;
        }
    }
}

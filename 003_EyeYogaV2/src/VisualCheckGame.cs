/*
 * Runs a two-part eye check as a state machine kept in `state`: an acuity test where the player
 * names which way the middle of three rotated E images faces, right eye then left, then a contrast
 * test where the player picks the last Gabor patch they can see on each page. Each StateN method
 * sets dialogs, buttons and voice tips, then rebinds the joystick through its
 * ActiveJoyStick_StateN partner. Click handlers change `state` and call the matching StateN.
 * Acuity comes from VisualCheck.Instance levels and contrast data from GaborCheck lists; both are
 * reported through TreatManager.SetChackResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;

/// <summary>
/// Scene component whose public fields are wired in the editor; most methods are called as UI
/// button callbacks or through the joystick bindings set in the ActiveJoyStick region.
/// </summary>
public class VisualCheckGame : MonoBehaviour
{
    public Button btnShuoMing;
    public Button btnSkip;
    public Button btnUp;
    public Button btnDown;
    public Button btnLeft;
    public Button btnRight;
    public Button btnTips;
    public Button btnChange;
    public Button btnClose;
    public GameObject btnBack;
    public GameObject btnReturn;
    public AudioClip right;
    public AudioClip wrong;
    public AudioSource audioSource;
    public AudioSource audioBGM;
    public Text textValue1;
    public Text textValue2;
    public Text textResult;
    public Text textRemain;
    public Text textDialogChange;
    public Text textDialogTip;
    public Text textTip;
    public Text textTipGabor;
    public Text txtCD;
    public Image imgLeftE;
    public Image imgMiddleE;
    public Image imgRightE;
    public Image imgWrong;
    public Image imgRight;
    public RectTransform bord;
    public GameObject dialogFinish;
    public GameObject dialogTips;
    public GameObject dialogChange;
    public Dropdown dropdown;
    public GaborCheck GaborCheck;
    public GaborGraph GaborGraph;
    /// <summary>
    /// Patch images for the contrast test; entry i takes its shader parameters from
    /// GaborCheck.gaborValues[i] in CheckGabor.
    /// </summary>
    public List<Image> gabors = new List<Image>();
    public GameObject ECheck;
    public GameObject ObjGaborCheck;
    public GameObject gabor1;
    public GameObject gabor2;
    public GameObject gabor3;
    public GameObject gabor4;
    public GameObject gabor5;
    public GameObject gabor6;
    public GameObject gabor7;
    public GameObject gabor8;
    public GameObject gabor9;
    public GameObject point1;
    public GameObject point2;
    /// <summary>
    /// Current step: 0 help, 1 and 2 right-eye prompt and test, 3 and 4 left-eye prompt and test, 5
    /// acuity result, 6 and 7 right-eye contrast prompt and test, 8 and 9 left-eye contrast prompt
    /// and test, 10 graph, 11 final result.
    /// </summary>
    public int state;
    /// <summary>
    /// Quarter-turn indices 0 to 3 for the three E images; only angleMiddle is compared with
    /// angleSelect, the player's answer.
    /// </summary>
    private int angleLeft;
    private int angleMiddle;
    private int angleRight;
    private int angleSelect;
    /// <summary>
    /// Seconds left on the countdown in states 5 and 11; Update only decreases it while in those
    /// states.
    /// </summary>
    private float timeExit;
    /// <summary>
    /// Last acuity value reached for each eye; it is seeded with the starting level so that a wrong
    /// first answer still leaves a value to report.
    /// </summary>
    private string leftEyeVal;
    private string rightEyeVal;
    /// <summary>
    /// Set by PanDuan to show the right or wrong icon; Update counts the matching time down to zero
    /// and then hides the icon.
    /// </summary>
    private bool ShowRight;
    private bool ShowWrong;
    private float ShowRightTime;
    private float ShowWrongTime;

    /// <summary>
    /// Make the contrast-test voice tip play only on the first page for each eye; they are cleared
    /// only in Start.
    /// </summary>
    private bool isPlayTips0;
    private bool isPlayTips1;
    
    /// <summary>
    /// Joystick focus nodes: slots 1 to 9 are the 3x3 patch buttons, slot 0 is the redo button and
    /// slot 10 is the return button.
    /// </summary>
    private JoystickMapAction[] joystickMapActions = new JoystickMapAction[11];

    /// <summary>
    /// Builds the joystick nodes and applies the saved volumes and viewing distance before Start
    /// picks the first state.
    /// </summary>
    private void Awake()
    {
        joystickMapActions[1] = JoystickMapAction.Init(null, null, BtnGabor1Click, gabor1);
        joystickMapActions[2] = JoystickMapAction.Init(null, null, BtnGabor2Click, gabor2);
        joystickMapActions[3] = JoystickMapAction.Init(null, null, BtnGabor3Click, gabor3);
        joystickMapActions[4] = JoystickMapAction.Init(null, null, BtnGabor4Click, gabor4);
        joystickMapActions[5] = JoystickMapAction.Init(null, null, BtnGabor5Click, gabor5);
        joystickMapActions[6] = JoystickMapAction.Init(null, null, BtnGabor6Click, gabor6);
        joystickMapActions[7] = JoystickMapAction.Init(null, null, BtnGabor7Click, gabor7);
        joystickMapActions[8] = JoystickMapAction.Init(null, null, BtnGabor8Click, gabor8);
        joystickMapActions[9] = JoystickMapAction.Init(null, null, BtnGabor9Click, gabor9);
        joystickMapActions[0] = JoystickMapAction.Init(null, null, OnBackClick, btnBack);
        joystickMapActions[10] = JoystickMapAction.Init(null, null, BtnBackNowClick, btnReturn);

        // Enlarges the selection frame on each of the nine patch nodes to 300 by 300 so it
        // surrounds the larger patch.
        for (int i = 1; i < 10; i++)
        {
            var box = joystickMapActions[i].obj.transform.Find("SelectBox");
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
        }
        audioSource.volume = Edata.VolSound();
        audioBGM.volume = Edata.VolBGM();
        // A result of -1 is passed on unchanged to both checks; otherwise the acuity check gets d
        // / 100 and the contrast check gets d itself, so d = 300 gives 3 and 300.
        float d = FusionCheck.BuildDistanceOption(dropdown);
        if (d == -1)
        {
            VisualCheck.Instance.distance = -1;
            GaborCheck.distance = -1;
        }
        else
        {
            VisualCheck.Instance.distance = d / 100;
            GaborCheck.distance = d;
        }
    }

    /// <summary>
    /// Resets the feedback flags and the countdown, then picks the entry state from the scene name.
    /// </summary>
    private void Start()
    {
        ShowRight = false;
        ShowWrong = false; ;
        isPlayTips0 = false;
        isPlayTips1 = false;
        timeExit = 5;
        // Refreshes the acuity level list before any state reads eyeValue.
        VisualCheck.Instance.RefreshList();
        // Acuity scenes start with the help dialog.
        if (SceneManager.currentSceneInfo.sceneName == "visualchack" || SceneManager.currentSceneInfo.sceneName == "visualchack1")
        {
            state = 0;
            State0();
        }
        // The contrast-only scene skips the acuity test and starts at the right-eye contrast
        // prompt, so leftEyeVal and rightEyeVal stay unset there.
        if (SceneManager.currentSceneInfo.sceneName == "CSFcheck")
        {
            state = 6;
            State6();
        }
    }

    /// <summary>
    /// Runs the result countdowns, arrow-key answers during the acuity tests, and the timers for
    /// the feedback icons.
    /// </summary>
    private void Update()
    {
        // Acuity result screen: once the rounded countdown drops below 1 it goes to the next check
        // in the all-check run, returns to the main menu for software type 3, or otherwise starts
        // the contrast test.
        if (state == 5)//state 5 判断
        {
            timeExit -= Time.deltaTime;
            if (AllCheck.enableAllCheck)
            {
                // Convert.ToInt32 rounds to the nearest whole number, so 4.4 shows as 4; starting
                // from 5, the switch happens after about 4 seconds when the value drops below 1.
                textRemain.text = Convert.ToInt32(timeExit).ToString() + TipsController.Text("秒后进行下一项检测...");
                if (timeExit < 1)
                {
                    AllCheck._ins.SceneFinish();
                }
            }
            else
            {
                if (Loading.softWareType == 3)
                {
                    textRemain.text = Convert.ToInt32(timeExit).ToString() + TipsController.Text("秒后返回游戏大厅...");
                    if (timeExit < 1)
                    {
                        SceneManager.BackToMain();
                    }
                }
                else
                {
                    textRemain.text = Convert.ToInt32(timeExit).ToString() + TipsController.Text("秒后进入对比敏感度检测...");
                    if (timeExit < 1)
                    {
                        state = 6;
                        State6();
                    }
                }
            }
        }
        // Final result screen; timeExit is 6 here, set by State8, so the exit comes about 5
        // seconds after entering state 11.
        if (state == 11)//state 11 判断
        {
            timeExit -= Time.deltaTime;
            if (AllCheck.enableAllCheck)
            {
                textRemain.text = string.Format(TipsController.Text("{0}秒后进行下一项检测..."), Convert.ToInt32(timeExit));
                if (timeExit < 1)
                {
                    AllCheck._ins.SceneFinish();
                }
            }
            else
            {
                textRemain.text = Convert.ToInt32(timeExit).ToString() + TipsController.Text("秒后返回游戏大厅...");
                if (timeExit < 1)
                {
                    TreatManager.BackToMain();
                }
            }
        }
        // Arrow keys mirror the on-screen direction buttons, but only while an E is being tested.
        if (state == 2 || state == 4)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                BtnUpClick();
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                BtnDownClick();
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                BtnLeftClick();
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                BtnRightClick();
            }
        }

        // The icon is reactivated every frame until its 0.7 second time from PanDuan runs out.
        if (ShowRight)
        {
            imgRight.gameObject.SetActive(true);
            ShowRightTime -= Time.deltaTime;
            if (ShowRightTime <= 0)
            {
                ShowRight = false;
                imgRight.gameObject.SetActive(false);
            }
        }

        if (ShowWrong)
        {
            imgWrong.gameObject.SetActive(true);
            ShowWrongTime -= Time.deltaTime;
            if (ShowWrongTime <= 0)
            {
                ShowWrong = false;
                imgWrong.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the help dialog and turns off the direction pad; closing the dialog through
    /// BtnTipsClick moves on to state 1.
    /// </summary>
    public void State0()
    {
        dialogTips.SetActive(true);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);

        btnShuoMing.enabled = false;
        
        TipsController.Play("视力检测帮助");

        StatePad();
        btnSkip.enabled = false;
        
        textDialogChange.text = "";
        
        textTip.text = TipsController.Text("请遮住<color=green>左眼</color>开始测试哦");

        ActiveJoyStick_State0();
    }
    /// <summary>
    /// Prompts for the right-eye test and resets the acuity level to the starting value "3.7".
    /// </summary>
    public void State1()
    {
        TipsController.StopPlay();
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);
        TipsController.Play("右眼视力检测");

        textTip.text = TipsController.Text("请遮住<color=green>左眼</color>开始测试哦");
        textDialogChange.text = TipsController.Text("遮蔽左眼\t开始右眼测试");
        btnShuoMing.enabled = true;
        btnChange.enabled = true;
        StatePad();
        btnSkip.enabled = false;
        // Sets the starting level before the values are read for display and for rightEyeVal.
        VisualCheck.Instance.SetCurrentByVal1("3.7");
        textValue1.text = VisualCheck.Instance.eyeValue.value1;
        textValue2.text = VisualCheck.Instance.eyeValue.value2;
        // Seeds the right-eye result with the starting level in case the first answer is wrong.
        rightEyeVal = VisualCheck.Instance.eyeValue.value2;

        ActiveJoyStick_State1();
    }
    /// <summary>
    /// Shows one acuity test page for the right eye; PanDuan calls it again after each correct
    /// answer to show a new random E layout at the next level.
    /// </summary>
    public void State2()
    {
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);
        // Called after all dialogs are hidden so that StatePad turns the direction buttons on.
        StatePad();
        btnShuoMing.enabled = true;
        CheckE();
        btnSkip.enabled = true;
        textValue1.text = VisualCheck.Instance.eyeValue.value1;
        textValue2.text = VisualCheck.Instance.eyeValue.value2;
        
        ActiveJoyStick_State2();
    }
    /// <summary>
    /// Prompts for the left-eye test, resetting the level to "3.7" and seeding leftEyeVal the same
    /// way State1 does for the right eye.
    /// </summary>
    public void State3()
    {
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);

        textTip.text = TipsController.Text("请遮住<color=green>右眼</color>开始测试哦");
        textDialogChange.text = TipsController.Text("遮蔽右眼\t开始左眼测试");
        TipsController.Play("左眼视力检测");

        btnShuoMing.enabled = false;
        StatePad();
        btnSkip.enabled = false;
        VisualCheck.Instance.SetCurrentByVal1("3.7");
        textValue1.text = VisualCheck.Instance.eyeValue.value1;
        textValue2.text = VisualCheck.Instance.eyeValue.value2;

        // Read after SetCurrentByVal1 so it holds the starting level's value2.
        leftEyeVal = VisualCheck.Instance.eyeValue.value2;
        
        ActiveJoyStick_State3();
    }
    /// <summary>
    /// Left-eye counterpart of State2.
    /// </summary>
    public void State4()
    {
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);
        StatePad();
        CheckE();
        btnShuoMing.enabled = true;
        btnSkip.enabled = true;
        textValue1.text = VisualCheck.Instance.eyeValue.value1;
        textValue2.text = VisualCheck.Instance.eyeValue.value2;
        
        ActiveJoyStick_State4();
    }
    /// <summary>
    /// Shows both acuity results, reports them, and leaves the joystick on the redo and return
    /// buttons while Update counts down.
    /// </summary>
    public void State5()
    {
        textResult.text = TipsController.Text("右眼视力") + "：" + rightEyeVal + "\n" + TipsController.Text("左眼视力") + "：" + leftEyeVal;

        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(true);

        btnShuoMing.enabled = false;
        btnSkip.enabled = false;
        btnChange.enabled = false;

        // Report text joins the two eyes with ";", for example "左眼视力:4.8;右眼视力:5.0", left eye
        // first, unlike the on-screen text.
        StringBuilder str = new StringBuilder();
        str.Append("左眼视力:" + leftEyeVal);
        str.Append(";");
        str.Append("右眼视力:" + rightEyeVal);

        TreatManager.SetChackResult("正常", str.ToString(), "");
        
        StatePad();

        TipsController.Play("视力检测完毕,进入对比敏感度检测");
        
        ActiveJoyStick_State5();
    }
    /// <summary>
    /// Starts the contrast test for the right eye: it clears every stored result, switches the view
    /// from the E images to the patches and measures the patch panel width.
    /// </summary>
    public void State6()
    {
        // All four lists are cleared here, so choosing redo from state 11 discards both eyes'
        // earlier contrast data.
        GaborCheck.rightEyeEVals.Clear();
        GaborCheck.rightEyeCPDValues.Clear();
        GaborCheck.leftEyeEVals.Clear();
        GaborCheck.leftEyeCPDValues.Clear();

        timeExit = 6;
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);
        btnShuoMing.enabled = false;
        btnSkip.enabled = false;
        btnChange.enabled = true;
        dropdown.enabled = false;
        btnSkip.gameObject.SetActive(false);
        // With the skip button hidden, the help button and the distance dropdown are moved to sit
        // either side of the middle.
        btnShuoMing.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-120, -33);
        dropdown.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(120, -33);

        textDialogChange.text = TipsController.Text("开始<color=blue>右眼</color>对比敏感度检测");
        textTipGabor.text = TipsController.Text("开始<color=blue>右眼</color>对比敏感度检测");

        ECheck.SetActive(false);
        ObjGaborCheck.SetActive(true);
        
        // GarboPanelPix is the horizontal distance between the two marker objects' positions,
        // taken before GaborCheck uses it for the right-eye pages.
        Vector3 apixel = point1.transform.position;
        GaborCheck.GarboPanelPix = point2.transform.position.x - apixel.x;

        // Selects the eye before Zero, so the reset applies to the right eye's data.
        GaborCheck.SwitchToRightEye();
        GaborCheck.Zero();

        dropdown.value = 0;
        TipsController.Play("开始右眼对比敏感度检测");

        ActiveJoyStick_State6();
    }

    /// <summary>
    /// Shows one page of right-eye patches; BtnGaborClick calls it again for each following page
    /// until GaborCheck reports the end.
    /// </summary>
    public void State7()
    {
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);

        btnShuoMing.gameObject.SetActive(true);
        btnSkip.gameObject.SetActive(false);
        dropdown.enabled = false;

        btnShuoMing.enabled = true;
        btnSkip.enabled = true;
        btnChange.enabled = false;

        textTipGabor.text = TipsController.Text("请点击能看清的最后一个图形");
        textDialogTip.text = TipsController.Text("请点击能看清的最后一个图形");

        // Shows the current page's cycles-per-degree value before the patch materials are updated.
        txtCD.text = "c/d=" + GaborCheck.currentCPD.ToString();
        CheckGabor();

        // The flag keeps later pages from repeating the spoken instruction.
        if (!isPlayTips0)
        {
            TipsController.Play("请点击能看清的最后一个图形");
            isPlayTips0 = true;
        }
        
        ActiveJoyStick_State7();
    }

    /// <summary>
    /// Prompts for the left-eye contrast test; unlike State6 it keeps the right eye's stored lists.
    /// </summary>
    public void State8()
    {
        timeExit = 6;
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);
        btnShuoMing.enabled = false;
        btnSkip.enabled = false;
        btnChange.enabled = true;
        dropdown.enabled = false;

        textDialogChange.text = TipsController.Text("开始<color=red>左眼</color>对比敏感度检测");
        textTipGabor.text = TipsController.Text("开始<color=red>左眼</color>对比敏感度检测");

        ECheck.SetActive(false);
        ObjGaborCheck.SetActive(true);

        // Switches to the left eye before Zero, so the right eye's results stay in place.
        GaborCheck.SwitchToLeftEye();
        GaborCheck.Zero();

        dropdown.value = 0;
        TipsController.Play("开始左眼对比敏感度检测");
        
        ActiveJoyStick_State8();
    }

    /// <summary>
    /// Left-eye counterpart of State7, with its own play-once tip flag.
    /// </summary>
    public void State9()
    {
        textTipGabor.text = TipsController.Text("请点击能看清的最后一个图形");
        textDialogTip.text = TipsController.Text("请点击能看清的最后一个图形");
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);

        btnShuoMing.gameObject.SetActive(true);
        btnSkip.gameObject.SetActive(false);
        dropdown.enabled = false;

        btnShuoMing.enabled = true;
        btnSkip.enabled = true;
        btnChange.enabled = false;

        txtCD.text = "c/d=" + GaborCheck.currentCPD.ToString();
        CheckGabor();

        if (!isPlayTips1)
        {
            TipsController.Play("请点击能看清的最后一个图形");
            isPlayTips1 = true;
        }
        
        ActiveJoyStick_State9();
    }

    /// <summary>
    /// Shows the contrast graph after the left-eye pages end; BtnCloseGraphClick leaves it for
    /// state 11.
    /// </summary>
    public void State10()
    {
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);
        btnShuoMing.enabled = false;
        btnSkip.enabled = false;
        btnChange.enabled = false;
        RanderGraph();
        
        ActiveJoyStick_State10();
    }

    /// <summary>
    /// Hides the graph, reports the acuity text and the contrast data, and shows the final dialog
    /// with the exit countdown.
    /// </summary>
    public void State11()
    {
        GaborGraph.graph.SetActive(false);
        textResult.gameObject.SetActive(true);
        textResult.text = TipsController.Text("检测完毕");
        TipsController.Play("检测完毕");

        // Same left-then-right acuity text as in State5; it is left out in the contrast-only
        // scene, where neither value was measured.
        StringBuilder vsr = new StringBuilder();

        vsr.Append("左眼视力:" + leftEyeVal);
        vsr.Append(";");
        vsr.Append("右眼视力:" + rightEyeVal);

        // Contrast data is written as "E|CPD" pairs joined by ",", right eye first, with ";"
        // before the left eye's pairs only when the left eye has any; right E 1,2 with CPD 3,6 and
        // left E 4 with CPD 12 give "1|3,2|6;4|12".
        StringBuilder str = new StringBuilder();

        if (GaborCheck.rightEyeEVals.Count > 0)
        {
            for (int i = 0; i < GaborCheck.rightEyeEVals.Count; i++)
            {
                str.Append(GaborCheck.rightEyeEVals[i].ToString() ?? "");
                str.Append("|");
                str.Append(GaborCheck.rightEyeCPDValues[i].ToString() ?? "");
                if (i != GaborCheck.rightEyeEVals.Count - 1)
                {
                    str.Append(",");
                }
            }
        }

        // The separator is added only when left-eye data exists, so right-only data has no
        // trailing ";".
        if (GaborCheck.leftEyeEVals.Count > 0)
        {
            str.Append(";");
            for (int i = 0; i < GaborCheck.leftEyeEVals.Count; i++)
            {
                str.Append(GaborCheck.leftEyeEVals[i].ToString() ?? "");
                str.Append("|");
                str.Append(GaborCheck.leftEyeCPDValues[i].ToString() ?? "");
                if (i != GaborCheck.leftEyeEVals.Count - 1)
                {
                    str.Append(",");
                }
            }
        }

        // In the contrast-only scene the acuity part of the report is an empty string.
        string show = string.Empty;
        if (SceneManager.currentSceneInfo.sceneName == "CSFcheck")
        {
            show = "";
        }
        else
        {
            show = vsr.ToString();
        }

        TreatManager.SetChackResult("正常", show, str.ToString());

        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(true);

        btnShuoMing.enabled = false;
        btnSkip.enabled = false;
        btnChange.enabled = false;

        StatePad();
        textRemain.text = "";

        ActiveJoyStick_State11();
    }

    /// <summary>
    /// Judges one acuity answer against the middle E: a correct answer records the level and either
    /// moves to the next level or ends that eye, and a wrong answer ends that eye at the last level
    /// answered correctly.
    /// </summary>
    public void PanDuan()
    {
        // Both angles use the same quarter-turn index as CheckE's rotation, so the direction
        // buttons must keep their 0 to 3 mapping.
        if (angleSelect == angleMiddle)
        {
            if (state == 2)
                rightEyeVal = VisualCheck.Instance.eyeValue.value2;
            else if (state == 4)
                leftEyeVal = VisualCheck.Instance.eyeValue.value2;
            // When the level list is used up, a correct answer ends that eye's test just as a
            // wrong one does.
            if (VisualCheck.Instance.IsDone())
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
            else
            {
                // Moves to the next level before State2 or State4 calls CheckE, which reads that
                // level's size and material.
                VisualCheck.Instance.Next();
                if (state == 2)
                {
                    state = 2;
                    State2();
                }
                else if (state == 4)
                {
                    state = 4;
                    State4();
                }
            }
            // Feedback is set after the state change, so the icon and sound play over the new page
            // or the next dialog.
            ShowRight = true;
            ShowRightTime = 0.7f;
            audioSource.PlayOneShot(right);
        }
        else
        {
            // A single wrong answer ends the eye; the stored value stays at the last correct
            // level, or at the starting level if none was correct.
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
            ShowWrong = true;
            ShowWrongTime = 0.7f;
            audioSource.PlayOneShot(wrong);
        }
    }

    /// <summary>
    /// Draws three Es with random quarter-turn orientations at the current level's pixel size and
    /// material; only the middle one is judged.
    /// </summary>
    public void CheckE()
    {
        // Range(0, 4) with int bounds gives 0 to 3, so each E can face any of four directions and
        // the three are chosen independently.
        angleLeft = UnityEngine.Random.Range(0, 4);
        angleMiddle = UnityEngine.Random.Range(0, 4);
        angleRight = UnityEngine.Random.Range(0, 4);
        // Rotation is index times 90 degrees about the screen axis, for example 3 gives 270.
        imgLeftE.transform.localEulerAngles = Vector3.forward * angleLeft * 90;
        imgMiddleE.transform.localEulerAngles = Vector3.forward * angleMiddle * 90;
        imgRightE.transform.localEulerAngles = Vector3.forward * angleRight * 90;
        string value = VisualCheck.Instance.eyeValue.value1;
        // Reapplies the current level so that w_pixel and h_pixel reflect the present distance
        // before they are read.
        VisualCheck.Instance.SetCurrentByVal1(VisualCheck.Instance.eyeValue.value1);
        Vector2 size = new Vector2(VisualCheck.Instance.eyeValue.w_pixel, VisualCheck.Instance.eyeValue.h_pixel);
        // Each E gets its own copy of the level's shared material, looked up by the level's
        // value1.
        imgLeftE.material = new Material(VisualCheck.materials[value]);
        imgMiddleE.material = new Material(VisualCheck.materials[value]);
        imgRightE.material = new Material(VisualCheck.materials[value]);
        imgLeftE.rectTransform.sizeDelta = size;
        imgMiddleE.rectTransform.sizeDelta = size;
        imgRightE.rectTransform.sizeDelta = size;
        // An E narrower than 3 pixels cannot be drawn, so a message box ends the current eye
        // through BtnSkipClick when confirmed.
        if (VisualCheck.Instance.eyeValue.w_pixel < 3)
        {
            MessageBox.ShowMessageBox("已超出当前显示器的显示范围，检测自动结束", BtnSkipClick, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
        }
    }

    /// <summary>
    /// Copies each patch's Gabor parameters into its image's material; gaborValues needs at least
    /// as many entries as gabors.
    /// </summary>
    public void CheckGabor()
    {
        for (int i = 0; i < gabors.Count; i++)
        {
            gabors[i].material.SetFloat("_Lambda", GaborCheck.gaborValues[i].Lambda);
            gabors[i].material.SetFloat("_Angle", GaborCheck.gaborValues[i].Angle);
            gabors[i].material.SetFloat("_Psi", GaborCheck.gaborValues[i].Psi);
            gabors[i].material.SetFloat("_Gamma", GaborCheck.gaborValues[i].Gamma);
            gabors[i].material.SetFloat("_Sigma", GaborCheck.gaborValues[i].Sigma);
            gabors[i].material.SetFloat("_E", GaborCheck.gaborValues[i].E);
        }

    }

    /// <summary>
    /// Toggles the help dialog and plays the contrast instruction after state 5, or the acuity help
    /// up to state 5.
    /// </summary>
    public void BtnShuoMingClick()
    {
        dialogTips.SetActive(!dialogTips.activeSelf);
        if (state > 5)
        {
            TipsController.Play("请点击能看清的最后一个图形");
        }
        else
        {
            TipsController.Play("视力检测帮助");
        }
    }
    /// <summary>
    /// Ends the right-eye or left-eye acuity test early, keeping its last recorded value; in state
    /// 7 it skips to the left-eye contrast prompt.
    /// </summary>
    public void BtnSkipClick()
    {
        if (state == 2)
        {
            state = 3;
            State3();
        }
        if (state == 4)
        {
            state = 5;
            State5();
        }
        if (state == 7)
        {
            state = 8;
            State8();
        }
    }
    /// <summary>
    /// Answer indices: right 0, up 1, left 2, down 3, matching the quarter-turn index of the middle
    /// E in CheckE.
    /// </summary>
    public void BtnUpClick()
    {
        angleSelect = 1;
        PanDuan();
    }
    public void BtnDownClick()
    {
        angleSelect = 3;
        PanDuan();
    }
    public void BtnLeftClick()
    {
        angleSelect = 2;
        PanDuan();
    }
    public void BtnRightClick()
    {
        angleSelect = 0;
        PanDuan();
    }
    /// <summary>
    /// On either result screen it leaves at once instead of waiting for the countdown in Update.
    /// </summary>
    public void BtnBackNowClick()
    {
        if (state == 5)
        {
            if (AllCheck.enableAllCheck)
            {
                AllCheck._ins.SceneFinish();
            }
            else
            {
                SceneManager.BackToMain();
            }
        }

        if (state == 11)
        {
            if (AllCheck.enableAllCheck)
            {
                AllCheck._ins.SceneFinish();
            }
            else
            {
                SceneManager.BackToMain();
            }
        }
    }
    /// <summary>
    /// Closing help from the first screen starts the right-eye prompt; in other states it only
    /// hides the dialog.
    /// </summary>
    public void BtnTipsClick()
    {
        if (state == 0)
        {
            state = 1;
            State1();
        }
        dialogTips.SetActive(false);
    }
    /// <summary>
    /// Confirms the current prompt dialog: 1 goes to 2, 3 to 4, 6 to 7 and 8 to 9.
    /// </summary>
    public void BtnChangeClick()
    {
        if (state == 1)
        {
            state = 2;
            State2();
        }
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
        if (state == 6)
        {
            state = 7;
            State7();
        }
        if (state == 8)
        {
            state = 9;
            State9();
        }
    }

    public void BtnGabor1Click()
    {
        BtnGaborClick(0);
    }
    public void BtnGabor2Click()
    {
        BtnGaborClick(1);
    }
    public void BtnGabor3Click()
    {
        BtnGaborClick(2);
    }
    public void BtnGabor4Click()
    {
        BtnGaborClick(3);
    }
    public void BtnGabor5Click()
    {
        BtnGaborClick(4);
    }
    public void BtnGabor6Click()
    {
        BtnGaborClick(5);
    }
    public void BtnGabor7Click()
    {
        BtnGaborClick(6);
    }
    public void BtnGabor8Click()
    {
        BtnGaborClick(7);
    }
    public void BtnGabor9Click()
    {
        BtnGaborClick(8);
    }
    /// <summary>
    /// n is the 0-based patch index, so patch button k passes k - 1; it records the choice, moves
    /// GaborCheck to its next page, and either redraws the page or moves to the next step once
    /// isEnd is set.
    /// </summary>
    public void BtnGaborClick(int n)
    {
        // The state 9 check below runs only when this branch has not changed state to 9, so one
        // click never handles two pages.
        if (state == 7)
        {
            GaborCheck.SelectValue(n);
            // Advances the page after recording the choice, so isEnd is read after the last page
            // is scored.
            GaborCheck.NextPage();
            if (GaborCheck.isEnd)
            {
                state = 8;
                State8();
            }
            else
            {
                // The state stays at 7, and State7 redraws the patches and the CPD label for the
                // new page.
                State7();
            }
        }
        if (state == 9)
        {
            GaborCheck.SelectValue(n);
            GaborCheck.NextPage();
            if (GaborCheck.isEnd)
            {
                state = 10;
                State10();
            }
            else
            {
                State9();
            }
        }
    }

    /// <summary>
    /// Only the graph step moves on to the final result.
    /// </summary>
    public void BtnCloseGraphClick()
    {
        if (state == 10)
        {
            state = 11;
            State11();
        }
    }

    /// <summary>
    /// Redo from a result screen: state 5 restarts the acuity test and state 11 restarts the
    /// contrast test, which clears its stored data.
    /// </summary>
    public void OnBackClick()
    {
        if (state == 5)
        {
            state = 0;
            State0();
        }
        if (state == 11)
        {
            state = 6;
            State6();
        }
    }

    /// <summary>
    /// Enables the four direction buttons only when no dialog is active, so each StateN calls it
    /// after setting its dialogs.
    /// </summary>
    public void StatePad()
    {
        if (dialogTips.activeInHierarchy || dialogChange.activeInHierarchy || dialogFinish.activeInHierarchy)
        {
            btnUp.enabled = false;
            btnDown.enabled = false;
            btnLeft.enabled = false;
            btnRight.enabled = false;
        }
        else
        {
            btnUp.enabled = true;
            btnDown.enabled = true;
            btnLeft.enabled = true;
            btnRight.enabled = true;
        }
    }

    /// <summary>
    /// Applies a new distance choice; during the contrast test the distance is set to 60 and the
    /// acuity list is left as it is.
    /// </summary>
    public void OnCheckDistanceChange()
    {
        if(state >= 6)
        {
            GaborCheck.distance = 60;
            return;
        }
        // Uses the same -1 convention and division by 100 as Awake.
        float d = FusionCheck.OnDistanceOptionChanged(dropdown);
        if (d == -1)
        {
            VisualCheck.Instance.distance = -1;
            GaborCheck.distance = -1;
        }
        else
        {
            VisualCheck.Instance.distance = d / 100;
            GaborCheck.distance = d;
        }
        VisualCheck.Instance.RefreshList();
        // Rebuilds the level list at the new distance and resizes the Es currently on screen.
        Vector2 size = new Vector2(VisualCheck.Instance.eyeValue.w_pixel, VisualCheck.Instance.eyeValue.w_pixel);
        imgLeftE.rectTransform.sizeDelta = size;
        imgMiddleE.rectTransform.sizeDelta = size;
        imgRightE.rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// Passes both eyes' E and CPD lists to the graph before asking it to draw.
    /// </summary>
    private void RanderGraph()
    {
        GaborGraph.leftEyeEVals = GaborCheck.leftEyeEVals;
        GaborGraph.leftEyeCPDValues = GaborCheck.leftEyeCPDValues;
        GaborGraph.rightEyeEVals = GaborCheck.rightEyeEVals;
        GaborGraph.rightEyeCPDValues = GaborCheck.rightEyeCPDValues;
        GaborGraph.RanderGraph();
    }

    #region ActiveJoyStick

    /// <summary>
    /// Each binding method first removes all joystick handlers, so only the actions set for the new
    /// state respond; here A closes the help dialog.
    /// </summary>
    void ActiveJoyStick_State0()
    {

        JoystickWatcher.RemovAllAction();

        JoystickWatcher.OnADown = BtnTipsClick;
    }

    void ActiveJoyStick_State1()
    {

        JoystickWatcher.RemovAllAction();

        JoystickWatcher.OnADown = BtnChangeClick;

    }

    void ActiveJoyStick_State2()
    {

        JoystickWatcher.RemovAllAction();

        JoystickWatcher.OnLeft = BtnLeftClick;
        JoystickWatcher.OnRight = BtnRightClick;
        JoystickWatcher.OnUp = BtnUpClick;
        JoystickWatcher.OnDown = BtnDownClick;

        JoystickWatcher.OnXDown = BtnSkipClick;

    }

    void ActiveJoyStick_State3()
    {
        JoystickWatcher.RemovAllAction();

        JoystickWatcher.OnADown = BtnChangeClick;
    }

    void ActiveJoyStick_State4()
    {

        JoystickWatcher.RemovAllAction();

        JoystickWatcher.OnLeft = BtnLeftClick;
        JoystickWatcher.OnRight = BtnRightClick;
        JoystickWatcher.OnUp = BtnUpClick;
        JoystickWatcher.OnDown = BtnDownClick;

        JoystickWatcher.OnXDown = BtnSkipClick;

    }
    /// <summary>
    /// Result screen navigation: the previous node loses focus, the sticks move focus between redo
    /// (slot 0) and return (slot 10), and focus starts on redo.
    /// </summary>
    void ActiveJoyStick_State5()
    {

        if (JoystickMapAction.currNode != null)
        {

            JoystickMapAction.currNode.OnLost();

        }

        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        // Left and right both swap between the two buttons, so either direction moves focus from
        // one to the other.
        joystickMapActions[0].left = joystickMapActions[10];
        joystickMapActions[0].right = joystickMapActions[10];
        joystickMapActions[10].left = joystickMapActions[0];
        joystickMapActions[10].right = joystickMapActions[0];


        // Clearing prevNode and setting currNode before OnSelect gives the focus a fresh start on
        // the redo button.
        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[0];

        JoystickMapAction.currNode.OnSelect();

        // A is bound to the OnADown of the node that has focus at the time of binding.
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;

    }
    void ActiveJoyStick_State6()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = BtnChangeClick;
    }
    /// <summary>
    /// Patch page navigation: focus starts on patch 1 and moves within the 3x3 grid, with a null
    /// link at each outer edge.
    /// </summary>
    void ActiveJoyStick_State7()
    {

        if (JoystickMapAction.currNode != null)
        {

            JoystickMapAction.currNode.OnLost();

        }

        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[1];

        JoystickMapAction.currNode.OnSelect();

        // Grid layout: row one is 1 2 3, row two 4 5 6, row three 7 8 9; up and down move by three
        // slots and left and right by one.
        joystickMapActions[1].left = null;
        joystickMapActions[1].right = joystickMapActions[2];
        joystickMapActions[1].up = null;
        joystickMapActions[1].down = joystickMapActions[4];

        joystickMapActions[2].left = joystickMapActions[1];
        joystickMapActions[2].right = joystickMapActions[3];
        joystickMapActions[2].up = null;
        joystickMapActions[2].down = joystickMapActions[5];

        joystickMapActions[3].left = joystickMapActions[2];
        joystickMapActions[3].right = null;
        joystickMapActions[3].up = null;
        joystickMapActions[3].down = joystickMapActions[6];

        joystickMapActions[4].left = null;
        joystickMapActions[4].right = joystickMapActions[5];
        joystickMapActions[4].up = joystickMapActions[1];
        joystickMapActions[4].down = joystickMapActions[7];

        joystickMapActions[5].left = joystickMapActions[4];
        joystickMapActions[5].right = joystickMapActions[6];
        joystickMapActions[5].up = joystickMapActions[2];
        joystickMapActions[5].down = joystickMapActions[8];

        joystickMapActions[6].left = joystickMapActions[5];
        joystickMapActions[6].right = null;
        joystickMapActions[6].up = joystickMapActions[3];
        joystickMapActions[6].down = joystickMapActions[9];

        joystickMapActions[7].left = null;
        joystickMapActions[7].right = joystickMapActions[8];
        joystickMapActions[7].up = joystickMapActions[4];
        joystickMapActions[7].down = null;

        joystickMapActions[8].left = joystickMapActions[7];
        joystickMapActions[8].right = joystickMapActions[9];
        joystickMapActions[8].up = joystickMapActions[5];
        joystickMapActions[8].down = null;

        joystickMapActions[9].left = joystickMapActions[8];
        joystickMapActions[9].right = null;
        joystickMapActions[9].up = joystickMapActions[6];
        joystickMapActions[9].down = null;


        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }

    void ActiveJoyStick_State8()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = BtnChangeClick;
    }
    /// <summary>
    /// Left-eye patch pages use the same grid bindings as the right eye.
    /// </summary>
    void ActiveJoyStick_State9()
    {
        ActiveJoyStick_State7();
    }
    /// <summary>
    /// On the graph, A leaves for the final result.
    /// </summary>
    void ActiveJoyStick_State10()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = BtnCloseGraphClick;
    }
    /// <summary>
    /// Same redo and return navigation as the acuity result screen, so redo here restarts the
    /// contrast test.
    /// </summary>
    void ActiveJoyStick_State11()
    {

        if (JoystickMapAction.currNode != null)
        {

            JoystickMapAction.currNode.OnLost();

        }

        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        joystickMapActions[0].left = joystickMapActions[10];
        joystickMapActions[0].right = joystickMapActions[10];
        joystickMapActions[10].left = joystickMapActions[0];
        joystickMapActions[10].right = joystickMapActions[0];


        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[0];

        JoystickMapAction.currNode.OnSelect();

        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;

    }

    #endregion
}

/*
 * Debug overlay that shows a MoveManager's live values as text and lets sliders edit some of them.
 * Start slides the panel in, finds every label and slider under grid by fixed child paths, hooks
 * the slider handlers, then seeds the sliders from move. Update rewrites all labels from move
 * every frame. The handlers write straight into move's public fields, so move is the only state
 * the display and the controls share. ButtonOpen and ButtonClose slide the panel between two
 * anchored X positions.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DebuggerPanel : MonoBehaviour
{
    /// <summary>
    /// Start, Update and every handler read or write this reference without a null check, so it
    /// must be assigned before the panel starts.
    /// </summary>
    public MoveManager move;
    public Button buttonOpen;
    public Button buttonClose;
    public RectTransform grid;

    Text offset;
    Text offsetBG;
    Text stopTime;
    Text stopTimeCount;
    Text fusionVisualSet;
    Text fusionOpticDispersion;

    Text rightCount;
    Text wrongCount;

    Text maxRightCount;

    Slider pause_Slider;
    Slider speed_Slider;
    Slider polymerization_Slider;
    Slider dispersed_Slider;
    Slider state_Slider;
    Slider SanKaiOrJiHe_Slider;
    Slider isAuto_Slider;

    Text pause;
    Text speed;
    Text polymerization;
    Text dispersed;
    Text state;
    Text SanKaiOrJiHe;
    Text isAuto;
    Text scale;


    void Awake()
    {
        Debug.Log("DebuggerPanel Awake !");
    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("DebuggerPanel Start !");

        // Slides in to anchored X 240 over half a second, the same position ButtonOpen uses. The
        // open button is hidden only when the tween completes.
        GetComponent<RectTransform>().DOAnchorPosX(240, 0.5f).OnComplete(() =>
        {
            buttonOpen.gameObject.SetActive(false);
        });



        // Paths are relative to grid. If a row or child is renamed, Find returns null and
        // GetComponent throws, which stops the rest of Start.
        offset = grid.Find("RowShow1/TextNum1").GetComponent<Text>();
        offsetBG = grid.Find("RowShow1/TextNum2").GetComponent<Text>();

        stopTime = grid.Find("RowShow2/TextNum1").GetComponent<Text>();
        stopTimeCount = grid.Find("RowShow2/TextNum2").GetComponent<Text>();

        fusionOpticDispersion = grid.Find("RowShow3/TextNum1").GetComponent<Text>();
        fusionVisualSet = grid.Find("RowShow3/TextNum2").GetComponent<Text>();

        rightCount = grid.Find("RowShow4/TextNum1").GetComponent<Text>();
        wrongCount = grid.Find("RowShow4/TextNum2").GetComponent<Text>();

        maxRightCount = grid.Find("RowShow5/TextNum1").GetComponent<Text>();

        pause_Slider = grid.Find("Row6/Slider").GetComponent<Slider>();
        speed_Slider = grid.Find("Row7/Slider").GetComponent<Slider>();
        polymerization_Slider = grid.Find("Row8/Slider").GetComponent<Slider>();
        dispersed_Slider = grid.Find("Row9/Slider").GetComponent<Slider>();
        state_Slider = grid.Find("Row10/Slider").GetComponent<Slider>();
        SanKaiOrJiHe_Slider = grid.Find("Row11/Slider").GetComponent<Slider>();
        isAuto_Slider = grid.Find("Row12/Slider").GetComponent<Slider>();

        pause_Slider.onValueChanged.AddListener(pause_Slider_vc);
        speed_Slider.onValueChanged.AddListener(speed_Slider_vc);
        polymerization_Slider.onValueChanged.AddListener(polymerization_Slider_vc);
        dispersed_Slider.onValueChanged.AddListener(dispersed_Slider_vc);
        state_Slider.onValueChanged.AddListener(state_Slider_vc);
        SanKaiOrJiHe_Slider.onValueChanged.AddListener(SanKaiOrJiHe_Slider_vc);
        isAuto_Slider.onValueChanged.AddListener(isAuto_Slider_vc);

        pause = grid.Find("Row6/TextNum").GetComponent<Text>();
        speed = grid.Find("Row7/TextNum").GetComponent<Text>();
        polymerization = grid.Find("Row8/TextNum").GetComponent<Text>();
        dispersed = grid.Find("Row9/TextNum").GetComponent<Text>();
        state = grid.Find("Row10/TextNum").GetComponent<Text>();
        SanKaiOrJiHe = grid.Find("Row11/TextNum").GetComponent<Text>();
        isAuto = grid.Find("Row12/TextNum").GetComponent<Text>();


        scale = grid.Find("Row13/TextNum").GetComponent<Text>();


        // The listeners are already attached, and setting Slider.value fires onValueChanged when
        // the value changes, so seeding also writes back into move. A value outside the slider's
        // range is clamped first: speed 500 on a slider capped at 100 leaves move.speed at 100.
        pause_Slider.value = move.pause ? 1 : 0;
        speed_Slider.value = move.speed;
        polymerization_Slider.value = move.max_polymerization;
        dispersed_Slider.value = move.max_dispersed;
        state_Slider.value = move.state;
        SanKaiOrJiHe_Slider.value = move.model;
        isAuto_Slider.value = move.isAuto ? 1 : 0;
    }

    // Update is called once per frame
    void Update()
    {
        offset.text = move.offset.ToString("F2") + "像素"; ;
        offsetBG.text = move.offsetBG.ToString("F2") + "像素";

        stopTime.text = move.stopTime.ToString("F2") + "秒";
        stopTimeCount.text = move.stopTimeCount.ToString("F2") + "秒";

        fusionOpticDispersion.text = move.fusionOpticDispersion.ToString("F2") + "像素";
        fusionVisualSet.text = move.fusionVisualSet.ToString("F2") + "像素";

        rightCount.text = move.rt0.ToString() + "|" + move.rt1.ToString() ;
        wrongCount.text = move.wrongCount.ToString() + "次";

        maxRightCount.text = move.maxRT0.ToString() + "|" + move.maxRT1.ToString();


        pause.text = move.pause ? "暂停中..." : "运行中...";
        speed.text = move.speed.ToString("F2") + "像素/秒";
        polymerization.text = move.max_polymerization.ToString("F2") + "像素";
        dispersed.text = move.max_dispersed.ToString("F2") + "像素";

        scale.text = move.scale.ToString("F2");

        string state_str = string.Empty;
        // Only states 0 to 7 have labels, and 3 and 4 share one. Any other value leaves state_str
        // empty and blanks the label.
        switch (move.state)
        {
            case 0:
                state_str = "等待";
                break;
            case 1:
                state_str = "散开,正在远离";
                break;
            case 2:
                state_str = "集合,正在远离";
                break;
            case 3:
                state_str = "悬停";
                break;
            case 4:
                state_str = "悬停";
                break;
            case 5:
                state_str = "散开,正在靠近";
                break;
            case 6:
                state_str = "集合,正在靠近";
                break;
            case 7:
                state_str = "结束";
                break;
        }

        state.text = state_str;
        SanKaiOrJiHe.text = move.model == 1 ? "散开" : move.model == 2 ? "集合" : move.model == 3 ? "散开/集合" : "未知";
        isAuto.text = move.isAuto ? "自动" : "手动";

        // Only these two sliders follow move every frame, so limits changed elsewhere move their
        // handles. The assignment fires the handlers again, which clamps an out-of-range limit
        // back into move.
        polymerization_Slider.value = move.max_polymerization;
        dispersed_Slider.value = move.max_dispersed;
    }

    public void ButtonClose()
    {
        // Closes to X -235 and shows the open button only after the tween ends.
        GetComponent<RectTransform>().DOAnchorPosX(-235, 0.5f).OnComplete(() =>
        {
            buttonOpen.gameObject.SetActive(true);
        });
    }
    public void ButtonOpen()
    {
        var rect = GetComponent<RectTransform>();

        // Opening hides the button at once rather than after the tween.
        buttonOpen.gameObject.SetActive(false);
        rect.DOAnchorPosX(240, 0.5f);
    }
    public void pause_Slider_vc(float val)
    {
        // Exact float comparison: only 1 pauses, and any other value such as 0.5 resumes.
        move.pause = (val == 1 ? true : false);
    }
    public void speed_Slider_vc(float val)
    {
        move.speed = val;
    }
    public void polymerization_Slider_vc(float val)
    {
        move.max_polymerization = val;
    }
    public void dispersed_Slider_vc(float val)
    {
        move.max_dispersed = val;
    }
    public void state_Slider_vc(float val)
    {
        // The cast truncates, so 2.7 becomes state 2.
        move.state = (int)val;

    }
    public void SanKaiOrJiHe_Slider_vc(float val)
    {
        move.model = (int)val;
    }
    public void isAuto_Slider_vc(float val)
    {
        move.isAuto = (val == 1 ? true : false);
    }
}

/*
 * Monitor overlay for a MoveManager that shows its live values as text each frame and lets sliders
 * write some of them back. Besides offsets, timings, counts and limits, it shows the separate
 * polymerization and dispersion speeds and the smile_sankai and smile_jihe counts. Start slides
 * the panel in, resolves all labels and sliders from fixed paths under grid, attaches the handlers
 * and only then seeds the sliders. Update keeps the labels and two limit sliders in step with
 * move. ButtonOpen and ButtonClose move the panel between anchored X 240 and -235.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FusionMonitor : MonoBehaviour
{
    /// <summary>
    /// All displays and handlers go through this reference unchecked, so it must be set before
    /// Start runs.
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
    Text speed_polymerization;
    Text speed_dispersed;
    Text polymerization;
    Text dispersed;
    Text state;
    Text SanKaiOrJiHe;
    Text isAuto;
    Text scale;

    Text smile_sankai;
    Text smile_jihe;


    void Awake()
    {
        Debug.Log("DebuggerPanel Awake !");
    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("DebuggerPanel Start !");

        // Opens the panel on start. The open button stays visible until the half-second tween
        // finishes.
        GetComponent<RectTransform>().DOAnchorPosX(240, 0.5f).OnComplete(() =>
        {
            buttonOpen.gameObject.SetActive(false);
        });



        // Every path below must exist under grid, including RowSpeed0, RowSpeed1, smile_sankai and
        // smile_jihe. A missing one makes Find return null and GetComponent throw.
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

        speed_polymerization = grid.Find("RowSpeed0/TextNum").GetComponent<Text>();
        speed_dispersed = grid.Find("RowSpeed1/TextNum").GetComponent<Text>();

        smile_sankai = grid.Find("smile_sankai/TextNum1").GetComponent<Text>();
        smile_jihe = grid.Find("smile_jihe/TextNum1").GetComponent<Text>();

        polymerization = grid.Find("Row8/TextNum").GetComponent<Text>();
        dispersed = grid.Find("Row9/TextNum").GetComponent<Text>();
        state = grid.Find("Row10/TextNum").GetComponent<Text>();
        SanKaiOrJiHe = grid.Find("Row11/TextNum").GetComponent<Text>();
        isAuto = grid.Find("Row12/TextNum").GetComponent<Text>();


        scale = grid.Find("Row13/TextNum").GetComponent<Text>();


        // The handlers are attached above, so each assignment that changes a slider's value also
        // calls its handler. That writes the value, clamped to the slider's range, back into move;
        // pause and isAuto are first turned into 1 or 0.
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
        // F2 rounds to two decimals, so 7.5 shows as 7.50 before the unit.
        offset.text = move.offset.ToString("F2") + "像素"; ;
        offsetBG.text = move.offsetBG.ToString("F2") + "像素";

        stopTime.text = move.stopTime.ToString("F2") + "秒";
        stopTimeCount.text = move.stopTimeCount.ToString("F2") + "秒";

        fusionOpticDispersion.text = move.fusionOpticDispersion.ToString("F2") + "像素";
        fusionVisualSet.text = move.fusionVisualSet.ToString("F2") + "像素";

        rightCount.text = move.rt0.ToString() + "|" + move.rt1.ToString();
        wrongCount.text = move.wrongCount.ToString() + "次";

        maxRightCount.text = move.maxRT0.ToString() + "|" + move.maxRT1.ToString();


        pause.text = move.pause ? "暂停中..." : "运行中...";
        speed.text = move.speed.ToString("F2") + "像素/秒";

        // These two speeds are only displayed. No slider here edits them, unlike speed above.
        speed_dispersed.text = move.speed_dispersed.ToString("F2") + "像素/秒";
        speed_polymerization.text = move.speed_polymerization.ToString("F2") + "像素/秒";

        polymerization.text = move.max_polymerization.ToString("F2") + "像素";
        dispersed.text = move.max_dispersed.ToString("F2") + "像素";

        scale.text = move.scale.ToString("F2");


        smile_sankai.text = move.smile_sankai.ToString() + "次";
        smile_jihe.text = move.smile_jihe.ToString() + "次";

        string state_str = string.Empty;
        // States 0 to 7 map to labels, with 3 and 4 identical. An unmapped state leaves the label
        // empty.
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
        // Values other than 1, 2 and 3 fall through to the last label.
        SanKaiOrJiHe.text = move.model == 1 ? "散开" : move.model == 2 ? "集合" : move.model == 3 ? "散开/集合" : "未知";
        isAuto.text = move.isAuto ? "自动" : "手动";

        // Re-syncing each frame lets limits changed elsewhere show on the handles. Since this
        // fires the handlers again, a limit beyond the slider's range is clamped back into move.
        // The other sliders are not re-synced.
        polymerization_Slider.value = move.max_polymerization;
        dispersed_Slider.value = move.max_dispersed;
    }

    public void ButtonClose()
    {
        GetComponent<RectTransform>().DOAnchorPosX(-235, 0.5f).OnComplete(() =>
        {
            buttonOpen.gameObject.SetActive(true);
        });
    }
    public void ButtonOpen()
    {
        var rect = GetComponent<RectTransform>();

        // The open button is hidden immediately, while ButtonClose shows it only after its tween.
        buttonOpen.gameObject.SetActive(false);
        rect.DOAnchorPosX(240, 0.5f);
    }
    public void pause_Slider_vc(float val)
    {
        // Compares exactly against 1, so a fractional slider value like 0.99 counts as unpaused.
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
        // Truncates toward zero: 3.9 becomes state 3.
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

/*
 * Wires this panel's buttons to BVController.Instance.move. Auto and Reset are ordinary clicks,
 * while SanKai and JiHe are press-and-hold controls built from EventTrigger entries that call
 * separate down and up handlers. While the panel runs, it keeps BVController.UI.RHSButtons hidden
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EyeYogaV2.Engine;

public class Fusionplayer : MonoBehaviour {

    public Text outString02;    //旋转提示字符串
    public Button btnAuto;
    public Button btnSanKai;
    public Button btnJiHe;
    public Button btnReset;

    private void Awake()
    {
        btnAuto.onClick.AddListener(BVController.Instance.move.ButtonAuto);
        btnReset.onClick.AddListener(BVController.Instance.move.ButtonReset);
        // PointerDown and PointerUp pairs let the move controller act for as long as a button is
        // held; onClick would fire only once, on release.
        EventTrigger triggerSan = btnSanKai.gameObject.AddComponent<EventTrigger>();
        EventTrigger triggerJi = btnJiHe.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry0 = new EventTrigger.Entry();
        entry0.eventID = EventTriggerType.PointerDown;
        entry0.callback.AddListener(OnPointerDownSanKai);
        EventTrigger.Entry entry1 = new EventTrigger.Entry();
        entry1.eventID = EventTriggerType.PointerUp;
        entry1.callback.AddListener(OnPointerUpSanKai);
        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.PointerDown;
        entry2.callback.AddListener(OnPointerDownJiHe);
        EventTrigger.Entry entry3 = new EventTrigger.Entry();
        entry3.eventID = EventTriggerType.PointerUp;
        entry3.callback.AddListener(OnPointerUpJiHe);
        triggerSan.triggers.Add(entry0);
        triggerSan.triggers.Add(entry1);
        triggerJi.triggers.Add(entry2);
        triggerJi.triggers.Add(entry3);
    }

    void Start () {
        outString02.text = "";
    }

    void Update () {
        // Applied every frame, so anything that shows these buttons is undone on the next frame
        // while this panel is active.
        BVController.UI.RHSButtons.SetActive(false);
    }

    private void OnPointerDownSanKai(BaseEventData data)
    {
        BVController.Instance.move.BtnSanKaiDown();
    }
    private void OnPointerUpSanKai(BaseEventData data)
    {
        BVController.Instance.move.BtnSanKaiUp();
    }
    private void OnPointerDownJiHe(BaseEventData data)
    {
        BVController.Instance.move.BtnJiHeDown();
    }
    private void OnPointerUpJiHe(BaseEventData data)
    {
        BVController.Instance.move.BtnJiHeUp();
    }

}

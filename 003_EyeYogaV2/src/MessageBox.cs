/*
 * Builds popup dialogs by instantiating prefabs from BoxUnits under the single scene instance.
 * Each popup gets a level icon, its visible buttons and localized text, and its OK/Close actions
 * are wired to UI buttons, joystick input queues and eye-tracker pointer events. Every open popup
 * is tracked in the static BoxUnitList. The host object is made active when a popup is added and
 * is deactivated once the list becomes empty. All static entry points rely on Awake having stored
 * _instance first, and every close path removes the popup from the list, destroys it and hides the
 * host if nothing remains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
/// <summary>
/// 作为消息弹出框的控制器对象，以便控制各种弹出框
/// 必须先在场景中拖一个它的实例，方便自动挂载
/// </summary>
public class MessageBox : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; every static method dereferences it, so a MessageBox must exist in the
    /// scene and have awoken before any popup is requested.
    /// </summary>
    public static MessageBox _instance; //必须拖实例，否则无法初始化

    /// <summary>
    /// Popups currently open. The list decides host visibility, and WhileOpen checks it so that
    /// stale joystick actions for closed popups are ignored.
    /// </summary>
    public static List<GameObject> BoxUnitList = new List<GameObject>();

    /// <summary>
    /// Toggled together with the host object by ShowLoadingAni and CloseLoadingAni.
    /// </summary>
    public GameObject loading;
    /// <summary>
    /// Prefabs indexed by MessageBoxParam0.boxUnit. Each one must have children named Level/Info,
    /// Level/Sure, Level/Warn, OK, Close, Content/TextCN and Content/TextEN, plus a MessageBoxUnit
    /// component, because Show looks them up by path.
    /// </summary>
    public GameObject[] BoxUnits;
    void Awake()
    {
        _instance = this;
        // The host starts hidden; Show activates it when the first popup is added.
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// 弹出回眸发烧友协议提示框
    /// </summary>
    /// <param name="msg">提示文本</param>
    /// <param name="onOKClick">点击确定按钮时执行的自定义事件</param>
    /// <param name="onCloseClick">点击关闭按钮时执行的自定义事件</param>
    /// <param name="style">弹出框样式</param>
    public static MessageBoxUnit ShowAgreeMessageBox(string msg, UnityAction onOKClick = null, UnityAction onCloseClick = null,
        Style style = Style.OKAndClose, MessageLavel lavel = MessageLavel.None)
    {
        // Requests prefab index 3. If BoxUnits has fewer entries, Show falls back to index 0, and
        // the child lookups below then run against that prefab's hierarchy.
        MessageBoxUnit unit = Show(new MessageBoxParam0 { boxUnit = 3, msg = msg, onOKClick = onOKClick, onCloseClick = onCloseClick, style = style, lavel = lavel });

        // Same teardown as the close action inside Show, repeated here because that action is
        // local to Show.
        UnityAction OnUserClick = () =>
        {
            BoxUnitList.Remove(unit.gameObject);
            unit.gameObject.SetActive(false);
            Destroy(unit.gameObject);
            if (BoxUnitList.Count <= 0)
            {
                _instance.gameObject.SetActive(false);
            }
        };

        UnityAction ShowUserAgreement = () =>
        {
            // Sets the AgreeLicense state to 4 and opens the license view, then closes this popup
            // so the license view takes its place.
            BVController.agreeLicense.GetComponent<AgreeLicense>().state = 4;
            BVController.agreeLicense.ShowLicense();
            OnUserClick();
        };


        UnityAction ShowPrivacyPolicy = () =>
        {
            BVController.agreeLicense.GetComponent<AgreeLicense>().state = 4;
            BVController.agreeLicense.ShowPrivacyPolicy();
            OnUserClick();
        };
        // These indices address the third child's third and fifth children, so reordering the
        // prefab hierarchy breaks both links. They are added alongside the OK/Close bindings that
        // Show has already made.
        unit.transform.GetChild(2).GetChild(2).GetComponent<Button>().onClick.AddListener(ShowUserAgreement);
        unit.transform.GetChild(2).GetChild(4).GetComponent<Button>().onClick.AddListener(ShowPrivacyPolicy);

        return unit;
    }
    /// <summary>
    /// 弹出消息提示框
    /// </summary>
    /// <param name="msg">提示文本</param>
    /// <param name="onOKClick">点击确定按钮时执行的自定义事件</param>
    /// <param name="onCloseClick">点击关闭按钮时执行的自定义事件</param>
    /// <param name="style">弹出框样式</param>
    public static MessageBoxUnit ShowMessageBox(string msg, UnityAction onOKClick = null, UnityAction onCloseClick = null,
        Style style = Style.OKAndClose, MessageLavel lavel = MessageLavel.None)
      => Show(new MessageBoxParam0 { boxUnit = 0, msg = msg, onOKClick = onOKClick, onCloseClick = onCloseClick, style = style, lavel = lavel });

    /// <summary>
    /// Activating the host is needed because the loading object is a child of it and would stay
    /// hidden while the host is inactive.
    /// </summary>
    public void ShowLoadingAni()
    {
        gameObject.SetActive(true);
        loading.SetActive(true);
    }
    /// <summary>
    /// Deactivates the whole host, which also hides any popups still listed in BoxUnitList without
    /// removing them.
    /// </summary>
    public void CloseLoadingAni()
    {
        gameObject.SetActive(false);
        loading.SetActive(false);
    }
    public static MessageBoxUnit Show0(MessageBoxParam0 param0)
      => Show(param0);

    /// <summary>
    /// The prefab must contain TextActiveInfo, TextUUID and TextExpire. msg and the machine-code
    /// label pass through TipsController.Text, while expire is shown exactly as given.
    /// </summary>
    public static MessageBoxUnit ShowActiveInfo(MessageBoxParam0 param0, string msg, string expire)
    {
        MessageBoxUnit unit = Show(param0);
        unit.transform.Find("TextActiveInfo").GetComponent<Text>().text = TipsController.Text(msg);
        unit.transform.Find("TextUUID").GetComponent<Text>().text = TipsController.Text("机器码") + ":" + SystemInfo.deviceUniqueIdentifier;
        unit.transform.Find("TextExpire").GetComponent<Text>().text = expire;
        return unit;
    }

    /// <summary>
    /// Style None hides both buttons and queues no joystick actions, so this popup goes away only
    /// through Close or CloseAll.
    /// </summary>
    public static MessageBoxUnit ShowLoading()
    {

        MessageBoxUnit unit = ShowMessageBox("正在同步数据...", null,
            null,
                MessageBox.Style.None, MessageBox.MessageLavel.Info);
        return unit;

    }

    /// <summary>
    /// Carries the buttons and actions shared by the three binders; onBtnClick is the teardown
    /// action created in Show.
    /// </summary>
    class BindCtx
    {
        public Button ok;
        public Button close;
        public UnityAction onBtnClick;
        public UnityAction onOKClick;
        public UnityAction onCloseClick;
        public Style style;
    }
    /// <summary>
    /// The custom action is added before the teardown so it runs while the popup still exists.
    /// Custom actions are added only when non-null, but the teardown is attached to both buttons
    /// even when one of them is hidden.
    /// </summary>
    private static void BindToButton(BindCtx ctx)
    {
        if (ctx.onOKClick != null)
        {
            ctx.ok.onClick.AddListener(ctx.onOKClick);
        }
        if (ctx.onCloseClick != null)
        {
            ctx.close.onClick.AddListener(ctx.onCloseClick);
        }
        ctx.ok.onClick.AddListener(ctx.onBtnClick);
        ctx.close.onClick.AddListener(ctx.onBtnClick);
    }
    /// <summary>
    /// Queues input handlers: A confirms and B closes. Style None queues nothing. The queued
    /// actions do nothing once this box has been closed by other means.
    /// </summary>
    private static void BindToJoySticks(BindCtx ctx)
    {
        // Within each queue, the custom action is enqueued ahead of the teardown.
        if (ctx.style == Style.OK)
        {
            if (ctx.onOKClick != null)
            {
                JoystickWatcher.OnADownQueue.Enqueue(WhileOpen(ctx, ctx.onOKClick));
            }
            JoystickWatcher.OnADownQueue.Enqueue(WhileOpen(ctx, ctx.onBtnClick));
        }
        else if (ctx.style == Style.OKAndClose)
        {
            if (ctx.onOKClick != null)
            {
                JoystickWatcher.OnADownQueue.Enqueue(WhileOpen(ctx, ctx.onOKClick));
            }
            JoystickWatcher.OnADownQueue.Enqueue(WhileOpen(ctx, ctx.onBtnClick));

            if (ctx.onCloseClick != null)
            {
                JoystickWatcher.OnBDownQueue.Enqueue(WhileOpen(ctx, ctx.onCloseClick));
            }
            JoystickWatcher.OnBDownQueue.Enqueue(WhileOpen(ctx, ctx.onBtnClick));
        }

    }
    /// <summary>
    /// The OK button is a direct child of the popup root, so its parent is the instance stored in
    /// BoxUnitList. After any close path removes that instance, the wrapped action is skipped; the
    /// null check covers a destroyed button.
    /// </summary>
    private static UnityAction WhileOpen(BindCtx ctx, UnityAction action)
    {
        return () =>
        {
            if (ctx.ok != null && BoxUnitList.Contains(ctx.ok.transform.parent.gameObject))
            {
                action();
            }
        };
    }
    /// <summary>
    /// Both OK and Close must already carry an EventTrigger component. PointerDown entries mirror
    /// the button order: the custom action, null-tolerant here, runs first, then the teardown.
    /// </summary>
    private static void BindToEyeTracer(BindCtx ctx)
    {
        if (!BVEyeTracer.IsUseEyeTracering)
        {
            return;
        }
        EventTrigger okTrigger = ctx.ok.gameObject.GetComponent<EventTrigger>();
        EventTrigger closeTrigger = ctx.close.gameObject.GetComponent<EventTrigger>();
        EventTrigger.Entry okEntry = new EventTrigger.Entry();
        EventTrigger.Entry closeEntry = new EventTrigger.Entry();
        okEntry.eventID = EventTriggerType.PointerDown;
        okEntry.callback = new EventTrigger.TriggerEvent();
        closeEntry.eventID = EventTriggerType.PointerDown;
        closeEntry.callback = new EventTrigger.TriggerEvent();

        UnityAction<BaseEventData> onBtnClick = d => ctx.onBtnClick.Invoke();
        UnityAction<BaseEventData> onOKClick = d => ctx.onOKClick?.Invoke();
        UnityAction<BaseEventData> onCloseClick = d => ctx.onCloseClick?.Invoke();

        okEntry.callback.AddListener(onOKClick);
        okEntry.callback.AddListener(onBtnClick);
        closeEntry.callback.AddListener(onCloseClick);
        closeEntry.callback.AddListener(onBtnClick);

        okTrigger.triggers.Add(okEntry);
        closeTrigger.triggers.Add(closeEntry);
    }


    /// <summary>
    /// 弹出一个消息框
    /// </summary>
    /// <param name="param0">弹出框参数</param>
    /// <returns>弹出的消息框</returns>
    public static MessageBoxUnit Show(MessageBoxParam0 param0)
    {
        // Example: with three prefabs, a boxUnit of 3 or -1 becomes 0. The caller's param object
        // is changed in place.
        if (param0.boxUnit < 0 || param0.boxUnit >= MessageBox._instance.BoxUnits.Length)
        {
            param0.boxUnit = 0;
        }
        GameObject prefab = MessageBox._instance.BoxUnits[param0.boxUnit];
        // Parented under the host so the popup is shown and hidden together with it.
        GameObject instance = GameObject.Instantiate(prefab, MessageBox._instance.gameObject.transform);

        //绑定关闭窗口事件到计时器和触发器上
        UnityAction OnUserClick = () =>
        {
            BoxUnitList.Remove(instance);
            instance.SetActive(false);
            Destroy(instance);
            if (BoxUnitList.Count <= 0)
            {
                MessageBox._instance.gameObject.SetActive(false);
            }
        };

        // Only the indicator matching the level is activated; the others keep their prefab state,
        // and None activates nothing.
        GameObject l1 = instance.transform.Find("Level/Info").gameObject;
        GameObject l2 = instance.transform.Find("Level/Sure").gameObject;
        GameObject l3 = instance.transform.Find("Level/Warn").gameObject;

        switch (param0.lavel)
        {
            case MessageBox.MessageLavel.Info:
                l1.SetActive(true);
                break;
            case MessageBox.MessageLavel.Sure:
                l2.SetActive(true);
                break;
            case MessageBox.MessageLavel.Warn:
                l3.SetActive(true);
                break;
            case MessageBox.MessageLavel.None:
                break;
        }
        //绑定提示条上的按钮功能
        Button ok = instance.transform.Find("OK").GetComponent<Button>();
        Button close = instance.transform.Find("Close").GetComponent<Button>();
        var bindCtx = new BindCtx
        {
            ok = ok,
            close = close,
            style = param0.style,
            onBtnClick = OnUserClick,
            onOKClick = param0.onOKClick,
            onCloseClick = param0.onCloseClick,
        };
        //绑定确定和关闭窗口按钮的可见性
        if (param0.style == Style.OKAndClose)
        {
            ok.gameObject.SetActive(true);
            close.gameObject.SetActive(true);
        }
        else if (param0.style == Style.OK)
        {
            ok.gameObject.SetActive(true);
            close.gameObject.SetActive(false);
        }
        else if (param0.style == Style.None)
        {
            ok.gameObject.SetActive(false);
            close.gameObject.SetActive(false);
        }

        //弹窗文本设置
        Text textCN = instance.transform.Find("Content/TextCN").GetComponent<Text>();
        TextMeshProUGUI textEN = instance.transform.Find("Content/TextEN").GetComponent<TextMeshProUGUI>();

        // Chinese text is used only when the key is exactly "cn"; every other language goes to the
        // TextMeshPro field.
        if (TipsController.curr_words_key == "cn")
        {
            textCN.text = TipsController.Text(param0.msg);
            textCN.gameObject.SetActive(true);
            textEN.gameObject.SetActive(false);
        }
        else
        {
            textEN.text = TipsController.Text(param0.msg);
            // Example: a translated message of 40 characters is centered, while one of 60
            // characters is justified.
            if (textEN.text.Length < 55)
            {
                textEN.horizontalAlignment = HorizontalAlignmentOptions.Center;
            }
            else
            {
                textEN.horizontalAlignment = HorizontalAlignmentOptions.Justified;
            }
            textEN.gameObject.SetActive(true);
            textCN.gameObject.SetActive(false);
        }

        //绑定点击事件
        BindToButton(bindCtx);
        // All three input paths share the same BindCtx, so OK and Close behave alike whether they
        // are triggered by click, joystick or gaze.
        BindToJoySticks(bindCtx);
        BindToEyeTracer(bindCtx);


        // Moving the popup to last sibling draws it above popups opened earlier.
        instance.transform.SetAsLastSibling();
        instance.SetActive(true);

        // Listing happens after binding; WhileOpen checks the list only when input arrives, so the
        // popup is already listed by then.
        BoxUnitList.Add(instance);
        if (BoxUnitList.Count > 0)
        {
            MessageBox._instance.gameObject.SetActive(true);
        }
        // Returns null if the prefab lacks a MessageBoxUnit component.
        return instance.GetComponent<MessageBoxUnit>();
    }

    /// <summary>
    /// Same teardown as the button path; the host is hidden only when no other popup remains.
    /// </summary>
    public static void Close(MessageBoxUnit messageBox)
    {
        BoxUnitList.Remove(messageBox.gameObject);
        messageBox.gameObject.SetActive(false);
        GameObject.Destroy(messageBox.gameObject);
        if (BoxUnitList.Count <= 0)
        {
            _instance.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Destroys every listed popup and empties the list. Joystick actions still queued for those
    /// popups then do nothing, because WhileOpen no longer finds them.
    /// </summary>
    public static void CloseAll()
    {
        foreach (var box in BoxUnitList)
        {
            GameObject.Destroy(box.gameObject);
        }
        BoxUnitList.Clear();
        _instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Selects which buttons are visible and which joystick queues receive actions.
    /// </summary>
    public enum Style
    {
        OK,
        OKAndClose,
        None
    }
    public enum MessageLavel
    {
        Info,
        Sure,
        Warn,
        None
    }
}
/// <summary>
/// Input to Show; boxUnit may be rewritten to 0 when it is out of range.
/// </summary>
public class MessageBoxParam0
{
    public int boxUnit;
    public string msg;
    public UnityAction onOKClick;
    public UnityAction onCloseClick;
    public MessageBox.Style style;
    public MessageBox.MessageLavel lavel;
}

/*
 * Builds and shows a horizontally scrolling list of game icons for each treatment stage, plus a
 * separate check list. ShowScences picks the stage's scene dictionary from
 * TreatManager.currentStage and builds the icons once through CreateSceneList, which numbers,
 * orders, places and labels them. ShowSceneList then hides every list, shows the chosen one and
 * sizes the scroll content, storing the width that Update uses as its scroll limit. Update scrolls
 * from hold buttons, the joystick axis or the mouse wheel, while ShowArrowBtn hides arrows at the
 * ends. The dropdown handlers write into shared static settings, and TipsEyeRule2 shows a one-time
 * prompt whose OK plays the stage's entry audio.
 */
using System;
using System.Collections.Generic;
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;
using NativeGalleryNamespace;
using JALLERO.Stero;
using System.Linq;
public class Lobby2 : MonoBehaviour
{
    /// <summary>
    /// Set the first time a stage's icons are built; later ShowScences calls only re-show the
    /// existing icons.
    /// </summary>
    bool IsCreateScene0;
    bool IsCreateScene1;
    bool IsCreateScene2;
    bool IsCreateScene3;
    bool IsCreateScene4;
    bool IsCreateSceneC;
    /// <summary>
    /// Icons for stages 0 to 4 sit in the lists with the matching digit; the C list holds the check
    /// scenes. CreateSceneList fills these lists in place.
    /// </summary>
    public List<GameObject> gameUnitList0 = new List<GameObject>();
    public List<GameObject> gameUnitList1 = new List<GameObject>();
    public List<GameObject> gameUnitList2 = new List<GameObject>();
    public List<GameObject> gameUnitList3 = new List<GameObject>();
    public List<GameObject> gameUnitList4 = new List<GameObject>();
    public List<GameObject> gameUnitListC = new List<GameObject>();
    public bool TipsEye3Left;
    public bool TipsEye3Right;
    public bool TipsEye4Left;
    public bool TipsEye4Right;
    public bool TipsAudio0;
    public bool TipsAudio1;
    public bool TipsAudio2;
    public bool TipsAudio3;
    public bool TipsAudio4;
    public AudioClip[] audioClips = new AudioClip[5];
    public ScrollRect ScrollRect;
    /// <summary>
    /// Content scroll speed in pixels per second for buttons and joystick; the mouse wheel moves
    /// ten times as far per frame.
    /// </summary>
    [SerializeField] private float moveSpeed = 1500f;
    /// <summary>
    /// Set while the left or right arrow is held, cleared on release and also by ShowArrowBtn once
    /// that end is reached.
    /// </summary>
    public bool isScrollLeft;
    public bool isScrollRight;
    public GameObject EyeValue;
    public Dropdown dropdownEyeValue;
    public Dropdown dropdownBLValue;
    public Button btnLeft;
    public Button btnRight;
    public MainScene mainScene;
    public GameObject unitProto;
    /// <summary>
    /// Right edge of the shown list, set by ShowSceneList; Update keeps the content's x between
    /// -width and 0.
    /// </summary>
    private float width;

    void Awake()
    {
        
        // PlayTipAudio sets these flags once a stage's entry prompt has played; they start cleared
        // for each instance.
        TipsAudio0 = false;
        TipsAudio1 = false;
        TipsAudio2 = false;
        TipsAudio3 = false;
        TipsAudio4 = false;
    }

    // Use this for initialization
    void Start()
    {
        // Arrow visibility then follows every change of the scroll rect's normalized position.
        ScrollRect.onValueChanged.AddListener(ShowArrowBtn);
    }

    void OnEnable()
    {
        // Treats the list as being at its left end: the left arrow is hidden and its hold flag
        // cleared, while the right arrow is shown.
        ShowArrowBtn(Vector2.zero);
    }

    private void Update()
    {

        // Both branches step the same copied position, so left and right input in one frame cancel
        // out. At 1500 px/s and a 0.02 s frame, one step is 30 px; a wheel step is 300 px.
        Vector2 targetPosition = ScrollRect.content.anchoredPosition;

        if (isScrollLeft || JoystickWatcher.XValue < 0)
        {
            // Moving toward 0 shows earlier icons; the clamp stops the content at its starting
            // edge.
            targetPosition.x = Mathf.Min(targetPosition.x + moveSpeed * Time.deltaTime, 0);
            ScrollRect.content.anchoredPosition = targetPosition;
        }

        if (isScrollRight || JoystickWatcher.XValue > 0)
        {
            // Moving toward -width shows later icons; the clamp stops at the end computed by
            // ShowSceneList.
            targetPosition.x = Mathf.Max(targetPosition.x - moveSpeed * Time.deltaTime, -width);
            ScrollRect.content.anchoredPosition = targetPosition;
        }

        float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        if (scrollWheel != 0)
        {
            if (scrollWheel > 0)
            {
                targetPosition.x = Mathf.Min(targetPosition.x + moveSpeed * Time.deltaTime * 10, 0);
                ScrollRect.content.anchoredPosition = targetPosition;
            }
            else
            {
                targetPosition.x = Mathf.Max(targetPosition.x - moveSpeed * Time.deltaTime * 10, -width);
                ScrollRect.content.anchoredPosition = targetPosition;
            }
        }
    }

    private void ShowArrowBtn(Vector2 pos)
    {
        // pos.x is the normalized horizontal position, 0 at the left end and 1 at the right. The
        // 0.001 margin hides the left arrow at about 0 and stops a held left scroll there.
        btnLeft.gameObject.SetActive(pos.x- 0.001f > 0);
        if (pos.x - 0.001f <= 0)
            isScrollLeft = false;

        // Likewise, at 0.999 or more the right arrow hides and a held right scroll stops.
        btnRight.gameObject.SetActive(pos.x - 0.999f < 0);
        if (pos.x - 0.999f >= 0)
            isScrollRight = false;
    }

    public void OnEyeValueChange()
    {
        // Index 0 means both eyes, 1 the right eye and 2 the left eye; anything else falls back to
        // both. The strings stored on the stage's plan are the ones TipsEyeRule2 compares against.
        int index = dropdownEyeValue.value;
        Debug.Log("OnEyeValueChange:" + index);
        var info = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
        switch (index)
        {
            case 0: info.trainEyeType = "双眼"; break;
            case 1: info.trainEyeType = "右眼"; break;
            case 2: info.trainEyeType = "左眼"; break;
            default: info.trainEyeType = "双眼"; break;
        }
    }

    public void OnBLValueChange()
    {
        // Indices 0 to 3 keep bl_JiHe at 1 and raise bl_SanKai from 0 to 3. Indices 4 to 6 keep
        // bl_SanKai at 1 and set bl_JiHe to 3, 2 and 0. Any other index leaves both values
        // unchanged.
        switch (dropdownBLValue.value)
        {
            case 0: GameParam.bl_JiHe = 1; GameParam.bl_SanKai = 0; break;
            case 1: GameParam.bl_JiHe = 1; GameParam.bl_SanKai = 1; break;
            case 2: GameParam.bl_JiHe = 1; GameParam.bl_SanKai = 2; break;
            case 3: GameParam.bl_JiHe = 1; GameParam.bl_SanKai = 3; break;
            case 4: GameParam.bl_JiHe = 3; GameParam.bl_SanKai = 1; break;
            case 5: GameParam.bl_JiHe = 2; GameParam.bl_SanKai = 1; break;
            case 6: GameParam.bl_JiHe = 0; GameParam.bl_SanKai = 1; break;
        }
    }

    /// <summary>
    /// 显示游戏
    /// </summary>
    public void ShowScences()
    {
        Dictionary<string, SceneInfo> sceneSource;

        List<GameObject> current = new List<GameObject>();

        // A stage outside 0 to 4 returns without hiding or showing anything.
        int index = TreatManager.currentStage;
        switch (index)
        {
            case 0:
                // The icons were built earlier, so only the visibility switch and width update are
                // needed.
                if (IsCreateScene0)
                {
                    ShowSceneList(gameUnitList0);
                    return;
                }
                // current refers to the field list itself, so CreateSceneList's Clear and Add
                // change the stage's stored list.
                current = gameUnitList0;
                IsCreateScene0 = true;
                sceneSource = BLL.scene0;
                break;
            case 1:
                if (IsCreateScene1)
                {
                    ShowSceneList(gameUnitList1);
                    return;
                }
                current = gameUnitList1;
                IsCreateScene1 = true;
                sceneSource = BLL.scene1;
                break;
            case 2:
                if (IsCreateScene2)
                {
                    ShowSceneList(gameUnitList2);
                    return;
                }
                current = gameUnitList2;
                IsCreateScene2 = true;
                sceneSource = BLL.scene2;
                break;
            case 3:
                if (IsCreateScene3)
                {
                    ShowSceneList(gameUnitList3);
                    return;
                }
                current = gameUnitList3;
                IsCreateScene3 = true;
                sceneSource = BLL.scene3;
                break;
            case 4:
                if (IsCreateScene4)
                {
                    ShowSceneList(gameUnitList4);
                    return;
                }
                current = gameUnitList4;
                IsCreateScene4 = true;
                sceneSource = BLL.scene4;
                break;
            default:
                return;
        }

        // Values are copied in the dictionary's enumeration order, which sets the number prefix
        // each scene receives before any shuffling.
        List<SceneInfo> sceneList = new List<SceneInfo>();
        foreach (var item in sceneSource)
        {
            sceneList.Add(item.Value);
        }
        CreateSceneList(sceneList, ref current);

        ShowSceneList(current);
    }


    public void ShowScencesCheck()
    {
        // Same build-once pattern as the stage lists, but the check scenes are not tied to the
        // current stage.
        if (!IsCreateSceneC)
        {
            Dictionary<string, SceneInfo> sceneSource = BLL.sceneC;
            List<SceneInfo> sceneList = new List<SceneInfo>();
            foreach (var item in sceneSource)
            {
                sceneList.Add(item.Value);
            }
            CreateSceneList(sceneList, ref gameUnitListC);
            IsCreateSceneC = true;
        }
        ShowSceneList(gameUnitListC);
    }

    /// <summary>
    /// 根据游戏列表创建游戏图标面板列表
    /// </summary>
    /// <param name="sceneList"></param>
    /// <param name="gameUnitList"></param>
    public void CreateSceneList(List<SceneInfo> sceneList, ref List<GameObject> gameUnitList)
    {

        // Any earlier icons are destroyed before the list is refilled, so a rebuild leaves no old
        // icons in the content.
        foreach (GameObject unit in gameUnitList)
        {
            Destroy(unit);
        }
        gameUnitList.Clear();


        var content = transform.Find("游戏列表/Viewport/Content");
        // The sibling "Icons" object must hold a child named by each scene's iconName; its sprite
        // becomes the icon image.
        var panelParent = transform.parent.Find("Icons");
        var rt_unitProto = unitProto.GetComponent<RectTransform>();

        for (int i = 0; i < sceneList.Count; i++)
        {
            // The number is added before shuffling and written into the SceneInfo itself, so each
            // scene keeps its number wherever it lands. For example, the third scene gets the
            // prefix "3." before its translated name.
            sceneList[i].sceneSCName = (i + 1).ToString() + "." + TipsController.Text(sceneList[i].sceneSCName);
        }
        // Depending on mode, the returned list may be in the same order, a daily fixed order or a
        // fresh random order.
        sceneList = ShuffleSceneList(sceneList);

        for (int i = 0; i < sceneList.Count; i++)
        {
            var icon = Instantiate(unitProto, content);
            gameUnitList.Add(icon);
            var rt = icon.GetComponent<RectTransform>();

            //位置随机
            float posX = i * UnityEngine.Random.Range(350, 430);
            float posY = 0;
            // The first icon takes the prototype's x, and each later icon sits 200 to 299 px right
            // of the one before. With a prototype x of 100 and gaps of 250 and 220, the icons sit
            // at 100, 350 and 570.
            if (i == 0)
            {
                posX = rt_unitProto.anchoredPosition.x;
            }
            else
            {
                posX = gameUnitList[i - 1].GetComponent<RectTransform>().anchoredPosition.x + UnityEngine.Random.Range(200, 300);
            }

            // Even positions get y from -300 to -201 and odd positions from -600 to -501, so the
            // icons zigzag up and down.
            if (i % 2 == 0)
            {
                posY = UnityEngine.Random.Range(-300, -200);
            }
            else
            {
                posY = UnityEngine.Random.Range(-600, -500);
            }
            rt.anchoredPosition = new Vector2(posX, posY);

            // Icons start hidden; ShowSceneList makes visible only the list being shown.
            icon.SetActive(false);
            // 设置图标图片
            SceneInfo sceneInfo = sceneList[i];
            var spr = panelParent.Find(sceneInfo.iconName).GetComponent<Image>().sprite;
            var img_Star = icon.transform.Find("btnStar/Image").GetComponent<Image>();
            var txt_Text = icon.transform.Find("btnBlue/Text").GetComponent<Text>();
            string text = sceneInfo.sceneSCName;
            img_Star.sprite = spr;
            txt_Text.text = text;
            txt_Text.fontStyle = FontStyle.Normal;
            RectTransform rtBlue = icon.transform.Find("btnBlue").GetComponent<RectTransform>();
            // For English, the blue label is half the font size per character plus 40, but at
            // least 130. For example, 10 characters give 23*10/2+40 = 155, and 5 characters give
            // 97, raised to 130.
            if (TipsController.curr_words_key == "en")
            {
                txt_Text.fontSize = 23;
                int len = txt_Text.fontSize * text.Length / 2 + 40;
                txt_Text.rectTransform.sizeDelta = new Vector2(0, 0);
                if (len < 130)
                {
                    len = 130;
                }
                rtBlue.sizeDelta = new Vector2(len, 75);
            }
            else
            {
                txt_Text.fontSize = 30;
                // Other languages use the full font size per character plus 60; a 4-character name
                // gives 30*4+60 = 180.
                rtBlue.sizeDelta = new Vector2(txt_Text.fontSize * text.Length + 60, 75);
            }

            //设置场景类名
            GameUnit gameUnit = icon.GetComponent<GameUnit>();
            gameUnit.scenceName = sceneInfo.sceneName;

            //设置支持摇杆
            if (JoystickWatcher.IsUseJoySticks)
            {
                var trans = gameUnit.transform.Find("SupportJoySticks");
                if (sceneInfo.IsSupportJoySticks)
                {
                    if (trans == null)
                    {
                        GameObject o = new GameObject { name = "SupportJoySticks" };
                        o.transform.SetParent(gameUnit.transform);
                        o.transform.SetAsLastSibling();
                        o.AddComponent<RectTransform>();
                        o.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
                        o.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(rtBlue.anchoredPosition3D.x, rtBlue.anchoredPosition3D.y - 70, 0f);
                        o.AddComponent<Image>();
                        o.GetComponent<Image>().sprite = mainScene.SupportJoySticks;
                        o.transform.localScale = new Vector3(1f, 1f, 1f);
                        o.SetActive(false);
                        o.SetActive(true);
                    }
                    else
                    {
                        trans.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(rtBlue.anchoredPosition3D.x, rtBlue.anchoredPosition3D.y - 70, 0f);
                        trans.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (trans != null)
                    {
                        trans.gameObject.SetActive(false);
                    }
                }
            } 
        }
    }


    /// <summary>
    /// 显示隐藏游戏图标列表icon
    /// </summary>
    /// <param name="gameUnitList"></param>
    public void ShowSceneList(List<GameObject> gameUnitList)
    {
        var content = transform.Find("游戏列表/Viewport/Content");

        // All six lists are hidden before the requested one is shown, so at most one list is
        // visible at a time.
        foreach (var item in gameUnitList0)
        {
            item.SetActive(false);
        }
        foreach (var item in gameUnitList1)
        {
            item.SetActive(false);
        }
        foreach (var item in gameUnitList2)
        {
            item.SetActive(false);
        }
        foreach (var item in gameUnitList3)
        {
            item.SetActive(false);
        }
        foreach (var item in gameUnitList4)
        {
            item.SetActive(false);
        }
        foreach (var item in gameUnitListC)
        {
            item.SetActive(false);
        }

        foreach (var item in gameUnitList)
        {
            item.SetActive(true);
        }


        // The scroll width is the last icon's x plus 300 px. A last icon at 2000 gives a content
        // width of 2300 and lets Update scroll to -2300. An empty list makes this index throw.
        width = gameUnitList[gameUnitList.Count - 1].GetComponent<RectTransform>().anchoredPosition.x + 300;
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 0f);
    }


    /// <summary>
    /// 打乱列表
    /// </summary>
    /// <returns></returns>
    public List<SceneInfo> ShuffleSceneList(List<SceneInfo> sceneList)
    {
        // Professor mode keeps the numbered dictionary order.
        if (Loading.IsProfessorModel)
        {
            return sceneList;
        }
        try
        {
            // In mode 1 the order stays fixed for a calendar day per stage. The day is kept in
            // "LastCheckDate_<stage>" as yyyy-MM-dd, and the index sequence in
            // "LastCheckDate_Index_<stage>".
            if (GameParam.presentation_mode == 1)
            {
                //检查是否新的一天   
                string lastCheckDateString = PlayerPrefs.GetString("LastCheckDate_" + TreatManager.currentStage, "");
                DateTime lastCheckDate;
                if (!string.IsNullOrEmpty(lastCheckDateString))
                {
                    lastCheckDate = DateTime.Parse(lastCheckDateString);
                }
                else
                {
                    // On first use the date is stored as today. The new-order branch below still
                    // runs because no index sequence is stored yet.
                    lastCheckDate = DateTime.Today;
                    PlayerPrefs.SetString("LastCheckDate_" + TreatManager.currentStage, lastCheckDate.ToString("yyyy-MM-dd"));
                }

                DateTime currentDate = DateTime.Today;

                //检查是否是新的一天
                if (currentDate > lastCheckDate || string.IsNullOrEmpty(PlayerPrefs.GetString("LastCheckDate_Index_" + TreatManager.currentStage)))
                {
                    PlayerPrefs.SetString("LastCheckDate_" + TreatManager.currentStage, currentDate.ToString("yyyy-MM-dd"));
                    Debug.Log("新的一天" + TreatManager.currentStage);

                    // 生成一个0到List数量的随机数列表
                    List<int> list = new List<int>();
                    for (int i = 0; i < sceneList.Count; i++)
                    {
                        list.Add(i);
                    }

                    // Fisher-Yates shuffle algorithm
                    for (int i = 0; i < list.Count; i++)
                    {
                        int j = UnityEngine.Random.Range(i, list.Count);
                        (list[i], list[j]) = (list[j], list[i]);
                    }

                    //打乱List
                    for (int i = 0; i < list.Count; i++)
                    {
                        (sceneList[i], sceneList[list[i]]) = (sceneList[list[i]], sceneList[i]);
                    }

                    // Stored as comma-separated text, for example "2,0,3,1", so a later run on the
                    // same day can replay the same swaps.
                    PlayerPrefs.SetString("LastCheckDate_Index_" + TreatManager.currentStage, string.Join(",", list));
                }
                else
                {
                    //同一天：按照上次保存的顺序打乱列表
                    List<string> randomList = PlayerPrefs.GetString("LastCheckDate_Index_" + TreatManager.currentStage).Split(",").ToList();
                    for (int i = 0; i < randomList.Count; i++)
                    {
                        (sceneList[i], sceneList[int.Parse(randomList[i])]) = (sceneList[int.Parse(randomList[i])], sceneList[i]);
                    }
                }
            }
            else if (GameParam.presentation_mode == 2)
            {
                // 试用版打乱List
                for (int i = 0; i < sceneList.Count; i++)
                {
                    int j = UnityEngine.Random.Range(i, sceneList.Count);
                    (sceneList[i], sceneList[j]) = (sceneList[j], sceneList[i]);
                }
            }
        }
        catch (Exception)
        {
            return sceneList;
        }
        return sceneList;
    }

    /// <summary>
    /// Used as the OK callback of TipsEyeRule2's message boxes. It plays the entry prompt for the
    /// current stage and marks that stage's flag; a stage outside 0 to 4 plays nothing.
    /// </summary>
    public void PlayTipAudio()
    {
        if (TreatManager.currentStage == 0)
        {
            TipsController.Play("进入同时视");
            TipsAudio0 = true;
        }
        if (TreatManager.currentStage == 1)
        {
            TipsController.Play("进入融合视");
            TipsAudio1 = true;
        }
        if (TreatManager.currentStage == 2)
        {
            TipsController.Play("进入立体视");
            TipsAudio2 = true;
        }
        if (TreatManager.currentStage == 3)
        {
            TipsController.Play("进入视觉精细");
            TipsAudio3 = true;
        }
        if (TreatManager.currentStage == 4)
        {
            TipsController.Play("进入视觉刺激");
            TipsAudio4 = true;
        }
    }

    /// <summary>
    /// The arrow buttons' press and release handlers set and clear the hold flags that Update reads
    /// every frame.
    /// </summary>
    public void BtnLeftDown()
    {
        isScrollLeft = true;
    }

    public void BtnLeftUp()
    {
        isScrollLeft = false;
    }

    public void BtnRightDown()
    {
        isScrollRight = true;
    }

    public void BtnRightUp()
    {
        isScrollRight = false;
    }

    public void TipsEyeRule2()
    {
        // The shared flag is consumed here, so the prompt appears only once until other code sets
        // GameParam.IsTipsEyeRule again.
        if (GameParam.IsTipsEyeRule)
            GameParam.IsTipsEyeRule = false;
        else
            return;

        TreatManager.TreatPlan info = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
        // Projects 1 to 3 never get the eye prompt. They get a glasses prompt only on the
        // transition from state 2 to state 3 with an automatic device type, where the named lens
        // colours follow modelType.
        if (info.Projectid == 1 || info.Projectid == 2 || info.Projectid == 3)
        {
            if (MainScene.fromState == 2 && MainScene.toState == 3 && JALLERO.Stero.SteroController.deviceType == SteroController.DeviceType.Auto)
            {
                switch (JALLERO.Stero.SteroController.modelType)
                {
                    case SteroController.ModelType.RedLeft:
                        MessageBox.ShowMessageBox("请配戴<color=blue>右蓝</color><color=red>左红</color>3D眼镜进行训练", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                        TipsController.Play("请佩戴右蓝左红3D眼镜进行训练");
                        break;
                    case SteroController.ModelType.BlueLeft:
                        MessageBox.ShowMessageBox("请配戴<color=red>右红</color><color=blue>左蓝</color>3D眼镜进行训练", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                        TipsController.Play("请佩戴右红左蓝3D眼镜进行训练");
                        break;
                    case SteroController.ModelType.RedLeftController:
                        MessageBox.ShowMessageBox("请配戴<color=green>右绿</color><color=red>左红</color>3D眼镜进行训练", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                        TipsController.Play("请佩戴右绿左红3D眼镜进行训练");
                        break;
                    case SteroController.ModelType.BlueLeftController:
                        MessageBox.ShowMessageBox("请配戴<color=red>右红</color><color=green>左绿</color>3D眼镜进行训练", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                        TipsController.Play("请佩戴右红左绿3D眼镜进行训练");
                        break;
                }
            }
            return;
        }

        // For the combined right-then-left plan, eyeCompletedStatus 0 prompts for the right eye
        // and 1 for the left eye. Any other status shows nothing, so PlayTipAudio is not
        // triggered.
        if (info.trainEyeType == "右眼+左眼")
        {
            if (info.eyeCompletedStatus == 0)
            {
                MessageBox.ShowMessageBox("开始右眼训练（请遮盖左眼）", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始右眼训练（请遮盖左眼）");
            }
            else if (info.eyeCompletedStatus == 1)
            {
                MessageBox.ShowMessageBox("开始左眼训练（请遮盖右眼）", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始左眼训练（请遮盖右眼）");
            }
        }
        else
        {
            // A single-eye or both-eye type shows its matching prompt; an unrecognised type shows
            // none.
            if(info.trainEyeType == "右眼")
            {
                MessageBox.ShowMessageBox("开始右眼训练（请遮盖左眼）", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始右眼训练（请遮盖左眼）");
            }
            else if(info.trainEyeType == "左眼")
            {
                MessageBox.ShowMessageBox("开始左眼训练（请遮盖右眼）", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始左眼训练（请遮盖右眼）");
            }
            else if(info.trainEyeType == "双眼")
            {
                MessageBox.ShowMessageBox("开始双眼训练（双眼同时）", PlayTipAudio, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始双眼训练（双眼同时）");
            }
        }
    }

    public List<GameObject> CurrentGameList()
    {
        // Software type 3 always uses the check list, whatever the stage.
        if (Loading.softWareType == 3)
        {
            return gameUnitListC;
        }

        switch (TreatManager.currentStage)
        {
            case 0:
                return gameUnitList0;
            case 1:
                return gameUnitList1;
            case 2:
                return gameUnitList2;
            case 3:
                return gameUnitList3;
            case 4:
                return gameUnitList4;
        }
        // A stage outside 0 to 4 yields null rather than an empty list.
        return null;
    }
}

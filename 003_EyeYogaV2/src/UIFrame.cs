/*
 * Runs the in-game overlay canvas: Awake finds the fixed child widgets by path, Start binds the
 * buttons and the joystick nodes and then hides the frame, and SetState loads the current scene's
 * tip-audio and background-sound toggles from Edata. Each Enable flag shows or hides one widget or
 * button slot. The panel methods (help, rank, game over, level complete) switch Time.timeScale to
 * pause or resume play. Pressing joystick button 7 builds a left/right ring of the enabled
 * top-right buttons. ResetValue clears per-game state and dynamically added widgets, then hides
 * the frame again.
 */
using EyeYogaV2.Engine;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIFrame : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Widgets placed under LeftTop by AddToLeftTop or CreateLeftTopUI; Clear destroys each one and
    /// empties the list.
    /// </summary>
    private List<GameObject> leftTops = new List<GameObject>();
    /// <summary>
    /// Holds the wrapper "position" objects made by AddTopRightTop, not the objects passed in;
    /// destroying a wrapper also destroys the child parented under it.
    /// </summary>
    private List<GameObject> rightTops = new List<GameObject>();
    /// <summary>
    /// Static, so one list is shared by every UIFrame; Clear destroys its entries and empties it.
    /// </summary>
    public static List<GameObject> dirtyObjects = new List<GameObject>();

    public bool AotoStartTime;
    public bool IsActiveJoySticke;
    /// <summary>
    /// Each Enable flag reads and writes a widget's own active state; the button flags further down
    /// act on the button's parent, the RightTop PositionN slot, so the whole slot appears or
    /// vanishes.
    /// </summary>
    public bool EnableTimeText
    {
        get
        {
           return TimeText.activeSelf;
        }
        set
        {
            TimeText.SetActive(value);
        }
    }

    public bool EnableScoreText
    {
        get
        {
            return ScoreText.activeSelf;
        }
        set
        {
            ScoreText.SetActive(value);

        }
    }

    public bool EnableGuanKaText
    {
        get
        {
            return GuanKaText.activeSelf;
        }
        set
        {
            GuanKaText.SetActive(value);
        }
    }

    public bool EnableStopTips
    {
        get
        {
            return BtnStopTipsSound.transform.parent.gameObject.activeSelf;
        }
        set
        {
            BtnStopTipsSound.transform.parent.gameObject.SetActive(value);
        }
    }

    public bool EnableBgSound
    {
        get
        {
            return BtnStopBgSound.transform.parent.gameObject.activeSelf;
        }
        set
        {
            BtnStopBgSound.transform.parent.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// When softWareType is 2, reading this property has side effects: it hides the rank slot and
    /// GameOverPanel/RankBtn and then returns false. LinekJoyStickMap reads it, so building the
    /// joystick ring also hides them.
    /// </summary>
    public bool EnableRankPanel
    {
        get
        {
            if (Loading.softWareType == 2)
            {
                BtnRank.transform.parent.gameObject.SetActive(false);
                transform.Find("GameOverPanel/RankBtn").gameObject.SetActive(false);
                return false;
            }
            else
            {
                return BtnRank.transform.parent.gameObject.activeSelf;
            }
        }
        set
        {
            // For softWareType 2 the value passed in is ignored and every rank control is forced
            // off, including GameOverBtnRank.
            if (Loading.softWareType == 2)
            {
                BtnRank.transform.parent.gameObject.SetActive(false);
                GameOverBtnRank.SetActive(false);
                transform.Find("GameOverPanel/RankBtn").gameObject.SetActive(false);
                return;
            }
            GameOverBtnRank.SetActive(value);
            BtnRank.transform.parent.gameObject.SetActive(value);
        }
    }

    public bool EnableTipsPanel
    {
        get
        {
            return BtnTips.transform.parent.gameObject.activeSelf;
        }
        set
        {
            BtnTips.transform.parent.gameObject.SetActive(value);
        }
    }

    public bool EnableCloseBtn
    {
        get
        {
            return BtnQuitGame.transform.parent.gameObject.activeSelf;
        }
        set
        {
            BtnQuitGame.transform.parent.gameObject.SetActive(value);
        }
    }

    public bool EnableArrowPad
    {
        get
        {
            return ArrowPad.activeSelf;
        }
        set
        {
            ArrowPad.SetActive(value);
        }
    }

    /// <summary>
    /// Reads are always false and writes are ignored, so the FusionPad field is not shown or hidden
    /// through this flag.
    /// </summary>
    public bool EnableFusionPad
    {
        get
        {
            return false;
        }
        set
        {
        }
    }
    /// <summary>
    /// These fields are overwritten in Awake by transform.Find, so values set in the inspector
    /// never take effect.
    /// </summary>
    [HideInInspector]
    public GameObject TimeText;
    [HideInInspector]
    public GameObject GuanKaText;
    [HideInInspector]
    public GameObject ScoreText;
    [HideInInspector]
    public GameObject TipsPanel;
    [HideInInspector]
    public GameObject GameOverPanel;
    [HideInInspector]
    public GameObject levelCompletePanel;
    [HideInInspector]
    public GameObject BtnTips;
    [HideInInspector]
    public GameObject BtnRank;
    [HideInInspector]
    public GameObject BtnQuitGame;
    [HideInInspector]
    public GameObject BtnStopTipsSound;
    [HideInInspector]
    public GameObject BtnStopBgSound;

    /// <summary>
    /// The "closeSound" child images; each one is shown while its sound is switched off.
    /// </summary>
    GameObject stopBgSoundImage;
    GameObject stopSoundImage;
    /// <summary>
    /// StopBgSound invokes this with true when background sound is now on, after Sound_BG has
    /// already been updated.
    /// </summary>
    public Action<bool> stopBgSoundAction;
    public Action<bool> ShowRankPanelAction;
    public Action<bool> ShowTipPanelAction;

    /// <summary>
    /// Both volume properties read Edata on every access, so they follow later changes without
    /// caching.
    /// </summary>
    public float sound_music
    {
        get
        {
            return Edata.VolBGM();
        }
    }
    public float sound_sound
    {
        get
        {
            return Edata.VolSound();
        }
    }
    public RectTransform TTSParamRect;
    public Text TTSContrastText;
    public Text TTSLevelText;
    public Button TTSAddLevelBtn;
    public Button TTSMinusLevelBtn;
    public RectTransform LTSParamRect;
    public Text LTSContrastText;
    public Text LTSLevelText;
    public Button LTSAddLevelBtn;
    public Button LTSMinusLevelBtn;
    public GameObject GameOverBtnRank;
    public GameObject GameOverBtnRetry;
    public GameObject GameOverBtnBack;
    public Text GameOverTitleText;
    Text levelTitleText;
    Text levelContentText;
    Text levelButtonText;
    Button levelButton;
    public AudioClip levelWinSound;
    public AudioClip levelLoseSound;
    public GameObject ArrowPad;
    public GameObject FusionPad;
    public GameObject RankPanel;
    public GameObject LeftTop;
    public GameObject ProtoLeftTop;

    public Text TipsTextCN;
    public TextMeshProUGUI TipsTextEN;

    public GameObject RHSParamRect;
    public Text RHSOutString;
    public GameObject RHSButtons;
    /// <summary>
    /// These hold "open" or "stop" as loaded in SetState. Any other value makes the toggles and the
    /// state setters do nothing.
    /// </summary>
    string isOpenTip;
    string isOpenBg;

    public bool IsActiveJoyStick;
    public Action BackGameJoyStick;
    public Action EnterUIJoyStick;
    public  AudioSource audioWin;
    /// <summary>
    /// Slots by index: 0 quit, 1 help tips, 2 rank, 3 background sound, 4 tip sound. Start fills
    /// them and LinekJoyStickMap links them.
    /// </summary>
    public JoystickMapAction[] joystickMapActions = new JoystickMapAction[5];
    /// <summary>
    /// All paths are fixed. If a child is missing, Find returns null and the .gameObject access
    /// throws. BtnStopBgSound comes from Position4 and BtnStopTipsSound from Position5, although
    /// both children are named StopTips. audioWin must already be assigned, because its volume is
    /// set here.
    /// </summary>
    public void Awake()
    {
        BtnQuitGame = transform.Find("RightTop/Position1/QuitGame").gameObject;
        BtnTips = transform.Find("RightTop/Position2/HelpTipsBtn").gameObject;
        BtnRank = transform.Find("RightTop/Position3/RankTipsBtn").gameObject;
        BtnStopTipsSound = transform.Find("RightTop/Position5/StopTips").gameObject;
        BtnStopBgSound = transform.Find("RightTop/Position4/StopTips").gameObject;
        TimeText = transform.Find("LeftTop/Time").gameObject;
        ScoreText = transform.Find("LeftTop/Score").gameObject;
        GuanKaText = transform.Find("LeftTop/GuanKa").gameObject;
        TipsPanel = transform.Find("TipsPanel").gameObject;
        GameOverPanel = transform.Find("GameOverPanel").gameObject;
        levelCompletePanel = transform.Find("LevelCompletePanel").gameObject;
        ArrowPad = transform.Find("ArrowPad").gameObject;
        levelTitleText = levelCompletePanel.transform.Find("Bg/Title").GetComponent<Text>();
        levelContentText = levelCompletePanel.transform.Find("Bg/Content").GetComponent<Text>();
        levelButtonText = levelCompletePanel.transform.Find("Bg/Button/BtnText").GetComponent<Text>();
        levelButton = levelCompletePanel.transform.Find("Bg/Button").GetComponent<Button>();
        stopSoundImage = BtnStopTipsSound.transform.Find("sound/closeSound").gameObject;
        stopBgSoundImage = BtnStopBgSound.transform.Find("sound/closeSound").gameObject;
        audioWin.volume = Edata.VolSound();
    }
    public void Start()
    {
        Debug.Log("UIFrame Start");
        // Each node binds a click action to its button; the neighbour links are filled in later by
        // LinekJoyStickMap.
        joystickMapActions[0] = JoystickMapAction.Init(null,null,BackMainGame, BtnQuitGame);
        joystickMapActions[1] = JoystickMapAction.Init(null, null, OpenHelpTips, BtnTips);
        joystickMapActions[2] = JoystickMapAction.Init(null, null, OpenRankPanel, BtnRank);
        joystickMapActions[3] = JoystickMapAction.Init(null, null, StopBgSound, BtnStopBgSound);
        joystickMapActions[4] = JoystickMapAction.Init(null,null, StopTips, BtnStopTipsSound);

        // The frame hides itself right after its first activation, so callers must activate it
        // again to show it.
        gameObject.SetActive(false);

        // Listeners are cleared before adding, so BackMainGame does not stack up; ResetValue
        // repeats the same pair of calls.
        BtnQuitGame.GetComponent<Button>().onClick.RemoveAllListeners();
        BtnQuitGame.GetComponent<Button>().onClick.AddListener(BackMainGame);
        // The TTS buttons only step the alpha through AlphaManager; no bound is checked here.
        this.TTSAddLevelBtn.onClick.AddListener(() =>
        {
            AlphaManager.UpAlpha();
        });
        this.TTSMinusLevelBtn.onClick.AddListener(() =>
        {
            AlphaManager.DownAlpha();
        });
        this.LTSAddLevelBtn.onClick.AddListener(() =>
        {
            // The add button decreases changeDisPix by 0.5, but only while it stays more than 0.5
            // above |OFFSET_BG|. At the limit it changes nothing at all.
            if (BVController.changeDisPix > (Mathf.Abs(StereopsisCheck.OFFSET_BG) + 0.5f))
            {
                BVController.changeDisPix = BVController.changeDisPix - 0.5f;
                BVController.SetOffsetString2();
                BVController.UpLTSOffset(0.5f);
            }
        });

        this.LTSMinusLevelBtn.onClick.AddListener(() =>
        {
            // The product is positive only while changeDisPix is below |OFFSET_START|. Example:
            // with OFFSET_START -5 and changeDisPix 4.5, (5-4.5)*2 = 1 > 0, so the value becomes
            // 5.0; at 5.0 the product is 0 and further presses do nothing.
            if (((Mathf.Abs(StereopsisCheck.OFFSET_START) - BVController.changeDisPix) * 2) > 0)
            {
                BVController.changeDisPix = BVController.changeDisPix + 0.5f;
                BVController.SetOffsetString2();
                BVController.UpLTSOffset(-0.5f);
            }


        });

    }
    /// <summary>
    /// Set by the pointer enter/exit handlers at the end of the class and cleared by SetState.
    /// </summary>
    public bool IsOnUIFrame = false;
    /// <summary>
    /// Keys are "tips.&lt;sceneName&gt;" and "bg_sound.&lt;sceneName&gt;", each defaulting to
    /// "open". Without current scene info it returns early, leaving the previous toggles and
    /// joystick bindings in place.
    /// </summary>
    public void SetState()
    {
        IsOnUIFrame = false;
        if (EyeYogaV2.Engine.SceneManager.currentSceneInfo == null)
        {
            return;
        }

        string str = "tips." + EyeYogaV2.Engine.SceneManager.currentSceneInfo.sceneName;
        isOpenTip = Edata.GetData(str, "open");
        str = "bg_sound." + EyeYogaV2.Engine.SceneManager.currentSceneInfo.sceneName;
        isOpenBg = Edata.GetData(str, "open");

        // Applying the tip state starts tip audio at once when it is "open".
        SetTipState();
        SetTBgState();

        // Button 7 toggles joystick navigation of the frame and X leaves to the main scene.
        JoystickWatcher.On7Down = ActiveJoyStick;
        JoystickWatcher.OnXDown = BackMainGame;
    }
    /// <summary>
    /// Every flag is set first, then softWareType overrides: 2 turns rank off, and 4 turns off the
    /// help tips, rank and tip-sound slots whatever isEnable was.
    /// </summary>
    public void SetAllEnables(bool isEnable)
    { 
        this.EnableTipsPanel = isEnable;
        this.EnableTimeText = isEnable;
        this.EnableRankPanel = isEnable;

        this.EnableScoreText = isEnable;
        this.EnableGuanKaText = isEnable;
        this.EnableCloseBtn = isEnable;
        this.EnableStopTips = isEnable;
        this.EnableBgSound = isEnable;
        if (Loading.softWareType == 2)
        {
            this.EnableRankPanel = false;
        }
        else if(Loading.softWareType == 4)
        {
            this.EnableTipsPanel = false;
            this.EnableRankPanel = false;
            this.EnableStopTips = false;
        }
    }

    /// <summary>
    /// Flips between "open" and "stop"; any other value is left as it is but still written back.
    /// Unlike SetState, this dereferences currentSceneInfo without a null check.
    /// </summary>
    public void StopTips()
    {
        if (isOpenTip == "open")
        {
            isOpenTip = "stop";
        }
        else if (isOpenTip == "stop")
        {
            isOpenTip = "open";
        }
        SetTipState();
        Edata.SetData("tips." + EyeYogaV2.Engine.SceneManager.currentSceneInfo.sceneName, isOpenTip);
    }

    /// <summary>
    /// The new state is applied to Sound_BG before listeners are told, then saved under this
    /// scene's key.
    /// </summary>
    public void StopBgSound()
    {
        if (isOpenBg == "open")
        {
            isOpenBg = "stop";
        }
        else if (isOpenBg == "stop")
        {
            isOpenBg = "open";
        }
        SetTBgState();
        stopBgSoundAction?.Invoke(isOpenBg == "open");

        Edata.SetData("bg_sound." + EyeYogaV2.Engine.SceneManager.currentSceneInfo.sceneName, isOpenBg);
    }
    private void SetTipState()
    {
        if (isOpenTip == "open")
        {
            TipsController.TipsAudio();
            stopSoundImage.SetActive(false);
        }
        else if (isOpenTip == "stop")
        {
            TipsController.StopPlay();
            stopSoundImage.SetActive(true);
        }
    }

    /// <summary>
    /// Muting works by overwriting "Sound_BG" with "0". Unmuting copies the stored "Real_Sound_BG"
    /// back, or "0" if none is stored, so Real_Sound_BG keeps the chosen volume and Sound_BG holds
    /// the effective one.
    /// </summary>
    private void SetTBgState()
    {
        if (isOpenBg == "open")
        {
            Edata.SetData("Sound_BG", Edata.GetData("Real_Sound_BG", "0"));
            stopBgSoundImage.SetActive(false);
        }
        else if (isOpenBg == "stop")
        {
            Edata.SetData("Sound_BG", "0");
            stopBgSoundImage.SetActive(true);
        }

    }

    public void OnBtnQuitClick()
    {
        BackMainGame();
    }

    /// <summary>
    /// Acts only when eye tracing is in use; ordinary clicks go through OnBtnQuitClick.
    /// </summary>
    public void OnBtnQuitDown()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            BackMainGame();
        }
    }

    /// <summary>
    /// Order matters: the loading animation shows while TreatManager.UpgameRecordLogInGame is
    /// awaited, and only then is the frame reset and the same scene reloaded. LastGameScore still
    /// holds the finished game's value while that call runs and is zeroed only after the load is
    /// requested.
    /// </summary>
    async public void ReplayGame()
    {      
        MessageBox._instance.ShowLoadingAni();
        await TreatManager.UpgameRecordLogInGame();
        MessageBox._instance.CloseLoadingAni();
        ResetValue();
        EyeYogaV2.Engine.SceneManager.LoadScene(EyeYogaV2.Engine.SceneManager.currentSceneInfo.sceneName);
        TreatManager.LastGameScore = 0;
    }

    public void PlayHelpTips()
    {
        TipsController.TipsAudio();
    }
    public void StopPlayHelpTips()
    {
        TipsController.StopPlay();
    }
    /// <summary>
    /// The three setters use sprite indexes 0, 1 and 2 of SpritesTopLeft, and their titles pass
    /// through TipsController.Text.
    /// </summary>
    public void SetTimeText(string txt)
    {
        SetTitleAndValue1("时间：", txt, 0);
    }

    /// <summary>
    /// Also records a numeric score: "120" sets LastGameScore to 120, while "12.5" or "" fail to
    /// parse and leave it unchanged.
    /// </summary>
    public void SetScoreText(string score)
    {
        SetTitleAndValue2("得分：", score, 1);
        int scoreInt = 0;
        if (int.TryParse(score, out scoreInt))
        {
            TreatManager.LastGameScore = scoreInt;
        }
    }
    public void SetGuanKaText(string txt)
    {
        SetTitleAndValue3("关卡：", txt, 2);
    }
    /// <summary>
    /// Child 0 of the widget holds the title and child 1 the value. SpritesTopLeft needs at least
    /// spriteIndex+1 entries. The score capture runs only when the raw title is exactly "分数";
    /// SetScoreText passes "得分：", so it records the score itself.
    /// </summary>
    public void SetTitleAndValue1(string title, string val, int spriteIndex)
    {
        EnableTimeText = true;
        TimeText.transform.GetChild(0).GetComponent<Text>().text = TipsController.Text(title);
        TimeText.transform.GetChild(1).GetComponent<Text>().text = val;
        TimeText.GetComponent<Image>().sprite = SpritesTopLeft[spriteIndex];
        if (title == "分数")
        {
            int scoreInt;
            if (int.TryParse(val, out scoreInt))
            {
                TreatManager.LastGameScore = scoreInt;
            }
        }
    }

    public void SetTitleAndValue2(string title, string val, int spriteIndex)
    {
        EnableScoreText = true;
        ScoreText.transform.GetChild(0).GetComponent<Text>().text = TipsController.Text(title);
        ScoreText.transform.GetChild(1).GetComponent<Text>().text = val;
        ScoreText.GetComponent<Image>().sprite = SpritesTopLeft[spriteIndex];
        if (title == "分数")
        {
            int scoreInt;
            if (int.TryParse(val, out scoreInt))
            {
                TreatManager.LastGameScore = scoreInt;
            }
        }
    }
    public void SetTitleAndValue3(string title, string val, int spriteIndex)
    {
        EnableGuanKaText = true;
        GuanKaText.transform.GetChild(0).GetComponent<Text>().text = TipsController.Text(title);
        GuanKaText.transform.GetChild(1).GetComponent<Text>().text = val;
        GuanKaText.GetComponent<Image>().sprite = SpritesTopLeft[spriteIndex];
        if (title == "分数")
        {
            int scoreInt;
            if (int.TryParse(val, out scoreInt))
            {
                TreatManager.LastGameScore = scoreInt;
            }
        }
    }


    /// <summary>
    /// SetParent keeps world scale by default, so the scale is reset to 1 after moving the widget.
    /// Making it the last sibling places it after the existing LeftTop entries.
    /// </summary>
    public void AddToLeftTop(GameObject gameObject)
    {
        Transform leftTop = this.transform.Find("LeftTop");
        gameObject.transform.SetParent(leftTop);
        gameObject.transform.SetAsLastSibling();
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        leftTops.Add(gameObject);
    }

    /// <summary>
    /// Wraps the object in a new 100x70 RectTransform named "position" so it takes up a slot like
    /// the fixed PositionN children, and centres the object in it by anchoredPosition. The object
    /// must already have a RectTransform.
    /// </summary>
    public void AddTopRightTop(GameObject gameObject)
    {
        Transform rightTop = this.transform.Find("RightTop");
        GameObject parent0 = new GameObject();
        parent0.AddComponent<RectTransform>();
        parent0.transform.SetParent(rightTop);
        parent0.transform.SetAsLastSibling();
        parent0.transform.position = new Vector3(0,0,0);
        parent0.transform.localScale = new Vector3(1,1,1);
        parent0.GetComponent<RectTransform>().sizeDelta = new Vector2(100,70);
        parent0.name = "position";
        gameObject.transform.SetParent(parent0.transform);
        gameObject.transform.position = new Vector3(0, 0, 0);
        gameObject.transform.localScale = new Vector3(1,1,1);
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);

        rightTops.Add(parent0);
    }

    /// <summary>
    /// Clones ProtoLeftTop under the LeftTop field rather than a Find result, and activates the
    /// clone so the prototype itself can stay inactive.
    /// </summary>
    public GameObject CreateLeftTopUI()
    {
        GameObject gameObject = GameObject.Instantiate(ProtoLeftTop);
        gameObject.transform.SetParent(LeftTop.transform);
        gameObject.transform.SetAsLastSibling();
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        gameObject.SetActive(true);
        leftTops.Add(gameObject);
        return gameObject;
    }

    public void SetParameterStyle(Color color, int fontSize = 24)
    {

    }

    /// <summary>
    /// Pauses by setting timeScale to 0 and stopping BVController's timer. It also hides the
    /// level-complete panel so the two panels never show together.
    /// </summary>
    public void OpenGameoverPanel(string title = "游戏结束")
    {
        Time.timeScale = 0;
        GameOverTitleText.text = title;
        BVController.StopTime();
        this.levelCompletePanel.SetActive(false);
        this.GameOverPanel.SetActive(true);
        this.GameOverPanel.GetComponent<AudioSource>().volume = BVController.UI.sound_sound;
    }

    /// <summary>
    /// Old listeners are removed, so only the latest callback runs. The button hides the panel
    /// before invoking it. result picks both the title and the win or lose clip; time is not paused
    /// here.
    /// </summary>
    public void OpenLevelCompletePanel(Action onLevelComplete, string btnText, string content, bool result = true)
    {
        levelButton.onClick.RemoveAllListeners();
        levelButton.onClick.AddListener(()=>
        {
            this.levelCompletePanel.gameObject.SetActive(false);
            onLevelComplete?.Invoke();
        });
        levelTitleText.text = result ? "恭喜过关" : "闯关失败";
        levelContentText.text = content;
        levelButtonText.text = btnText;
        this.levelCompletePanel.gameObject.SetActive(true);
        this.levelCompletePanel.GetComponent<AudioSource>().volume = BVController.UI.sound_sound;
        this.levelCompletePanel.GetComponent<AudioSource>().clip = result ? this.levelWinSound : this.levelLoseSound;
        this.levelCompletePanel.GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Listeners are told before the panel changes. The game is paused while the panel is open and
    /// resumed when it closes.
    /// </summary>
    public void OpenRankPanel()
    {
        if (RankPanel.activeSelf)
        {
            ShowRankPanelAction?.Invoke(false);
            RankPanel.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            ShowRankPanelAction?.Invoke(true);
            RankPanel.SetActive(true);
            Time.timeScale = 0;
        }

    }

    public Sprite[] SpritesTopLeft;

    /// <summary>
    /// For the "cn" key, text shorter than 25 characters is centred and longer text is
    /// left-aligned; for example a 10-character tip is centred. The "en" key and any other key both
    /// use the TextMeshPro field.
    /// </summary>
    public void OpenHelpTips()
    {
        if (TipsPanel.activeSelf)
        {
            ShowTipPanelAction?.Invoke(false);
            TipsPanel.SetActive(false);
            TipsController.StopPlay();
        }
        else
        {
            Cursor.visible = true;
            if (TipsController.curr_words_key == "cn")
            {
                TipsTextCN.text = TipsController.TipsText();
                if (TipsTextCN.text.Length < 25)
                {
                    TipsTextCN.alignment = TextAnchor.MiddleCenter;
                }
                else
                {
                    TipsTextCN.alignment = TextAnchor.MiddleLeft;
                }
                TipsTextCN.gameObject.SetActive(true);
                TipsTextEN.gameObject.SetActive(false);
            }
            else if (TipsController.curr_words_key == "en")
            {
                TipsTextCN.gameObject.SetActive(false);
                TipsTextEN.gameObject.SetActive(true);
                TipsTextEN.text = TipsController.TipsText();
            }
            else
            {
                TipsTextCN.gameObject.SetActive(false);
                TipsTextEN.gameObject.SetActive(true);
                TipsTextEN.text = TipsController.TipsText();
            }
            ShowTipPanelAction?.Invoke(true);
            TipsPanel.SetActive(true);
            TipsController.TipsAudio();
        }
        // The pause follows the current time scale, not the panel state: 1 becomes 0 unless eye
        // tracing is in use, and 0 becomes 1. Any other value is left unchanged.
        if (Time.timeScale == 1)
        {
           
            if (!BVEyeTracer.IsUseEyeTracering)
            {
                Time.timeScale = 0;
            }
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }
    public void CloseGameoverPanel()
    {
        GameOverPanel.SetActive(false);
    }
    /// <summary>
    /// Always resumes at timeScale 1, whatever the scale was before the panel opened.
    /// </summary>
    public void CloseRankPanel()
    {
        ShowRankPanelAction?.Invoke(false);
        Time.timeScale = 1;
        this.RankPanel.SetActive(false);
    }

    public void CloseHelpTips()
    {
        ShowTipPanelAction?.Invoke(false);
        TipsPanel.SetActive(false);
        Time.timeScale = 1;
        TipsController.StopPlay();
    }
    /// <summary>
    /// Restores Sound_BG from Real_Sound_BG before leaving, so a per-scene mute does not carry over
    /// into the main scene.
    /// </summary>
    public void BackMainGame()
    {
        Edata.SetData("Sound_BG", Edata.GetData("Real_Sound_BG", "0"));
        this.levelCompletePanel.SetActive(false);
        EyeYogaV2.Engine.SceneManager.BackToMain();
    }

    /// <summary>
    /// Shrinks the rect to 200x48 while hiding its controls; CloseLTSParamRect only hides controls
    /// and keeps its size.
    /// </summary>
    public void CloseTTSParamRect()
    {
        TTSParamRect.sizeDelta = new Vector2(200, 48);
        TTSAddLevelBtn.gameObject.SetActive(false);
        TTSMinusLevelBtn.gameObject.SetActive(false);
        TTSLevelText.gameObject.SetActive(false);
    }

    public void CloseLTSParamRect()
    {
        LTSAddLevelBtn.gameObject.SetActive(false);
        LTSMinusLevelBtn.gameObject.SetActive(false);
        LTSLevelText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the objects still exist until then even
    /// though the lists are emptied at once. Exceptions from dirtyObjects entries are logged and
    /// the loop continues.
    /// </summary>
    public void Clear()
    {
        foreach (var item in leftTops)
        {
            UnityEngine.Object.Destroy(item);
        }
        leftTops.Clear();

        foreach (var item in rightTops)
        {
            UnityEngine.Object.Destroy(item);
        }
        rightTops.Clear();

        foreach (var item in dirtyObjects)
        {
            try
            {
                UnityEngine.Object.Destroy(item);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        dirtyObjects.Clear();

    }
    public void ResetValue()
    {
        // The focused node releases its selection before the watcher bindings are removed.
        if (JoystickMapAction.currNode != null)
            JoystickMapAction.currNode.OnLost.Invoke();
        JoystickWatcher.RemovAllAction();
        // Restores the stereo band alpha from GameParam.colorIntensity.
        JALLERO.Stero.SteroController.bandAlpha = GameParam.colorIntensity;

        EnterUIJoyStick = null;
        BackGameJoyStick = null;

        if(RankPanel!=null)
        {
            RankList list = RankPanel.GetComponent<RankList>();
            if(list != null)
            {
                list.isLoaded = false;
            }
        }
        RankPanel.GetComponent<RankList>().ResetValue();

        RankPanel.SetActive(false);
        Time.timeScale = 1;
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, UnityEngine.CursorMode.Auto);
        this.Clear();
        SetAllEnables(false);
        TimeText.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
        ScoreText.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
        GuanKaText.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
        // The current subscriber is told that the tip panel is closed before both actions are
        // dropped.
        ShowTipPanelAction?.Invoke(false);
        ShowRankPanelAction = null;
        ShowTipPanelAction = null;
        TipsPanel.SetActive(false);
        GameOverPanel.SetActive(false);

        BtnQuitGame.GetComponent<Button>().onClick.RemoveAllListeners();
        BtnQuitGame.GetComponent<Button>().onClick.AddListener(BackMainGame);

        BVEyeTracer.IsShowRing = true;

        BVController.StopTime();
        BVController.GameCanvas = null;
        // Puts the shared canvas back into overlay mode at sorting order 500 and clears the
        // per-game treat counters.
        BVController.Instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        BVController.Instance.canvas.sortingOrder = 500;
        BVController.treat2n = 0;
        BVController.treat2d = 0;
        BVController.treat0n = 0;
        JALLERO.Stero.SteroController.ResetCamera();
        JALLERO.Stero.SteroController.ShowCanvasOverLay(false);
        AlphaManager.IsEnable = false;
        AlphaManager.Inverse = false;
        // The frame ends hidden, matching its state after Start.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Leaving joystick mode releases the focus, clears every watcher binding and then rebinds 7
    /// and X so the mode can be entered again, before BackGameJoyStick runs. Entering runs
    /// EnterUIJoyStick first, then maps the directions and builds the ring.
    /// </summary>
    void ActiveJoyStick()
    {
        if (IsActiveJoyStick)
        {
            IsActiveJoyStick = false;
            if (JoystickMapAction.currNode != null)
                JoystickMapAction.currNode.OnLost.Invoke();
            JoystickWatcher.RemovAllAction();
            JoystickWatcher.On7Down = ActiveJoyStick;
            JoystickWatcher.OnXDown = BackMainGame;
            if (BackGameJoyStick != null)
                BackGameJoyStick();
        }
        else
        { 
            if(EnterUIJoyStick!=null)
                EnterUIJoyStick();
            IsActiveJoyStick = true;
           
            JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
            JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
            JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
            JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;
            LinekJoyStickMap();
        }
    }

    /// <summary>
    /// Nodes are added in slot order (quit, tips, rank, background sound, tip sound), each only
    /// when its flag reads true.
    /// </summary>
    void LinekJoyStickMap()
    {
        List<JoystickMapAction> Lst = new List<JoystickMapAction>();
        if (EnableCloseBtn)
            Lst.Add(joystickMapActions[0]);
        if (EnableTipsPanel)
            Lst.Add(joystickMapActions[1]);
        if (EnableRankPanel)
            Lst.Add(joystickMapActions[2]);
        if (EnableBgSound)
            Lst.Add(joystickMapActions[3]);
        if(EnableStopTips)
            Lst.Add(joystickMapActions[4]);

        // With no enabled buttons, currNode is not changed here.
        if (Lst.Count == 0)
        {
          

        }
        else if (Lst.Count == 1)
        {
            Lst[0].up = null;
            Lst[0].down = null;
            Lst[0].left = null;
            Lst[0].right = null;
            JoystickMapAction.currNode = Lst[0];
        }
        else if (Lst.Count == 2)
        {
            Lst[0].up = null;
            Lst[0].down = null;
            Lst[0].left = Lst[1];
            Lst[0].right = Lst[1];
            Lst[1].up = null;
            Lst[1].down = null;
            Lst[1].left = Lst[0];
            Lst[1].right = Lst[0];
            JoystickMapAction.currNode = Lst[0];
        }
        else
        {
            // Three or more nodes form a ring where left goes to the next index and right to the
            // previous one, wrapping at the ends. With A, B, C: A.left=B and A.right=C; B.left=C
            // and B.right=A; C.left=A and C.right=B.
            for (int i = 0; i < Lst.Count; i++)
            {
                if (i == 0)
                {
                    Lst[0].left = Lst[i + 1];
                    Lst[0].right = Lst[Lst.Count - 1];
                }
                else if (i == Lst.Count - 1)
                {
                    Lst[i].left = Lst[0];
                    Lst[i].right = Lst[i - 1];
                }
                else
                {
                    Lst[i].left = Lst[i + 1];
                    Lst[i].right = Lst[i - 1];
                }
                Lst[0].up = null;
                Lst[0].down = null;
            }
            JoystickMapAction.currNode = Lst[0];
        }
        // The starting node is highlighted and the A button is bound to its OnADown.
        if(JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnSelect();
            JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
        }
    }

    public Action OnQuiteGame;
    /// <summary>
    /// Together with OnPointerExit, this keeps IsOnUIFrame true only while the pointer is over this
    /// frame's UI.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        this.IsOnUIFrame = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.IsOnUIFrame = false;
    }
}

/*
 * Runs a timed puzzle in which the player picks which option image matches a level's answer slot.
 * Start sets the audio volumes and the controller state, then calls InitLevel. InitLevel shows one
 * level object, randomizes the options so that Sprites[0] lands in slot AnswerIndex, wires a click
 * handler to each option and sets the stereo layers. Update counts down from 90 seconds. A click
 * tweens the chosen sprite into AnswerImage and then calls ShowResultPanel, which scores the round
 * and opens either the level-complete panel (with InitLevel as its callback) or the game-over
 * panel.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class FindOtherHalfGameManager : MonoBehaviour
{
    public Canvas canvas;
    /// <summary>
    /// Each entry describes one level layout. Entries are reached through realLevel, so levels past
    /// the end of the array cycle back to the start.
    /// </summary>
    [SerializeField] private LevelInfo[] _levelInfos;
    [SerializeField] private Text timeText;
    [SerializeField] private Text scoreText;
    [SerializeField] private Button returnBtn;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;
    [SerializeField] private Text resultBtnText;
    [SerializeField] private UIAction _uiAction;
    [SerializeField] private Text levelText;
    [SerializeField] private AudioSource clickAudio;
    [SerializeField] private AudioSource resultAudio;
    [SerializeField] private AudioClip[] resultAudioClips;
    /// <summary>
    /// Backing store for the seconds left. Write it through gameTime so both time displays stay in
    /// sync.
    /// </summary>
    private int _gameTime;
    /// <summary>
    /// Collects Time.deltaTime until a whole second has passed, then is reset to 0.
    /// </summary>
    private float _timer;
    private int _score;
    private int CurrentLevel;
    private GameObject _levelObj;
    /// <summary>
    /// Lets only the first option click of a level through. InitLevel sets it back to true.
    /// </summary>
    private bool _canClick;
    /// <summary>
    /// The option slot that holds the correct sprite (Sprites[0]). SetOptions picks it.
    /// </summary>
    public int AnswerIndex;
    /// <summary>
    /// The countdown in Update runs only while this is true. ShowResultPanel clears it as soon as
    /// it starts.
    /// </summary>
    private bool isStart;

    /// <summary>
    /// Every write also pushes the value to the local timeText and to UIAction.
    /// </summary>
    private int gameTime
    {
        get => _gameTime;
        set
        {
            _gameTime = value;
            timeText.text = value.ToString();
            _uiAction.SetTimeText(value.ToString());
        }
    }

    /// <summary>
    /// Every write also pushes the value to the local scoreText and to UIAction.
    /// </summary>
    private int score
    {
        get => _score;
        set
        {
            _score = value;
            scoreText.text = value.ToString();
            _uiAction.SetScoreText(value.ToString());
        }
    }

    /// <summary>
    /// Best score, stored in PlayerPrefs. It reads as 0 until the key is first set.
    /// </summary>
    private int topScore
    {
        get => PlayerPrefs.GetInt("FindOtherHalf_TopScore");
        set => PlayerPrefs.SetInt("FindOtherHalf_TopScore", value);
    }

    /// <summary>
    /// Maps the ever-growing CurrentLevel onto the array. For example, with 5 entries, CurrentLevel
    /// 7 gives index 2. _levelInfos must not be empty.
    /// </summary>
    private int realLevel
    {
        get => CurrentLevel % _levelInfos.Length;
    }

    private void Awake()
    {
        returnBtn.onClick.AddListener(() =>
        {
            _uiAction.BackMainGame();
            Application.Quit();
        });
    }

    private void Start()
    {
        SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        // GetComponentsInChildren includes this object's own AudioSource. The comparison keeps
        // that source at music volume while every other source gets the sound-effect volume.
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        for (var j = 0; j < transform.GetComponentsInChildren<AudioSource>().Length; j++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[j] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[j].volume = _uiAction.sound_sound;
            }
        }

        // Set through the property so both score displays show 0 before the first level.
        score = 0;
        InitLevel();
        // Stage 1 gets black parameter text and other stages get white, both at size 24.
        BVController.UI.SetParameterStyle(TreatManager.currentStage == 1 ? Color.black : Color.white, 24);
    }

    private void Update()
    {
        if (isStart)
        {
            _timer += Time.deltaTime;
            // Each tick resets _timer to 0 and so drops the fraction beyond one second. Starting
            // from 90, the ninetieth tick reaches 0 and fails the level.
            if (_timer >= 1)
            {
                _timer = 0;
                gameTime -= 1;
                if (gameTime == 0)
                {
                    // StartCoroutine runs ShowResultPanel up to its first yield at once, so
                    // isStart is already false and the countdown stops below 0.
                    StartCoroutine(ShowResultPanel(false));
                    Debug.Log("Fail");
                }
            }
        }
    }

    private void InitLevel()
    {
        if (_levelObj != null)
        {
            // Hides the previous level's object before another one is shown.
            _levelObj.SetActive(false);
        }

        isStart = true;
        gameTime = 90;
        _timer = 0;
        _canClick = true;
        _levelObj = _levelInfos[realLevel].LevelObj;
        _levelObj.SetActive(true);
        // The answer image stays hidden until an option is picked.
        _levelInfos[realLevel].AnswerImage.gameObject.SetActive(false);
        levelText.text = string.Format("第{0}关", CurrentLevel + 1);
        _uiAction.SetGuanKaText((CurrentLevel + 1).ToString());
        SetOptions();
        for (var i = 0; i < _levelInfos[realLevel].OptionImages.Length; i++)
        {
            var obj = _levelInfos[realLevel].OptionImages[i].transform.parent.gameObject;
            if (obj.GetComponent<Button>() == null)
            {
                obj.AddComponent<Button>();
            }

            // The copy gives each closure its own slot number; capturing i directly would share
            // the one loop variable. Buttons sit on the parent of each option image and are added
            // if missing.
            var index = i;
            obj.GetComponent<Button>().onClick.AddListener(() => { OnOptionClick(index); });
        }

        // Must run after _levelObj is assigned, because it walks that object's children.
        InitStero();
    }

    private void OnOptionClick(int index)
    {
        if (!_canClick)
        {
            return;
        }

        // Blocks further picks until the next InitLevel.
        _canClick = false;
        clickAudio.Play();
        _levelInfos[realLevel].AnswerImage.sprite = _levelInfos[realLevel].OptionImages[index].sprite;
        _levelInfos[realLevel].AnswerImage.SetNativeSize();
        // Fills the answer image to 1 over one second. When the fill finishes, clip 0 plays for a
        // correct pick and clip 1 for a wrong one, and the result is then scored.
        _levelInfos[realLevel].AnswerImage.DOFillAmount(1, 1).OnComplete(() =>
        {
            Debug.Log(index == AnswerIndex);
            resultAudio.clip = resultAudioClips[index == AnswerIndex ? 0 : 1];
            resultAudio.Play();
            StartCoroutine(ShowResultPanel(index == AnswerIndex));
        });
        _levelInfos[realLevel].AnswerImage.gameObject.SetActive(true);
        _levelInfos[realLevel].AnswerImage.GetComponent<SteroUI>().UpdateSprite();
    }

    private void SetOptions()
    {
        var optionsNum = 0;
        // The option count grows with CurrentLevel, not realLevel, so difficulty keeps rising
        // across cycles. Levels 0–5 show 2 options, 6–11 show 3, and later levels show 4.
        if (CurrentLevel < 6)
        {
            optionsNum = 2;
        }
        else if (CurrentLevel >= 6 && CurrentLevel < 12)
        {
            optionsNum = 3;
        }
        else
        {
            optionsNum = 4;
        }

        // The integer Random.Range excludes its upper bound. With 3 options, AnswerIndex is 0, 1
        // or 2.
        AnswerIndex = Random.Range(0, optionsNum);
        var others = new System.Collections.Generic.List<int>();
        // Pool of distractor sprite indices, running from 1 to Length-1. Index 0 is kept for the
        // correct sprite.
        for (var i = 1; i < _levelInfos[realLevel].Sprites.Length; i++)
        {
            others.Add(i);
        }

        // This loop fills every option slot, hidden ones included. Each distractor is drawn and
        // then removed, so no sprite repeats, and Sprites must have at least as many entries as
        // OptionImages.
        for (var i = 0; i < _levelInfos[realLevel].OptionImages.Length; i++)
        {
            // Slots at or past optionsNum are hidden by deactivating their parent, which is the
            // object holding the button.
            _levelInfos[realLevel].OptionImages[i].transform.parent.gameObject.SetActive(i < optionsNum);
            if (i == AnswerIndex)
            {
                _levelInfos[realLevel].OptionImages[i].sprite = _levelInfos[realLevel].Sprites[0];
            }
            else
            {
                var index = Random.Range(0, others.Count);
                _levelInfos[realLevel].OptionImages[i].sprite = _levelInfos[realLevel].Sprites[others[index]];
                others.RemoveAt(index);
            }

            _levelInfos[realLevel].OptionImages[i].SetNativeSize();
        }
    }

    private System.Collections.IEnumerator ShowResultPanel(bool result)
    {
        // Cleared before the wait, so the clock is frozen during the 1.2-second pause.
        isStart = false;
        yield return new WaitForSeconds(1.2f);
        if (result)
        {
            // The bonus uses integer division on the seconds left. For example, 75 seconds gives
            // 75/30+1 = 3, 20 seconds gives 1, and a full 90 gives 4.
            score += gameTime / 30 + 1;
        }

        // The best score is updated on both success and failure.
        topScore = Mathf.Max(score, topScore);
        
        if (result)
        {
            _uiAction.OpenLevelCompletePanel(InitLevel, result ? "闯下一关" : "重玩",
                string.Format("第{0}关，", CurrentLevel + 1) + (result ? "恭喜闯关成功!" : "闯关失败!") + "\n分数:" + score +
                " 最高分:" + topScore, result);
            // CurrentLevel is advanced after the panel opens with InitLevel as its callback, so
            // that callback builds the next level.
            CurrentLevel++;
        }
        else
        {
            // On failure, CurrentLevel and score are left unchanged.
            BVController.UI.OpenGameoverPanel("游戏结束");
            
        }
       
    }

    private void InitStero()
    {
        // One offset is shared by every layer set below. Each layer subtracts its own depth step
        // from it.
        var value = BVController.GenerateSteroOffset();
        // In stages 2 and 3, the top background and the four option containers also become
        // foreground on both sides, at the base offset.
        if (TreatManager.currentStage == 2 || TreatManager.currentStage == 3)
        {
            var bgTop = BVController.CreateUI(_levelObj.transform.GetChild(0).gameObject);
            var itemOne = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(0).gameObject);
            var itemTwo = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(1).gameObject);
            var itemThree = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(2).gameObject);
            var itemFour = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(3).gameObject);
            bgTop.steroLayer = SteroLayer.Foreground;
            bgTop.steroSideSimul = SteroSide.Both;
            bgTop.steroOffset = value;
            itemOne.steroLayer = SteroLayer.Foreground;
            itemOne.steroSideSimul = SteroSide.Both;
            itemOne.steroOffset = value;
            itemTwo.steroLayer = SteroLayer.Foreground;
            itemTwo.steroSideSimul = SteroSide.Both;
            itemTwo.steroOffset = value;
            itemThree.steroLayer = SteroLayer.Foreground;
            itemThree.steroSideSimul = SteroSide.Both;
            itemThree.steroOffset = value;
            itemFour.steroLayer = SteroLayer.Foreground;
            itemFour.steroSideSimul = SteroSide.Both;
            itemFour.steroOffset = value;
            BVController.SetTreatDataOne(bgTop);
            BVController.SetTreatDataOne(itemOne);
            BVController.SetTreatDataOne(itemTwo);
            BVController.SetTreatDataOne(itemThree);
            BVController.SetTreatDataOne(itemFour);
        }

        // Requires this hierarchy in the level object: child 0 with two backgrounds, and child 1
        // with four options that each have at least two children. GetChild throws otherwise.
        var bgOne = BVController.CreateUI(_levelObj.transform.GetChild(0).GetChild(0).gameObject);
        var bgTwo = BVController.CreateUI(_levelObj.transform.GetChild(0).GetChild(1).gameObject);
        var imgOne = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(0).GetChild(0).gameObject);
        var imgTwo = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(1).GetChild(0).gameObject);
        var imgThree = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(2).GetChild(0).gameObject);
        var imgFour = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(3).GetChild(0).gameObject);
        bgOne.steroLayer = SteroLayer.Background;
        bgOne.steroSideSimul = SteroSide.Left;
        // Both backgrounds sit on the left at value-4. The option images sit on the right,
        // stepping 4 deeper per slot: value-4, -8, -12, -16.
        bgOne.steroOffset = value - 4;
        bgTwo.steroLayer = SteroLayer.Background;
        bgTwo.steroSideSimul = SteroSide.Left;
        bgTwo.steroOffset = value - 4;
        imgOne.steroLayer = SteroLayer.Background;
        imgOne.steroSideSimul = SteroSide.Right;
        imgOne.steroOffset = value - 4;
        imgTwo.steroLayer = SteroLayer.Background;
        imgTwo.steroSideSimul = SteroSide.Right;
        imgTwo.steroOffset = value - 8;
        imgThree.steroLayer = SteroLayer.Background;
        imgThree.steroSideSimul = SteroSide.Right;
        imgThree.steroOffset = value - 12;
        imgFour.steroLayer = SteroLayer.Background;
        imgFour.steroSideSimul = SteroSide.Right;
        imgFour.steroOffset = value - 16;
        BVController.SetTreatDataOne(bgOne);
        BVController.SetTreatDataOne(bgTwo);
        BVController.SetTreatDataOne(imgOne);
        BVController.SetTreatDataOne(imgTwo);
        BVController.SetTreatDataOne(imgThree);
        BVController.SetTreatDataOne(imgFour);
        // The second child of each option goes on the Image layer as a Simulation object, using
        // the same per-slot offsets as its sibling.
        var imgOne1 = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(0).GetChild(1).gameObject);
        var imgTwo1 = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(1).GetChild(1).gameObject);
        var imgThree1 = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(2).GetChild(1).gameObject);
        var imgFour1 = BVController.CreateUI(_levelObj.transform.GetChild(1).GetChild(3).GetChild(1).gameObject);
        imgOne1.steroLayer = SteroLayer.Image;
        imgOne1.steroSideSimul = SteroSide.Right;
        imgOne1.steroOffset = value-4;
        imgOne1.steroObjectType = SteroObjectType.Simulation;
        imgTwo1.steroLayer = SteroLayer.Image;
        imgTwo1.steroSideSimul = SteroSide.Right;
        imgTwo1.steroOffset = value-8;
        imgTwo1.steroObjectType = SteroObjectType.Simulation;
        imgThree1.steroLayer = SteroLayer.Image;
        imgThree1.steroSideSimul = SteroSide.Right;
        imgThree1.steroOffset = value-12;
        imgThree1.steroObjectType = SteroObjectType.Simulation;
        imgFour1.steroLayer = SteroLayer.Image;
        imgFour1.steroSideSimul = SteroSide.Right;
        imgFour1.steroOffset = value-16;
        imgFour1.steroObjectType = SteroObjectType.Simulation;
        BVController.SetTreatDataOne(imgOne1);
        BVController.SetTreatDataOne(imgTwo1);
        BVController.SetTreatDataOne(imgThree1);
        BVController.SetTreatDataOne(imgFour1);
    }
}

/// <summary>
/// Data for one level. Sprites[0] is the correct half and the rest are distractors. The chosen
/// option's sprite is copied into AnswerImage.
/// </summary>
[System.Serializable]
public class LevelInfo
{
    public GameObject LevelObj;
    public Image AnswerImage;
    public Image[] OptionImages;
    public Sprite[] Sprites;
}

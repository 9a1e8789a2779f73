/*
 * Runs the tangram levels by showing one level object at a time, giving its pieces the DragEnd
 * callback and stereo settings, and counting down 90 seconds. A level ends when seven pieces are
 * placed or time runs out. Each win adds a bonus based on time left to the score and the
 * PlayerPrefs top score, then advances the level index, which wraps to the first level past the
 * last. Update counts nothing until InitLevel sets _start.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using JALLERO.Stero;



public class TangramSplicingManager : MonoBehaviour
{
    [SerializeField] private Text timeText;


    [SerializeField] private Text scoreText;

    [SerializeField] private Button returnBtn;

    [SerializeField] private GameObject resultPanel;

    [SerializeField] private Text resultContext;

    [SerializeField] private Button resultBtn;

    [SerializeField] private Text resultBtnText;
    [SerializeField] private UIAction _uiAction;

    [SerializeField] private Text levelText;

    [SerializeField] private GameObject[] levelObjs;

    [SerializeField] private AudioSource rightAudioSource;
    [SerializeField] private AudioSource errorAudioSource;

    private int _currentLevel;

    /// <summary>
    /// 正在进行中的关卡
    /// </summary>
    private GameObject levelObj;

    private int _gameTime;

    private bool _start = false;

    private float _timer;

    private int _score;

    private int _successCount;

    /// <summary>
    /// Setting gameTime also writes the value to both the local and the UIAction time text.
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
    /// Kept in PlayerPrefs under a fixed key so it lasts between sessions; GetInt gives 0 when
    /// nothing is stored.
    /// </summary>
    private int topScore
    {
        get => PlayerPrefs.GetInt("TangramSplicing_TopScore");
        set => PlayerPrefs.SetInt("TangramSplicing_TopScore", value);
    }

    public Canvas canvas;

    private void Awake()
    {
        returnBtn.onClick.AddListener((() => { _uiAction.BackMainGame(); }));
        BVController.StartTime();
    }

    private void Start()
    {
        _currentLevel = 0;
        
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        // GetComponentsInChildren includes this object's own AudioSource, so that one is skipped
        // and keeps the music volume while the other sources get the sound-effect volume.
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume =_uiAction.sound_sound;
            }
        }


        score = 0;
        InitLevel();
        
        
        BVController.treat2d = 1;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
		BVController.ChangeTreatToCurrent ();
        BVController.UI.SetParameterStyle(TreatManager.currentStage==1? Color.black : Color.white, 24);
    }

     private void Update()
    {
        if (_start)
        {
            _timer += Time.deltaTime;
            // Each full second removes one from gameTime and resets _timer to zero, dropping any
            // excess; at 0 the failed result path also clears _start, which stops the count.
            if (_timer >= 1)
            {
                _timer = 0;
                gameTime--;

                if (gameTime == 0)
                {
                        ShowResultPanel(false);
                    Debug.Log("Fail");

                }
            }
        }
    }

    private void InitLevel()
    {
        // Past the last level object the index wraps: with 5 levels, a value of 5 becomes 0.
        if (_currentLevel > levelObjs.Length - 1)
        {
            _currentLevel = 0;
        }

        // The previous level is hidden before the new one is shown, so only one level object is
        // active.
        if (levelObj != null)
        {
            levelObj.SetActive(false);
        }

        gameTime = 90;

        _timer = 0;

        _successCount = 0;

        levelText.text = $"第{_currentLevel + 1}关";

        _uiAction.SetGuanKaText((_currentLevel+1).ToString());

        _start = true;

        levelObj = levelObjs[_currentLevel];

        levelObj.SetActive(true);

        //target
        TangramSloicingDramItem[] target = levelObj.transform.GetComponentsInChildren<TangramSloicingDramItem>();


        for (int i = 0; i < target.Length; i++)
        {
            // Init restores each piece's recorded start and reenables its raycast, so a replayed
            // level starts unplaced; the index parity alternates the pieces between left and right
            // stereo sides.
            target[i].Init(DragEnd);
            SteroUI steroUI = target[i].gameObject.GetComponent<SteroUI>();
            if (steroUI == null)
            {
                target[i].gameObject.AddComponent<SteroUI>();
                steroUI = target[i].gameObject.GetComponent<SteroUI>();
            }

            steroUI.concentration = 0.1f;
            steroUI.steroLayer = SteroLayer.Front;
            steroUI.steroSideSimul = i % 2 == 0 ? SteroSide.Left : SteroSide.Right;
        }

        //init
        int initPanelCount = levelObj.transform.GetChild(0).childCount;

        for (int i = 0; i < initPanelCount; i++)
        {
            GameObject gameObj = levelObj.transform.GetChild(0).GetChild(i).gameObject;
            SteroUI steroUI = gameObj.GetComponent<SteroUI>();

            if (steroUI == null)
            {
                gameObj.AddComponent<SteroUI>();
                steroUI = gameObj.GetComponent<SteroUI>();
            }

            steroUI.concentration = 0.1f;
            steroUI.steroLayer = SteroLayer.Back;
            steroUI.steroSideSimul = i % 2 == 0 ? SteroSide.Left : SteroSide.Right;
        }

        // The level's third child and its first child get stereo settings only when they have no
        // SteroUI yet, so later visits keep the first settings.
        var fixtureObj = levelObj.transform.GetChild(2).gameObject;

        var fixtureObjChildObj = levelObj.transform.GetChild(2).GetChild(0).gameObject;

        if (fixtureObj.GetComponent<SteroUI>() == null)
        {
            fixtureObj.AddComponent<SteroUI>();
            var steroUI = fixtureObj.GetComponent<SteroUI>();
            steroUI.steroLayer = SteroLayer.Back;
            steroUI.steroSideSimul = SteroSide.Left;
        }
        
        if (fixtureObjChildObj.GetComponent<SteroUI>() == null)
        {
            fixtureObjChildObj.AddComponent<SteroUI>();
            var steroUI = fixtureObjChildObj.GetComponent<SteroUI>();
            steroUI.concentration = 0.1f;
            steroUI.steroLayer = SteroLayer.Front;
            steroUI.steroSideSimul = SteroSide.Right;
        }
        
        BVController.SetTreatData();
    }


    private void DragEnd(bool result)
    {
        if (result)
        {
            _successCount++;

            // Seven correct drops finish the level; wrong drops only play the error sound.
            if (_successCount == 7)
            {
                ShowResultPanel(true);
            }

            rightAudioSource.Play();
        }
        else
        {
            errorAudioSource.Play();
        }
    }

    private void ShowResultPanel(bool result)
    {
        _start = false;
            // The top score is saved here, and again once a win's level bonus is added.
            topScore = Mathf.Max(score, topScore);
        if (result)
        {
            // The bonus is one point per full 30 seconds left, plus one: with 65 seconds left it
            // adds 65 / 30 + 1 = 3.
            score += (gameTime / 30) + 1;
            topScore = Mathf.Max(score, topScore);
            // The message is built before the increment below, so it names the level just won.
            _uiAction.OpenLevelCompletePanel(() => {
                InitLevel();
                if (!result)
                {
                    _uiAction.ReplayGame();
                }
            } , result ? "闯下一关" : "重玩", $"第{_currentLevel+1}关，" + (result ? "恭喜闯关成功!" : "闯关失败!") + "\n分数:" + $"{score}" + " 最高分:" + $"{topScore}" , result);
        }
        else
        {
            // A loss opens the shared game-over panel and leaves the level index unchanged.
            BVController.UI.OpenGameoverPanel("游戏结束");
        }

        if (result)
        {
            _currentLevel++;
        }
    }
}

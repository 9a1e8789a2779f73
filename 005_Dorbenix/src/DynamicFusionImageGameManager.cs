/*
 * Runs a timed fusion exercise in which a picture's offset repeatedly widens from minDegree to
 * maxDegree and narrows back under DOTween, and the player presses confirm to record the degree
 * reached. The tweens drive the SteroUI offsets, and Update reads the displayed degree back from
 * the offset while counting down 180 seconds. Each confirm reverses the sweep, updates the max and
 * average statistics, and may lower the speed level. A sweep that reaches maxDegree raises the
 * speed level. When time runs out, the result panel shows these statistics.
 */
using System.Collections.Generic;
using UnityEngine;
using JALLERO.Stero;
using UnityEngine.UI;
using DG.Tweening;


public class DynamicFusionImageGameManager : MonoBehaviour
{
    [SerializeField]
    private Text timeText;

    [SerializeField]
    private UIAction _uiAction = null;

    [SerializeField]
    private AudioSource clipPlaySource = null;

    [SerializeField]
    private AudioSource clipHintSource = null;

    [SerializeField]
    private AudioClip failClip = null;

    [SerializeField]
    private AudioClip btnClip = null;

    [SerializeField]
    private AudioClip hint1Clip = null;

    [SerializeField]
    private AudioClip hint2Clip = null;

    [SerializeField]
    private Button returnBtn = null;

    [SerializeField]
    private GameObject resultPanel = null;

    [SerializeField]
    private Text resultContext = null;

    [SerializeField]
    private Button resultBtn = null;

    [SerializeField]
    private Image steroImage = null;

    [SerializeField]
    private Image imageLeft = null;

    [SerializeField]
    private Image imageRight = null;

    [SerializeField]
    private Button confirmBtn = null;

    [SerializeField]
    private Text speedText = null;

    [SerializeField]
    private Text degreeText = null;

    [SerializeField]
    private Sprite[] sprites = null;

    [SerializeField]
    private Dropdown dropdown = null;

    /// <summary>
    /// Dropdown index: 0 and 2 give a positive offset sign and 1 and 3 a negative one; 1 and 3 also
    /// raise maxDegree to 30.
    /// </summary>
    private int trainType = 0;

    private int gameTime
    {
        get => _gameTime;
        set
        {
            _gameTime = value;
            _uiAction.SetTimeText(value.ToString());
            timeText.text = value.ToString();
        }
    }

    private int speedLevel
    {
        get => _speedLevel;
        set
        {
            _speedLevel = value;
            speedText.text = string.Format("速度等级：{0}级", value);
        }
    }

    private int currentDegree
    {
        get => _currentDegree;
        set
        {
            _currentDegree = value;
            degreeText.text = "当前棱镜度：" + value;
        }
    }

    private float _timer = 0f;
    /// <summary>
    /// Static, so one flag for every instance of this class; Update only counts down while it is
    /// true, and pause and game end clear it.
    /// </summary>
    public static bool _start = false;
    private int _gameTime = 0;

    private int minDegree = 10;
    private int maxDegree = 20;
    private int _speedLevel = 0;
    private int _currentDegree = 0;
    private int gameAverageDegree = 0, gameMaxDegree = 0;
    /// <summary>
    /// Seconds one full sweep between minDegree and maxDegree takes at each speed level; the count
    /// of entries (5) is also the highest speed level.
    /// </summary>
    private Dictionary<int, int> speedToTimeDic = new Dictionary<int, int>()
    {
        { 1,30},
        { 2,20},
        { 3,15},
        { 4,10},
        { 5,8},
    };
    /// <summary>
    /// The single running offset tween; it is killed before a new image, on pause, on confirm and
    /// at game end, so two tweens never write the offsets at once.
    /// </summary>
    private Tweener steroAni = null;
    /// <summary>
    /// True while the offsets widen and false while they narrow; on resume it picks which sweep to
    /// restart.
    /// </summary>
    private bool isSeparate = false;

    private void Awake()
    {
        // GetComponentsInChildren includes this object's own AudioSource, so the comparison leaves
        // that one at music volume and sets every other source to sound volume.
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }

        returnBtn.onClick.AddListener(() =>
        {
            _uiAction.BackMainGame();
            Application.Quit();
        });

        // InitGame restarts the round first; ReplayGame is only called once GameResult has set the
        // label text this compares against.
        resultBtn.onClick.AddListener(() =>
        {
            InitGame();
            if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
            }
            resultPanel.SetActive(false);
        });

        confirmBtn.onClick.AddListener(OnConfirmBtnClick);

        dropdown.onValueChanged.AddListener((arg0) =>
        {
            trainType = arg0;
            InitGame();
        });
    }

    void Start()
    {
        InitGame();
    }

    /// <summary>
    /// Resets the round: 180 s, speed 1, cleared statistics and a new random image, then starts
    /// widening from minDegree.
    /// </summary>
    private void InitGame()
    {
        gameTime = 180;
        _start = true;
        speedLevel = 1;
        gameAverageDegree = 0;
        gameMaxDegree = 0;
        SetGameImage();
        if (trainType == 3 || trainType == 1)
        {
            maxDegree = 30;
        }
        else
        {
            maxDegree = 20;
        }
        currentDegree = minDegree;
        // The offset is the degree times 19 with the trainType sign; e.g. type 1 at degree 10
        // gives -190.
        steroImage.GetComponent<SteroUI>().offset = (trainType == 0 || trainType==2 ? 1 : -1) * 19 * currentDegree;
        StartSeparateMove();
    }

    private void SetGameImage()
    {
        if (steroAni != null&&steroAni.IsPlaying())
        {
            steroAni.Kill();
        }
        // The integer Random.Range excludes its upper bound, so any sprite index can come out.
        int index = UnityEngine.Random.Range(0, sprites.Length);
        steroImage.sprite = sprites[index];
        steroImage.SetNativeSize();
    }

    void Update()
    {
        if (_start)
        {
            
            // Degree is recovered from the tweened offset, rounded up: an offset of 200 gives
            // 200/19 ≈ 10.5, which shows as 11.
            currentDegree = Mathf.CeilToInt(Mathf.Abs(steroImage.GetComponent<SteroUI>().offset / 19));
            _timer += Time.deltaTime;
            // The timer is reset to zero rather than reduced by one, so the fraction past a second
            // is dropped.
            if (_timer >= 1f)
            {
                _timer = 0f;
                gameTime--;
                if (gameTime <= 0)
                {
                    _start = false;
                    GameResult(false);
                }
            }
        }
    }

    /// <summary>
    /// Both sweeps set their duration from the remaining distance, so restarting from the current
    /// offset keeps the same speed.
    /// </summary>
    public void SetPauseStatus(bool isPause)
    {
        _start = !isPause;
        if (!_start)
        {
            if (steroAni != null && steroAni.IsPlaying())
            {
                steroAni.Kill();
            }
        }
        else
        {
            if (isSeparate)
            {
                StartSeparateMove();
            }
            else
            {
                StartMergeMove();
            }
        }
    }

    private void OnConfirmBtnClick()
    {
        PlayClip(btnClip);
        if (steroAni != null && steroAni.IsPlaying())
        {
            steroAni.Kill();
        }
        if(currentDegree > gameMaxDegree)
        {
            gameMaxDegree = currentDegree;
        }
        // Zero marks the first confirm of the round. After that each new degree is averaged with
        // the old value using integer division, so recent confirms weigh most: 10 then 20 gives
        // 15, then 12 gives 13.
        if(gameAverageDegree == 0)
        {
            gameAverageDegree = currentDegree;
        }
        else
        {
            gameAverageDegree = (gameAverageDegree + currentDegree) / 2;
        }
        Debug.Log(isSeparate);
        if (isSeparate)
        {
            StartMergeMove();
        }
        else
        {
            // A confirm while the pair comes back, within 8 degrees of minDegree, slows it down.
            if(currentDegree <= minDegree + 8)
            {
                if(speedLevel > 1)
                    speedLevel--;
            }
            StartSeparateMove();
        }
    }

    private void StartSeparateMove()
    {
        isSeparate = true;
        PlayHintClip(hint1Clip);
        // Duration is the share of the full range still to cover times the level's seconds. With
        // max 20, min 10 and speed 1, offset 190 gives (380-190)/190*30 = 30 s and offset 285
        // gives 15 s.
        float time = ((19 * maxDegree) - Mathf.Abs(steroImage.GetComponent<SteroUI>().offset)) / ((maxDegree - minDegree) * 19) * speedToTimeDic[speedLevel];
        Debug.Log("分离时间：" + time);
        var degreeValue = Mathf.Abs(steroImage.GetComponent<SteroUI>().offset);
        // Tweens the unsigned distance linearly and writes it with the trainType sign to all three
        // SteroUI components, so the picture and both side images move together.
        steroAni = DOTween.To(() => degreeValue, (value) => {
            steroImage.GetComponent<SteroUI>().offset = value * (trainType == 0 || trainType == 2 ? 1 : -1);
            imageLeft.GetComponent<SteroUI>().offset = value * (trainType == 0 || trainType == 2 ? 1 : -1);
            imageRight.GetComponent<SteroUI>().offset = value * (trainType == 0 || trainType == 2 ? 1 : -1);
        }, 19 * maxDegree, time).SetEase(Ease.Linear).OnComplete(() => {
            Debug.Log("分离到极限距离");
            // Reaching maxDegree without a confirm raises the speed up to level 5, then the sweep
            // restarts from minDegree.
            if (speedLevel < speedToTimeDic.Count)
            {
                speedLevel++;
            }
            currentDegree = minDegree;
            steroImage.GetComponent<SteroUI>().offset = (trainType == 0 || trainType == 2 ? 1 : -1) * 19 * currentDegree;
            StartSeparateMove();
        });
    }

    private void StartMergeMove()
    {
        isSeparate = false;
        PlayHintClip(hint2Clip);
        // Same proportion for the way back: with max 20, min 10, speed 1 and offset 285,
        // (285-190)/190*30 = 15 s; at minDegree the duration is 0.
        float time = (Mathf.Abs(steroImage.GetComponent<SteroUI>().offset) - 19 * minDegree) / ((maxDegree - minDegree) * 19) * speedToTimeDic[speedLevel];
        Debug.Log("重合时间：" + time + "    " + (steroImage.GetComponent<SteroUI>().offset - minDegree * 19) + "    " + ((maxDegree - minDegree) * 19) + "    " + (speedToTimeDic[speedLevel]));
        var degreeValue = Mathf.Abs(steroImage.GetComponent<SteroUI>().offset);
        steroAni = DOTween.To(() => degreeValue, (value) => {
            steroImage.GetComponent<SteroUI>().offset = value * (trainType == 0 || trainType == 2 ? 1 : -1);
            imageLeft.GetComponent<SteroUI>().offset = value * (trainType == 0 || trainType == 2 ? 1 : -1);
            imageRight.GetComponent<SteroUI>().offset = value * (trainType == 0 || trainType == 2 ? 1 : -1);
        }, 19 * minDegree, time).SetEase(Ease.Linear).OnComplete(() => {
            // Reaching minDegree without a confirm starts widening again at the same speed.
            StartSeparateMove();
        });
    }

    private void GameResult(bool result)
    {
        if (steroAni != null && steroAni.IsPlaying())
        {
            steroAni.Kill();
        }
        _start = false;
        PlayClip(failClip);
        resultPanel.SetActive(true);
        _uiAction.OpenGameoverPanel("游戏结束");
        // The start speed is always shown as 1 because InitGame always starts there.
        resultContext.text = "游戏结束 \n" + string.Format("速度等级：初始{0}级 结束{1}级 \n ", 1, speedLevel) + string.Format("棱镜度等级：平均{0} 最大{1}", gameAverageDegree, gameMaxDegree);
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = "重玩";
    }

    private void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;
        clipPlaySource.Play();
    }

    private void PlayHintClip(AudioClip clip)
    {
        // Hints use their own source, so a hint does not replace the button or fail clip on
        // clipPlaySource.
        clipHintSource.clip = clip;
        clipHintSource.Play();
    }
}

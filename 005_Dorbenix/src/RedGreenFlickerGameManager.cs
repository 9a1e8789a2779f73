/*
 * Runs a timed flicker training. Each trial turns a target image to one of four right angles and
 * flashes it on and off against a circle that switches between green and red, and the player
 * answers with one of four direction buttons. Correct and wrong streaks in InputResult move a 1–5
 * level that sets the target's alpha. Update counts the session down once per second while the
 * shared _start flag is set. StartTrain, TrainOutTime and the Invoke timers chain the trials, and
 * GameResult shows accuracy and the final level when time runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JALLERO.Stero;
using Random = System.Random;

public class RedGreenFlickerGameManager : MonoBehaviour
{
    /// <summary>
    /// Maps each level to the target's alpha byte: level 5 draws it opaque at 255, and level 1 at
    /// 50 of 255.
    /// </summary>
    Dictionary<int, int> levelToFade = new Dictionary<int, int>()
    {
        { 1, 50 },
        { 2, 100 },
        { 3, 150 },
        { 4, 200 },
        { 5, 255 }
    };

    public Canvas canvas;
    [SerializeField] private Text timeText;
    [SerializeField] private UIAction _uiAction;
    [SerializeField] private AudioSource clipPlaySource;
    [SerializeField] private AudioSource clipHintSource;

    [SerializeField] private AudioClip failClip;
    [SerializeField] private AudioClip btnClip;
    [SerializeField] private AudioClip hint1Clip;
    [SerializeField] private AudioClip hint2Clip;

    [SerializeField] private Button returnBtn;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;

    [SerializeField] private Dropdown dropdown;
    [SerializeField] private Text levelText;
    [SerializeField] private Text inputCountText;
    [SerializeField] private Text wrongCountText;

    [SerializeField] private Image landMarkImage;
    [SerializeField] private Image circularImage;

    [SerializeField] private Button upBtn;
    [SerializeField] private Button downBtn;
    [SerializeField] private Button leftBtn;
    [SerializeField] private Button rightBtn;

    /// <summary>
    /// The setters of this property and the next three also refresh their labels, so every
    /// assignment updates the UI.
    /// </summary>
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

    private int currentLevel
    {
        get => _currentLevel;
        set
        {
            _currentLevel = value;
            levelText.text = $"亮度：{value}级";
        }
    }

    private int gameType;
    private float direction;
    /// <summary>
    /// Seconds timestamp from GetNowTime taken at trial start; the button handlers pass the elapsed
    /// seconds to InputResult.
    /// </summary>
    private int startTrainTime;

    private int inputCount
    {
        get => _inputCount;
        set
        {
            _inputCount = value;
            inputCountText.text = $"按键总次数：{value}次";
        }
    }

    private int wrongCount
    {
        get => _wrongCount;
        set
        {
            _wrongCount = value;
            wrongCountText.text = $"按键错误次数：{value}次";
        }
    }

    private float _timer;

    /// <summary>
    /// Static, so the running flag is shared by every instance and readable from other classes; it
    /// gates both the countdown and input.
    /// </summary>
    public static bool _start;

    private int trainTime = 180;
    private int _gameTime;
    private int _currentLevel;
    private int _inputCount;
    private int _wrongCount;
    private int continuityRightCount;
    private int continuityWrongCount;
    /// <summary>
    /// True while an OutTimeHint call is pending, so a trial restarted by the 5-second timeout does
    /// not schedule another.
    /// </summary>
    private bool outTimeHint = false;

    private void Awake()
    {
        // The object's own AudioSource gets the music volume. GetComponentsInChildren also returns
        // that same component, which is why the comparison is needed before giving every other
        // source the sound volume.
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
        resultBtn.onClick.AddListener(() =>
        {
            InitGame();
            // Only GameResult sets the label to this text, so ReplayGame runs only when the panel
            // closes after a finished session.
            if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
            }

            resultPanel.SetActive(false);
        });
        upBtn.onClick.AddListener(() =>
        {
            // Each button is right only when the current rotation matches its angle: up 0°, left
            // 90°, down 180°, right 270°.
            InputResult(direction == 0, GetNowTime() - startTrainTime);
        });
        leftBtn.onClick.AddListener(() =>
        {
            InputResult(direction == 90, GetNowTime() - startTrainTime);
        });
        downBtn.onClick.AddListener(() =>
        {
            InputResult(direction == 180, GetNowTime() - startTrainTime);
        });
        rightBtn.onClick.AddListener(() =>
        {
            InputResult(direction == 270, GetNowTime() - startTrainTime);
        });
        dropdown.onValueChanged.AddListener((arg0 =>
        {
            // Changing the mode swaps which circle color goes with the visible target and restarts
            // the session.
            gameType = arg0;
            InitGame();
        }));
    }

    private void Start()
    {
        InitGame();
        SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    /// <summary>
    /// Resets the level to 5 and the time to 180 s and plays the first hint. It then cancels
    /// pending timers and the coroutine before StartTrain, so repeated restarts never stack trials.
    /// </summary>
    private void InitGame()
    {
        currentLevel = 5;
        gameTime = trainTime;
        PlayHintClip(hint1Clip);

        _start = true;
        inputCount = 0;
        wrongCount = 0;
        continuityRightCount = 0;
        continuityWrongCount = 0;
        CancelInvoke(nameof(TrainOutTime));
        CancelInvoke(nameof(OutTimeHint));
        outTimeHint = false;
        // Stopping by name works because StartCoroutine is also called with the method-name
        // string.
        StopCoroutine(nameof(StartFlicker));
        StartTrain();
    }

    private void Update()
    {
        if (_start)
        {
            _timer += Time.deltaTime;
            // Resetting to 0 instead of subtracting 1 drops the fractional overshoot, so each
            // counted second lasts at least one real second.
            if (_timer >= 1)
            {
                _timer = 0;
                gameTime--;
                if (gameTime <= 0)
                {
                    _start = false;
                    GameResult();
                }
            }
        }
    }

    public void SetPauseStatus(bool isPause)
    {
        // Resuming starts a fresh trial with a new direction instead of continuing the interrupted
        // one; pausing clears both timers and the flicker.
        _start = !isPause;
        if (_start)
        {
            StartTrain();
        }
        else
        {
            CancelInvoke(nameof(TrainOutTime));
            CancelInvoke(nameof(OutTimeHint));
            outTimeHint = false;
            StopCoroutine(nameof(StartFlicker));
        }
    }

    private void StartTrain()
    {
        startTrainTime = GetNowTime();
        // Range(0, 4) with ints yields 0–3, so direction is 0, 90, 180 or 270.
        direction = UnityEngine.Random.Range(0, 4) * 90;
        landMarkImage.transform.localEulerAngles = new Vector3(0, 0, direction);
        landMarkImage.color = new Color32(255, 255, 255, (byte)levelToFade[currentLevel]);
        circularImage.color = gameType == 0 ? Color.green : Color.red;
        StartCoroutine(nameof(StartFlicker));
        // An unanswered trial is replaced after 5 s. The hint is scheduled only when none is
        // pending, so without input it plays 10 s after the first unanswered trial and roughly
        // every 10 s after that.
        Invoke(nameof(TrainOutTime), 5);
        if (!outTimeHint)
        {
            outTimeHint = true;
            Invoke(nameof(OutTimeHint), 10);
        }
    }

    private void TrainOutTime()
    {
        StopCoroutine(nameof(StartFlicker));
        StartTrain();
    }

    private void OutTimeHint()
    {
        outTimeHint = false;
        PlayHintClip(hint2Clip);
    }

    /// <summary>
    /// Three correct answers in a row lower the level by one (fainter target, floor 1); three wrong
    /// in a row raise it (ceiling 5). Each answer resets the other streak.
    /// </summary>
    private void InputResult(bool isRight, int time)
    {
        if (!_start)
        {
            return;
        }
        
        // Any answer stops the current trial's flicker and timers before scoring, and the
        // StartTrain call below begins the next trial.
        PlayClip(btnClip);
        StopCoroutine(nameof(StartFlicker));
        CancelInvoke(nameof(TrainOutTime));
        CancelInvoke(nameof(OutTimeHint));
        outTimeHint = false;

        inputCount++;
        if (isRight)
        {
            continuityWrongCount = 0;
            continuityRightCount++;
            if (continuityRightCount>=3)
            {
                continuityRightCount = 0;
                if (currentLevel > 1)
                {
                    currentLevel--;
                }
            }
        }
        else
        {
            // Example: right, right, wrong, wrong, wrong raises the level by one, because the
            // first wrong answer cleared the right streak.
            continuityRightCount = 0;
            wrongCount++;
            continuityWrongCount++;
            if (continuityWrongCount >= 3)
            {
                continuityWrongCount = 0;
                if (currentLevel < 5)
                {
                    currentLevel++;
                }
            }
        }

        StartTrain();
    }

    private IEnumerator StartFlicker()
    {
        while (true)
        {
            // Each pass shows the target for 2 s and then alternates: every hide lasts 1 s, and
            // the shows in between last 1, 0.5, 0.5, 2 and 2 s before the loop restarts. While the
            // target is hidden its alpha is 0 and the circle takes the opposite color, and each
            // show rereads the alpha from currentLevel. Because TrainOutTime restarts the trial
            // after 5 s, an unanswered trial never reaches the later steps.
            yield return new WaitForSeconds(2);
            circularImage.color = gameType == 0 ? Color.red : Color.green;
            landMarkImage.color = new Color32(255, 255, 255, 0);
            yield return new WaitForSeconds(1);

            circularImage.color = gameType == 0 ? Color.green : Color.red;
            landMarkImage.color = new Color32(255, 255, 255, (byte)levelToFade[currentLevel]);
            yield return new WaitForSeconds(1);

            circularImage.color = gameType == 0 ? Color.red : Color.green;
            landMarkImage.color = new Color32(255, 255, 255, 0);
            yield return new WaitForSeconds(1);

            circularImage.color = gameType == 0 ? Color.green : Color.red;
            landMarkImage.color = new Color32(255, 255, 255, (byte)levelToFade[currentLevel]);
            yield return new WaitForSeconds(0.5f);

            circularImage.color = gameType == 0 ? Color.red : Color.green;
            landMarkImage.color = new Color32(255, 255, 255, 0);
            yield return new WaitForSeconds(1);

            circularImage.color = gameType == 0 ? Color.green : Color.red;
            landMarkImage.color = new Color32(255, 255, 255, (byte)levelToFade[currentLevel]);
            yield return new WaitForSeconds(0.5f);

            circularImage.color = gameType == 0 ? Color.red : Color.green;
            landMarkImage.color = new Color32(255, 255, 255, 0);
            yield return new WaitForSeconds(1);

            circularImage.color = gameType == 0 ? Color.green : Color.red;
            landMarkImage.color = new Color32(255, 255, 255, (byte)levelToFade[currentLevel]);
            yield return new WaitForSeconds(2);

            circularImage.color = gameType == 0 ? Color.red : Color.green;
            landMarkImage.color = new Color32(255, 255, 255, 0);
            yield return new WaitForSeconds(1);

            circularImage.color = gameType == 0 ? Color.green : Color.red;
            landMarkImage.color = new Color32(255, 255, 255, (byte)levelToFade[currentLevel]);
            yield return new WaitForSeconds(2);

            circularImage.color = gameType == 0 ? Color.red : Color.green;
            landMarkImage.color = new Color32(255, 255, 255, 0);
            yield return new WaitForSeconds(1);

            circularImage.color = gameType == 0 ? Color.green : Color.red;
            landMarkImage.color = new Color32(255, 255, 255, (byte)levelToFade[currentLevel]);
        }
    }

    private void GameResult()
    {
        StopCoroutine(nameof(StartFlicker));
        CancelInvoke(nameof(TrainOutTime));
        CancelInvoke(nameof(OutTimeHint));
        _start = false;
        PlayClip(failClip);
        resultPanel.SetActive(true);
        _uiAction.OpenGameoverPanel("游戏结束");
        // Accuracy is (inputs − wrong) / inputs: for example, 20 presses with 5 wrong gives
        // "75.0", and no presses gives "0".
        var ratio=inputCount == 0 ? "0" : (((float)(inputCount - wrongCount) / inputCount) * 100f).ToString("0.0");
        resultContext.text = $"游戏结束 \n 总正确率：" + ratio + "% \n" + $"双眼亮度对比等级：初始：5级/结束{currentLevel}级";
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = "重玩";
    }

    
    private void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;
        clipPlaySource.Play();
    }

    private void PlayHintClip(AudioClip clip)
    {
        clipHintSource.clip = clip;
        clipHintSource.Play();
    }
    public int GetNowTime()
    {
        // Whole seconds since 1970-01-01 as converted to local time; only differences between two
        // calls are used, so the fixed epoch cancels out.
        int timeSpan = (int)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
        return timeSpan;
    }
}

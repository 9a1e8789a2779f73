/*
 * Runs a timed direction test in which four SteroUI arrows sit at the current level's offset and
 * one of them differs by 10; the player presses the matching direction button. StartTrain sets up
 * each trial and schedules RefreshTrain 15 s later, which lowers the level when no answer comes. A
 * right answer runs InputRight, which blocks input for 10 s and then raises the level. Two wrong
 * answers in a row lower the level and change the picture. Invoke, the coroutine and the canClick
 * flag together keep only one pending step alive, and pause, restart and game end cancel it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALLERO.Stero;
using UnityEngine.UI;
using System;

public class StaticFusionImageGameManager : MonoBehaviour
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
    private Text levelText = null;

    [Space(30)]
    [SerializeField]
    private Text inputCountText = null;

    [SerializeField]
    private Text wrongCountText = null;

    [Space(30)]
    [SerializeField]
    private Dropdown dropdown = null;

    [SerializeField]
    private Button upBtn = null;
    [SerializeField]
    private Button leftBtn = null;
    [SerializeField]
    private Button downBtn = null;
    [SerializeField]
    private Button rightBtn = null;

    [SerializeField]
    private SteroUI[] steroArrows = null;

    [SerializeField]
    private SteroUI streoArrowBG = null;

    [SerializeField]
    private SteroUI streoImage = null;

    [SerializeField]
    private Sprite[] sprites = null;

    private int trainType = 0;

    /// <summary>
    /// True while a trial accepts answers; false during InputRight's wait and after the game ends.
    /// </summary>
    private bool canClick = false;

    private int spriteIndex = 0;

    /// <summary>
    /// Index of the odd arrow: 0 up, 1 left, 2 down, 3 right, matching the buttons and the
    /// steroArrows order.
    /// </summary>
    private float direction = 0;

    /// <summary>
    /// Floor for CurrentLevel when it is lowered.
    /// </summary>
    private int minDegreeValue = 10;

    private int initLevel = 10;

    private int startTrainTime = 0;

    /// <summary>
    /// Wrong answers since the last right answer or the last penalty; the penalty applies at 2.
    /// </summary>
    private int ContinuityErrorCount = 0;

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

    private int inputCount
    {
        get => _inputCount;
        set
        {
            _inputCount = value;
            inputCountText.text = string.Format("按键总次数：{0}次", value);
        }
    }

    private int wrongCount
    {
        get => _wrongCount;
        set
        {
            _wrongCount = value;
            wrongCountText.text = string.Format("按键错误次数：{0}次", value);
        }
    }

    private int CurrentLevel
    {
        get => _currentLevel;
        set
        {
            _currentLevel = value;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs, but InitGame resets it to the starting level, so it holds the highest
    /// level reached in the round.
    /// </summary>
    private int maxLevel
    {
        get => PlayerPrefs.GetInt("StaticFusionImage_MaxLevel");
        set
        {
            PlayerPrefs.SetInt("StaticFusionImage_MaxLevel", value);
        }
    }

    private float _timer = 0f;
    public static bool _start = false;
    private int _gameTime = 0;

    private int _inputCount = 0;
    private int _wrongCount = 0;
    private int maxDegreeValue;
    private int _currentLevel = 0;

    

    private void Awake()
    {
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
            if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
            }
            resultPanel.SetActive(false);
        });

        upBtn.onClick.AddListener(() =>
        {
            // Each button passes whether its direction matches the odd arrow, and the whole
            // seconds since the trial began.
            InputResult(direction == 0, GetNowTime() - startTrainTime);
        });

        leftBtn.onClick.AddListener(() =>
        {
            InputResult(direction == 1, GetNowTime() - startTrainTime);
        });

        downBtn.onClick.AddListener(() =>
        {
            InputResult(direction == 2, GetNowTime() - startTrainTime);
        });

        rightBtn.onClick.AddListener(() =>
        {
            InputResult(direction == 3, GetNowTime() - startTrainTime);
        });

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

    private void InitGame()
    {
        // Cancels any pending refresh or reward from the last round before the counters reset, so
        // neither can change the new round.
        CancelInvoke("RefreshTrain");
        StopCoroutine("InputRight");
        hadError = false;
        spriteIndex = 0;
        ContinuityErrorCount = 0;
        gameTime = 180;
        _start = true;
        inputCount = 0;
        wrongCount = 0;
        CurrentLevel = initLevel;
        maxLevel = CurrentLevel;
        // Type 3 allows a level of up to 34 after an error, and other types allow up to 24.
        if (trainType == 3)
        {
            maxDegreeValue = 34;
        }
        else
        {
            maxDegreeValue = 24;
        }

        StartTrain();
    }

    void Update()
    {
        if (_start)
        {
            _timer += Time.deltaTime;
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

    public void SetPauseStatus(bool isPause)
    {
        _start = !isPause;
        if (_start)
        {
            // A right answer's InputRight cut by the pause (canClick is false only while it runs)
            // starts again, so its level rise is not lost.
            if (canClick)
            {
                // A trial that was waiting for an answer is replaced by a new one with a new
                // direction and a fresh 15 s limit.
                StartTrain();
            }
            else
            {
                StartCoroutine("InputRight");
            }
        }
        else
        {
            CancelInvoke("RefreshTrain");
            StopCoroutine("InputRight");
        }
    }

    private void StartTrain()
    {
        levelText.text = string.Format("当前等级：{0}", CurrentLevel);
        canClick = true;
        startTrainTime = GetNowTime();
        // The integer Random.Range excludes 4, so the value is 0 to 3 and indexes steroArrows.
        direction = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < steroArrows.Length; i++)
        {
            steroArrows[i].offset = CurrentLevel * 19 * (trainType == 0 || trainType == 2 ? 1 : -1);
        }
        // Only the chosen arrow is shifted by 10 from the level offset, which sets it apart from
        // the other three.
        steroArrows[(int)direction].offset -= 10f;
        streoArrowBG.offset = CurrentLevel * 19 * (trainType == 0 || trainType == 2 ? 1 : -1);
        streoImage.offset = CurrentLevel * 19 * (trainType == 0 || trainType == 2 ? 1 : -1);
        streoImage.GetComponent<Image>().sprite = sprites[spriteIndex];
        streoImage.GetComponent<Image>().SetNativeSize();
        streoImage.UpdateSprite();

        // Gives 15 s to answer; InputResult cancels this before it fires.
        Invoke("RefreshTrain", 15f);
    }

    private void RefreshTrain()
    {
        // A timeout lowers the level by 1 to no lower than 10, keeps the same picture and starts a
        // new trial.
        if (CurrentLevel > minDegreeValue)
        {
            CurrentLevel--;
            levelText.text = string.Format("当前等级：{0}", CurrentLevel);
        }
            
        StartTrain();
    }

    private void InputResult(bool isRight, int time)
    {
        // Clicks during InputRight's 10 s wait or after the game ends are ignored.
        if (!canClick)
            return;
        PlayClip(btnClip);
        CancelInvoke("RefreshTrain");
        inputCount++;
        if (isRight)
        {
            StartCoroutine("InputRight");
        }
        else
        {
            ContinuityErrorCount++;
            wrongCount++;
            if (ContinuityErrorCount >= 2)
            {
                hadError = true;
                PlayHintClip(hint2Clip);
                spriteIndex++;
                // Past the last sprite the pictures start again from the first.
                if (spriteIndex == sprites.Length)
                {
                    spriteIndex = 0;
                }
                ContinuityErrorCount = 0;
                if (CurrentLevel > minDegreeValue)
                {
                    CurrentLevel--;
                    levelText.text = string.Format("当前等级：{0}", CurrentLevel);
                }
            }
            // Every wrong answer starts a new trial with a new direction, penalised or not.
            StartTrain();
        }
    }

    /// <summary>
    /// Set by the first penalty and cleared only by InitGame, so once set it holds for the rest of
    /// the round.
    /// </summary>
    bool hadError = false;
    IEnumerator InputRight()
    {
        PlayHintClip(hint1Clip);
        canClick = false;
        yield return new WaitForSeconds(10f);
        if (hadError)
        {
            // After any error in the round the reward is +1 up to maxDegreeValue. Before that it
            // is +2 with no cap, e.g. 10, 12, 14.
            if (CurrentLevel < maxDegreeValue)
            {
                CurrentLevel++;
            }
        }
        else
        {
            CurrentLevel += 2;
        }
        if(CurrentLevel > maxLevel)
        {
            maxLevel = CurrentLevel;
        }
        ContinuityErrorCount = 0;
        spriteIndex++;
        if (spriteIndex == sprites.Length)
        {
            spriteIndex = 0;
        }
        StartTrain();
    }

    private void GameResult(bool result)
    {
        StopCoroutine("InputRight");
        CancelInvoke("RefreshTrain");
        canClick = false;
        _start = false;
        PlayClip(failClip);
        resultPanel.SetActive(true);
        _uiAction.OpenGameoverPanel("游戏结束");
        // Share of answers that were right, and 0 when nothing was pressed: 20 inputs with 3 wrong
        // gives 85%, shown rounded to one decimal.
        float accuracy = inputCount == 0 ? 0 : ((float)(inputCount - wrongCount)) / ((float)inputCount) * 100;
        Debug.Log(accuracy);
        resultContext.text = "游戏结束 \n"+ string.Format("总正确率：{0}% \n ", System.Math.Round(accuracy, 1))+ string.Format("当前棱镜度：{0} \n", CurrentLevel)+ string.Format("最大棱镜度：{0}", maxLevel);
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

    /// <summary>
    /// 获取当前时间戳
    /// </summary>
    public int GetNowTime()
    {
        // Whole seconds from the local-time form of 1970-01-01 to now; the code only subtracts two
        // of these values, so the base cancels out.
        TimeSpan ts = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (int)ts.TotalSeconds;
    }
}

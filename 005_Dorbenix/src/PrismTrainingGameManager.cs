/*
 * Runs a timed prism training session. Update counts a 180-second clock down once per second and
 * calls GameResult at zero. Each trial, started by StartTrain, shows a picture from sprites, plays
 * a hint at once and again after 5 seconds, and schedules RefreshTrain after 15 seconds;
 * RefreshTrain lowers the level by 2 and starts a new trial. A confirm within 5 seconds raises the
 * level by 2 and moves to the next picture, and every accepted confirm runs OverTrain's 10-second
 * countdown before the next StartTrain. Timers and the coroutine are started and cancelled by
 * string name, so those strings must match the method names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PrismTrainingGameManager : MonoBehaviour
{
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private UIAction _uiAction;
    [SerializeField]
    private AudioSource clipPlaySource;
    [SerializeField]
    private AudioSource clipHintSource;
    [SerializeField]
    private AudioClip failClip;
    [SerializeField]
    private AudioClip btnClip;
    [SerializeField]
    private AudioClip hint1Clip;
    [SerializeField]
    private AudioClip hint2Clip;
    [SerializeField]
    private Button returnBtn;
    [SerializeField]
    private GameObject resultPanel;
    [SerializeField]
    private Text resultContext;
    [SerializeField]
    private Button resultBtn;
    [SerializeField]
    private Text currentPrismText;
    [SerializeField]
    private Text maxPrismText;
    [SerializeField]
    private Text countdownText;
    [SerializeField]
    private Button confirmBtn;
    [SerializeField]
    private Image steroImage;
    [SerializeField]
    private Sprite[] sprites;
    /// <summary>
    /// Set true by StartTrain and false by the first accepted confirm, so only one click counts per
    /// trial and clicks during the OverTrain countdown are ignored.
    /// </summary>
    bool canClick=false;
    /// <summary>
    /// Level cap. Levels start at 2 and move in steps of 2, and the raise only happens below this
    /// value, so with 20 the level goes 2, 4, …, 18, 20 and stops there.
    /// </summary>
    int maxPrismValue=20;
    int spriteIndex = 0;
    /// <summary>
    /// Whole-second timestamp from GetNowTime taken when a trial starts. OnConfirmBtnClick compares
    /// against it.
    /// </summary>
    int startTrainTime=0;
    /// <summary>
    /// Highest level reached, shown on the result panel by GameResult.
    /// </summary>
    int gameMaxPrism=0;
    int CurrentLevel
    {
        get { return _currentLevel; }
        set
        {
            _currentLevel = value;

        }
    }
    int _currentLevel;
    float _timer;
    /// <summary>
    /// Static, so every instance of this class shares it, and other code can read or set it without
    /// a reference.
    /// </summary>
    public static bool _start = false;
    int _gameTime;
    /// <summary>
    /// The setter writes the value to both _uiAction and timeText, so each decrement in Update
    /// refreshes both displays.
    /// </summary>
    int gameTime
    {
        get { return _gameTime; }
        set
        {
            _gameTime = value;
            _uiAction.SetTimeText(value.ToString());
            timeText.text = value.ToString();
        }
    }
    private void Awake()
    {
        // GetComponentsInChildren also returns this object's own AudioSource. The inequality keeps
        // that one at music volume and sets all others to sound volume.
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }
        returnBtn.onClick.AddListener(delegate
        {
            _uiAction.BackMainGame();
            Application.Quit();
        });
        resultBtn.onClick.AddListener(delegate
        {
            // Cancelled first because InitGame calls StartTrain, which schedules both again;
            // otherwise the old and new calls would both fire.
            CancelInvoke("RefreshTrain");
            CancelInvoke("PlayHintClip");
            InitGame();
            // GameResult writes this label onto the button, so ReplayGame is only called after a
            // game over.
            if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
            }
            resultPanel.SetActive(false);
        });
        confirmBtn.onClick.AddListener(OnConfirmBtnClick);
    }
    void Start()
    {
        InitGame();
    }
    void Update()
    {
        if (_start)
        {
            _timer += Time.deltaTime;
            if (_timer >= 1)
            {
                _timer = 0;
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
        // Resuming calls StartTrain, which begins a fresh trial rather than continuing the
        // interrupted one. Pausing cancels the hint, the timeout and the countdown.
        _start = !isPause;
        if (_start)
        {
            StartTrain();
        }
        else
        {
            CancelInvoke("RefreshTrain");
            CancelInvoke("PlayHintClip");
            StopCoroutine("OverTrain");
        }
    }
    void InitGame()
    {
        // Each new game gets 180 seconds and starts at level 2.
        gameTime = 180;
        _start = true;
        CurrentLevel = 2;
        StartTrain();
    }

    void StartTrain()
    {
        currentPrismText.text = "当前训练等级：" + CurrentLevel.ToString();
        maxPrismText.text = "最大训练棱镜度：" + maxPrismValue.ToString();
        if (CurrentLevel > gameMaxPrism)
        {
            // Keeps the highest level seen so far for the result text.
            gameMaxPrism = CurrentLevel;
        }
        countdownText.gameObject.SetActive(false);
        PlayHintClip();
        canClick = true;
        startTrainTime = GetNowTime();
        steroImage.sprite = sprites[spriteIndex];
        steroImage.SetNativeSize();
        Invoke("PlayHintClip", 5);
        Invoke("RefreshTrain", 15);
    }
    void PlayHintClip()
    {
        PlayHintClip(hint1Clip);
    }
    void RefreshTrain()
    {
        Debug.Log("超时");
        // A timed-out trial lowers the level by 2 but never below 2. For example, 4 becomes 2, and
        // 2 stays 2. The picture does not advance.
        if (CurrentLevel > 2)
        {
            CurrentLevel-=2;
        }
        StartTrain();
    }

    void OnConfirmBtnClick()
    {
        if (!canClick)
        {
            return;
        }
        PlayClip(btnClip);
        canClick = false;
        CancelInvoke("PlayHintClip");
        CancelInvoke("RefreshTrain");
        // Differences are in whole seconds. For example, with a start at 100, a click at 104 gives
        // 4 and raises the level, while a click at 105 gives 5 and leaves it unchanged. Either way
        // the countdown follows.
        if (GetNowTime()- startTrainTime < 5)
        {
            if (CurrentLevel < maxPrismValue)
            {
                CurrentLevel += 2;
            }
            spriteIndex++;
            // Past the last sprite the pictures start again from the first.
            if (spriteIndex == sprites.Length)
            {
                spriteIndex = 0;
            }
        }
        StartCoroutine("OverTrain");
    }

    /// <summary>
    /// Shows 10 one-second ticks, then starts the next trial. It is started by name so
    /// SetPauseStatus and GameResult can stop it.
    /// </summary>
    IEnumerator OverTrain()
    {
        countdownText.gameObject.SetActive(true);
        PlayHintClip(hint2Clip);
        for (int time = 10; time > 0; time--)
        {
            countdownText.text = "倒计时：" + time.ToString();
            yield return new WaitForSeconds(1);
        }

        StartTrain();
    }

    void GameResult(bool result)
    {
        // Stops the clock, both scheduled calls and the countdown, so no trial starts after the
        // result panel opens.
        _start = false;
        CancelInvoke("RefreshTrain");
        CancelInvoke("PlayHintClip");
        StopCoroutine("OverTrain");
        PlayClip(failClip);
        resultPanel.SetActive(true);
        _uiAction.OpenGameoverPanel("游戏结束");
        resultContext.text = "游戏结束 \n" +
            string.Format("能达到的最大棱镜度：{0}", gameMaxPrism);
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = "重玩";
    }

    /// <summary>
    /// Button and fail sounds use clipPlaySource, and hints use clipHintSource, so one never cuts
    /// the other off.
    /// </summary>
    void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;
        clipPlaySource.Play();
    }

    void PlayHintClip(AudioClip clip)
    {
        clipHintSource.clip = clip;
        clipHintSource.Play();
    }

    /// <summary>
    /// 用在需要获取当前时间戳的地方
    /// </summary>
    public int GetNowTime()
    {

        // Subtracts the epoch, converted to local time, from local now to get seconds since the
        // epoch, truncated to int. This class only uses the difference between two calls.
        TimeSpan ts = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));    
        return (int)ts.TotalSeconds;
    }
}

/*
 * Runs a timed training round in which an E-shaped mark appears in one of four rotations and the
 * player presses the matching direction button. Each correct answer switches between a positive
 * and a negative lens phase, and each phase keeps its own mark level, lens degree and streak
 * counters. StartTrain shows a mark and schedules RefreshTrain, which enlarges the mark if no
 * button is pressed within five seconds. InputResult cancels that schedule, records the response,
 * adjusts level and degree, and shows the next mark. Update counts down from trainTime, and
 * GameResult then reports averages per lens degree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;


public class RedLightAdjustmentGameManager : MonoBehaviour
{
    [SerializeField] private Image bgImage;
    [SerializeField] private Text timeText;
    /// <summary>
    /// Supplies the volume settings, the shared time display and the back, replay and game-over
    /// actions used below.
    /// </summary>
    [SerializeField] private UIAction _uiAction;

    [SerializeField] private AudioSource clipPlaySource;
    [SerializeField] private AudioSource clipHintSource;
    [SerializeField] private AudioClip failClip, btnClip, hint1Clip, hint2Clip;

    [SerializeField] private Button returnBtn;

    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;

    [SerializeField] private Text justMarkText;
    [SerializeField] private Text negativeMarkText;

    [SerializeField] private Text inputCountText;
    [SerializeField] private Text wrongCountText;

    [SerializeField] private Text positiveDegreeText;
    [SerializeField] private Text maxNegativeDegreeText;
    [SerializeField] private Text negativeDegreeText;

    /// <summary>
    /// Levels above 44 use eImages[0] and levels of 44 or below use eImages[1], so at least two
    /// sprites must be assigned.
    /// </summary>
    [SerializeField] private Sprite[] eImages;
    [SerializeField] private GameObject landmark;

    [SerializeField] private Button upBtn;
    [SerializeField] private Button leftBtn;
    [SerializeField] private Button downBtn;
    [SerializeField] private Button rightBtn;

    /// <summary>
    /// Rotation in degrees of the current mark, one of 0, 90, 180 or 270; the buttons compare it
    /// exactly, which works because it is an integer multiple of 90.
    /// </summary>
    private float direction;

    /// <summary>
    /// GetNowTime value when the current mark appeared; the button handlers subtract it to get the
    /// response time.
    /// </summary>
    private int startTrainTime;

    /// <summary>
    /// Maps a mark level to its pixel size: a higher level gives a smaller mark, each step about
    /// 1.259 times the next (48 is 5.43, 47 is 6.83, 30 is 342.33). Levels must stay within 30 to
    /// 48, or the lookup in StartTrain throws.
    /// </summary>
    private Dictionary<int, float> markScaleDic = new Dictionary<int, float>() {
        {48,5.425201f},
        {47,6.829930f},
        {46,8.598371f},
        {45,10.824710f},
        {44,13.627490f},
        {43,17.155990f},
        {42,21.598140f},
        {41,27.190440f},
        {40,34.230740f},
        {39,43.093960f},
        {38,54.252140f},
        {37,68.299450f},
        {36,85.984080f},
        {35,108.247800f},
        {34,136.276400f},
        {33,171.563000f},
        {32,215.987300f},
        {31,271.916400f},
        {30,342.331300f},
    };
    /// <summary>
    /// Levels are displayed multiplied by 0.1, so 47 appears as 4.7.
    /// </summary>
    private int initMarkScale = 47;
    private int minMarkScale = 30;
    private int maxMarkScale = 48;

    /// <summary>
    /// Record key for the active phase, such as +0.50D or -0.50D.
    /// </summary>
    private string currentDegree;
    /// <summary>
    /// Per degree key, the response time and mark level of every answer in the positive phase; the
    /// negative dictionaries hold the same for the negative phase. Time and level dictionaries
    /// always gain keys together.
    /// </summary>
    private Dictionary<string, List<float>> positiveTrainLevelAverageTimeDic = new Dictionary<string, List<float>>();
    private Dictionary<string, List<float>> positiveTrainLevelAverageScaleDic = new Dictionary<string, List<float>>();
    private Dictionary<string, List<float>> negativeTrainLevelAverageTimeDic = new Dictionary<string, List<float>>();
    private Dictionary<string, List<float>> negativeTrainLevelAverageScaleDic = new Dictionary<string, List<float>>();


    float _currentPositiveDegree = 0;

    /// <summary>
    /// Assigning also rewrites the label, e.g. 1.5 shows as 正镜片：+1.50D.
    /// </summary>
    private float currentPositiveDegree
    {
        get
        {
            return this._currentPositiveDegree;
        }
        set
        {
            this._currentPositiveDegree = value;
            positiveDegreeText.text = "正镜片：+" + value.ToString("0.00") + "D";
        }
    }

    float initPositiveDegree = 0.5f;
    /// <summary>
    /// The positive degree rises by 0.5 from 0.5 while it is below 3, so it reaches 3 after five
    /// steps.
    /// </summary>
    float maxPositiveDegree = 3f;
    float _currentNegativeDegree = 0;
    private float currentNegativeDegree
    {
        get
        {
            return this._currentNegativeDegree;
        }
        set
        {
            this._currentNegativeDegree = value;
            // No sign is added because the value is negative and carries its own minus.
            negativeDegreeText.text = "负镜片：" + value.ToString("0.00") + "D";
        }
    }
    float initNegativeDegree = -0.5f;
    /// <summary>
    /// The negative degree falls by 0.5 from -0.5 while it is above -8.5, so it reaches -8.5 after
    /// 16 steps.
    /// </summary>
    float maxNegativeDegree = -8.5f;

    /// <summary>
    /// True during the positive phase; flipped only after a correct answer.
    /// </summary>
    bool isPositive = true;


    int _gameTime = 0;
    /// <summary>
    /// Assigning updates both the UIAction time text and timeText.
    /// </summary>
    private int gameTime
    {
        get
        {
            return _gameTime;
        }
        set
        {
            _gameTime = value;
            _uiAction.SetTimeText(value.ToString());
            timeText.text = value.ToString();
        }
    }

    float _timer = 0;
    /// <summary>
    /// Gates the countdown and input handling; being static, it is shared by every instance of this
    /// class.
    /// </summary>
    public static bool _start = false;
    /// <summary>
    /// Length of a round in seconds.
    /// </summary>
    private int trainTime = 180;



    int _currentNegativeMarkScale = 0;
    private int currentNegativeMarkScale
    {
        get
        {
            return _currentNegativeMarkScale;
        }
        set
        {
            _currentNegativeMarkScale = value;
            // Shows the level scaled by 0.1, so 45 appears as 4.5.
            negativeMarkText.text = $"负视标：{value * 0.1f}";
        }
    }


    int _currentPositiveMarkScale = 0;
    private int currentPositiveMarkScale
    {
        get
        {
            return _currentPositiveMarkScale;
        }
        set
        {
            _currentPositiveMarkScale = value;
            justMarkText.text = $"正视标：{value * 0.1f}";
        }
    }



    /// <summary>
    /// Streak of correct answers under 4 seconds; once it reaches 5, each further fast answer
    /// raises the level.
    /// </summary>
    int ContinuityCount4_Positive = 0;//连续次数
    /// <summary>
    /// Streak of correct answers taking 4 seconds or more; every fifth one lowers the level and
    /// restarts the streak.
    /// </summary>
    int ContinuityCount4Or5_Positive = 0;//连续次数

    /// <summary>
    /// Once this reaches 3, the hint plays after every further wrong answer.
    /// </summary>
    int ContinuityErrorCount_Positive = 0;//连续错误次数

    int ContinuityCount4_Negative = 0;//连续次数
    int ContinuityCount4Or5_Negative = 0;//连续次数

    int ContinuityErrorCount_Negative = 0;//连续错误次数



    int _inputCount = 0;//按键总次数
    private int inputCount
    {
        get
        {
            return _inputCount;
        }
        set
        {
            _inputCount = value;
            inputCountText.text = $"按键总次数：{value}次";
        }
    }
    int _wrongCount = 0;//按键错误次数
    private int wrongCount
    {
        get
        {
            return _wrongCount;
        }
        set
        {
            _wrongCount = value;
            wrongCountText.text = $"按键错误次数：{value}次";
        }
    }


    string result;


    void Awake()
    {
        // The manager's own AudioSource takes the music volume and every other source beneath it
        // takes the effects volume; GetComponentsInChildren also returns this object's own
        // components, hence the exclusion.
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }

        // Tells UIAction to go back, then quits the application.
        returnBtn.onClick.AddListener(() => { _uiAction.BackMainGame(); Application.Quit(); });
        // The pending RefreshTrain is cancelled before InitGame schedules a new one, so only one
        // timer runs; ReplayGame is called only after GameResult has set the label to 重玩.
        resultBtn.onClick.AddListener(() => { CancelInvoke("RefreshTrain"); InitGame(); if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩") { _uiAction.ReplayGame(); } resultPanel.SetActive(false); });

        // Each button is correct only for its own rotation: up 0, left 90, down 180, right 270.
        // The elapsed time is in whole seconds.
        upBtn.onClick.AddListener(() => { InputResult(direction == 0, GetNowTime() - startTrainTime); });
        leftBtn.onClick.AddListener(() => { InputResult(direction == 90, GetNowTime() - startTrainTime); });
        downBtn.onClick.AddListener(() => { InputResult(direction == 180, GetNowTime() - startTrainTime); });
        rightBtn.onClick.AddListener(() => { InputResult(direction == 270, GetNowTime() - startTrainTime); });
    }

    void Start()
    {
        InitGame();
    }

    /// <summary>
    /// Resets every per-round value and shows the first mark. Fresh dictionaries drop the previous
    /// round's records, and the property setters refresh their labels as they are assigned. _start
    /// is set before StartTrain so input is accepted at once.
    /// </summary>
    private void InitGame()
    {

        negativeTrainLevelAverageTimeDic = new Dictionary<string, List<float>>();
        negativeTrainLevelAverageScaleDic = new Dictionary<string, List<float>>();
        positiveTrainLevelAverageTimeDic = new Dictionary<string, List<float>>();
        positiveTrainLevelAverageScaleDic = new Dictionary<string, List<float>>();

        maxNegativeDegreeText.text = "负镜片上限：" + maxNegativeDegree.ToString("0.00") + "D";
        isPositive = true;
        currentNegativeDegree = initNegativeDegree;
        currentPositiveDegree = initPositiveDegree;

        ContinuityCount4_Positive = 0;
        ContinuityCount4Or5_Positive = 0;
        ContinuityErrorCount_Positive = 0;

        ContinuityCount4_Negative = 0;
        ContinuityCount4Or5_Negative = 0;
        ContinuityErrorCount_Negative = 0;

        gameTime = trainTime;


        PlayHintClip(hint1Clip);


        _start = true;

        inputCount = 0;
        wrongCount = 0;
        currentPositiveMarkScale = initMarkScale;
        currentNegativeMarkScale = initMarkScale;

        StartTrain();
    }

    void Update()
    {
        if (_start)
        {

            // Frame times add up until a full second has passed; _timer then goes back to 0
            // instead of being reduced by 1, so any time past the second is dropped. When the
            // count reaches 0 the round ends.
            _timer += Time.deltaTime;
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

    /// <summary>
    /// Resuming calls StartTrain, which draws a new direction and restarts both the response clock
    /// and the 5-second refresh; pausing cancels the refresh so the level does not change while
    /// paused.
    /// </summary>
    public void SetPauseStatus(bool isPause)
    {
        _start = !isPause;
        if (_start)
        {
            StartTrain();
        }
        else
        {
            CancelInvoke("RefreshTrain");
        }
    }

    private void StartTrain()
    {
        // Random.Range with int arguments returns 0 to 3, so direction is one of four right
        // angles.
        startTrainTime = GetNowTime();
        //开始生成视标
        direction = UnityEngine.Random.Range(0, 4) * 90;
        // Scale is reset so that sizeDelta alone sets the mark's size.
        landmark.transform.localScale = Vector3.one;

        if (isPositive)
        {
            landmark.GetComponent<RectTransform>().sizeDelta = Vector2.one * markScaleDic[currentPositiveMarkScale];
            landmark.transform.localEulerAngles = new Vector3(0, 0, direction);
            // Levels 45 to 48 use the first sprite, 30 to 44 the second.
            if (currentPositiveMarkScale > 44)
            {
                landmark.GetComponent<Image>().sprite = eImages[0];
            }
            else
            {
                landmark.GetComponent<Image>().sprite = eImages[1];
            }
        }
        else
        {
            landmark.GetComponent<RectTransform>().sizeDelta = Vector2.one * markScaleDic[currentNegativeMarkScale];
            landmark.transform.localEulerAngles = new Vector3(0, 0, direction);
            if (currentNegativeMarkScale > 44)
            {
                landmark.GetComponent<Image>().sprite = eImages[0];
            }
            else
            {
                landmark.GetComponent<Image>().sprite = eImages[1];
            }
        }

        // If no answer arrives within 5 seconds, RefreshTrain runs; InputResult cancels this
        // first.
        Invoke("RefreshTrain", 5);
    }

    /// <summary>
    /// Turns the background black for one second, then red; started after each correct answer.
    /// </summary>
    IEnumerator BGFlicker()
    {
        bgImage.color = Color.black;
        yield return new WaitForSeconds(1);
        bgImage.color = Color.red;
    }

    /// <summary>
    /// Runs on timeout. It lowers the active phase's level by one, enlarging the mark but never
    /// going below 30, and shows a new mark. Nothing is recorded and the phase does not switch.
    /// </summary>
    private void RefreshTrain()
    {
        if (isPositive)
        {
            if (currentPositiveMarkScale > minMarkScale)
            {
                currentPositiveMarkScale -= 1;
            }
        }
        else
        {
            if (currentNegativeMarkScale > minMarkScale)
            {
                currentNegativeMarkScale -= 1;
            }
        }

        StartTrain();
    }

    /// <summary>
    /// Ignored while _start is false. Records the response, updates the active phase's streaks and
    /// level, and after a correct answer may advance the other phase's lens degree before switching
    /// phase.
    /// </summary>
    private void InputResult(bool isRight, int time)
    {
        if (!_start)
            return;
        PlayClip(btnClip);
        CancelInvoke("RefreshTrain");
        inputCount++;

        if (isPositive)
        {
            // The negative phase writes keys like -0.50D, so GameResult can pair degrees by
            // swapping the sign.
            currentDegree = "+" + currentPositiveDegree.ToString("0.00") + "D";
            if (positiveTrainLevelAverageTimeDic.ContainsKey(currentDegree))
            {
                List<float> positiveTimeList = positiveTrainLevelAverageTimeDic[currentDegree];
                positiveTimeList.Add(time);
                List<float> positiveScaleList = positiveTrainLevelAverageScaleDic[currentDegree];
                positiveScaleList.Add(currentPositiveMarkScale);
                positiveTrainLevelAverageTimeDic[currentDegree] = positiveTimeList;
                positiveTrainLevelAverageScaleDic[currentDegree] = positiveScaleList;
            }
            else
            {
                positiveTrainLevelAverageTimeDic.Add(currentDegree, new List<float>() { time });
                positiveTrainLevelAverageScaleDic.Add(currentDegree, new List<float>() { currentPositiveMarkScale });
            }
        }
        else
        {
            currentDegree = currentNegativeDegree.ToString("0.00") + "D";
            if (negativeTrainLevelAverageTimeDic.ContainsKey(currentDegree))
            {
                List<float> negativeTimeList = negativeTrainLevelAverageTimeDic[currentDegree];
                negativeTimeList.Add(time);
                List<float> negativeScaleList = negativeTrainLevelAverageScaleDic[currentDegree];
                negativeScaleList.Add(currentNegativeMarkScale);
                negativeTrainLevelAverageTimeDic[currentDegree] = negativeTimeList;
                negativeTrainLevelAverageScaleDic[currentDegree] = negativeScaleList;
            }
            else
            {
                negativeTrainLevelAverageTimeDic.Add(currentDegree, new List<float>() { time });
                negativeTrainLevelAverageScaleDic.Add(currentDegree, new List<float>() { currentNegativeMarkScale });
            }
        }


        // time is a whole-second difference, so under 4 means 0 to 3 seconds. The fast streak is
        // not reset when the level rises, so from the fifth fast answer on, each one raises the
        // level by one, up to 48.
        if (isRight && time < 4)
        {
            if (isPositive)
            {
                ContinuityErrorCount_Positive = 0;
                ContinuityCount4_Positive++;
                ContinuityCount4Or5_Positive = 0;

                if (ContinuityCount4_Positive >= 5 && currentPositiveMarkScale < maxMarkScale)
                {
                    currentPositiveMarkScale += 1;
                }
            }
            else
            {
                ContinuityErrorCount_Negative = 0;
                ContinuityCount4_Negative++;
                ContinuityCount4Or5_Negative = 0;

                if (ContinuityCount4_Negative >= 5 && currentNegativeMarkScale < maxMarkScale)
                {
                    currentNegativeMarkScale += 1;
                }
            }

        }
        else if (isRight)
        {
            if (isPositive)
            {
                ContinuityErrorCount_Positive = 0;
                ContinuityCount4Or5_Positive++;
                ContinuityCount4_Positive = 0;

                if (ContinuityCount4Or5_Positive >= 5 && currentPositiveMarkScale > minMarkScale)
                {
                    currentPositiveMarkScale -= 1;
                    ContinuityCount4Or5_Positive = 0;
                }
            }
            else
            {
                ContinuityErrorCount_Negative = 0;
                ContinuityCount4Or5_Negative++;
                ContinuityCount4_Negative = 0;

                if (ContinuityCount4Or5_Negative >= 5 && currentNegativeMarkScale > minMarkScale)
                {
                    currentNegativeMarkScale -= 1;
                    ContinuityCount4Or5_Negative = 0;
                }
            }

        }
        else
        {
            // A wrong answer lowers the level by one, down to 30, and clears both correct streaks.
            if (isPositive)
            {
                ContinuityErrorCount_Positive += 1;
                ContinuityCount4_Positive = 0;
                ContinuityCount4Or5_Positive = 0;

                if (currentPositiveMarkScale > minMarkScale)
                {
                    currentPositiveMarkScale -= 1;
                }

                if (ContinuityErrorCount_Positive >= 3)
                {
                    PlayClip(hint2Clip);
                }
            }
            else
            {
                ContinuityErrorCount_Negative += 1;
                ContinuityCount4_Negative = 0;
                ContinuityCount4Or5_Negative = 0;

                if (currentNegativeMarkScale > minMarkScale)
                {
                    currentNegativeMarkScale -= 1;
                }

                if (ContinuityErrorCount_Negative >= 3)
                {
                    PlayClip(hint2Clip);
                }
            }
        }


        if (isPositive)
        {
            Debug.Log("正镜片，答案是否正确：" + isRight + "    所用时间：" + time + "    " + ContinuityCount4_Positive + "    " + ContinuityCount4Or5_Positive);
        }
        else
        {
            Debug.Log("负镜片，答案是否正确：" + isRight + "    所用时间：" + time + "    " + ContinuityCount4_Negative + "    " + ContinuityCount4Or5_Negative);
        }

        // A correct answer checks the other phase. If that phase's level has reached 48, its lens
        // degree moves 0.5 further and its level drops back to 45. For example, a correct positive
        // answer while the negative level is 48 at -1.00D makes it -1.50D at level 45.
        if (!isRight)
        {
            wrongCount++;
        }
        else
        {
            StartCoroutine("BGFlicker");
            if (isPositive)
            {
                if (currentNegativeMarkScale == maxMarkScale)
                {
                    if (currentNegativeDegree > maxNegativeDegree)
                    {
                        currentNegativeDegree -= 0.5f;
                        currentNegativeMarkScale = 45;
                    }
                }
            }
            else
            {
                if (currentPositiveMarkScale == maxMarkScale)
                {
                    if (currentPositiveDegree < maxPositiveDegree)
                    {
                        currentPositiveDegree += 0.5f;
                        currentPositiveMarkScale = 45;

                    }
                }
            }
            // The phase switches only after a correct answer, so after a wrong answer the next
            // mark stays in the same phase.
            isPositive = !isPositive;
        }
        StartTrain();
    }

    /// <summary>
    /// Ends the round and builds the summary. BGFlicker is stopped and the background set to red so
    /// it cannot stay black.
    /// </summary>
    private void GameResult()
    {
        StopCoroutine("BGFlicker");
        bgImage.color = Color.red;
        CancelInvoke("RefreshTrain");
        _start = false;
        PlayClip(failClip);
        resultPanel.SetActive(true);
        _uiAction.OpenGameoverPanel("游戏结束");
        result = "";
        foreach (string key in positiveTrainLevelAverageTimeDic.Keys)
        {
            //键入平均值处理
            float positiveTimeSum = 0;
            for (int i = 0; i < positiveTrainLevelAverageTimeDic[key].Count; i++)
            {
                positiveTimeSum += positiveTrainLevelAverageTimeDic[key][i];
            }
            // Average time is rounded to one decimal and the average level to an integer, then
            // scaled by 0.1; e.g. levels 45, 46 and 46 average 45.67, which gives 46 and shows as
            // 4.6.
            double positiveTimeAverage = Math.Round(positiveTimeSum / positiveTrainLevelAverageTimeDic[key].Count,1);

            //视标大小平均值处理
            float positiveScaleSum = 0;
            for (int i = 0; i < positiveTrainLevelAverageScaleDic[key].Count; i++)
            {
                positiveScaleSum += positiveTrainLevelAverageScaleDic[key][i];
            }
            int positiveScaleAverage = Mathf.RoundToInt(positiveScaleSum / positiveTrainLevelAverageScaleDic[key].Count);
            result += $"{key}:{positiveTimeAverage}s 视标:{positiveScaleAverage * 0.1f}";



            //合并镜片对应的键入平均值
            string negativeKey = key.Replace("+", "-");
            if (negativeTrainLevelAverageTimeDic.ContainsKey(negativeKey))
            {
                float negativeTimeSum = 0;
                for (int i = 0; i < negativeTrainLevelAverageTimeDic[negativeKey].Count; i++)
                {
                    negativeTimeSum += negativeTrainLevelAverageTimeDic[negativeKey][i];
                }
                double negativeTimeAverage = Math.Round(negativeTimeSum / negativeTrainLevelAverageTimeDic[negativeKey].Count, 1);

                float negativeScaleSum = 0;
                for (int i = 0; i < negativeTrainLevelAverageScaleDic[negativeKey].Count; i++)
                {
                    negativeScaleSum += negativeTrainLevelAverageScaleDic[negativeKey][i];
                }
                int negativeScaleAverage = Mathf.RoundToInt(negativeScaleSum / negativeTrainLevelAverageScaleDic[negativeKey].Count);
                result += $"/{negativeKey}:{negativeTimeAverage}s 视标:{negativeScaleAverage * 0.1f}";
                negativeTrainLevelAverageTimeDic.Remove(negativeKey);
                negativeTrainLevelAverageScaleDic.Remove(negativeKey);
            }
            result += "\n";
        }
        // Unpaired negative degrees print two per line: an even index is followed by '/', an odd
        // one by a line break.
        int negavieIndex = 0;
        foreach (string key in negativeTrainLevelAverageTimeDic.Keys)
        {
            float negativeTimeSum = 0;
            for (int i = 0; i < negativeTrainLevelAverageTimeDic[key].Count; i++)
            {
                negativeTimeSum += negativeTrainLevelAverageTimeDic[key][i];
            }
            double negativeTimeAverage = Math.Round(negativeTimeSum / negativeTrainLevelAverageTimeDic[key].Count, 1);

            float negativeScaleSum = 0;
            for (int i = 0; i < negativeTrainLevelAverageScaleDic[key].Count; i++)
            {
                negativeScaleSum += negativeTrainLevelAverageScaleDic[key][i];
            }
            int negativeScaleAverage = Mathf.RoundToInt(negativeScaleSum / negativeTrainLevelAverageScaleDic[key].Count);
            result += $"{key}:{negativeTimeAverage}s 视标:{negativeScaleAverage * 0.1f}";
            if (negavieIndex % 2 == 0)
            {
                result += "/";
            }
            else
            {
                result += "\n";
            }
            negavieIndex++;
        }
        // Correct rate is (inputs − wrong) / inputs × 100 to one decimal, e.g. 20 inputs with 5
        // wrong gives 75.0; with no inputs it shows 0. RefreshTrain timeouts are not counted as
        // inputs.
        string currentTrainCorrectRate = inputCount!=0? ((float)(inputCount - wrongCount) / (float)inputCount * 100.0f).ToString("0.0") : "0";
        resultContext.text = "游戏结束 \n 总正确率：" + currentTrainCorrectRate + "% \n" + result;

        // The resultBtn listener checks this label to decide whether to call ReplayGame.
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = "重玩";

    }

    /// <summary>
    /// Assigning a clip and calling Play restarts clipPlaySource, so the button, hint2 and fail
    /// sounds interrupt one another; PlayHintClip uses a separate source.
    /// </summary>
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
    /// Returns whole seconds elapsed since a fixed reference time. Callers only subtract two
    /// results, so a response time is a whole number of seconds and can differ from the real
    /// interval by up to one second.
    /// </summary>
    public int GetNowTime()
    {
        TimeSpan ts = System.DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)ts.TotalSeconds;
    }


}

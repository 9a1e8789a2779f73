/*
 * Runs a timed orientation drill in a Unity UI: a rotated symbol is shown, and the player answers
 * its direction with four buttons. Two tracks, positive lens and negative lens, alternate after
 * each correct answer, and each track keeps its own symbol-size index, streak counters and lens
 * power. Start calls InitGame, which calls StartTrain to show a question and schedule RefreshTrain
 * 5 s later as a timeout. A button press goes through InputResult, which records the answer,
 * adjusts size and power, and calls StartTrain again. Update counts down gameTime and, at zero,
 * runs the GameResult coroutine, which writes per-power averages to the result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Every serialized reference below must be assigned in the Inspector, because Awake and the
/// property setters dereference them without null checks.
/// </summary>
public class RegulatoryTrainingManager : MonoBehaviour
{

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
    [SerializeField] private Text justMarkText;

    [SerializeField] private Text negativeMarkText;

    [SerializeField] private Text inputCountText;
    [SerializeField] private Text wrongCountText;
    [SerializeField] private Text positiveDegreeText;
    [SerializeField] private Text maxNegativeDegreeText;
    [SerializeField] private Text negativeDegreeText;
    /// <summary>
    /// Index 0 is used for size indices above 44 (45–48) and index 1 for the rest, so StartTrain
    /// needs at least two entries.
    /// </summary>
    [SerializeField] private Sprite[] eImages;
    /// <summary>
    /// StartTrain sets this object's RectTransform size and Z rotation for each question.
    /// </summary>
    [SerializeField] private GameObject landmark;
    [SerializeField] private Button upBtn, leftBtn, downBtn, rightBtn;


    #region common_data

    /// <summary>
    /// Holds the Z rotation of the current symbol in degrees: 0, 90, 180 or 270. The button
    /// handlers compare it with ==, which is exact because it comes from an integer times 90.
    /// </summary>
    private float direction;
    /// <summary>
    /// Holds the moment the current symbol appeared. The button handlers subtract it from
    /// DateTime.Now to get the answer time.
    /// </summary>
    private DateTime startTrainTime2;

    /// <summary>
    /// Maps a size index to the symbol's side length in UI units. A larger index gives a smaller
    /// symbol: 48 is about 5.4 and 30 is about 342. StartTrain and GameResult index it directly, so
    /// an index outside 30–48 would throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, float> markScaleDic = new Dictionary<int, float>
    {
        {48, 5.425201f},
        {47, 6.829930f},
        {46, 8.598371f},
        {45, 10.82471f},
        {44, 13.62749f},
        {43, 17.15599f},
        {42, 21.59814f},
        {41, 27.19044f},
        {40, 34.23074f},
        {39, 43.09396f},
        {38, 54.25214f},
        {37, 68.29945f},
        {36, 85.98408f},
        {35, 108.2478f},
        {34, 136.2764f},
        {33, 171.563f},
        {32, 215.9873f},
        {31, 271.9164f},
        {30, 342.3313f},
    };

    /// <summary>
    /// Every increment and decrement in InputResult and RefreshTrain keeps indices within
    /// minMarkScale..maxMarkScale. Both tracks start at initMarkScale.
    /// </summary>
    private int initMarkScale = 47;
    private int minMarkScale = 30;
    private int maxMarkScale = 48;

    /// <summary>
    /// Key of the lens power being answered, such as "+0.50D" or "-1.00D", built in InputResult.
    /// </summary>
    private string currentDegree;


    //正负查询同意视力训练结果（时间、视标）
    private Dictionary<string, List<float>> positiveTrainLevelAverageTimeDic =
        new Dictionary<string, List<float>>();

    /// <summary>
    /// Parallel to the time dictionary above. It has the same keys and one size index per answer,
    /// in the same order. The negative pair below works the same way, with keys such as "-0.50D".
    /// </summary>
    private Dictionary<string, List<float>> positiveTrainLevelAverageScaleDic =
        new Dictionary<string, List<float>>();

    private Dictionary<string, List<float>> negativeTrainLevelAverageTimeDic =
        new Dictionary<string, List<float>>();

    private Dictionary<string, List<float>> negativeTrainLevelAverageScaleDic =
        new Dictionary<string, List<float>>();

    #endregion

    #region property_data

    private float _currentPositiveDegree;


    /// <summary>
    /// This setter and the setters of the properties below also refresh their Text labels. Assign
    /// through the property, not the backing field, so the UI stays in step.
    /// </summary>
    private float currentPositiveDegree
    {
        set
        {
            _currentPositiveDegree = value;
            positiveDegreeText.text = "正镜片：+" + value.ToString("0.00") + "D";
        }

        get { return _currentPositiveDegree; }
    }


    private float _currentNegativeDegree;

    private float currentNegativeDegree
    {
        set
        {
            _currentNegativeDegree = value;
            negativeDegreeText.text = "负镜片：" + value.ToString("0.00") + "D";
        }

        get { return _currentNegativeDegree; }
    }

    private int _gameTime;

    /// <summary>
    /// Seconds left in the round. Setting it updates both the UIAction display and the local label.
    /// </summary>
    private int gameTime
    {
        set
        {
            _gameTime = value;
            _uiAction.SetTimeText(value.ToString());
            timeText.text = value.ToString();
        }
        get { return _gameTime; }
    }

    private int _currentNegativeMarkScale;

    /// <summary>
    /// Shown as index × 0.1, so 47 appears as 4.7.
    /// </summary>
    private int currentNegativeMarkScale
    {
        set
        {
            _currentNegativeMarkScale = value;
            negativeMarkText.text = String.Format("负视标：{0}", value * 0.1f);
        }

        get { return _currentNegativeMarkScale; }
    }

    private int _currentPositiveMarkScale;

    private int currentPositiveMarkScale
    {
        set
        {
            _currentPositiveMarkScale = value;
            justMarkText.text = String.Format("正视标：{0}", value * 0.1f);
        }

        get { return _currentPositiveMarkScale; }
    }

    private int _inputCount;

    private int inputCount
    {
        set
        {
            _inputCount = value;
            inputCountText.text = String.Format("按键总次数：{0}次", value);
        }

        get { return _inputCount; }
    }

    private int _wrongCount;

    private int wrongCount
    {
        set
        {
            _wrongCount = value;
            wrongCountText.text = String.Format("按键错误次数：{0}次", value);
        }

        get { return _wrongCount; }
    }

    #endregion

    #region private_data

    /// <summary>
    /// Powers step by 0.5 D: positive from +0.50 up to +3.00, negative from -0.50 down to -8.50.
    /// Steps of 0.5 are exact in binary floating point, so the limit comparisons in InputResult
    /// land on the bounds exactly.
    /// </summary>
    private float initPositiveDegree = 0.50f;
    private float maxPositiveDegree = 3.00f;

    private float initNegativeDegree = -0.50f;
    private float maxNegativeDegree = -8.50f;

    /// <summary>
    /// True while the current question belongs to the positive track. It flips after each correct
    /// answer and stays the same after a wrong one.
    /// </summary>
    private bool isPositive = true;
    /// <summary>
    /// Round length in seconds, copied into gameTime by InitGame.
    /// </summary>
    private int trainTime = 180;

    /// <summary>
    /// Per-track streaks: consecutive correct answers under 4 s, consecutive correct answers at 4 s
    /// or more, and consecutive wrong answers. Each kind of answer zeroes the other two counters of
    /// its track.
    /// </summary>
    private int ContinuityCount4_Positive = 0;
    private int ContinuityCount4Or5_Positive = 0;
    private int ContinuityErrorCount_Positive = 0;

    private int ContinuityCount4_Negative = 0;
    private int ContinuityCount4Or5_Negative = 0;
    private int ContinuityErrorCount_Negative = 0;

    #endregion

    private void Awake()
    {
        // The AudioSource on this object gets the music volume. GetComponentsInChildren also
        // returns that same component, so the loop skips it and gives every other child source the
        // effects volume.
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume =  _uiAction.sound_sound;
            }
        }
        // Returns to the main game through UIAction, then quits the application.
        returnBtn.onClick.AddListener(() =>
        {
            _uiAction.BackMainGame();

            Application.Quit();
        });
        // Cancels the pending timeout before InitGame shows a new question, so only one
        // RefreshTrain stays scheduled. The label reads "重玩" only after GameResult has set it, so
        // ReplayGame runs only when restarting after a finished round.
        resultBtn.onClick.AddListener(() =>
        {
            CancelInvoke("RefreshTrain");
            InitGame();
            if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
            }

            resultPanel.SetActive(false);
        });

        // Answer time is the seconds since the symbol appeared, rounded to one decimal; 3.96 s
        // becomes 4.0 s, which InputResult already treats as slow. Up, left, down and right match
        // rotations 0, 90, 180 and 270.
        upBtn.onClick.AddListener(() =>
        {
            var timeSpan = DateTime.Now.Subtract(startTrainTime2);
            InputResult(direction == 0, (float)Math.Round(timeSpan.TotalSeconds, 1));
        });
        leftBtn.onClick.AddListener(() =>
        {
            var timeSpan = DateTime.Now.Subtract(startTrainTime2);
            InputResult(direction == 90, (float)Math.Round(timeSpan.TotalSeconds, 1));
        });
        downBtn.onClick.AddListener(() =>
        {
            var timeSpan = DateTime.Now.Subtract(startTrainTime2);
            InputResult(direction == 180, (float)Math.Round(timeSpan.TotalSeconds, 1));
        });
        rightBtn.onClick.AddListener(() =>
        {
            var timeSpan = DateTime.Now.Subtract(startTrainTime2);
            InputResult(direction == 270, (float)Math.Round(timeSpan.TotalSeconds, 1));
        });
    }

    private void Start()
    {
        InitGame();
    }

    /// <summary>
    /// Recreates the record dictionaries and resets both powers, all streaks, counters and sizes,
    /// and the clock. It then sets _start and shows the first question. _timer is not reset here,
    /// so a partial second carries over into the new round.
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

    private float _timer;
    /// <summary>
    /// Static, so it is shared by every instance of this class. Update, InputResult and
    /// SetPauseStatus read it to decide whether the round is running.
    /// </summary>
    public static bool _start = false;

    /// <summary>
    /// Counts whole seconds: when _timer reaches 1 it is set back to 0, dropping any overshoot, and
    /// gameTime drops by one. At zero the round stops, and _start is cleared before GameResult
    /// starts, so GameResult is started only once.
    /// </summary>
    private void Update()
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
                    StartCoroutine(GameResult());
                }
            }
        }
    }

    /// <summary>
    /// Pausing clears _start, which stops the countdown and makes InputResult ignore presses, and
    /// it cancels the pending timeout. Resuming shows a fresh question with a new start time rather
    /// than continuing the old one.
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

    /// <summary>
    /// 开始下个问题
    /// </summary>
    private void StartTrain()
    {
        // The start time is reset here, so answer times are measured per question. Random.Range
        // with ints excludes its upper bound, so the direction is 0, 90, 180 or 270.
        startTrainTime2 = DateTime.Now;
        direction = UnityEngine.Random.Range(0, 4) * 90;
        landmark.transform.localScale = Vector3.one;
        if (isPositive)
        {
            landmark.GetComponent<RectTransform>().sizeDelta =
                Vector2.one * markScaleDic[currentPositiveMarkScale];
            landmark.transform.localEulerAngles = new Vector3(0, 0, direction);
            // Indices 45–48 use the first sprite; 44 and below use the second.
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
            landmark.GetComponent<RectTransform>().sizeDelta =
                Vector2.one * markScaleDic[currentNegativeMarkScale];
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

        // If no button is pressed within 5 s, RefreshTrain runs. Callers other than RefreshTrain
        // must cancel this invoke before calling StartTrain, or an earlier timeout would still
        // fire.
        Invoke("RefreshTrain", 5);
    }

    /// <summary>
    /// Timeout path. It is counted neither as a press nor as an error. It lowers the active track's
    /// index by one, making the symbol larger and stopping at minMarkScale, then shows the next
    /// question without switching tracks.
    /// </summary>
    private void RefreshTrain()
    {
        if (isPositive)
        {
            if (currentPositiveMarkScale > minMarkScale)
            {
                currentPositiveMarkScale--;
            }
        }
        else
        {
            if (currentNegativeMarkScale > minMarkScale)
            {
                currentNegativeMarkScale--;
            }
        }

        StartTrain();
    }

    private void InputResult(bool isRight, float time)
    {
        // Presses are ignored while the round is stopped or paused. Otherwise the time and the
        // size index in effect before any adjustment are recorded, the active track is adjusted,
        // and the method always ends by showing the next question.
        if (!_start) return;
        PlayClip(btnClip);
        CancelInvoke("RefreshTrain");

        inputCount++;
        //记录当前视标按键所用平均时间
        if (isPositive)
        {
            currentDegree = "+" + currentPositiveDegree.ToString("0.00") + "D";
            // Keys are added to the time and scale dictionaries together, so both always share
            // keys and each list holds at least one entry. The averaging in GameResult depends on
            // this.
            if (positiveTrainLevelAverageTimeDic.ContainsKey(currentDegree))
            {
                var leveRecordTime = positiveTrainLevelAverageTimeDic[currentDegree];
                leveRecordTime.Add(time);

                var leveRecordScale = positiveTrainLevelAverageScaleDic[currentDegree];
                leveRecordScale.Add(currentPositiveMarkScale);
                positiveTrainLevelAverageTimeDic[currentDegree] = leveRecordTime;
                positiveTrainLevelAverageScaleDic[currentDegree] = leveRecordScale;
            }
            else
            {
                positiveTrainLevelAverageTimeDic.Add(currentDegree, new List<float>() {time});
                positiveTrainLevelAverageScaleDic.Add(currentDegree, new List<float>() {currentPositiveMarkScale});
            }
        }
        else
        {
            currentDegree = currentNegativeDegree.ToString("0.00") + "D";
            if (negativeTrainLevelAverageTimeDic.ContainsKey(currentDegree))
            {
                var leveRecordTime = negativeTrainLevelAverageTimeDic[currentDegree];
                leveRecordTime.Add(time);

                var leveRecordScale = negativeTrainLevelAverageScaleDic[currentDegree];
                leveRecordScale.Add(currentNegativeMarkScale);

                negativeTrainLevelAverageTimeDic[currentDegree] = leveRecordTime;
                negativeTrainLevelAverageScaleDic[currentDegree] = leveRecordScale;
            }
            else
            {
                negativeTrainLevelAverageTimeDic.Add(currentDegree, new List<float>() {time});
                negativeTrainLevelAverageScaleDic.Add(currentDegree, new List<float>() {currentNegativeMarkScale});
            }
        }

        // A fast correct answer takes under 4 s. The counter is not reset on a raise, so the fifth
        // such answer in a row, and each one after it, raises the index by one (a smaller symbol),
        // up to maxMarkScale.
        if (isRight && time < 4)
        {
            if (isPositive)
            {
                ContinuityErrorCount_Positive = 0;
                ContinuityCount4_Positive++;
                ContinuityCount4Or5_Positive = 0;
                if (ContinuityCount4_Positive >= 5)
                {
                    if (currentPositiveMarkScale < maxMarkScale)
                    {
                        currentPositiveMarkScale++;
                    }
                }
            }
            else
            {
                ContinuityErrorCount_Negative = 0;
                ContinuityCount4_Negative++;
                ContinuityCount4Or5_Negative = 0;
                if (ContinuityCount4_Negative >= 5)
                {
                    if (currentNegativeMarkScale < maxMarkScale)
                    {
                        currentNegativeMarkScale++;
                    }
                }
            }
        }
        else if (isRight)
        {
            // A slow correct answer: every fifth in a row lowers the index by one and restarts the
            // streak. At minMarkScale the streak keeps counting and the index does not change.
            if (isPositive)
            {
                ContinuityErrorCount_Positive = 0;
                ContinuityCount4Or5_Positive++;
                ContinuityCount4_Positive = 0;
                if (ContinuityCount4Or5_Positive >= 5)
                {
                    if (currentPositiveMarkScale > minMarkScale)
                    {
                        currentPositiveMarkScale--;
                        ContinuityCount4Or5_Positive = 0;
                    }
                }
            }
            else
            {
                ContinuityErrorCount_Negative = 0;
                ContinuityCount4Or5_Negative++;
                ContinuityCount4_Negative = 0;
                if (ContinuityCount4Or5_Negative >= 5)
                {
                    if (currentNegativeMarkScale > minMarkScale)
                    {
                        currentNegativeMarkScale--;
                        ContinuityCount4Or5_Negative = 0;
                    }
                }
            }
        }
        else
        {
            // A wrong answer lowers the index by one, down to minMarkScale. From the third wrong
            // answer in a row, each one also plays hint2Clip.
            if (isPositive)
            {
                ContinuityErrorCount_Positive++;
                ContinuityCount4_Positive = 0;
                ContinuityCount4Or5_Positive = 0;
                if (currentPositiveMarkScale > minMarkScale)
                {
                    currentPositiveMarkScale--;
                }

                if (ContinuityErrorCount_Positive >= 3)
                {
                    PlayClip(hint2Clip);
                }
            }
            else
            {
                ContinuityErrorCount_Negative++;
                ContinuityCount4_Negative = 0;
                ContinuityCount4Or5_Negative = 0;
                if (currentNegativeMarkScale > minMarkScale)
                {
                    currentNegativeMarkScale--;
                }

                if (ContinuityErrorCount_Negative >= 3)
                {
                    PlayClip(hint2Clip);
                }
            }
        }

        if (isPositive)
        {
            Debug.Log("正镜片，答案是否正确：" + isRight.ToString() + "    所用时间：" + time + "    " +
                      ContinuityCount4_Positive + "    " + ContinuityCount4Or5_Positive);
        }
        else
        {
            Debug.Log("负镜片，答案是否正确：" + isRight.ToString() + "    所用时间：" + time + "    " +
                      ContinuityCount4_Negative + "    " + ContinuityCount4Or5_Negative);
        }

        // A wrong answer only adds to wrongCount and keeps the same track, so the next question
        // stays on it. A correct answer switches tracks, but first checks the track about to be
        // used. If that track's index is 48 and its power is short of the limit, the power moves
        // one 0.5 D step and the index restarts at 45 (minMarkScale + 15). For example, a negative
        // track at index 48 and -0.50 D becomes -1.00 D at index 45.
        if (!isRight)
        {
            wrongCount++;
        }
        else
        {
            if (isPositive)
            {
                if (currentNegativeMarkScale == 48 && currentNegativeDegree > maxNegativeDegree)
                {
                    currentNegativeDegree -= 0.5f;
                    currentNegativeMarkScale = minMarkScale + 15;
                }
            }
            else
            {
                if (currentPositiveMarkScale == 48 && currentPositiveDegree < maxPositiveDegree)
                {
                    currentPositiveDegree += 0.5f;
                    currentPositiveMarkScale = minMarkScale + 15;
                }
            }

            isPositive = !isPositive;
        }

        StartTrain();
    }

    private IEnumerator GameResult()
    {
        // _start is cleared again because the coroutine can only finish properly with input and
        // the countdown stopped.
        CancelInvoke("RefreshTrain");
        _start = false;

        // trainTime / 60 is integer division: 180 gives 3 × 5 = 15 s, while 179 would give 10 s.
        // The tween grows the symbol from the index-46 size to the index-30 size over that time,
        // and the coroutine waits the same time before showing results.
        float outTime = trainTime / 60 * 5;
        landmark.transform.GetComponent<RectTransform>().sizeDelta =
            Vector2.one * markScaleDic[46];
        DOTween.To(() => markScaleDic[46],
            value => { landmark.transform.GetComponent<RectTransform>().sizeDelta = Vector2.one * value; },
            markScaleDic[30], outTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(outTime);

        PlayClip(failClip);

        resultPanel.SetActive(true);
        _uiAction.OpenGameoverPanel("游戏结束");
        string test = "";
        // Each positive key is written with its average time (rounded to 0.1 s) and average index
        // (rounded to an integer, shown × 0.1). It is followed by the negative key of the same
        // magnitude if there is one, e.g. "+0.50D:2.3s 视标:4.6/-0.50D:1.8s 视标:4.5". Paired negative
        // keys are removed so the next loop lists only unpaired ones.
        foreach (string key in positiveTrainLevelAverageTimeDic.Keys)
        {
            //正镜片时间
            float positive_time = 0;
            for (int i = 0; i < positiveTrainLevelAverageTimeDic[key].Count; i++)
            {
                positive_time += positiveTrainLevelAverageTimeDic[key][i];
            }

            double myLogTime = Math.Round(positive_time / positiveTrainLevelAverageTimeDic[key].Count, 1);
            //正镜片视标

            float positive_mark = 0;
            for (int i = 0; i < positiveTrainLevelAverageScaleDic[key].Count; i++)
            {
                positive_mark += positiveTrainLevelAverageScaleDic[key][i];
            }

            int myLogMark = Mathf.RoundToInt(positive_mark / positiveTrainLevelAverageScaleDic[key].Count);

            test += string.Format("{0}:{1}s", key, myLogTime);
            test += string.Format(" 视标:{0}", myLogMark * 0.1f);

            // Replacing "+" with "-" maps "+1.00D" to "-1.00D". Negative powers reach -8.50 but
            // positive ones stop at +3.00, so stronger negative powers are left for the loop
            // below.
            string negativeKey = key.Replace("+", "-");
            if (negativeTrainLevelAverageTimeDic.ContainsKey(negativeKey))
            {
                //负镜片时间
                float negative_time = 0;
                for (int i = 0; i < negativeTrainLevelAverageTimeDic[negativeKey].Count; i++)
                {
                    negative_time += negativeTrainLevelAverageTimeDic[negativeKey][i];
                }

                double mynegativeLogTime =
                    Math.Round(negative_time / negativeTrainLevelAverageTimeDic[negativeKey].Count, 1);
                //负镜片视标

                float negative_mark = 0;
                for (int i = 0; i < negativeTrainLevelAverageScaleDic[negativeKey].Count; i++)
                {
                    negative_mark += negativeTrainLevelAverageScaleDic[negativeKey][i];
                }

                int mynegativeLogMark =
                    Mathf.RoundToInt(negative_mark / negativeTrainLevelAverageScaleDic[negativeKey].Count);

                test += string.Format("/{0}:{1}s", negativeKey, mynegativeLogTime);
                test += string.Format(" 视标:{0}", mynegativeLogMark * 0.1f);

                negativeTrainLevelAverageTimeDic.Remove(negativeKey);
                negativeTrainLevelAverageScaleDic.Remove(negativeKey);
            }

            test += "\n";
        }

        // Lists the unpaired negative powers two per line: entries at even positions end with "/"
        // and entries at odd positions end with a line break. An odd count therefore leaves a
        // trailing "/".
        int count = 0;
        foreach (string key in negativeTrainLevelAverageTimeDic.Keys)
        {
            //负镜片时间
            float positive_time = 0;
            for (int i = 0; i < negativeTrainLevelAverageTimeDic[key].Count; i++)
            {
                positive_time += negativeTrainLevelAverageTimeDic[key][i];
            }

            double myLogTime = Math.Round(positive_time / negativeTrainLevelAverageTimeDic[key].Count, 1);
            //负镜片视标

            float positive_mark = 0;
            for (int i = 0; i < negativeTrainLevelAverageScaleDic[key].Count; i++)
            {
                positive_mark += negativeTrainLevelAverageScaleDic[key][i];
            }

            int myLogMark = Mathf.RoundToInt(positive_mark / negativeTrainLevelAverageScaleDic[key].Count);

            test += string.Format("{0}:{1}s", key, myLogTime);
            test += string.Format(" 视标:{0}", myLogMark * 0.1f);

            if (count % 2 == 0)
            {
                test += "/";
            }
            else
            {
                test += "\n";
            }

            count++;
        }

        // Percentage of correct presses, to one decimal. For example, 20 presses with 5 wrong
        // gives "75.0". Zero presses gives "0", which avoids dividing by zero. Timeouts are not
        // presses and do not count.
        string rightRate = inputCount == 0
            ? "0"
            : ((float) (inputCount - wrongCount) / inputCount * 100f).ToString("0.0");
        resultContext.text = "游戏结束 \n" + " 总正确率：" + rightRate + "% \n" + test;
        // Marks the result button so that its next press also calls ReplayGame.
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = "重玩";
    }

    /// <summary>
    /// Effects share one AudioSource, so a new clip cuts off the previous one. Hints play on a
    /// separate source and are not interrupted by these.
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

    public int GetNowTime()
    {
        // Returns whole seconds since the Unix epoch. The epoch is shifted to local time so it can
        // be subtracted from the local DateTime.Now.
        TimeSpan ts = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (int) ts.TotalSeconds;
    }
}

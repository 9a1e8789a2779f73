/*
 * Runs the number-cloud climb. Row i of clouds spawns at y 5*i and shows three numbers, of which
 * i+1 is the answer. The avatar's upCallBack scores a point, adds 10 seconds at each multiple of
 * 10, and spawns the next row, so two rows stay above the last one reached. Update counts down the
 * 180 s clock, and at zero GameResult freezes the avatar and stores the best score in PlayerPrefs.
 * InitLevel resets the avatar, clock, score and spawned rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class NumberCloudGameManager : MonoBehaviour
{
    [SerializeField] private Text scoreText;
    [SerializeField] private Text timeText;
    [SerializeField] private Button returnBtn;

    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;

    [SerializeField] private UIAction _uiAction;

    [SerializeField] private AudioClip[] _audioClips;
    [SerializeField] private AudioSource resultAudio;
    [SerializeField] private GameObject bgItemClone;
    [SerializeField] private GameObject cloudItemClone;
    [SerializeField] private NumberCloudAvatarController avatar;

    /// <summary>
    /// Rows spawned since the last reset; it sets each new row's height and answer.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Offset added to a row index to get its answer, so row 0's answer is 1.
    /// </summary>
    private int _initNum = 1;
    private float _timer;
    private bool _start;
    private int _currentScore;

    private int currentScore
    {
        set
        {
            _uiAction.SetScoreText(value.ToString());
            _currentScore = value;
            scoreText.text = value.ToString();
        }
        get { return _currentScore; }
    }

    private int topScore
    {
        set { PlayerPrefs.SetInt("NumberCloud_TopScore", value); }
        get { return PlayerPrefs.GetInt("NumberCloud_TopScore"); }
    }

    /// <summary>
    /// InitLevel sets this to 0, so the time bonus fires at scores 10, 20, 30 and so on.
    /// </summary>
    private int addTimeScore;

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

    private int _gameTime;
    List<GameObject> cloudList = new List<GameObject>();
    List<GameObject> bgList = new List<GameObject>();

    /// <summary>
    /// The root source gets the music volume; every other AudioSource under this object gets the
    /// effects volume.
    /// </summary>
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
        returnBtn.onClick.AddListener(() => { _uiAction.BackMainGame(); });
        resultBtn.onClick.AddListener(() =>
        {
            InitLevel();
            if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
            }

            resultPanel.SetActive(false);
        });
    }

    void Start()
    {
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        InitLevel();
        avatar.upCallBack = () =>
        {
            currentScore++;
            if (currentScore > 0 && currentScore > addTimeScore && currentScore % 10 == 0)
            {
                gameTime += 10;
            }

            AddLevel();
        };
    }

    private void InitLevel()
    {
        // Restoring a dynamic body undoes the static body that GameResult left on the avatar.
        avatar.transform.localPosition = new Vector3(0, 1.5f, 0);
        avatar.transform.parent.localPosition = new Vector3(0, -2.895f, 0);
        avatar.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

        _start = true;
        gameTime = 180;
        currentScore = 0;
        addTimeScore = 0;
        index = 0;
        // Old rows and backgrounds are destroyed before two fresh rows (index 0 and 1) are
        // spawned.
        for (int i = 0; i < cloudList.Count; i++)
        {
            Destroy(cloudList[i]);
        }

        for (int i = 0; i < bgList.Count; i++)
        {
            Destroy(bgList[i]);
        }

        cloudList.Clear();
        bgList.Clear();
        for (int i = 0; i < 2; i++)
        {
            AddLevel();
        }
    }

    private void AddLevel()
    {
        GameObject line = Instantiate(cloudItemClone, cloudItemClone.transform.parent);
        line.transform.localScale = Vector3.one;
        // For example, index 3 goes to y 15 with answer 4.
        line.transform.localPosition = new Vector3(0, 5 * index, 0);
        line.SetActive(true);
        line.GetComponent<NumberCloudLine>().SetCloudNums(GetNums(index), index + _initNum);
        cloudList.Add(line);
        // When steroType is 5, the background template is hidden and no backgrounds are spawned;
        // otherwise each background sits at 9.7 + 5*index.
        if (SteroController.steroType == 5)
        {
            bgItemClone.SetActive(false);
        }
        else
        {
            GameObject bg = Instantiate(bgItemClone, bgItemClone.transform.parent);
            bg.transform.localScale = Vector3.one;
            bg.transform.localPosition = new Vector3(0, 9.7f + 5 * index, 0);
            bg.SetActive(true);
            bgList.Add(bg);
        }

        index++;
    }


    /// <summary>
    /// Pausing only freezes the avatar's body; the countdown flag is left as it is.
    /// </summary>
    public void SetPauseStatus(bool isPause)
    {
        avatar.GetComponent<Rigidbody2D>().bodyType = isPause ? RigidbodyType2D.Static : RigidbodyType2D.Dynamic;
    }

    // Update is called once per frame
    void Update()
    {
        if (_start)
        {
            // Decrements gameTime once per accumulated second; the loss fires on the tick that
            // reaches 0.
            _timer += Time.deltaTime;
            if (_timer >= 1)
            {
                _timer = 0;
                gameTime--;
                if (gameTime == 0)
                {
                    GameResult(false);
                }
            }
        }
    }


    /// <summary>
    /// Writes the replay label onto the result button, which makes its click handler also call
    /// ReplayGame.
    /// </summary>
    private void GameResult(bool result)
    {
        _start = false;
        avatar.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        resultAudio.clip = result ? _audioClips[0] : _audioClips[1];
        resultAudio.Play();
        Debug.Log("Game Over:" + result);
        if (currentScore > topScore)
        {
            topScore = currentScore;
        }

        _uiAction.OpenGameoverPanel("游戏结束");
        resultContext.text = $"游戏结束 \n 当前得分：{currentScore} \n 最高分：{topScore}";
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = "重玩";
    }

    /// <summary>
    /// Returns the answer plus two distractors. For index 0..2, dir is forced to 1, so distractors
    /// are answer+1 or answer+2 (Range's int maximum is exclusive); index 0 gives answer 1 with
    /// distractors from {2, 3}. From index 3, each distractor is randomly answer-2 or answer-1, or
    /// answer+1 or answer+2; index 3 can give 2 or 3 below its answer of 4. The two distractors may
    /// be equal.
    /// </summary>
    private int[] GetNums(int index)
    {
        List<int> nums = new List<int>();
        nums.Add(index + _initNum);
        for (int i = 0; i < 2; i++)
        {
            int dir = index > 2 ? UnityEngine.Random.Range(0, 2) : 1;
            if (dir == 0)
            {
                nums.Add(UnityEngine.Random.Range(index - 2 + _initNum, index + _initNum));
            }
            else if (dir == 1)
            {
                nums.Add(UnityEngine.Random.Range(index + 1 + _initNum, index + 3 + _initNum));
            }
        }

        // Shuffling places the answer in a random cloud of the row.
        Shuffle(nums);
        return nums.ToArray();
    }

    /// <summary>
    /// Fisher–Yates in place: slot n swaps with a random k in 0..n as n falls to 1.
    /// </summary>
    public void Shuffle<T>(List<T> list)
    {
        var rng = new System.Random();
        var n = list.Count;
        while (n > 1)
        {
            n--;
            var k = rng.Next(n + 1);
            var value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}

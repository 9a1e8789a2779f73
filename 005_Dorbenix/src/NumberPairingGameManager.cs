/*
 * Runs a timed number-pairing grid. Each level fills a grid with digits 1 to 9 so that chosen
 * pairs of adjacent cells sum to ten, and Update counts the time down once per second. InitLevel
 * reads the clamped level data, builds the cells and registers them for stereo, then fills the
 * numbers in two passes. Each NumberItem receives ClickResult as its callback, and each call
 * removes one remaining pair. When no pairs remain or time reaches zero, ShowResultPanel stops the
 * clock, scores the level, keeps the best score, and either advances the level or leaves it to be
 * replayed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using JALLERO;
using JALLERO.Stero;
using StereoSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NumberPairingGameManager : MonoBehaviour
{
    public Canvas canvas;
    [SerializeField] private Text timeText;
    [SerializeField] private Text scoreText;
    [SerializeField] private Button returnBtn;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;
    [SerializeField] private Text resultBtnText;
    [SerializeField] private UIAction _uiAction;
    [SerializeField] private Text levelText;

    [SerializeField] private AudioClip[] resultSound;

    private int _currentLevel;
    [SerializeField] private GameObject numberItemClone;
    [SerializeField] private GridLayoutGroup plate;

    [SerializeField] private NumberPairingLevelConfig levelConfig;
    [SerializeField] private Text pairNumText;
    [SerializeField] private AudioSource bubbleSound;

    private int _pairNum;

    /// <summary>
    /// Setting this also rewrites the remaining-pairs label, so assign through the property rather
    /// than through _pairNum.
    /// </summary>
    private int pairNum
    {
        set
        {
            _pairNum = value;
            pairNumText.text = string.Format("剩余对数：{0}", _pairNum);
        }
        get { return _pairNum; }
    }

    private int _gameTime;

    /// <summary>
    /// Every assignment pushes the value to both the local label and UIAction, which keeps the
    /// countdown and InitLevel's reset visible in both places.
    /// </summary>
    private int gameTime
    {
        set
        {
            _gameTime = value;
            timeText.text = value.ToString();
            _uiAction.SetTimeText(value.ToString());
        }
        get { return _gameTime; }
    }

    private int score
    {
        set
        {
            _score = value;
            scoreText.text = value.ToString();
            _uiAction.SetScoreText(value.ToString());
        }
        get { return _score; }
    }

    /// <summary>
    /// The best score lives in PlayerPrefs rather than in a field. GetInt yields 0 before anything
    /// is saved, so the first Max in ShowResultPanel adopts the current score.
    /// </summary>
    private int topScore
    {
        set { PlayerPrefs.SetInt("NumberPairing_TopScore", value); }
        get { return PlayerPrefs.GetInt("NumberPairing_TopScore"); }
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
        SteroController.gameType = SteroController.GameType.SINGLE;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        // The manager's own AudioSource takes the music volume and every other source beneath it
        // takes the effect volume; GetComponentsInChildren includes this object's own source,
        // which is why it is excluded by comparison.
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }

        _currentLevel = 0;
        score = 0;
        InitLevel();
    }


    /// <summary>
    /// Cells of the current grid in creation order, which is also their sibling order under the
    /// grid layout.
    /// </summary>
    private List<GameObject> _numberItemList = new List<GameObject>();

    /// <summary>
    /// Number of each selected cell, in the same order as the sorted selected positions.
    /// </summary>
    private List<int> _pairNumberList = new List<int>();

    [HideInInspector] public GameObject SelectNumberItem;
    private int _score;

    private bool _start;
    private float _timer;


    private void Update()
    {
        if (_start)
        {
            _timer += Time.deltaTime;
            // One tick per whole second; resetting to zero instead of subtracting drops any
            // fraction past the second. The failure path fires only once, because ShowResultPanel
            // clears _start before its first await.
            if (_timer >= 1f)
            {
                _timer = 0;
                gameTime--;
                if (gameTime <= 0)
                {
                    ShowResultPanel(false);
                }
            }
        }
    }

    private void InitLevel()
    {
        for (int i = 0; i < _numberItemList.Count; i++)
        {
            Destroy(_numberItemList[i]);
        }

        // Levels past the configured list reuse the last entry, and their time shrinks by 30
        // seconds per extra level. For example, with 5 entries (last index 4), level index 6 gets
        // the last Time minus 60.
        NumberPairingLevelData levelData =
            levelConfig.NumberPairingLevelDatas[_currentLevel > levelConfig.NumberPairingLevelDatas.Length - 1
                ? levelConfig.NumberPairingLevelDatas.Length - 1
                : _currentLevel];
        gameTime = _currentLevel > levelConfig.NumberPairingLevelDatas.Length - 1
            ? levelData.Time - (_currentLevel - (levelConfig.NumberPairingLevelDatas.Length - 1)) * 30
            : levelData.Time;
        _start = true;
        _timer = 0;
        levelText.text = string.Format("第{0}关", (_currentLevel + 1));
        _uiAction.SetGuanKaText((_currentLevel + 1).ToString());

        _numberItemList = new List<GameObject>();
        _pairNumberList = new List<int>();
        plate.constraintCount = levelData.ConstraintCount;
        pairNum = levelData.PairNum;
        // Selected positions are odd indices, so each has an even left neighbour to hold its
        // partner, and no partner cell is itself selected. Sorting lets both passes walk the list
        // with a single advancing cursor.
        List<int> selectIndexList =
            GetRandomSequence(levelData.RawCount * levelData.ConstraintCount, levelData.PairNum);
        selectIndexList.Sort();
        Debug.Log(string.Join(",", selectIndexList));
        Debug.Log(selectIndexList.Count);
        int selectIndex = 0;

        float offSet = -BVController.checkData.disPix;
        for (int i = 0; i < levelData.RawCount * levelData.ConstraintCount; i++)
        {
            float offSetRight = offSet;

            GameObject numberItem = Instantiate(numberItemClone, plate.transform);
            numberItem.GetComponent<AudioSource>().volume = _uiAction.sound_sound;
            numberItem.GetComponent<NumberItem>().Init(this, ClickResult);


            // A selected cell gets a number from 1 to 9 that differs from the previous selected
            // cell's number, so consecutive pairs do not repeat the same digits.
            if (i == selectIndexList[selectIndex])
            {
                int randomNumber = UnityEngine.Random.Range(1, 10);
                while (_pairNumberList.Count > 0 && randomNumber == _pairNumberList[selectIndex - 1])
                {
                    randomNumber = UnityEngine.Random.Range(1, 10);
                }

                numberItem.GetComponent<NumberItem>().SetNumber(randomNumber);
                _pairNumberList.Add(randomNumber);
                // The cursor stops at the last entry so later indexing stays in range; once that
                // position is passed, i never matches again.
                if (selectIndex < selectIndexList.Count - 1)
                {
                    selectIndex++;
                }
            }

            numberItem.SetActive(true);
            _numberItemList.Add(numberItem);

            #region 初始化双眼程序

            // Each cell registers three stereo UI entries, one for its root and one for each of
            // its first two children, all using the same offset.
            SteroUI ui1 = BVController.CreateUI(numberItem);
            ui1.steroOffset = offSet; // 设置偏移量  必填
            ui1.steroLayer = SteroLayer.ICON; // 设置2D层级信息
            ui1.steroSideSimul =
                SteroController.steroType == SteroType.STEROCHROME ? SteroSide.STEROCHROME : SteroSide.LEFT; // 只用左眼就写左眼，只用右眼就写右眼，单双眼同屏就写单双眼同屏

            SteroUI ui2 = BVController.CreateUI(numberItem.transform.GetChild(0).gameObject);
            ui2.steroOffset = offSetRight; // 设置偏移量  必填
            ui2.steroLayer = SteroLayer.BACKGND; // 设置2D层级信息
            ui2.steroSideSimul = BVController.GenerateSteroSide(); // 设置左右眼
            ui2.steroObjectType = SteroObjectType.PIC; //设置图片类型


            //左眼
            SteroUI ui3 = BVController.CreateUI(numberItem.transform.GetChild(1).gameObject);
            ui3.steroOffset = offSetRight; // 设置偏移量  必填
            ui3.steroLayer = SteroLayer.STEROSPRITE; // 设置2D层级信息
            ui3.steroSideSimul = SteroSide.LEFT; // 设置左右眼

            BVController.SetTreatDataOne(ui1);
            BVController.SetTreatDataOne(ui2);
            BVController.SetTreatDataOne(ui3);

            #endregion
        }

        // Second pass with the cursor reset. Selected cells keep their number, and the cell just
        // left of a selected one gets the complement to ten; for example, 7 at index 3 puts 3 at
        // index 2. Every other cell gets a filler.
        selectIndex = 0;
        for (int i = 0; i < _numberItemList.Count; i++)
        {
            if (i == selectIndexList[selectIndex])
            {
                if (selectIndex < selectIndexList.Count - 1)
                {
                    selectIndex++;
                }

                continue;
            }

            if (i == selectIndexList[selectIndex] - 1)
            {
                _numberItemList[i].GetComponent<NumberItem>()
                    .SetNumber(10 - _pairNumberList[selectIndex]);
                continue;
            }

            // A filler is redrawn while it would sum to ten with its left neighbour, or while its
            // right neighbour is the next partner cell and the filler equals that pair's number.
            // The partner holds ten minus that number, so they would form a pair. No other
            // neighbours are checked.
            int randomNumber = UnityEngine.Random.Range(1, 10);
            while ((i > 0 && randomNumber + _numberItemList[i - 1].GetComponent<NumberItem>()
                .GetNumber() == 10) ||
                   (i + 1 == selectIndexList[selectIndex] - 1 && randomNumber == _pairNumberList[selectIndex]))
            {
                randomNumber = UnityEngine.Random.Range(1, 10);
            }

            _numberItemList[i].GetComponent<NumberItem>().SetNumber(randomNumber);
        }
    }

    private void ClickResult()
    {
        // Each callback consumes one remaining pair; reaching zero is the win condition.
        pairNum--;
        bubbleSound.Play();
        if (pairNum == 0)
        {
            ShowResultPanel(true);
        }
    }


    private async Task ShowResultPanel(bool result)
    {
        // Clearing _start before the delay stops Update from counting down or raising another
        // result during the 500 ms wait.
        _start = false;
        await Task.Delay(500);
        NumberPairingLevelData levelData =
            levelConfig.NumberPairingLevelDatas[_currentLevel > levelConfig.NumberPairingLevelDatas.Length - 1
                ? levelConfig.NumberPairingLevelDatas.Length - 1
                : _currentLevel];
        if (result)
        {
            // The win bonus is seconds left divided by a third of the base time, using integer
            // division, plus one. For example, Time 90 with 45 seconds left gives 45 / 30 + 1 = 2.
            // Beyond the configured levels, this uses the last entry's Time, not the shortened
            // one.
            score += gameTime / (levelData.Time / 3) + 1;
        }

        topScore = Mathf.Max(score, topScore);
        resultContext.text = string.Format("第{0}关，", (_currentLevel + 1)) + (result ? "恭喜闯关成功!" : "闯关失败!") +
                             "\n分数:" +
                             score +
                             " 最高分:" + topScore;
        resultBtnText.text = result ? "闯下一关" : "重玩";

        // On a win, the level index advances after the panel is opened, so the panel text names
        // the level just cleared. On a loss it stays the same, so the next InitLevel replays that
        // level.
        if (result)
        {
            _uiAction.OpenLevelCompletePanel(() => { InitLevel(); }, result ? "闯下一关" : "重玩",
                string.Format("第{0}关，", (_currentLevel + 1)) + (result ? "恭喜闯关成功!" : "闯关失败!") +
                "\n分数:" +
                score +
                " 最高分:" + topScore, result);
            _currentLevel++;
        }
        else
        {
            _uiAction.OpenGameoverPanel("游戏结束");
        }

        // Listeners are replaced each time, so one click runs InitLevel once rather than once per
        // earlier result.
        resultBtn.onClick.RemoveAllListeners();
        resultBtn.onClick.AddListener(() =>
        {
            resultPanel.SetActive(false);
            InitLevel();
        });
    }

    /// <summary>
    /// 从total个数中的奇数位置随机选出count个不重复的位置
    /// </summary>
    /// <param name="total"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    private List<int> GetRandomSequence(int total, int count)
    {
        // count must not exceed the odd positions available (total / 2, rounded down). Removing
        // each pick keeps the results distinct. For example, total 6 gives candidates 1, 3 and 5,
        // and count 2 might return 5 then 1, unsorted.
        List<int> resultList = new List<int>();
        List<int> result = new List<int>();
        for (int i = 0; i < total; i++)
        {
            if (i % 2 == 1)
            {
                resultList.Add(i);
            }
        }

        for (int i = 0; i < count; i++)
        {
            int index = UnityEngine.Random.Range(0, resultList.Count);
            result.Add(resultList[index]);
            resultList.RemoveAt(index);
        }

        return result;
    }
}

/*
 * Runs an idiom-elimination round. Start splits the idiom text asset on '、' into a pool. InitLevel
 * draws a level-sized random subset from it and turns every character of those idioms into one
 * shuffled grid tile. The player selects tiles, and every fourth selection is checked against the
 * idioms still remaining; a match destroys those tiles and scores a point. Finding the whole
 * subset wins the level, while the per-second countdown in Update ends it as a loss at zero.
 * Per-level settings come from five parallel lists indexed by currentLevel, so Start must load the
 * pool before InitLevel draws from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class EliminatingIdiomsGameManager : MonoBehaviour
{
    [SerializeField] private Text scoreText;
    [SerializeField] private Text timeText;
    [SerializeField] private Button returnBtn;

    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;

    [SerializeField] private UIAction _uiAction;

    /// <summary>
    /// Characters of the selected tiles, joined in click order; rebuilt when a tile is deselected
    /// and cleared after each check of four.
    /// </summary>
    private string _answer;
    /// <summary>
    /// Selected tile objects in click order; the check runs when this reaches four entries.
    /// </summary>
    private List<GameObject> _answerObjList = new List<GameObject>();
    [SerializeField] private TextAsset idiomsTxt;
    /// <summary>
    /// Idioms still to be found this level; one entry is removed per match, and emptying it wins
    /// the level.
    /// </summary>
    private List<string> levelIdiomList = new List<string>();
    /// <summary>
    /// Full pool parsed in Start; InitLevel draws from a copy, so this list keeps every entry
    /// across levels.
    /// </summary>
    private List<string> idiomList = new List<string>();
    /// <summary>
    /// Hidden template tile; its parent carries the GridLayoutGroup and the AudioSource that every
    /// clone uses.
    /// </summary>
    [SerializeField] private GameObject idiomItemObj;
    [SerializeField] private Text hintText;

    /// <summary>
    /// Index 0 is the unselected tile look, index 1 the selected look.
    /// </summary>
    [SerializeField] private Sprite[] itemSprites;

    [SerializeField] private AudioSource clipPlaySource;
    [SerializeField] private AudioClip failClip;
    [SerializeField] private AudioClip winClip;

    [SerializeField] private Text levelText;

    //根据关卡设置成语数量:10,15,20,24,30
    private List<int> levelDifficulty = new List<int>() {10, 15, 20, 24, 30};

    //根据关卡设置每行字数:8,10,10,12,15
    private List<int> levelLine = new List<int>() {8, 10, 10, 12, 15};
    /// <summary>
    /// Grid scale per level, paired by index with levelLine; for example, level index 4 lays out 15
    /// tiles per row at 0.6 scale. All five lists must keep the same length, because GameResult
    /// wraps currentLevel using levelDifficulty.Count.
    /// </summary>
    private List<float> levelScale = new List<float>() {1f, 1f, 0.8f, 0.7f, 0.6f};

    //闯关时间:300,450,600,720,900
    private List<int> levelTime = new List<int>() {300, 450, 600, 720, 900};

    [SerializeField] private AudioClip rightClip;
    [SerializeField] private AudioClip wrongClip;
    [SerializeField] private AudioClip[] selectClips;
    private float _timer;
    private bool _start;
    private int currentLevel;
    /// <summary>
    /// The setter pushes the value to both score displays; no other field holds the score.
    /// </summary>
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

    /// <summary>
    /// Best score is stored in PlayerPrefs under this key; GetInt returns 0 before anything is
    /// saved.
    /// </summary>
    private int topScore
    {
        set { PlayerPrefs.SetInt("EliminatingIdioms_TopScore", value); }
        get { return PlayerPrefs.GetInt("EliminatingIdioms_TopScore"); }
    }

    private int _currentScore;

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

    public Canvas canvas;
    private int _gameTime;

    /// <summary>
    /// The root AudioSource gets the music volume. GetComponentsInChildren also returns the root's
    /// own source, so the comparison skips it and every other child source gets the effects volume.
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
        // currentLevel has already advanced on a win, so InitLevel starts the next level;
        // ReplayGame is called as well only when the button shows the replay label.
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

    // Start is called before the first frame update
    void Start()
    {
        // Pieces keep the line breaks around each separator, so CR and LF are stripped from every
        // piece. A trailing separator leaves an empty piece, and Remove drops the first such
        // entry.
        string str = idiomsTxt.text;
        idiomList = str.Split('、').ToList();
        for (int i = 0; i < idiomList.Count; i++)
        {
            idiomList[i] = idiomList[i].Replace("\n", "");
            idiomList[i] = idiomList[i].Replace("\r", "");
        }

        idiomList.Remove("");

        idiomItemObj.SetActive(false);
        currentScore = 0;
        InitLevel();
        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    // Update is called once per frame
    void Update()
    {
        if (_start)
        {
            // Each whole second decrements gameTime once. Resetting the timer to 0 discards the
            // fractional overshoot, and the loss fires on the tick that reaches 0.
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

    private void InitLevel()
    {
        _start = true;
        gameTime = levelTime[currentLevel];
        _uiAction.SetGuanKaText((currentLevel + 1).ToString());
        // The layout is enabled only long enough to place the new tiles. CloseGridLayoutGroup
        // turns it off 0.2 s later, so the remaining tiles keep their places when matched ones are
        // destroyed.
        idiomItemObj.transform.parent.GetComponent<GridLayoutGroup>().enabled = true;
        idiomItemObj.transform.parent.GetComponent<GridLayoutGroup>().constraintCount = levelLine[currentLevel];
        idiomItemObj.transform.parent.localScale = Vector3.one * levelScale[currentLevel];
        levelIdiomList = new List<string>();
        _answerObjList = new List<GameObject>();
        _answer = "";
        // Drawing removes each pick from a copy, so no idiom repeats within a level; the pool
        // needs at least levelDifficulty[currentLevel] entries.
        List<string> _idiomList = new List<string>(idiomList);
        for (int i = 0; i < levelDifficulty[currentLevel]; i++)
        {
            int index = UnityEngine.Random.Range(0, _idiomList.Count);
            levelIdiomList.Add(_idiomList[index]);
            _idiomList.RemoveAt(index);
        }

        hintText.text = "";
        // The hint joins the idioms with '、', while _str joins them without separators; two idioms
        // of four characters each give 8 characters, so 8 tiles.
        string _str = "";
        for (int i = 0; i < levelIdiomList.Count; i++)
        {
            hintText.text += levelIdiomList[i];
            _str += levelIdiomList[i];
            if (i != levelIdiomList.Count - 1)
            {
                hintText.text += "、";
            }
        }

        List<char> charData = _str.ToArray().ToList();
        Shuffle(charData);
        for (int i = 0; i < charData.Count; i++)
        {
            GameObject item = Instantiate(idiomItemObj, idiomItemObj.transform.parent);
            item.transform.GetChild(0).GetComponent<Text>().text = charData[i].ToString();
            item.SetActive(true);
            // item is declared inside the loop, so each listener captures its own tile.
            item.GetComponent<Button>().onClick.AddListener(() => { OnIdiomClick(item); });
        }

        Invoke("CloseGridLayoutGroup", 0.2f);
    }

    void CloseGridLayoutGroup()
    {
        idiomItemObj.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
    }

    public void SetPauseStatus(bool isPause)
    {
        _start = !isPause;
    }

    public void OnIdiomClick(GameObject item)
    {
        // Clicking a selected tile deselects it, and _answer is rebuilt from the tiles still
        // selected.
        if (_answerObjList.Contains(item))
        {
            item.transform.parent.GetComponent<AudioSource>().clip = selectClips[1];
            item.transform.parent.GetComponent<AudioSource>().Play();
            _answerObjList.Remove(item);
            item.GetComponent<Image>().sprite = itemSprites[0];
            _answer = "";
            for (int i = 0; i < _answerObjList.Count; i++)
            {
                _answer += _answerObjList[i].transform.GetChild(0).GetComponent<Text>().text;
            }

            return;
        }

        item.transform.parent.GetComponent<AudioSource>().clip = selectClips[0];
        item.transform.parent.GetComponent<AudioSource>().Play();
        item.GetComponent<Image>().sprite = itemSprites[1];
        _answer += item.transform.GetChild(0).GetComponent<Text>().text;
        _answerObjList.Add(item);
        if (_answerObjList.Count == 4)
        {
            // A match is against any remaining idiom, so tiles with the same characters are
            // interchangeable whichever idiom they came from.
            if (levelIdiomList.Contains(_answer))
            {
                for (int i = 0; i < _answerObjList.Count; i++)
                {
                    Destroy(_answerObjList[i].gameObject);
                }

                levelIdiomList.Remove(_answer);
                currentScore++;
                Debug.Log("答对了:" + levelIdiomList.Count);
                // The last match wins the level, and GameResult plays the win clip instead of
                // rightClip.
                if (levelIdiomList.Count == 0)
                {
                    GameResult(true);
                }
                else
                {
                    PlayClip(rightClip);
                }
            }
            else
            {
                // On a miss the tiles stay on the board and only their selected look is cleared.
                for (int i = 0; i < _answerObjList.Count; i++)
                {
                    _answerObjList[i].GetComponent<Image>().sprite = itemSprites[0];
                }

                Debug.Log("答错了" );
                PlayClip(wrongClip);
            }

            _answer = "";
            _answerObjList.Clear();
        }
    }

    /// <summary>
    /// Stops the countdown. A win advances the level and wraps back to 0 after the last one. The
    /// top score is updated before the panel opens.
    /// </summary>
    private void GameResult(bool result)
    {
        _start = false;
        PlayClip(result ? winClip : failClip);
        Debug.Log("Game Over:" + result);
        if (result)
        {
            currentLevel++;
            if (currentLevel >= levelDifficulty.Count)
            {
                currentLevel = 0;
            }
        }

        // InitLevel never resets the score (only Start does), so the score compared here
        // accumulates across levels.
        if (currentScore > topScore)
        {
            topScore = currentScore;
        }

        if (result)
        {
            _uiAction.OpenLevelCompletePanel(() =>
                {
                    InitLevel();
                    if (!result)
                    {
                        _uiAction.ReplayGame();
                    }
                }
                , result ? "下一关" : "重玩",
                $"闯关{(result ? "成功" : "失败")} \n 当前得分：{currentScore} \n 最高分：{topScore}", result);
        }
        else
        {
            _uiAction.OpenGameoverPanel("游戏结束");
        }
    }

    private void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;
        clipPlaySource.Play();
    }

    /// <summary>
    /// Fisher–Yates in place: n walks down from Count-1 and swaps slot n with a random k in 0..n.
    /// For 3 items, n=2 picks k from 0..2, then n=1 picks k from 0..1.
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

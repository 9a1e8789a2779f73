/*
 * Runs a timed spelling round: each level shows a picture and twelve shuffled letter tiles, and
 * the player taps the word's letters in order to fill the answer slots. InitLevel builds the slots
 * and tiles from the level config. OnLatterClick accepts only the next expected letter and costs
 * three seconds otherwise. Once every slot is filled, RefreshAnswer plays the result sounds and
 * GameResult scores the round. Update counts time down once per second while _start is set, and
 * running out calls GameResult(false).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class FluentAndWittyGameManager : MonoBehaviour
{
    public Canvas canvas;
    [SerializeField] private Text scoreText;
    [SerializeField] private Text timeText;
    [SerializeField] private Button returnBtn;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;

    [SerializeField] private UIAction _uiAction;

    [SerializeField] private Image animalIcon;
    [SerializeField] private GameObject answerItem;
    [SerializeField] private GameObject letterItem;

    [SerializeField] private FluentAndWittyLevelConfig levelConfig;
    [SerializeField] private AudioSource clipPlaySource;
    [SerializeField] private AudioClip failClip;
    [SerializeField] private AudioClip winClip;

    [SerializeField] Text levelText;

    /// <summary>
    /// Spawned answer slots, letter tiles, and the tiles accepted in the current attempt; InitLevel
    /// destroys and rebuilds the first two, and a wrong full answer shows the third again.
    /// </summary>
    List<GameObject> answerItems = new List<GameObject>();
    List<GameObject> letterItems = new List<GameObject>();
    List<GameObject> selectLetterItems = new List<GameObject>();


    [SerializeField] private AudioClip rightClip;
    [SerializeField] private AudioClip wrongClip;
    [SerializeField] private Button hintBtn;
    [SerializeField] private Text resultText;
    [SerializeField] private AudioClip[] resultClips;

    FluentAndWittyLevelInfoDatas currentLevelInfoDatas;

    /// <summary>
    /// Alphabet used for distractor tiles; InitLevel works on a copy, so this list itself never
    /// changes.
    /// </summary>
    List<string> letters = new List<string>()
    {
        "A",
        "B",
        "C",
        "D",
        "E",
        "F",
        "G",
        "H",
        "I",
        "J",
        "K",
        "L",
        "M",
        "N",
        "O",
        "P",
        "Q",
        "R",
        "S",
        "T",
        "U",
        "V",
        "W",
        "X",
        "Y",
        "Z",
    };

    int _currentScore = 0;
    /// <summary>
    /// The setter keeps the shared UI and the local score label in step with the stored value.
    /// </summary>
    int currentScore
    {
        get => _currentScore;
        set
        {
            _uiAction.SetTitleAndValue2("分数", value.ToString(), 1);
            _currentScore = value;
            scoreText.text = value.ToString();
        }
    }
    /// <summary>
    /// The best score persists in PlayerPrefs; reading it before any save gives 0.
    /// </summary>
    int topScore
    {
        get => PlayerPrefs.GetInt("FluentAndWitty_TopScore");
        set => PlayerPrefs.SetInt("FluentAndWitty_TopScore", value);
    }
    /// <summary>
    /// _timer collects frame time toward the next whole second; _start gates the countdown and is
    /// cleared on a win or when time runs out.
    /// </summary>
    float _timer = 0f;
    bool _start;
    int _gameTime;
    int gameTime
    {
        get => _gameTime;
        set
        {
            _gameTime = value;
            _uiAction.SetTitleAndValue1("时间", value.ToString(),0);
            timeText.text = value.ToString();
        }
    }
    string result;
    int currentLevel;
    private void Awake()
    {
        // Music volume goes on this object's own AudioSource and sound volume on every other
        // AudioSource below it; GetComponentsInChildren also returns this object's own source,
        // hence the inequality check.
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
        });
        // Rebuilds the current level, which is already the next one after a win because GameResult
        // advanced currentLevel. It also asks the shared UI to replay when the button shows the
        // replay label.
        resultBtn.onClick.AddListener(() =>
        {
            InitLevel();
            if(resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
            }
            resultPanel.SetActive(false);
        });
        hintBtn.onClick.AddListener(OnHintBtnClick);
    }
    void Start()
    {
        currentScore = 0;
        InitLevel();
        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    private void Update()
    {
        if (_start)
        {
            _timer += Time.deltaTime;
            if (_timer >= 1f)
            {
                // Resetting to zero drops any time past the full second, so each tick takes at
                // least one second of frame time.
                _timer = 0f;
                gameTime--;
                // Wrong taps can push gameTime below zero between ticks, but the end check runs
                // only here, on the next tick.
                if(gameTime <= 0)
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
    }
    void InitLevel()
    {
        resultText.gameObject.SetActive(false);
        result = "";
        levelText.text = (currentLevel + 1).ToString();
        _uiAction.SetTitleAndValue3("关卡", (currentLevel + 1).ToString(), 2);

        // The grid places the new tiles, and CloseGridLayoutGroup turns it off 0.2 seconds later,
        // so hiding a tapped tile does not make the other tiles move.
        letterItem.transform.parent.GetComponent<GridLayoutGroup>().enabled = true;

        currentLevelInfoDatas = levelConfig.infoDatas[currentLevel];

        gameTime = currentLevelInfoDatas.time;
        _start = true;

        for (int i = 0; i < answerItems.Count; i++)
        {
            Destroy(answerItems[i].gameObject);
        }
        answerItems.Clear();

        animalIcon.sprite = currentLevelInfoDatas.icon;
        animalIcon.transform.localScale = Vector3.one * currentLevelInfoDatas.scale;
        animalIcon.SetNativeSize();
        selectLetterItems = new List<GameObject>();
        // Creates one empty answer slot per character of the word, shown at half scale.
        for (int i = 0; i < currentLevelInfoDatas.word.Length; i++)
        {
            var item = Instantiate(answerItem, answerItem.transform.parent);
            item.gameObject.SetActive(true);
            item.transform.localScale = Vector3.one * 0.5f;
            item.transform.GetChild(0).GetComponent<Text>().text = "";
            answerItems.Add(item);
        }
        for (int i = 0; i < letterItems.Count; i++)
        {
            Destroy(letterItems[i].gameObject);
        }
        letterItems.Clear();

        // Always builds twelve tiles; each button passes its own tile to OnLatterClick through the
        // captured local.
        for (int i = 0; i < 12; i++)
        {
            var letter = Instantiate(letterItem, letterItem.transform.parent);
            letter.gameObject.SetActive(true);
            letter.transform.localScale = Vector3.one;
            letter.GetComponent<Button>().onClick.AddListener(() => { OnLatterClick(letter); });
            letterItems.Add(letter);
        }

        List<char> currentLetters = currentLevelInfoDatas.word.ToUpper().ToArray().ToList();

        // Distractors come from the alphabet minus the word's letters, so no extra tile repeats a
        // letter of the word. For example, a 5-letter word gets 12 - 5 = 7 distractors, each drawn
        // without repetition.
        List<string> remainLetters = new List<string>(letters);
        for (int i = 0; i < currentLetters.Count; i++)
        {
            remainLetters.Remove(currentLetters[i].ToString());
        }

        int remainLetterConut = 12 - currentLetters.Count;
        for (int i = 0; i < remainLetterConut; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, remainLetters.Count);
            Debug.Log(remainLetters[randomIndex] + "    " + remainLetters[randomIndex][0].ToString());
            currentLetters.Add(remainLetters[randomIndex][0]);
            remainLetters.RemoveAt(randomIndex);
        }

        // Mixes the word letters with the distractors before they are written onto the tiles in
        // order.
        Shuffle(currentLetters);
        Debug.Log(string.Join(",",currentLetters));
        for (int i = 0; i < letterItems.Count; i++)
        {
            letterItems[i].transform.GetChild(0).GetComponent<Text>().text = currentLetters[i].ToString();
        }

        Invoke("CloseGridLayoutGroup",0.2f);
    }

    void CloseGridLayoutGroup()
    {
        letterItem.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
    }

    void OnLatterClick(GameObject letter)
    {
        // Once every slot is filled, taps are ignored until RefreshAnswer resets the attempt or a
        // new level starts.
        if (result.Length >= currentLevelInfoDatas.word.Length)
        {
            return;
        }
        // Appends the tapped letter to the accepted letters and compares the result with the
        // same-length prefix of the upper-cased word, so only the next expected letter passes. For
        // example, with word CAT and result C, tapping A gives CA against CA.
        string inputLetter = result + letter.transform.GetChild(0).GetComponent<Text>().text;
        string currentLetter = currentLevelInfoDatas.word.ToUpper().Substring(0,inputLetter.Length);
        Debug.Log(inputLetter+"    "+ currentLetter);
        if(inputLetter == currentLetter)
        {
            // An accepted tile is hidden and remembered, so a wrong full answer can show it again.
            letter.SetActive(false);
            letter.transform.parent.GetComponent<AudioSource>().clip = resultClips[0];
            selectLetterItems.Add(letter);
            result += letter.transform.GetChild(0).GetComponent<Text>().text;
            StartCoroutine(RefreshAnswer());
        }
        else
        {
            // A wrong tap costs three seconds and plays the second result clip through the tiles'
            // parent AudioSource.
            gameTime -= 3;
            letter.transform.parent.GetComponent<AudioSource>().clip = resultClips[1];
        }
        letter.transform.parent.GetComponent<AudioSource>().Play();
    }

    void OnHintBtnClick()
    {
        // Looks for the first unfilled position (index equal to result.Length). If some tile
        // carries that letter, it flashes the letter in blue for two seconds; a complete answer
        // shows nothing.
        var correctLetters = currentLevelInfoDatas.word.ToUpper().ToArray();
        var currentLetters = result.ToArray();
        Debug.Log(correctLetters.Length +"    "+ string.Join(",", correctLetters));
        Debug.Log(currentLetters.Length + "    " + string.Join(",", currentLetters));
        for (int i = 0; i < correctLetters.Length; i++)
        {
            if(currentLetters.Length <= i)
            {
                for (int j = 0; j < letterItems.Count; j++)
                {
                    Debug.Log(letterItems[j].transform.GetChild(0).GetComponent<Text>().text + "    " + correctLetters[i].ToString());
                    if(letterItems[j].transform.GetChild(0).GetComponent<Text>().text == correctLetters[i].ToString())
                    {
                        resultText.gameObject.SetActive(true);
                        resultText.color = Color.blue;
                        resultText.text = correctLetters[i].ToString();
                        Invoke("HideResultText",2f);
                        return;
                    }
                }
                return;
            }
        }
    }

    void HideResultText()
    {
        resultText.gameObject.SetActive(false);
    }
    IEnumerator RefreshAnswer()
    {
        // Each slot shows the accepted letter at its position or stays blank.
        for (int i = 0; i < answerItems.Count; i++)
        {
            answerItems[i].transform.GetChild(0).GetComponent<Text>().text = result.Length > i ? result[i].ToString():"";
        }

        // Runs only when the answer is complete. It shows the right or wrong message and waits two
        // seconds. On a right answer it also stops the clock and plays the level's own clip for
        // two more seconds before calling GameResult.
        if(result.Length >= answerItems.Count)
        {
            resultText.gameObject.SetActive(true);
            resultText.text = result != currentLevelInfoDatas.word.ToUpper()? "答错了" : "答对了";
            resultText.color = result == currentLevelInfoDatas.word.ToUpper() ?
                Color.blue : Color.red;
            
            if(result != currentLevelInfoDatas.word.ToUpper())
            {
                PlayClip(wrongClip);
            }
            else
            {
                _start = false;
                PlayClip(rightClip);
            }
            yield return new WaitForSeconds(2f);

            if(result == currentLevelInfoDatas.word.ToUpper())
            {
                PlayClip(currentLevelInfoDatas.clip);
                yield return new WaitForSeconds(2f);
            }
            // A wrong answer brings back the used tiles and clears the slots and result, so the
            // word can be tried again.
            if (result != currentLevelInfoDatas.word.ToUpper())
            {
                for (int i = 0; i < selectLetterItems.Count; i++)
                {
                    selectLetterItems[i].SetActive(true);
                }
                for (int i = 0; i < answerItems.Count; i++)
                {
                    answerItems[i].transform.GetChild(0).GetComponent<Text>().text = "";
                }
                result = "";
            }
            resultText.gameObject.SetActive(false);

            if (result == currentLevelInfoDatas.word.ToUpper())
            {
                GameResult(result == currentLevelInfoDatas.word.ToUpper());
            }
        }
    }

    void GameResult(bool result)
    {
        PlayClip(result ? winClip : failClip);
        
        Debug.Log("Game Over:"+ result);

        if (result)
        {
            // Remaining seconds become points; for example, finishing with 12 seconds left adds
            // 12. After the last level, currentLevel wraps to 0.
            currentScore += gameTime;
            currentLevel++;

            if(currentLevel >= levelConfig.infoDatas.Length)
            {
                currentLevel = 0;
            }
        }

        // The best score is checked after both wins and losses.
        if (currentScore > topScore)
        {
            topScore = currentScore;
        }
        if (result)
        {
            // The level-complete panel gets a callback that rebuilds the already advanced level,
            // along with the button label, a summary with current and best score, and the win
            // flag.
            _uiAction.OpenLevelCompletePanel(() =>
            {
                InitLevel();
                if (!result)
                {
                    _uiAction.ReplayGame();
                }
            }, result ? "下一关" : "重玩", string.Format("闯关{0} \n 当前得分：{1} \n 最高分：{2}", result ? "成功" : "失败", currentScore, topScore),result);
        }
        else
        {
            _uiAction.OpenGameoverPanel("游戏结束");
        }

    }
    void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;

        clipPlaySource.Play();
    }
    /// <summary>
    /// Shuffles in place with the Fisher–Yates method: n walks down from the end and each slot
    /// swaps with a random index from 0 to n. Each call uses a new System.Random.
    /// </summary>
    public void Shuffle<T>(List<T> list)
    {
        System.Random random = new System.Random();

        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = random.Next(n + 1);
            T temp = list[k];
            list[k] = list[n];
            list[n] = temp;
        }
    }
}

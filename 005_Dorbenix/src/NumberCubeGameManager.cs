/*
 * Runs a rising-rows arithmetic game: rows of four numbers pile up in cubeGroup on a timer that
 * speeds up, and the player piece shows a sum or difference whose value is in the oldest row.
 * Tapping a column button moves the piece to that column. If the oldest row holds the target at
 * that index, the row is cleared and scored; otherwise a life is lost. The game ends at fifteen
 * rows or zero lives. publishAnswer is shared by the tap handler and the spawner; it blocks taps
 * and pauses spawning while an answer resolves.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NumberCubeGameManager : MonoBehaviour
{
    public Canvas canvas;
    [SerializeField] private Text scoreText;
    [SerializeField] private Text lifeText;
    [SerializeField] private Button returnBtn;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultContext;
    [SerializeField] private Button resultBtn;

    [SerializeField] private UIAction _uiAction;

    [SerializeField] private NumberCubeLine numberCubeLine;
    [SerializeField] private Transform cubeGroup;

    [SerializeField] GameObject playerObj;
    [SerializeField] private Button[] selectButtons;

    [SerializeField] private AudioSource clipPlaySource;
    [SerializeField] private AudioClip overClip;
    [SerializeField] private AudioClip rightClip;
    [SerializeField] private AudioClip wrongClip;

    /// <summary>
    /// Lives per game, rows at the start, and the row count that ends the game.
    /// </summary>
    int maxLife = 3;
    int startLineCount = 3;
    int overLineCount = 15;

    int _currentScore = 0;
    int currentScore
    {
        get => _currentScore;
        set
        {
            _currentScore = value;
            _uiAction.SetScoreText(value.ToString());
            _uiAction.SetTitleAndValue2("得分", value.ToString(), 0);
            scoreText.text= value.ToString();
        }
    }
    int topScore
    {
        get => PlayerPrefs.GetInt("NumberCube_TopScore");
        set => PlayerPrefs.SetInt("NumberCube_TopScore",value);
    }

    int _currentLife = 0;
    int currentLife
    {
        get => _currentLife;
        set
        {
            _currentLife = value;
            _uiAction.SetTitleAndValue1("生命：", value.ToString(), 3);
            lifeText.text= value.ToString();
        }
    }

    float currentTimeDelay;
    int currentLine;

    List<NumberCubeLine> _lines = new List<NumberCubeLine>();

    /// <summary>
    /// The spawn delay starts at 5 seconds and drops by 0.05 per new row while above 1, so it
    /// reaches about 1 second after some 80 spawns.
    /// </summary>
    private float startTimeDelay = 5f;
    private float difficultyTime = 0.05f;
    private float minTimeDelay = 1f;

    /// <summary>
    /// Exclusive upper bound for new row numbers and for the minuend in SetPlayer; SelectAnswer
    /// raises it as the score grows.
    /// </summary>
    int currentMaxNumber = 10;


    int selectIndex;
    int currentPlayerNumber;
    bool publishAnswer;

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
        for (int i = 0; i < selectButtons.Length; i++)
        {
            // Copying i into index gives each listener its own column; a tap while an answer is
            // resolving is dropped.
            int index = i;
            selectButtons[i].onClick.AddListener(() =>
            {
                if (publishAnswer)
                {
                    return;
                }
                selectIndex = index;
                StartCoroutine(SelectAnswer());
            });
        }

        returnBtn.onClick.AddListener(() =>
        {
            _uiAction.BackMainGame();
            Application.Quit();
        });
        resultBtn.onClick.AddListener(() =>
        {
            _uiAction.ReplayGame();
            InitGame();
            resultPanel.SetActive(false);
        });
    }
    void Start()
    {
        InitGame();
        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }
    private void InitGame()
    {
        currentPlayerNumber = 0;
        publishAnswer = false;

        currentScore = 0;
        currentLife = maxLife;
        currentTimeDelay = startTimeDelay;

        InitCubeGroup();
    }
    private void InitCubeGroup()
    {
        currentLine = startLineCount;
        // Destroys the old rows before building the three starting rows. Each new row becomes the
        // first sibling, while _lines keeps the oldest row first, so _lines[0] is the row to
        // answer.
        for (int i = 0; i < _lines.Count; i++)
        {
            Destroy(_lines[i].gameObject);
        }
        _lines = new List<NumberCubeLine>();
        for (int i = 0; i < startLineCount; i++)
        {
            GameObject item = Instantiate(numberCubeLine.gameObject, cubeGroup);
            item.transform.localScale = Vector3.one;
            item.GetComponent<NumberCubeLine>().InitNumber(CreateNumbers());
            item.transform.SetSiblingIndex(0);
            item.SetActive(true);
            _lines.Add(item.GetComponent<NumberCubeLine>());
        }
        SetPlayer();
        // Started by name so that GameOver can stop it with StopCoroutine(string).
        StartCoroutine("StartGameProcess");
    }
    IEnumerator StartGameProcess()
    {
        while(currentLine < overLineCount)
        {
            yield return new WaitForSeconds(currentTimeDelay);
            // While an answer resolves, the wait still passes but no row is added.
            if (publishAnswer)
            {
                continue;
            }
            GameObject item = Instantiate(numberCubeLine.gameObject, cubeGroup);
            item.transform.localScale = Vector3.one;
            item.GetComponent<NumberCubeLine>().InitNumber(CreateNumbers());
            item.transform.SetSiblingIndex(0);
            item.SetActive(true);
            _lines.Add(item.GetComponent<NumberCubeLine>());

            currentLine++;
            if(currentTimeDelay > minTimeDelay)
            {
                currentTimeDelay -= difficultyTime;
            }

            // A player number of 0 means no target was set because no rows were left. Row numbers
            // start at 1, so this sets a new target once a row appears.
            if (currentPlayerNumber == 0)
            {
                SetPlayer();
            }
        }
        GameOver();
    }
    int[] CreateNumbers()
    {
        List<int> result = new List<int>();
        // Draws four distinct numbers from 1 to currentMaxNumber - 1, since Random.Range excludes
        // the upper bound, and redraws on repeats. With the starting bound of 10, they come from
        // 1–9.
        for (int i = 0; i < 4; i++)
        {

            int index = Random.Range(1, currentMaxNumber);
            while (result.Contains(index))
            {
                index = Random.Range(1, currentMaxNumber);
            }
            result.Add(index);
        }
        return result.ToArray();
    }

    IEnumerator SelectAnswer()
    {
        if(_lines.Count == 0)
        {
            yield break;
        }
        publishAnswer = true;
        // The piece jumps to the chosen button's x. A hidden copy of the oldest row, placed 140
        // units lower, supplies the world y for the 0.6-second DOTween move and is then destroyed.
        playerObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(selectButtons[selectIndex].GetComponent<RectTransform>().anchoredPosition3D.x, 0f, 0f);

        Debug.Log(_lines[0].transform.GetComponent<RectTransform>().anchoredPosition3D.y);
        var obj = Instantiate(_lines[0].gameObject, _lines[0].transform.parent);
        obj.SetActive(false);
        obj.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 1f);
        obj.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 1f);
        obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_lines[0].GetComponent<RectTransform>().anchoredPosition3D.x,
            _lines[0].GetComponent<RectTransform>().anchoredPosition3D.y - 140f , 0f);

        playerObj.GetComponent<RectTransform>().DOMoveY(obj.transform.position.y, 0.6f);
        Destroy(obj);
        yield return new WaitForSeconds(1f);

        // After the one-second wait, taps are allowed again and the number at the chosen index of
        // the oldest row is checked.
        publishAnswer = false;
        if (_lines[0].GetNumber(selectIndex) == currentPlayerNumber)
        {
            StartCoroutine(PlayCleanAni(_lines[0].gameObject));

            // The row leaves _lines at once, so the next SetPlayer targets the following row,
            // while the clear animation keeps the object for one more second.
            _lines.RemoveAt(0);
            currentLine--;

            currentScore++;
            Debug.Log(currentScore / 10);
            // The number range grows by 10 for every 10 points, up to 100; for example, a score of
            // 25 gives (2 + 1) * 10 = 30.
            currentMaxNumber = ((currentScore / 10) + 1) * 10;
            if (currentMaxNumber > 100)
            {
                currentMaxNumber = 100;
            }
            _uiAction.SetScoreText(currentScore.ToString());
            PlayClip(rightClip);
        }
        else
        {
            currentLife--;
            if (currentLife == 0)
            {
                GameOver();
            }
            else
            {
                PlayClip(wrongClip);
            }
        }
        SetPlayer();
    }

    IEnumerator PlayCleanAni(GameObject lineObj)
    {
        // Each cube hides its image and number and shows its second child before the row is
        // destroyed.
        for (int i = 0; i < lineObj.transform.childCount; i++)
        {
            lineObj.transform.GetChild(i).GetComponent<Image>().enabled = false;
            lineObj.transform.GetChild(i).GetChild(0).GetComponent<Text>().enabled = false;
            lineObj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        Destroy(lineObj);
    }
    void SetPlayer()
    {
        if(_lines.Count == 0)
        {
            currentPlayerNumber = 0;
            playerObj.SetActive(false);
            return;
        }
        playerObj.gameObject.SetActive(true);
        int num = _lines[0].GetRandomNumber();

        currentPlayerNumber = num;
        playerObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.one;

        // The sum case uses num1 from 0 to num - 1 plus the rest, e.g. 7 as 3+4. The difference
        // case uses num3 from num to currentMaxNumber - 1 minus the gap, e.g. 7 as 9-2 with bound
        // 10.
        int randomType = Random.Range(0, 2);
        switch (randomType)
        {
            case 0:
                int num1 = Random.Range(0, num);
                int num2 = num - num1;
                playerObj.transform.GetChild(0).GetComponent<Text>().text = string.Format("{0}+{1}", num1, num2);
                break;
            case 1:
                int num3 = Random.Range(num, currentMaxNumber);
                int num4 = num3 - num;
                playerObj.transform.GetChild(0).GetComponent<Text>().text = string.Format("{0}-{1}", num3, num4);
                break;
            default:
                break;
        }
    }


    void GameOver()
    {
        PlayClip(overClip);

        // Stops the spawner when the game ends through lost lives; when the rows fill up, the
        // coroutine is already finishing.
        StopCoroutine("StartGameProcess");
        Debug.Log("Game Over");
        if(currentScore > topScore)
        {
            topScore = currentScore;
        }
        _uiAction.OpenGameoverPanel("游戏结束");
        resultContext.text = string.Format("当前得分：{0} \n 最高分：{1}",currentScore,topScore);
    }

    void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;
        clipPlaySource.Play();
    }
}

/*
 * Runs the letter-matching level. InitLevel picks distinct random letters and shows them in colour
 * in a top row and shuffled in a bottom row. After a short Invoke delay, SetLine draws a wavy line
 * from each top letter to a shuffled end point and binds the matching bottom letter to that end.
 * Update counts the timer down once per second. A correct drop counts a success, while a wrong
 * drop or the timer reaching zero fails the level. ShowResultPanel adds score, saves the best
 * score and opens a panel whose button rebuilds the level through InitLevel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ConnectionCharacterGameManager : MonoBehaviour
{
    [SerializeField]
    private Text timeText;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Button returnBtn;

    [SerializeField]
    private GameObject resultPanel;

    [SerializeField]
    private Text resultContext;

    [SerializeField]
    private Button resultBtn;

    [SerializeField]
    private Text resultBtnText;

    [SerializeField]
    private UIAction _uiAction;

    [SerializeField]
    private Text levelText;

    [SerializeField]
    private GameObject characterClone;

    [SerializeField]
    private GameObject lineItemClone;

    [SerializeField]
    private Transform topcharacterGroup;

    [SerializeField]
    private Transform bottomcharacterGroup;

    [SerializeField]
    private Transform lineGroup;

    [SerializeField]
    private Material[] materials;

    [SerializeField]
    private Sprite[] sprites;

    [SerializeField]
    private AudioSource rightSound;

    /// <summary>
    /// These lists hold the objects of the current level only; InitLevel destroys them before
    /// building the next one.
    /// </summary>
    private List<GameObject> _lineObjList = new List<GameObject>();
    private List<GameObject> _topCharacterObjList = new List<GameObject>();
    private List<GameObject> _bottomCharacterObjList = new List<GameObject>();
    
    private readonly string[] _characters = new string[26]{"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};

    public Canvas canvas;

    /// <summary>
    /// There are ten colours, indexed by top-letter position, which is why GetLevelCharacterCount
    /// caps a level at 10 letters.
    /// </summary>
    private Color32[] _color32s = new Color32[10]
    {
        new Color32(46, 147, 233, 255),
        new Color32(217, 62, 107, 255),
        new Color32(147, 77, 63, 255),
        new Color32(66, 80, 95, 255),
        new Color32(190, 207, 224, 255),
        new Color32(104, 206, 22, 255),
        new Color32(242, 113, 159, 255),
        new Color32(209, 104, 236, 255),
        new Color32(0, 193, 211, 255),
        new Color32(151, 117, 250, 255)
    };
    int _currentLevel;
    int _gameTime;
    private bool _start;
    private float _timer;
    private int _score;
    private int _successCount;
    /// <summary>
    /// Every assignment also updates the on-screen text and the _uiAction display, so the field is
    /// never written directly.
    /// </summary>
    private int gameTime
    {
        get { return _gameTime; }
        set
        {
            _gameTime = value;
            timeText.text = value.ToString();
            _uiAction.SetTimeText(value.ToString());
        }
    }

    int score
    {
        get { return _score; }
        set
        {
            _score = value;
            scoreText.text = _score.ToString();
            _uiAction.SetScoreText(_score.ToString());
        }
    }

    /// <summary>
    /// The best score is kept in PlayerPrefs; GetInt gives 0 before the key has ever been saved.
    /// </summary>
    int topScore
    {
        get
        {
            return PlayerPrefs.GetInt("ConnectionCharacter_TopScore");
        }
        set
        {
            PlayerPrefs.SetInt("ConnectionCharacter_TopScore",value);
        }
    }

    void Awake()
    {

        returnBtn.onClick.AddListener(() =>
        {
            _uiAction.BackMainGame();
            Application.Quit();
        });

        GetComponent<Canvas>().worldCamera = BVController.CurrentCamera;
    }
    void Start()
    {
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        // GetComponentsInChildren also returns this object's own AudioSource, so the comparison
        // keeps the music source at the music volume and sets every other source to the sound
        // volume.
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }
        // Score is reset once per session here; InitLevel does not touch it, so score carries
        // across levels.
        score = 0;
        InitLevel();
        JALLERO.Stero.SteroController.gameType = 0;

        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    void Update()
    {
        if (_start)
        {
            _timer += Time.deltaTime;
            // The timer is reset to 0 instead of reduced by 1, so any fraction past a whole second
            // is dropped on each tick.
            if (_timer >= 1)
            {
                _timer = 0;
                gameTime -= 1;
                // With gameTime starting at 90, failure comes after 90 ticks, and ShowResultPanel
                // clears _start so no further ticks follow.
                if (gameTime == 0)
                {
                    ShowResultPanel(false);
                    Debug.Log("Fail");
                }
            }
        }
    }

    void InitLevel()
    {
        gameTime = 90;
        _timer = 0;
        _successCount = 0;
        levelText.text = string.Format("第{0}关", _currentLevel + 1);
        _uiAction.SetGuanKaText((_currentLevel + 1).ToString());
        _start = true;

        // On the first call these lists are empty, so nothing is destroyed.
        for (int i = 0; i < _topCharacterObjList.Count; i++)
        {
            Destroy(_topCharacterObjList[i]);
        }
        for (int i = 0; i < _bottomCharacterObjList.Count; i++)
        {
            Destroy(_bottomCharacterObjList[i]);
        }

        for (int i = 0; i < _lineObjList.Count; i++)
        {
            Destroy(_lineObjList[i]);
        }

        // Letters are drawn from a copy and removed once picked, so they are distinct and
        // _characters stays intact. For example, level 0 draws 3 of the 26.
        var tmpCharacters = new List<string>(_characters.ToList());

        var newCharacters = new List<string>();

        for (int i = 0; i < GetLevelCharacterCount(); i++)
        {
            int index = UnityEngine.Random.Range(0, tmpCharacters.Count);//随机取到的位置
            var item = tmpCharacters[index];
            newCharacters.Add(item);
            tmpCharacters.RemoveAt(index);//根据索引删除内容
        }

        _topCharacterObjList = new List<GameObject>();
        for (int i = 0; i < newCharacters.Count; i++)
        {
            GameObject go = Instantiate(characterClone, topcharacterGroup);
            go.transform.localScale = Vector3.one * 0.9f;
            go.GetComponent<Text>().text = newCharacters[i];
            go.SetActive(true);
            go.GetComponent<Text>().color = _color32s[i];
            // Top letters are not raycast targets, so drops can only hit bottom letters and line
            // end markers.
            go.GetComponent<Text>().raycastTarget = false;
            _topCharacterObjList.Add(go);
        }

        topcharacterGroup.GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();

        topcharacterGroup.gameObject.SetActive(false);
        topcharacterGroup.gameObject.SetActive(true);
        // The same letters are shuffled in place for the bottom row; a shuffle may by chance keep
        // some letters in their top-row order.
        Shuffle(newCharacters);

        _bottomCharacterObjList = new List<GameObject>();
        for (int i = 0; i < newCharacters.Count; i++)
        {
            GameObject go = Instantiate(characterClone, bottomcharacterGroup);
            go.transform.localScale = Vector3.one * 0.9f;
            go.GetComponent<Text>().text = newCharacters[i];
            go.SetActive(true);
            _bottomCharacterObjList.Add(go);
        }

        bottomcharacterGroup.GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();

        // SetLine reads the top letters' world positions, so it runs after this short delay rather
        // than immediately.
        Invoke("SetLine", 0.02f);
    }

    void SetLine()
    {
        List<Vector3> positions = new List<Vector3>();
        _lineObjList = new List<GameObject>();
        // One random material is shared by every line in the level.
        int ra = UnityEngine.Random.Range(0,materials.Length);
        for (int i = 0; i < GetLevelCharacterCount(); i++)
        {
            GameObject line = Instantiate(lineItemClone, lineGroup);
            line.transform.localScale = Vector3.one;
            line.SetActive(true);
            line.transform.position = _topCharacterObjList[i].transform.position;
            line.GetComponent<ConnectionCharacterLine>().lineRenderer.material = materials[ra];
            // x is kept from the top letter, while y and z are zeroed, so every line starts at the
            // same height under its letter.
            line.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(line.GetComponent<RectTransform>().anchoredPosition3D.x,0,0);
            // Segment count grows with the level, so later lines have more bends.
            line.GetComponent<ConnectionCharacterLine>().DrawLine(GetLevelLineSegmentCount());
            positions.Add(line.GetComponent<ConnectionCharacterLine>().pointDown.transform.position);
            _lineObjList.Add(line);
        }

        // End points are shuffled, so line i, which starts under top letter i, ends at some other
        // line's original end position.
        Shuffle(positions);
        for (int i = 0; i < _lineObjList.Count; i++)
        {
            _lineObjList[i].GetComponent<ConnectionCharacterLine>().pointDown.transform.position = positions[i];
            // Letters are distinct, so exactly one bottom letter matches top letter i; index
            // defaults to 0 only if none match.
            int index = 0;
            for (int j = 0; j < _bottomCharacterObjList.Count; j++)
            {
                if (_bottomCharacterObjList[j].GetComponent<Text>().text == _topCharacterObjList[i].GetComponent<Text>().text)
                    index = j;
            }
            // The bottom letter whose text equals top letter i must be dropped on line i's end
            // marker.
            _bottomCharacterObjList[index].GetComponent<ConnectionCharacterDragItem>().SetDragAction(_lineObjList[i].GetComponent<ConnectionCharacterLine>().pointDown.gameObject, DragEnd);
        }
    }

    /// <summary>
    /// This is an in-place Fisher–Yates shuffle. Unity's integer Random.Range excludes its maximum,
    /// so n + 1 lets element n stay in place. For 3 items, slot 2 swaps with one of slots 0–2, then
    /// slot 1 with one of slots 0–1. An empty list is left unchanged.
    /// </summary>
    private void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 0)
        {
            n--;
            int index = UnityEngine.Random.Range(0, n + 1);
            var tmp = list[index];
            list[index] = list[n];
            list[n] = tmp;
        }
    }

    void DragEnd(bool result,GameObject line,GameObject chatacter)
    {
        if (result)
        {
            for (int i = 0; i < _lineObjList.Count; i++)
            {
                if (_lineObjList[i] == line)
                {
                    break;
                }

            }
            // Turning off raycastTarget stops the placed letter from taking further drags or
            // raycast hits. Snapping it onto the end marker shows the match.
            chatacter.GetComponent<Text>().raycastTarget = false;
            chatacter.transform.position = line.GetComponent<ConnectionCharacterLine>().pointDown.transform.position;
            Debug.Log(line.name);
            _successCount++;
            // The level is won once the success count equals the number of lines; earlier matches
            // only play the right-answer sound.
            if (_successCount == _lineObjList.Count)
            {
                ShowResultPanel(true);
            }
            else
                rightSound.Play();
        }
        else
        {
            // Any wrong drop ends the level immediately as failed.
            ShowResultPanel(result);
        }
    }

    void ShowResultPanel(bool result)
    {
        _start = false;
        if (result)
        {
            // Integer division rewards remaining time in steps of 30. For example, 65 left gives
            // 65 / 30 + 1 = 3 points and 20 left gives 1. Failures add nothing.
            score += gameTime / 30 + 1;
        }

        topScore = Mathf.Max(score, topScore);

        // The message text uses the level number before the increment below. The callback runs
        // later, so InitLevel then builds the next level after a win, or the same level again
        // after a failure, when ReplayGame is also called.
        _uiAction.OpenLevelCompletePanel(() =>
        {
            InitLevel();
            if (!result)
                _uiAction.ReplayGame();
        }, result ? "闯下一关" : "重玩", string.Format("第{0}关，", _currentLevel+1) + (result ? "恭喜闯关成功!" : "闯关失败!") + "\n分数:" + score + " 最高分:" + topScore, result);
        if (result)
        {
            _currentLevel++;
        }
    }

    /// <summary>
    /// Levels 0–3 give 3, 4, 5, 6 letters. From level 4 the count is 3 + level / 2, so level 4
    /// drops back to 5, level 6 gives 6, and level 14 onward hits the cap of 10, which matches the
    /// ten colours.
    /// </summary>
    int GetLevelCharacterCount()
    {
        if (_currentLevel < 4)
        {
            return 3+_currentLevel;
        }
        else
        {
            int count = 3 + (_currentLevel /2);
            if (count > 10)
                return 10;
            else
                return count;
        }
    }

    int GetLevelLineSegmentCount()
    {
        // This count is not capped: level 0 gives 3 segments and level 7 gives 6.
        return 3 + (_currentLevel / 2);
    }
}

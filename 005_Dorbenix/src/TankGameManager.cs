/*
 * Runs a tank game session. It sets audio volumes and the camera, spawns the current level prefab
 * and counts a 180-second clock down while the static _start flag is true. It then turns level
 * results into score, top score, level advance and result panels. InitLevel connects each spawned
 * level's TankLevelManager back to GameResult and to the score, and gives its player tank to the
 * drag controller. GameResult clears _start first, which stops the clock, then opens either the
 * level-complete panel, with InitLevel as its continue action, or the game-over panel.
 */
using DG.Tweening;
using JALLERO.Stero;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TankGameManager : MonoBehaviour
{
    public Canvas canvas;
    [SerializeField]
    private GameObject resultPanel;
    [SerializeField]
    private Text resultContext;
    [SerializeField]
    private Button resultBtn;
    [SerializeField]
    private UIAction _uiAction;
    [SerializeField]
    private AudioSource clipPlaySource;
    [SerializeField]
    private AudioClip failClip;
    [SerializeField]
    private AudioClip winClip;

    [SerializeField]
    private GameObject[] tankLevelObjs;

    [SerializeField]
    private Transform LevelGroup;

    [SerializeField]
    private TankMoveController moveObj;

    [SerializeField]
    private GameObject fireObj;



    private GameObject levelObj;

    private int currentLevel;

    private int _currentScore;

    private int _gameTime;
    private int currentScore
    {
        get
        {
            return _currentScore;
        }
        set
        {
            // The setter pushes the new value to the score text before storing it.
            _uiAction.SetScoreText(value.ToString());
            _currentScore = value;
        }
    }

    private int topScore
    {
        get
        {
            // Stored in PlayerPrefs; reads 0 when the key has never been saved.
            return PlayerPrefs.GetInt("TankGame_TopScore");
        }
        set
        {
            PlayerPrefs.SetInt("TankGame_TopScore", value);
        }
    }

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

        }
    }

    private float _timer;

    /// <summary>
    /// Static, so it is shared by every instance and readable from other classes; Update counts
    /// time only while it is true.
    /// </summary>
    public static bool _start = false;

    private void Awake()
    {
        fireObj.SetActive(true);
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        // Every child AudioSource except this object's own gets the sound-effect volume; this
        // object's own source got the music volume on the line above.
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }

        //界面时间
        resultBtn.onClick.AddListener(() =>
        {

            InitLevel();

            // GameResult sets this label to the fail text after a loss, so ReplayGame runs only
            // after a failed level, and only after InitLevel has already rebuilt it.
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
        SteroController.gameType = 0;
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        BVController.ZERO.transform.position = new Vector3(0, 1, 0);
        BVController.ZERO.transform.localEulerAngles = new Vector3(90, 0, 0);

   

      

        canvas.worldCamera = BVController.CurrentCamera;
        BVController.StartTime();

        currentScore = 0;
        currentLevel = 0;
        InitLevel();
    }

    // Update is called once per frame
    void Update()
    {
        if (_start)
        {
            // Counts whole seconds. The timer resets to 0 instead of subtracting 1, so with 0.3 s
            // frames it reaches 1.2 and the extra 0.2 is dropped.
            _timer += Time.deltaTime;
            if (_timer >= 1)
            {
                _timer = 0;
                gameTime--;

                // GameResult sets _start to false before its first yield, so the next second does
                // not start it again.
                if (gameTime <= 0)
                {
                    StartCoroutine(GameResult(false));
                }
            }
        }
    }

    public void SetPauseStatus(bool isPause)
    {
        _start = !isPause;
    }
    /// <summary>
    /// 关卡初始化
    /// </summary>
    private void InitLevel()
    {
        // Restarts the clock at 180 seconds; the level label is one-based, so index 0 shows 1.
        _start = true;
        gameTime = 180;
        _uiAction.SetGuanKaText((currentLevel + 1).ToString());
        if (levelObj!=null)
        {
            // Destroy takes effect at the end of the frame, so the old level still exists while
            // the new one is instantiated.
            Destroy(levelObj);
        }
        // currentLevel has to be a valid index into tankLevelObjs; GameResult wraps it back to 0
        // after the last level.
        levelObj = GameObject.Instantiate(tankLevelObjs[currentLevel], LevelGroup);
        levelObj.transform.localPosition = new Vector3(-0.35f, 0, 0);
        levelObj.transform.localScale = Vector3.one * 0.9f;
        for (int i = 0; i < levelObj.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (levelObj.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                levelObj.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }

        // A win or loss goes to GameResult, and each destroyed enemy adds one point.
        levelObj.GetComponent<TankLevelManager>().SetResultCallBack((bool result) =>
        {

            //游戏结束
            StartCoroutine(GameResult(result));

        }, () =>
        {
            //通关加分
            currentScore += 1;
        });

        //controller设置当前控制的坦克
        moveObj.Init(levelObj.GetComponent<TankLevelManager>().playerTank);
    }

    private IEnumerator GameResult(bool result)
    {
        _start = false;
        // Waits one second of scaled game time before playing the clip and updating scores and
        // panels.
        yield return new WaitForSeconds(1);
        PlayClip(result ? winClip : failClip);
        Debug.Log("Game Over:" + result);
        if (result)
        {
            currentLevel++;
            // With three level prefabs, a win on index 2 makes it 3, which is past the last index,
            // so play loops back to level 0.
            if (currentLevel > tankLevelObjs.Length - 1)
            {
                currentLevel = 0;
            }
        }

        // The top score is checked and saved after both wins and losses.
        if (currentScore > topScore)
        {
            topScore = currentScore;
        }
        if (result)
        {
            _uiAction.OpenLevelCompletePanel(InitLevel, result ? "下一关" : "重玩", string.Format("闯关{0} \n 当前得分：{1} \n 最高分：{2}", result ? "成功" : "失败", currentScore, topScore), result);

        }
        else
        {
            _uiAction.OpenGameoverPanel("游戏结束");

        }
        // The manager's own result text and button label are filled in either case; the label
        // later picks the replay branch in the Awake listener.
        resultContext.text = string.Format("闯关{0} \n 当前得分：{1} \n 最高分：{2}", result ? "成功" : "失败", currentScore, topScore);
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = result ? "下一关" : "重玩";
    }

    private void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;
        clipPlaySource.Play();
    }
}

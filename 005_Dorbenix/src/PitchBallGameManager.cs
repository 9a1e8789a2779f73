/*
 * Runs a ball-throwing level loop. Start points the canvas at the controller camera, sets the
 * volumes, hides the template ball and calls InitLevel. InitLevel places the desk and cup from the
 * config entry for the current level, can start a back-and-forth cup tween, gives three balls and
 * spawns the first. Each spawned ball reports through GameResult. A hit scores and opens the
 * level-complete panel, with InitLevel as its callback, and then advances CurrentLevel. A miss
 * spawns another ball while any remain, otherwise the game-over panel opens.
 */
using System.Threading.Tasks;
using DG.Tweening;
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;

public class PitchBallGameManager : MonoBehaviour
{
    [SerializeField] private GameObject ball;
    [SerializeField] private GameObject[] ballLifeObjs;
    [SerializeField] private Button returnBtn;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Button resultBtn;
    [SerializeField] private Text resultBtnText;
    [SerializeField] private Text resultTitleText;
    [SerializeField] private GameObject winParticle;
    [SerializeField] private Transform cupObj;
    [SerializeField] private Transform winObj;
    [SerializeField] private Transform deskTopObj;
    [SerializeField] private PitchBallLevelConfig pitchBallLevelConfig;
    [SerializeField] private Transform pointGroup;
    [SerializeField] private Text scoreText;
    [SerializeField] private Text levelText;
    public Canvas canvas;
    public UIAction _uiAction;
    private int _currentLevel;
    private AudioSource _audioSource;
    /// <summary>
    /// Set to 3 per level and decremented before each ball is spawned, so after the first throw it
    /// counts the balls still in reserve.
    /// </summary>
    private int _lifeCount = 3;
    private int _round;
    private int _score;

    private int CurrentLevel
    {
        get => _currentLevel;
        set => _currentLevel = value;
    }

    private int TopScore
    {
        get => PlayerPrefs.GetInt("PitchBall_TopScore");
        set => PlayerPrefs.SetInt("PitchBall_TopScore", value);
    }

    private int Score
    {
        get => _score;
        set
        {
            _score = value;
            scoreText.text = _score.ToString();
            _uiAction.SetScoreText(_score.ToString());
        }
    }

    /// <summary>
    /// The cup's looping tween, kept so it can be stopped when a level is rebuilt.
    /// </summary>
    private Tween cupAni;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _uiAction = GetComponent<UIAction>();
        returnBtn.onClick.AddListener(() => { _uiAction.BackMainGame(); });
    }

    private void Start()
    {
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();

        canvas.worldCamera = BVController.CurrentCamera;
        // Fixed camera placement and orthographic size for this scene.
        canvas.worldCamera.transform.position = new Vector3(4.2f, -0.1f, -3.55f);
        canvas.worldCamera.orthographicSize = 5;

        _audioSource.volume = _uiAction.sound_music;
        winParticle.GetComponent<AudioSource>().volume = _uiAction.sound_sound;

        // The scene ball is only a template. InitBall activates its copies.
        ball.SetActive(false);

        Score = 0;
        _round = 0;
        InitLevel();
    }


    private void InitLevel()
    {
        var number = pitchBallLevelConfig.PitchBallLevelDatas.Length;
        // After CurrentLevel 60 the progression restarts at level 0, giving 61 levels per run.
        if (CurrentLevel > 60)
        {
            CurrentLevel = 0;
        }

        // _round counts full passes through the config and i is the entry within the pass. For
        // example, with 20 entries, level 45 gives round 2 and entry 5.
        _round = CurrentLevel / number;

        levelText.text = string.Format("第{0}关", CurrentLevel + 1);
        // Restores the nesting so that the cup's local position set below is relative to the desk.
        winObj.SetParent(cupObj);
        cupObj.SetParent(deskTopObj);
        ClearPoints();
        if (cupAni != null)
        {
            // Stops the previous level's cup motion before a new one may start.
            cupAni.Kill();
        }

        var i = CurrentLevel - _round * number;
        deskTopObj.localPosition = pitchBallLevelConfig.PitchBallLevelDatas[i].DeskTopPos;
        deskTopObj.localEulerAngles = pitchBallLevelConfig.PitchBallLevelDatas[i].DeskTopRot;
        cupObj.localPosition = pitchBallLevelConfig.PitchBallLevelDatas[i].CupPos;
        if (pitchBallLevelConfig.PitchBallLevelDatas[i].CanMove)
        {
            cupObj.localPosition = new Vector3(pitchBallLevelConfig.PitchBallLevelDatas[i].CupPos.x - 0.5f,
                pitchBallLevelConfig.PitchBallLevelDatas[i].CupPos.y, pitchBallLevelConfig.PitchBallLevelDatas[i].CupPos.z);
            // The cup swings linearly between CupPos.x-0.5 and CupPos.x+0.5 forever. Each pass
            // takes 2 seconds in round 0, 1.5 in round 1 and 1.0 in round 2.
            cupAni = cupObj.DOLocalMoveX(
                pitchBallLevelConfig.PitchBallLevelDatas[i].CupPos.x + 0.5f, 2 - 0.5f * _round).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
        }
        _uiAction.SetGuanKaText((CurrentLevel + 1).ToString());

        _lifeCount = 3;

        InitBall();
    }

    private void InitBall()
    {
        // Decrements first, so three balls are thrown per level: the counter goes 2, 1, 0 as each
        // ball spawns.
        _lifeCount--;
        RefreshLife();
        var obj = Instantiate(ball, transform);
        obj.GetComponent<AudioSource>().volume = _uiAction.sound_sound;
        // The comparison is against this manager's AudioSource, so every source on the new ball
        // gets the sound-effect volume.
        for (var j = 0; j < obj.GetComponentsInChildren<AudioSource>().Length; j++)
        {
            if (obj.GetComponentsInChildren<AudioSource>()[j] != GetComponent<AudioSource>())
            {
                obj.GetComponentsInChildren<AudioSource>()[j].volume = _uiAction.sound_sound;
            }
        }

        obj.gameObject.SetActive(true);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one * 0.9f;
        // Registers GameResult as the ball's outcome callback.
        obj.GetComponent<PanabolaCTRL>().Init(GameResult);
        obj.GetComponent<AudioSource>().Play();
    }

    private void ClearPoints()
    {
        for (var i = 0; i < pointGroup.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays stable while this
            // loop runs.
            Destroy(pointGroup.GetChild(i).gameObject);
        }
    }

    private void Update()
    {
        // Pressing A skips straight to the next level.
        if (Input.GetKeyDown(KeyCode.A))
        {
            CurrentLevel += 1;
            InitLevel();
        }
    }

    private void GameResult(bool result)
    {
        if (result)
        {
            // The bonus rewards unused balls. A hit with the first ball gives 2+1 = 3, with the
            // second 2, and with the third 1. The best score is updated only on a win.
            Score += _lifeCount + 1;
            if (Score > TopScore)
            {
                TopScore = Score;
            }

            winParticle.SetActive(true);
            ShowResultPanel(true);
        }
        else
        {
            if (_lifeCount > 0)
            {
                InitBall();
            }
            else
            {
                ShowResultPanel(false);
            }
        }
    }

    private async Task ShowResultPanel(bool isWin)
    {
        if (isWin)
        {
            // Waits 1.2 seconds so the win particle plays before it is hidden.
            await Task.Delay(1200);
        }

        winParticle.SetActive(false);
        Debug.Log("结算:" + isWin);
        resultTitleText.text = string.Format("第{0}关，", CurrentLevel + 1) + (isWin ? "恭喜闯关成功!" : "闯关失败!") + "\n分数:" + Score +
                               " 最高分:" + TopScore;
        resultBtnText.text = isWin ? "闯下一关" : "重玩";
        if (isWin)
        {
            _uiAction.OpenLevelCompletePanel(InitLevel, isWin ? "闯下一关" : "重玩",
                string.Format("第{0}关，", CurrentLevel + 1) + (isWin ? "恭喜闯关成功!" : "闯关失败!") + "\n分数:" + Score +
                " 最高分:" + TopScore, isWin);
            // CurrentLevel is advanced after the panel opens with InitLevel as its callback.
            CurrentLevel++;
        }
        else
        {
            BVController.UI.OpenGameoverPanel("游戏结束");
        }
    }

    private void RefreshLife()
    {
        for (var i = 0; i < ballLifeObjs.Length; i++)
        {
            // Icon i shows while _lifeCount > i. For example, a count of 2 shows icons 0 and 1.
            ballLifeObjs[i].gameObject.SetActive(_lifeCount > i);
        }
    }
}

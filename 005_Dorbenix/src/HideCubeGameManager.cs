/*
 * Runs the falling-cube dodge game. Update spawns a wave of cubes each time the spawn timer passes
 * the current delay, and each wave falls faster and comes sooner than the last. Cubes report
 * through GameResult: reaching the bottom scores a point and removes the cube after a second.
 * Hitting the character stops spawning, freezes the remaining cubes, stores the best score and
 * opens the game-over panel. GameStart, called from Start and from the result button, destroys
 * leftover cubes and resets timers, score and difficulty.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

//视差游戏1：躲避下落小方块
public class HideCubeGameManager : MonoBehaviour
{
    [SerializeField] private GameObject cubeCloneObj;
    [SerializeField] private Transform cubeGroup;
    private List<CubeItem> _cubeItems = new List<CubeItem>();

    [SerializeField] private Text scoreText;

    [SerializeField] private CharacterControl character;

    /// <summary>
    /// Spawn x values match the seven character lanes in CharacterControl, at y 5.6 above them.
    /// </summary>
    private Vector3[] cubeInitPostions = new Vector3[]
    {
        new Vector3(3.3f, 5.6f + 0, 0),
        new Vector3(2.11f, 5.6f + 0, 0),
        new Vector3(0.92f, 5.6f + 0, 0),
        new Vector3(-0.28f, 5.6f + 0, 0),
        new Vector3(-1.51f, 5.6f + 0, 0),
        new Vector3(-2.75f, 5.6f + 0, 0),
        new Vector3(-3.98f, 5.6f + 0, 0),
    };

    [SerializeField] private Sprite[] cubeSprites;

    [SerializeField] private GameObject resultPanel;

    [SerializeField] private Text resultContentText;
    [SerializeField] private Button resultBtn;
    

    [SerializeField] private UIAction uiAction;
    
    [SerializeField] private Button returnBtn;

    private float _timer;

    private float _createTimer;

    private bool _cubeCreating;

    /// <summary>
    /// Base wave size, set to 1; CreateCount adds one to it for every full 12 s of _timer.
    /// </summary>
    private int _cubeCreatEveryCount;

    private float _cubeGravity;

    private float _delayTime;

    private int _score;

    private int score
    {
        get => _score;
        set
        {
            _score = value;
            scoreText.text = value.ToString();
        }
    }

    private int topScore
    {
        get => PlayerPrefs.GetInt("HideCube_TopScore");
        set => PlayerPrefs.SetInt("HideCube_TopScore", value);
    }

    private void Awake()
    {
        resultBtn.onClick.AddListener(() =>
        {
            uiAction.ReplayGame();
            resultPanel.SetActive(false);
            GameStart();
        });
        returnBtn.onClick.AddListener(() =>
        {
            Application.Quit();
            uiAction.BackMainGame();
        });
    }

    // Start is called before the first frame update
    void Start()
    {
        uiAction.SetScoreText("0");
        GetComponent<AudioSource>().volume = uiAction.sound_music;
        var aus = GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < aus.Length; i++)
        {
            if(aus[i] != GetComponent<AudioSource>())
                aus[i].volume = uiAction.sound_sound;
        }
        
        //初始化实际机器参数
        JALLERO.Stero.SteroController.gameType = 1;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        GameStart();
    }

    // Update is called once per frame
    void Update()
    {
        _timer += Time.deltaTime;
        _createTimer += Time.deltaTime;
        if (_cubeCreating)
        {
            // The delay starts at 2 s and drops 0.02 s per wave, but the wait never goes below 0.5
            // s, which is reached after 75 waves. Gravity scale rises 0.02 per wave from 0.3.
            if (_createTimer >= (_delayTime < 0.5f ? 0.5f : _delayTime))
            {
                _createTimer = 0;
                CreateCube(_cubeGravity);
                _cubeGravity += 0.02f;
                _delayTime -= 0.02f;
            }
        }
    }

    private void GameStart()
    {
        _timer = 0;
        _createTimer = 0;
        score = 0;
        _cubeCreatEveryCount = 1;
        _cubeGravity = 0.3f;
        _delayTime = 2;
        character.Init();
        // Leftover cubes, including those frozen by the last loss, are destroyed before a new
        // round; cubes that already landed were taken off the list then.
        for (int i = 0; i < _cubeItems.Count; i++)
        {
            Destroy(_cubeItems[i].gameObject);
        }

        _cubeItems.Clear();
        _cubeCreating = true;
    }

    private void CreateCube(float gravity)
    {
        Debug.Log(gravity);
        // Example: at _timer 30 s, CreateCount is 1 + 30 / 12 = 3.
        int CreateCount = _cubeCreatEveryCount + Mathf.FloorToInt(_timer) / 12;
        var itemPostions = new List<int>();
        for (int i = 0; i < cubeInitPostions.Length; i++)
        {
            itemPostions.Add(i);
        }
        // Integer Random.Range excludes its upper bound and the bound is drawn again on each pass,
        // so a wave holds at least one cube and at most 3.
        for (int i = 0; i < Random.Range(1, CreateCount > 4 ? 4 : CreateCount); i++)
        {
            GameObject item = Instantiate(cubeCloneObj, cubeGroup);
            var initIndex = Random.Range(0, itemPostions.Count);
            item.transform.localPosition = cubeInitPostions[itemPostions[initIndex]];
            // Removing the used slot keeps two cubes of one wave out of the same lane.
            itemPostions.RemoveAt(initIndex);
            item.transform.localScale = Vector3.one * 1.5f;
            item.GetComponent<CubeItem>().Init(gravity, GameResult);
            item.GetComponent<SpriteRenderer>().sprite = cubeSprites[Random.Range(0, cubeSprites.Length)];
            // Each cube gets a right-eye, forward-layer Stero2D, registered with BVController
            // after the loop.
            item.AddComponent<JALLERO.Stero.Stero2D>();
            var stero2D = item.GetComponent<JALLERO.Stero.Stero2D>();
            stero2D.steroObjectType = JALLERO.Stero.SteroObjectType.Layer;
            stero2D.steroLayer = JALLERO.Stero.SteroLayer.Forward;
            stero2D.steroSideSimul = JALLERO.Stero.SteroSide.RightEye;
            _cubeItems.Add(item.GetComponent<CubeItem>());
            
        }
        BVController.SetTreatData();
    }

    private void GameResult(bool result, CubeItem cube)
    {
        if (result)
        {
            // The cube is taken off the list at once, so a later loss neither freezes nor
            // re-destroys it. Making it a trigger stops further collision reports, and the 1 s
            // destroy delay lets its landing sound play.
            _cubeItems.Remove(cube);
            
            cube.GetComponent<AudioSource>().Play();
            cube.GetComponent<BoxCollider2D>().isTrigger = true;
            Destroy(cube.gameObject, 1f);
            score++;
            uiAction.SetScoreText(score.ToString());
        }
        else
        {
            _cubeCreating = false;
            character.GetComponent<AudioSource>().Play();
            character.SetMoveStatus(false);
            for (int i = 0; i < _cubeItems.Count; i++)
            {
                // Static bodies stop every cube still falling where it is.
                _cubeItems[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            }

            if (score > topScore)
            {
                topScore = score;
            }

            resultContentText.text = $"当前分数:{score} \n \n 最高分:{topScore}";
            uiAction.OpenGameoverPanel("游戏结束");
        }
    }
}

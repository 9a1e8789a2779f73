/*
 * Runs a timed memory round on a square grid. InitLevel builds the cells, puts image types on
 * random cells and counts how many cells hold each type. The StartGame coroutine then shows the
 * grid for five seconds, makes the cells clickable and starts a ten second countdown. The player
 * must click every cell of type 0, then type 1, and so on; SelectCharacter moves the target
 * forward and ChangeHintText shows it. ShowResult ends the round on a wrong click, a full clear or
 * the timeout, saves the top score and advances or resets the level, score and hint keys.
 */
using DG.Tweening;
using JALLERO.Stero;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class MemoryTrainingGameManager : MonoBehaviour
{
    public Canvas canvas;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Image gameScheduleObj;
    [SerializeField]
    private Image memoryScheduleObj;
    [SerializeField]
    private Text hintText;
    [SerializeField]
    private MemoryTrainingLevelConfig levelConfig;
    [SerializeField]
    private GameObject characterItemClone;
    [SerializeField]
    private Transform grid;
    [SerializeField]
    private GameObject resultPanel;
    [SerializeField]
    private Button reStartBtn;
    [SerializeField]
    private Button nextLevelBtn;
    [SerializeField]
    private Text resultTitleText;
    [SerializeField]
    private Text keyHintText;
    [SerializeField]
    private Button keyHintBtn;
    [SerializeField]
    private Button returnBtn;
    [SerializeField]
    private UIAction uIAction;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text hintText2;
    [SerializeField]
    private Image hintImage;
    [SerializeField]
    private Sprite[] sprites;

    /// <summary>
    /// Shuffled copy of sprites, rebuilt each level, so the picture for a given type index changes
    /// between levels; the hint image reads the same list, so it matches the cells.
    /// </summary>
    private List<Sprite> _sprites;

    private List<CharacterItem> _characterItems = new List<CharacterItem>();

    /// <summary>
    /// Maps each placed type index to the number of cells that hold it; the number of keys is the
    /// number of targets the player must clear.
    /// </summary>
    private Dictionary<int, int> _characterIndexToCount = new Dictionary<int, int>();

    private Tweener _gameScheduleTweener;
    /// <summary>
    /// Correct clicks so far on the current target type; reset to zero when that type is complete.
    /// </summary>
    private int _selectCount;
    /// <summary>
    /// Current target type index; targets are cleared in ascending order starting from 0.
    /// </summary>
    private int _selectKey;

    private int _currentLevel; // 第几关，从0开始

    public int CurrentLevel
    {
        get
        {
            return _currentLevel;
        }
        set
        {
            _currentLevel = value;
        }
    }

    /// <summary>
    /// the score of current
    /// </summary>
    private int score;

    /// <summary>
    /// Hint keys held; Start writes this backing field directly, so the label is first written by
    /// InitLevel and not by the setter.
    /// </summary>
    private int _HintKeyCount;

    public int HintKeyCount
    {
        get
        {
            return _HintKeyCount;
        }
        set
        {
            _HintKeyCount = value;
            SetHintKeyText();
        }
    }

    /// <summary>
    /// the top score
    /// </summary>
    private int TopScore
    {
        // Kept in PlayerPrefs so it lasts between sessions; reads 0 when nothing has been saved
        // yet.
        get
        {
            return PlayerPrefs.GetInt("MemoryTraining_TopScore");
        }
        set
        {
            PlayerPrefs.SetInt("MemoryTraining_TopScore", value);
        }
    }

    private void Awake()
    {
    }

    /// <summary>
    /// BVController is set up before InitLevel, which creates stereo UI through it; button
    /// listeners are added only here, so restarting a level does not add them twice.
    /// </summary>
    private void Start()
    {
        //选择游戏类型为注意力
        SteroController.gameType = 0;

        //BVController初始化
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();

        //初始化道具数量类容
        _HintKeyCount = 3;

        //分数
        score = 0;
        scoreText.text = "0";

        uIAction.SetScoreText("0");


        InitLevel();

        // Replays CurrentLevel; after a loss ShowResult has already set it back to the first
        // level.
        reStartBtn.onClick.AddListener(() =>
        {
            resultPanel.SetActive(false);
            InitLevel();
        });
        // Advances one level and wraps to the first after the last entry of LevelInfoDatas.
        nextLevelBtn.onClick.AddListener(() =>
        {
            CurrentLevel++;
            if (CurrentLevel >= levelConfig.LevelInfoDatas.Length)
            {
                CurrentLevel = 0;
            }
            resultPanel.SetActive(false);
            InitLevel();
        });

        // Spends keys to click, on the player's behalf, the first still-clickable cell of the
        // current target type; nothing happens if fewer keys are held than the level's cost.
        keyHintBtn.onClick.AddListener(() =>
        {
            if (HintKeyCount >= levelConfig.LevelInfoDatas[CurrentLevel].HintConsumeKeyCount)
            {
                for (int i = 0; i < _characterItems.Count; i++)
                {
                    if (_characterItems[i]._imageIndex == _selectKey && _characterItems[i].canClick)
                    {
                        _characterItems[i].OnBtnClick();
                        break;
                    }
                }

                HintKeyCount -= levelConfig.LevelInfoDatas[CurrentLevel].HintConsumeKeyCount;
            }
        });

        returnBtn.onClick.AddListener(() =>
        {
            uIAction.BackMainGame();
        });

        // The manager's own AudioSource gets the music volume; every other AudioSource below it
        // gets the sound volume (GetComponentsInChildren also returns the own one, hence the
        // check).
        GetComponent<AudioSource>().volume = uIAction.sound_music;

        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = uIAction.sound_sound;
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid for CurrentLevel and then starts the memorize phase; items, counts and
    /// target from the previous round are thrown away first.
    /// </summary>
    private void InitLevel()
    {
        _sprites = sprites.ToList();
        Shuffle(_sprites);

        if (_characterItems.Count > 0)
        {
            for (int i = 0; i < _characterItems.Count; i++)
            {
                Destroy(_characterItems[i].gameObject);
            }
        }
        _selectCount = 0;
        _selectKey = 0;
        _characterItems = new List<CharacterItem>();
        _characterIndexToCount = new Dictionary<int, int>();
        levelText.text = string.Format("第{0}关", CurrentLevel + 1);
        uIAction.SetGuanKaText((CurrentLevel + 1).ToString());
        // Both progress bars start at zero width and are grown by the tweens in StartGame.
        gameScheduleObj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 100);
        memoryScheduleObj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 15);

        hintText.text = "开始记忆";

        var currentLevelInfoData = levelConfig.LevelInfoDatas[CurrentLevel];
        // Larger grids are scaled down: MatrixLength 4 gives scale (12 - 4) * 0.08 = 0.64 and a
        // side of 4 * 150 + 5 * 2 = 610, that is 150 per cell plus 2 for each gap; a length of 12
        // or more gives zero or negative scale.
        grid.localScale = Vector3.one * (12 - currentLevelInfoData.MatrixLength) * 0.08f;
        grid.GetComponent<RectTransform>().sizeDelta = Vector2.one * (currentLevelInfoData.MatrixLength * 150 + (currentLevelInfoData.MatrixLength + 1) * 2);

        //所有元素出现的位置
        var sequenceList = GetRandomSequence((int)Mathf.Pow(currentLevelInfoData.MatrixLength, 2), currentLevelInfoData.CharacterCount);
        //图片剩余条数
        var rangeCount = currentLevelInfoData.CharacterArray.Length;
        // Type indices not used yet; placed cells draw distinct types from this list until it is
        // empty and only then repeat at random, so with CharacterCount 5 and 3 types each type
        // appears once before two random extras.
        var rangeList = new List<int>();
        for (int i = 0; i < rangeCount; i++)
        {
            rangeList.Add(i);
        }

        var stereo = BVController.GenerateSteroOffset();

        // Every grid cell is created; cells not in sequenceList get no sprite and type -1.
        for (int i = 0; i < Mathf.Pow(currentLevelInfoData.MatrixLength, 2); i++)
        {
            var item = Instantiate(characterItemClone, grid);
            item.transform.localScale = Vector3.one;
            item.GetComponent<AudioSource>().volume = uIAction.sound_sound;
            int type = 0;
            if (sequenceList.Contains(i))
            {
                if (rangeList.Count > 0)
                {
                    var index = UnityEngine.Random.Range(0, rangeList.Count);
                    type = rangeList[index];
                    rangeList.RemoveAt(index);
                }
                else
                {
                    type = UnityEngine.Random.Range(0, currentLevelInfoData.CharacterArray.Length);
                }

                if (_characterIndexToCount.ContainsKey(type))
                {
                    _characterIndexToCount[type]++;
                }
                else
                {
                    _characterIndexToCount.Add(type, 1);
                }
            }
            item.GetComponent<CharacterItem>().SetImage(sequenceList.Contains(i) ? _sprites[type] : null, sequenceList.Contains(i) ? type : -1, SelectCharacter);
            item.gameObject.SetActive(true);
            _characterItems.Add(item.GetComponent<CharacterItem>());

            // Child order is relied on: child 0 is the main image and children 1 and 2 are the two
            // side layers; the main layer's offset is 2 less than the shared stereo offset and
            // each side gets its own generated side.
            var mainImg = item.transform.GetChild(0).gameObject;
            var redImg = item.transform.GetChild(1).gameObject;
            var blueImg = item.transform.GetChild(2).gameObject;
            var mainUI = BVController.CreateUI(item);
            var redUI = BVController.CreateUI(redImg);
            var blueUI = BVController.CreateUI(blueImg);

            ((Stero2D)mainUI).steroObjectType = SteroObjectType.image;
            ((Stero2D)mainUI).steroOffset = stereo - 2f;                                //设置立体偏移步进
            ((Stero2D)mainUI).steroSideSimul = SteroSide.glass2;                       //设置一次性显示双视图类型
            ((Stero2D)mainUI).steroLayer = SteroLayer.main;                            //首张图层
            ((Stero2D)mainUI).concentration = 0.9f;

            ((Stero2D)redUI).steroObjectType = SteroObjectType.image;
            ((Stero2D)redUI).steroOffset = stereo;                                     //设置立体偏移步进
            ((Stero2D)redUI).steroSideSimul = BVController.GenerateSteroSide();        //设置一次性显示双视图类型
            ((Stero2D)redUI).steroLayer = SteroLayer.side1;

            ((Stero2D)blueUI).steroObjectType = SteroObjectType.image;
            ((Stero2D)blueUI).steroOffset = stereo;                                    //设置立体偏移步进
            ((Stero2D)blueUI).steroSideSimul = BVController.GenerateSteroSide();       //设置一次性显示双视图类型
            ((Stero2D)blueUI).steroLayer = SteroLayer.side2;

            BVController.SetTreatDataOne(mainUI);
            BVController.SetTreatDataOne(redUI);
            BVController.SetTreatDataOne(blueUI);
        }
        // Started by name so that ShowResult can stop it with StopCoroutine("StartGame").
        StartCoroutine("StartGame");
        SetHintKeyText();
    }

        /// <summary>
    /// 选中回调
    /// </summary>
    /// <param name="result"></param>
    private void SelectCharacter(bool result)
    {
        Debug.Log(result);
        // A correct click adds a point; once clicks equal the count for the current type, the
        // target moves on. Example: counts {0:2, 1:1}; two correct clicks on type 0 move the
        // target to 1, one more makes _selectKey 2, equal to the key count, and the round is won.
        // A wrong click loses at once.
        if (result)
        {
            _selectCount++;
            score++;
            scoreText.text = score.ToString();
            uIAction.SetScoreText(score.ToString());
            if (_selectCount == _characterIndexToCount[_selectKey])
            {
                _selectCount = 0;
                _selectKey++;
                if (_selectKey < _characterIndexToCount.Count)
                {
                    ChangeHintText();
                }
            }

            if (_selectKey >= _characterIndexToCount.Count)
            {
                ShowResult(true);
            }
        }
        else
        {
            ShowResult(false);
        }
    }


    /// <summary>
    /// 展示提示图片
    /// </summary>
    private void ChangeHintText()
    {
        // A type whose count is zero is skipped once before the hint is shown.
        if (_characterIndexToCount[_selectKey] == 0)
        {
            _selectKey++;
        }
        // The hint reads the same shuffled list as the cells, so _sprites[_selectKey] is the
        // picture of the target type.
        hintImage.sprite = _sprites[_selectKey];
        hintImage.color = new Color(1, 1, 1, 1);
        hintImage.SetNativeSize();

        ((Stero2D)hintImage.GetComponent<SteroUI>()).UpdateRect();
        ((Stero2D)hintImage.GetComponent<SteroUI>()).UpdateSprite();

        hintImage.gameObject.SetActive(true);
        for (int i = 0; i < _characterItems.Count; i++)
        {
            _characterItems[i].SetClickContent(_selectKey);
        }
    }

    /// <summary>
    /// The memory bar grows from 0 to 250 over 5 seconds while the key button is hidden; then the
    /// first target is shown, cells become clickable and the game bar grows from 0 to 600 over 10
    /// seconds. Reaching the end of that wait counts as a loss.
    /// </summary>
    private IEnumerator StartGame()
    {
        hintText.gameObject.SetActive(true);
        hintImage.gameObject.SetActive(false);
        hintText2.text = "请记住下面所有图案出现的位置";
        DOTween.To(() =>
        {
            return 0;
        }, x =>
        {
            memoryScheduleObj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, 15);
        }, 250, 5).SetEase(Ease.Linear);
        keyHintBtn.gameObject.SetActive(false);
        yield return new WaitForSeconds(5);
        keyHintBtn.gameObject.SetActive(true);
        hintText2.text = "请找出与提示板相同的图案";
        hintText.gameObject.SetActive(false);
        ChangeHintText();


        for (int i = 0; i < _characterItems.Count; i++)
        {
            _characterItems[i].SetClickStatus(true);
        }
        _gameScheduleTweener = DOTween.To(() =>
        {
            return 0;
        }, x =>
        {
            gameScheduleObj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, 50);
        }, 600, 10).SetEase(Ease.Linear);

        yield return new WaitForSeconds(10);
        ShowResult(false);
    }

    /// <summary>
    /// 显示结算界面
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private async Task ShowResult(bool result)
    {
        // The timer bar and the timeout coroutine are stopped first, so a round decided by clicks
        // is not failed again by the timeout; then all cells are frozen.
        _gameScheduleTweener.Kill(false);
        StopCoroutine("StartGame");
        for (int i = 0; i < _characterItems.Count; i++)
        {
            _characterItems[i].canClick = false;
        }

        reStartBtn.gameObject.SetActive(!result);
        nextLevelBtn.gameObject.SetActive(result);

        // The top score is updated before the title is built, so the title shows the new best.
        TopScore = Mathf.Max(score, TopScore);
        resultTitleText.text = (result ? "恭喜过关！！" : "很遗憾，失败了！") + "\n分数:" + score + " 最高分:" + TopScore;

        // Waits one second before opening a panel; callers do not await this task, so their code
        // goes on at once.
        await Task.Delay(1000);
        if (result)
        {
            uIAction.OpenLevelCompletePanel(InitLevel, result ? "下一关" : "重玩", (result ? "恭喜过关！！" : "很遗憾，失败了！") + "\n分数:" + score + " 最高分:" + TopScore, result);
            
            // CurrentLevel is advanced and wrapped right after the completion panel opens.
            CurrentLevel++;//开始改变关卡

            if (CurrentLevel >= levelConfig.LevelInfoDatas.Length)
            {
                CurrentLevel = 0;
            }
        }
        else
        {
            BVController.UI.OpenGameoverPanel("游戏结束");
        }

        if (result)
        {
            // The key reward is read from the level just advanced to, not from the one completed.
            HintKeyCount += levelConfig.LevelInfoDatas[CurrentLevel].PassGiveKeyCount;
        }
        else
        {
            // A loss sends the player back to the first level with zero score; hint keys are kept.
            CurrentLevel = 0;
            score = 0;
            scoreText.text = "0";
        }

    }

    private void SetHintKeyText()
    {
        // Shows keys held over the cost of one hint, for example 3/2.
        keyHintText.text = string.Format("{0}/{1}", _HintKeyCount, levelConfig.LevelInfoDatas[CurrentLevel].HintConsumeKeyCount);
    }

    /// <summary>
    /// Picks count distinct values from 0..total-1 by a partial Fisher-Yates draw; count must not
    /// exceed total. Example total 4, count 2: temp is [0,1,2,3]; drawing index 1 takes 1 and moves
    /// 3 into its slot, so the next draw is from [0,3,2].
    /// </summary>
    private List<int> GetRandomSequence(int total, int count)
    {
        //防止重复
        int[] temp = new int[total];//存储乱序数字的数组
        List<int> temp2 = new List<int>();
        for (int i = 0; i < total; i++)
        {
            temp[i] = i;
        }
        int end = total - 1;
        for (int i = 0; i < count; i++)
        {
            int num = UnityEngine.Random.Range(0, end + 1);//1.[0, end]的随机整数
            temp2.Add(temp[num]);//2.将随机产生的数组添加到数组中

            temp[num] = temp[end];//3.将上面随机数组,最后一个数字赋值给,刚刚取出的地方
            end--;//4.更新随机数范围
        }
        return temp2;
    }

    /// <summary>
    /// In-place Fisher-Yates shuffle: each step swaps the last unshuffled slot with a random slot
    /// at or before it.
    /// </summary>
    private void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 0)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T temp = list[k];
            list[k] = list[n];
            list[n] = temp;
        }
    }

}

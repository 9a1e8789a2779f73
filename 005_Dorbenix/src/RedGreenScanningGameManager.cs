/*
 * Runs a 180-second colour search game. Each level's category comes from landmarkIndex % 3: red,
 * green, or mixed backgrounds. InitLevel picks a target sprite, hides it in 1 to 5 item slots,
 * fills the rest with other sprites, and starts StartFinding. During that coroutine's 10-second
 * countdown each confirm tap adds one to findCount. A level counts as right only when findCount
 * equals targetCount; the category's accuracy text is then updated, a hint clip reports the
 * difference, and after 3 seconds the next level starts. Update decrements gameTime each second,
 * and GameResult shows per-category percentages when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class RedGreenScanningGameManager : MonoBehaviour
{
    /// <summary>
    /// Handed to BVController.GameCanvas in Start.
    /// </summary>
    public Canvas canvas;
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private UIAction _uiAction;
    [SerializeField]
    private AudioSource clipPlaySource;
    [SerializeField]
    private AudioSource clipHintSource;
    [SerializeField]
    private AudioClip failClip;
    [SerializeField]
    private AudioClip btnClip;
    [SerializeField]
    private AudioClip hintStartClip;
    [SerializeField]
    private AudioClip hintRightClip;
    [SerializeField]
    private AudioClip hintWrongClip;
    /// <summary>
    /// Indexed in StartFinding. Entries 0 to 2 are for finding 1 to 3 too few, and entries 3 to 5
    /// for 1 to 3 too many, so six entries are needed.
    /// </summary>
    [SerializeField]
    private AudioClip[] hintWrongCountClips;
    [SerializeField]
    private Button returnBtn;
    [SerializeField]
    private GameObject resultPanel;
    [SerializeField]
    private Text resultContext;
    [SerializeField]
    private Button resultBtn;
    [SerializeField]
    private Sprite[] targetSprites;
    [SerializeField]
    private Image[] targetImages;
    [SerializeField]
    private GameObject[] items;
    [SerializeField]
    private Button confirmBtn;
    [SerializeField]
    private Text hintText;
    [SerializeField]
    private GameObject findObj1;
    [SerializeField]
    private GameObject findObj2;
    [SerializeField]
    private Text countdownText;
    [SerializeField]
    private Text findText;
    [SerializeField]
    private Text redAccuracyText;
    [SerializeField]
    private Text greenAccuracyText;
    [SerializeField]
    private Text blendAccuracyText;
    /// <summary>
    /// Per-category counters. A TrainCount rises when a level of that category starts, and a
    /// RightCount when one ends with an exact count. The TrainCount is therefore at least 1 before
    /// its accuracy text divides by it.
    /// </summary>
    int redTrainCount = 0;
    int redRightCount = 0;
    int greenTrainCount = 0;
    int greenRightCount = 0;
    int blendTrainCount = 0;
    int blendRightCount = 0;
    /// <summary>
    /// Level counter whose value modulo 3 picks the category. InitGame does not reset it, so a
    /// replay continues the red, green, mixed cycle from where it stopped.
    /// </summary>
    int landmarkIndex = 0;
    int targetIndex;
    /// <summary>
    /// Decoy pool, rebuilt each level from targetSprites with that level's target removed.
    /// </summary>
    List<Sprite> spritesList = new List<Sprite>();
    /// <summary>
    /// Number of item slots holding the target, from 1 to 5.
    /// </summary>
    int targetCount;
    int _findCount;
    bool startFind;
    /// <summary>
    /// The setter also writes the count to findText, so each tap is shown at once.
    /// </summary>
    int findCount
    {
        get
        {
            return _findCount;
        }
        set
        {
            _findCount = value;
            findText.text = value.ToString()+"个";
        }
    }
    float _timer;
    /// <summary>
    /// Static, so every instance of this class shares it. It only gates the clock in Update.
    /// </summary>
    public static bool _start = false;
    int _gameTime;
    int gameTime
    {
        get
        {
            return _gameTime;
        }
        set
        {
            _gameTime = value;
            _uiAction.SetTimeText(value.ToString());
            timeText.text = value.ToString();
        }
    }
    private void Awake()
    {
        // GetComponentsInChildren also returns this object's own AudioSource. The inequality keeps
        // that one at music volume and sets all others to sound volume.
        GetComponent<AudioSource>().volume = _uiAction.sound_music;
        for (int i = 0; i < transform.GetComponentsInChildren<AudioSource>().Length; i++)
        {
            if (transform.GetComponentsInChildren<AudioSource>()[i] != GetComponent<AudioSource>())
            {
                transform.GetComponentsInChildren<AudioSource>()[i].volume = _uiAction.sound_sound;
            }
        }
        returnBtn.onClick.AddListener(delegate 
        {
            _uiAction.BackMainGame();
            Application.Quit();
        });
        resultBtn.onClick.AddListener(delegate
        {
            InitGame();
            // GameResult writes this label onto the button, so ReplayGame only runs after a game
            // over.
            if (resultBtn.transform.GetChild(0).GetComponent<Text>().text == "重玩")
            {
                _uiAction.ReplayGame();
                
            }
            resultPanel.SetActive(false);
        });
        confirmBtn.onClick.AddListener(OnConfirmBtnClick);
    }
    void Start()
    {
        InitGame();

        // InitGame runs first. Static state on SteroController and BVController is then set,
        // including the canvas.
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
            if (_timer >= 1)
            {
                _timer = 0;
                gameTime--;
                
                if (gameTime <= 0)
                {
                    _start = false;
                    GameResult(false);
                }
            }
        }


    }

    public void SetPauseStatus(bool isPause)
    {
        // Only the clock stops. A running StartFinding countdown keeps going.
        _start=!isPause;

    }
    void InitGame()
    {

        // Resets all counters, shows 0% for each category and restores 180 seconds before starting
        // the first level.
        _start = true;
        redTrainCount = 0;
        redRightCount = 0;
        greenTrainCount = 0;
        greenRightCount = 0;
        blendTrainCount = 0;
        blendRightCount = 0;
        redAccuracyText.text = string.Format("红色正确率：{0}%", 0);
        greenAccuracyText.text = string.Format("绿色正确率：{0}%", 0);
        blendAccuracyText.text = string.Format("红绿正确率：{0}%", 0);
        gameTime = 180;
        InitLevel();
    }

    void InitLevel()
    {
        
        PlayHintClip(hintStartClip);

        // Counts the level as a trial of its category before it is played. For example,
        // landmarkIndex 4 gives 1, which is green.
        int landType = landmarkIndex % 3;
        switch (landType)
        {
            case 0:
                redTrainCount += 1;
                break;
            case 1:
                greenTrainCount += 1;
                break;
            case 2:
                blendTrainCount += 1;
                break;
        }
        countdownText.gameObject.SetActive(false);
        findCount = 0;
        startFind = true;
        // ToList makes a new list, so removing the target leaves targetSprites untouched. At least
        // two sprites are needed, or the decoy pick finds an empty list.
        spritesList = targetSprites.ToList();
        Sprite targetSprite = spritesList[Random.Range(0, spritesList.Count)];
        spritesList.Remove(targetSprite);
        for (int i = 0; i < targetImages.Length; i++)
        {
            targetImages[i].sprite = targetSprite;
            targetImages[i].SetNativeSize();
        }
        // The integer Random.Range excludes its upper bound, so this gives 1 to 5.
        targetCount = Random.Range(1, 6);
        // Draws targetCount distinct slot numbers from 0 to 9. Each drawn number is removed so it
        // cannot repeat.
        List<int> landList = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        List<int> targetList = new List<int>();
        for (int i = 0; i < targetCount; i++)
        {
            int index = Random.Range(0, landList.Count);
            targetList.Add(landList[index]);
            landList.RemoveAt(index);
        }
        for (int i = 0; i < items.Length; i++)
        {
            landType = landmarkIndex % 3;
            switch (landType)
            {
                case 0:
                    items[i].GetComponent<Image>().color = Color.red;
                    break;
                case 1:
                    items[i].GetComponent<Image>().color = Color.green;
                    break;
                case 2:
                    // Mixed levels cycle backgrounds by slot: slot 0 is red, 1 green, 2 white, 3
                    // red again, and so on.
                    if (i % 3 == 0)
                    {
                        items[i].GetComponent<Image>().color = Color.red;
                    }
                    else if (i % 3 == 1)
                    {
                        items[i].GetComponent<Image>().color = Color.green;
                    }
                    else if (i % 3 == 2)
                    {
                        items[i].GetComponent<Image>().color = Color.white;
                    }
                    break;
            }
            if (targetList.Contains(i))
            {
                items[i].transform.GetChild(0).GetComponent<Image>().sprite = targetSprite;
            }
            else
            {
                // Decoys are drawn with replacement, so one decoy sprite can appear in several
                // slots.
                items[i].transform.GetChild(0).GetComponent<Image>().sprite = spritesList[Random.Range(0, spritesList.Count)];
            }
            items[i].transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        }
        findObj1.SetActive(true);
        findObj2.SetActive(false);
        Invoke("TimeOut", 10);
        CancelInvoke("TimeOut");
        startFind = true;
        // Started by name so GameResult can stop it with StopCoroutine("StartFinding").
        StartCoroutine("StartFinding");
    }
    /// <summary>
    /// Scores the current level the same way StartFinding does at the end of its countdown, then
    /// advances to the next level.
    /// </summary>
    void TimeOut()
    {
        switch (landmarkIndex % 3)
        {
            case 0:
                if (findCount == targetCount)
                {
                    redRightCount += 1;
                }
                // Rounds up. For example, 1 right out of 3 gives 33.3, shown as 34%.
                redAccuracyText.text = string.Format("红色正确率：{0}%", Mathf.CeilToInt((float)redRightCount / redTrainCount * 100)); ;
                break;
            case 1:
                if (findCount == targetCount)
                {
                    greenRightCount += 1;
                }
                greenAccuracyText.text = string.Format("绿色正确率：{0}%", Mathf.CeilToInt((float)greenRightCount / greenTrainCount * 100)); ;
                break;
            case 2:
                if (findCount == targetCount)
                {
                    blendRightCount += 1;
                }
                blendAccuracyText.text = string.Format("红绿正确率：{0}%", Mathf.CeilToInt((float)blendRightCount / blendTrainCount * 100)); ;
                break;
        }
        landmarkIndex++;
        InitLevel();
    }

    void OnConfirmBtnClick()
    {
        PlayClip(btnClip);

        // InitLevel sets startFind to true, so a tap normally just counts one find. When it is
        // false, a tap cancels TimeOut and starts the search coroutine instead.
        if (!startFind)
        {
            CancelInvoke("TimeOut");
            startFind = true;
            StartCoroutine("StartFinding");
            return;
        }
        findCount++;
    }
    /// <summary>
    /// Switches from findObj1 to findObj2, counts down 10 seconds while taps accumulate, then
    /// scores the level and gives feedback.
    /// </summary>
    IEnumerator StartFinding()
    {
        findObj1.SetActive(false);
        findObj2.SetActive(true);
        hintText.text = "每找到与视标相同图案点击一次屏幕";
        countdownText.gameObject.SetActive(true);
        for (int time = 10; time > 0; time--)
        {
            countdownText.text = "倒计时：" + time.ToString();
            yield return new WaitForSeconds(1);
        }
        countdownText.gameObject.SetActive(false);
        Debug.Log(findCount.ToString()+"/"+targetCount.ToString());
        switch (landmarkIndex % 3)
        {
            case 0:
                if (findCount == targetCount)
                {
                    redRightCount += 1;
                }
                redAccuracyText.text = string.Format("红色正确率：{0}%", Mathf.CeilToInt((float)redRightCount / redTrainCount * 100)); ;
                break;
            case 1:
                if (findCount == targetCount)
                {
                    greenRightCount += 1;
                }
                greenAccuracyText.text = string.Format("绿色正确率：{0}%", Mathf.CeilToInt((float)greenRightCount / greenTrainCount * 100)); ;
                break;
            case 2:
                if (findCount == targetCount)
                {
                    blendRightCount += 1;
                }
                blendAccuracyText.text = string.Format("红绿正确率：{0}%", Mathf.CeilToInt((float)blendRightCount / blendTrainCount * 100)); ;
                break;
        }
        // Turning off raycasts on the button image blocks taps during the 3-second feedback. They
        // are turned back on just before the next level.
        confirmBtn.GetComponent<Image>().raycastTarget = false;
        if (findCount == targetCount)
        {
            PlayHintClip(hintRightClip);
            
        }
        else
        {
            // For example, with 4 targets and 2 finds the difference is 2 and the target count is
            // larger, so the index is 1. With 1 target and 3 finds the index is 1 + 3 = 4.
            // Differences over 3 use the general wrong clip.
            if (Mathf.Abs(targetCount - findCount)>3)
            {
                PlayHintClip(hintWrongClip);
            }
            else
            {
                PlayHintClip(hintWrongCountClips[Mathf.Abs(targetCount - findCount) - 1+ ((targetCount>findCount)?0:3)]);
            }

        }

        yield return new WaitForSeconds(3);
        confirmBtn.GetComponent<Image>().raycastTarget = true;
        // Advances the category cycle. InitLevel then resets findCount and builds the next board.
        landmarkIndex++;
        InitLevel();
    }

    void GameResult(bool result)
    {
        // Stops the pending TimeOut and the search coroutine so no further level starts after the
        // result panel opens.
        CancelInvoke("TimeOut");
        StopCoroutine("StartFinding");
        _start = false;
        PlayClip(failClip);
        resultPanel.SetActive(true);
        _uiAction.OpenGameoverPanel("游戏结束");
        Debug.Log(redRightCount.ToString()+ "    " + redTrainCount.ToString());
        Debug.Log(greenRightCount.ToString() + "    " + greenTrainCount.ToString());
        Debug.Log(blendRightCount.ToString() + "    " + blendTrainCount.ToString());
        // A category with no trials shows 0% instead of dividing by zero. Other values are rounded
        // up. Red results are labelled right eye, green left eye, and mixed both eyes.
        resultContext.text = "游戏结束 \n"+
            string.Format("右眼：{0}% \n", Mathf.CeilToInt(redTrainCount == 0 ? 0 : ((float)redRightCount / redTrainCount * 100)))+
            string.Format("左眼：{0}%  \n", Mathf.CeilToInt(greenTrainCount == 0 ? 0 : ((float)greenRightCount / greenTrainCount * 100)))+
            string.Format("双眼：{0}%", Mathf.CeilToInt(blendTrainCount == 0 ? 0 : ((float)blendRightCount / blendTrainCount * 100)));
        resultBtn.transform.GetChild(0).GetComponent<Text>().text = "重玩";
    }

    /// <summary>
    /// Button and fail sounds use clipPlaySource, and hints use clipHintSource, so one never cuts
    /// the other off.
    /// </summary>
    void PlayClip(AudioClip clip)
    {
        clipPlaySource.clip = clip;
        clipPlaySource.Play();
    }

    void PlayHintClip(AudioClip clip)
    {
        clipHintSource.clip = clip;
        clipHintSource.Play();
    }

}

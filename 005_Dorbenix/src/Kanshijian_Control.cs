/*
 * Runs a clock-reading quiz round by round: each round shows three distinct clock sprites on the
 * time buttons, secretly picks one as the answer and writes its time as text. Sprite names are
 * expected to look like "hour-minute", and SplitTime turns the answer's name into a two-digit
 * "HH:mm" string, randomly shifting it into the afternoon. Kanshijian_TimeBtnClick buttons call
 * ChooseAnswer through the static ins reference with their own list index. The `answered` flag
 * blocks further clicks until the next BeginGame, which runs one second later. A wrong answer
 * costs a point, and falling below zero ends the game.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JALLERO.Stero;

public class Kanshijian_Control : MonoBehaviour
{
    public List<Sprite> timeTexList = new List<Sprite>();
    public List<Button> timeBtnList = new List<Button>();
    public Canvas canvas;
    public GameObject Float;
    public Text Message;
    public UIAction utiction;

    public AudioSource audioSource;
    public AudioSource soundSource;
    public AudioClip win;
    public AudioClip lose;

    public Button illustrateBtn;
    public Button backBtn;

    public Kanshijian_IllustrateWin illustrateWin;
    public Text illustrateTex;

    public Text showTime;
    public Text scoreTex;
    public Transform right;
    public Transform error;

    public GameObject[] pos;

    private List<int> numbers = new List<int>();

    /// <summary>
    /// Set in Awake so the time buttons can reach this controller from their own Start handlers.
    /// </summary>
    public static Kanshijian_Control ins;

    private int rightIndex;
    private int score;
    private bool answered;

    private void Awake()
    {
        ins = this;
        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    void Start()
    {
        soundSource.volume = utiction.sound_sound;
        audioSource.volume = utiction.sound_music;
        illustrateTex.text = "      这是款有趣的儿童类游戏。 \u00A0\u00A0\u00A0\u00A0\u00A0\u00A0你会看的懂钟表吗？现在就快来看看根据游戏中给的时间点来选择正确的时间钟表，看你能选对几题吧。";

        illustrateBtn.onClick.AddListener(() =>
        {
            illustrateWin.gameObject.SetActive(true);
        });

        backBtn.onClick.AddListener(() =>
        {
            utiction.BackMainGame();
        });

        // Each button's index is its position in timeBtnList, which is the same numbering
        // rightIndex and pos use.
        for (int n = 0; n < timeBtnList.Count; n++)
        {
            timeBtnList[n].GetComponent<Kanshijian_TimeBtnClick>().SetIndex(n);
        }

        scoreTex.text = score.ToString();
        utiction.SetScoreText(score.ToString());
        BeginGame();
    }

    public void BeginGame()
    {
        answered = false;
        right.gameObject.SetActive(false);
        error.gameObject.SetActive(false);
        Float.SetActive(false);
        illustrateWin.gameObject.SetActive(false);
        GetRandomvalue();
        // 获得答案
        rightIndex = UnityEngine.Random.Range(0, 3);
        // Only the first three buttons receive sprites, so timeBtnList needs at least three
        // entries.
        for (int i = 0; i < numbers.Count; i++)
        {
            timeBtnList[i].GetComponent<Image>().sprite = timeTexList[numbers[i]];
            timeBtnList[i].GetComponent<SteroUI>().UpdateSprite();
        }
        showTime.text = SplitTime();

    }

    public void SetScore()
    {
        scoreTex.text = score.ToString();
        utiction.SetScoreText(score.ToString());
    }

    public string SplitTime()
    {
        string name = timeTexList[numbers[rightIndex]].name;

        string[] timeArr = name.Split('-');
        // About half the time, a morning name becomes its afternoon form: "3-15" gives "15:15", or
        // "03:15" if no shift is applied.
        bool is12 = UnityEngine.Random.value > 0.5;
        // A name with no '-' is returned unchanged, without padding.
        if (timeArr.Length > 1)
        {
            string tempTimeString = timeArr[0];
            if (is12)
            {
                int fullHour = int.Parse(timeArr[0]);
                fullHour += 12;
                // With a shift, 12 or more wraps to 0: "12-30" gives 24, which becomes "00:30".
                tempTimeString = (fullHour >= 24 ? 0 : fullHour).ToString();
            }
            tempTimeString = tempTimeString.PadLeft(2, '0');
            string minuter = timeArr[1];
            name = tempTimeString + ":" + minuter;
        }

        return name;
    }

    public void ChooseAnswer(int chooseIndex)
    {
        if (answered)
        {
            return;
        }
        answered = true;
        if (chooseIndex == rightIndex)
        {
            right.SetParent(pos[chooseIndex].transform);
            right.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-8, 6, 0);
            right.gameObject.SetActive(true);
            error.gameObject.SetActive(false);
            score++;
            soundSource.PlayOneShot(win);
            StartCoroutine(WaitBegin(true));
            SetScore();
        }
        else
        {
            error.SetParent(pos[chooseIndex].transform);
            error.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            error.gameObject.SetActive(true);
            right.gameObject.SetActive(false);
            soundSource.PlayOneShot(lose);
            score -= 1;
            // The displayed score is left at 0 rather than shown as negative. For example, a score
            // of 0 drops to -1, the text still reads 0, and WaitBegin opens the game-over panel.
            if (score >= 0)
            {
                SetScore();
            }
            StartCoroutine(WaitBegin(false));
        }
    }

    IEnumerator WaitBegin(bool isWIN)
    {
        // The one-second delay keeps the right or wrong marker visible before BeginGame hides it.
        // Clicks stay blocked because `answered` is still true.
        yield return new WaitForSeconds(1);
        if (isWIN == false)
        {
            if (score < 0)
            {
                utiction.OpenGameoverPanel("游戏结束");
            }
            else
            {
                BeginGame();
            }
        }
        else
        {
            BeginGame();
        }
    }

    #region getTime

    public void GetRandomvalue()
    {
        numbers.Clear();
        // This only ends once three distinct indices are drawn, so timeTexList must hold at least
        // three sprites.
        while (numbers.Count < 3)
        {
            int val = UnityEngine.Random.Range(0, timeTexList.Count);
            if (numbers.Contains(val) == false)
            {
                numbers.Add(val);
            }
        }
    }
    #endregion
}

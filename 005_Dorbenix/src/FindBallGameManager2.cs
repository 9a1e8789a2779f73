/*
 * Runs a cup-shuffle guessing game. GameStart hides a ball under a random cup, lowers the cups,
 * and swaps the ball's cup with others a number of times that grows with _difficulty, then enables
 * clicking. OnCupClick accepts one click, lifts the chosen cup and passes the outcome to
 * ShowResult, which updates the score and stored best, then either offers the next level through
 * uiAction or opens the game-over panel. Both async methods are started without awaiting and
 * continue after each Task.Delay.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

//视差游戏2：寻找裝有球的杯子
public class FindBallGameManager2 : MonoBehaviour
{
    //实际机器的主画布
    public Canvas canvas01;
    
    [SerializeField] private GameObject[] cupObjs;
    [SerializeField] private GameObject ballObj;

    [SerializeField] private Text resultTitleText;
    [SerializeField] private Button resultBtn;
    [SerializeField] private GameObject resultPanel;

    [SerializeField] private UIAction uiAction;
    
    [SerializeField] private Button returnBtn;

    [SerializeField] private Text scoreText;

    [SerializeField] private AudioSource failSound;

    [SerializeField] private Text levelText;
    
    private int _difficulty;

    /// <summary>
    /// _ballIndex stays the cup holding the ball: swapping moves that cup object along with the
    /// ball, so the index never changes during a round.
    /// </summary>
    private int _ballIndex;

    private bool _ballCanClick;

    private int TopScore
    {
        get => PlayerPrefs.GetInt("FindBall_TopScore");
        set => PlayerPrefs.SetInt("FindBall_TopScore", value);
    }


    private int _score;

    private int Score
    {
        get => _score;
        set
        {
            _score = value;
            scoreText.text = _score.ToString();
        }
    }

    private void Awake()
    {
        returnBtn.onClick.AddListener(() => { uiAction.BackMainGame(); });
        for (int i = 0; i < cupObjs.Length; i++)
        {
            // Copying i gives each listener its own index; capturing the for-loop variable
            // directly would share one value.
            int index = i;
            cupObjs[i].GetComponent<Button>().onClick.AddListener(() => { OnCupClick(index); });
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<AudioSource>().volume = uiAction.sound_music;
        var aus = GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < aus.Length; i++)
        {
            // The AudioSource on this object takes the music volume, and every other one below it
            // takes the sound volume.
            if(aus[i] != GetComponent<AudioSource>())
                aus[i].volume = uiAction.sound_sound;
        }
        Score = 0;
        // Not awaited, so the stero setup below runs during the first 2-second wait.
        GameStart(1000);
        
        //初始化实际机器参数
        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.GameCanvas = canvas01;
        BVController.ChangeTreatToCurrent();
    }

    private async Task GameStart(int delayTime = 0)
    {
        levelText.text = $"第{_difficulty + 1}关";
        uiAction.SetTitleAndValue3("关卡:",(_difficulty + 1).ToString(),2);
        _ballIndex = Random.Range(0, cupObjs.Length);
        ballObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(cupObjs[_ballIndex].GetComponent<RectTransform>().anchoredPosition3D.x, 31, 0);
        for (int i = 0; i < cupObjs.Length; i++)
        {
            // Duration 0 lifts every cup at once, showing the ball at y 31 under its cup before
            // the cups drop to 48.
            cupObjs[i].GetComponent<RectTransform>().DOAnchorPosY(90, 0);
        }

        await Task.Delay(1000 + delayTime);
        for (int i = 0; i < cupObjs.Length; i++)
        {
            cupObjs[i].GetComponent<RectTransform>().DOAnchorPosY(48, 0.5f);
        }

        await Task.Delay(800);
        for (int i = 0; i < GetChangeCountForDifficulty(); i++)
        {
            List<int> copyList = new List<int>();
            for (int j = 0; j < cupObjs.Length; j++)
            {
                if (j != _ballIndex) copyList.Add(j);
            }

            // The partner is any cup other than the ball's, so each swap moves the ball.
            int exchangeIndex = copyList[Random.Range(0, copyList.Count)];

            var xPosA = cupObjs[_ballIndex].GetComponent<RectTransform>().anchoredPosition.x;
            var xPosB = cupObjs[exchangeIndex].GetComponent<RectTransform>().anchoredPosition.x;
            ballObj.GetComponent<RectTransform>().DOAnchorPosX(xPosB, GetChangeSpeedForDifficulty());
            cupObjs[_ballIndex].GetComponent<RectTransform>().DOAnchorPosX(xPosB, GetChangeSpeedForDifficulty());
            cupObjs[exchangeIndex].GetComponent<RectTransform>().DOAnchorPosX(xPosA, GetChangeSpeedForDifficulty());
            cupObjs[exchangeIndex].GetComponent<AudioSource>().Play();
            // Waiting the tween duration keeps swaps from overlapping: difficulty 0 makes one 1 s
            // swap, and difficulty 3 makes four swaps of 0.7 s each.
            await Task.Delay(Mathf.FloorToInt(GetChangeSpeedForDifficulty() * 1000));
        }
        _ballCanClick = true;
    }

    private void OnCupClick(int index)
    {
        // Clearing the flag first lets only the first click of a round count.
        if (!_ballCanClick) return;
        _ballCanClick = false;
        if (_ballIndex == index)
        {
            ballObj.GetComponent<AudioSource>().Play();
        }
        else
        {
            failSound.Play();
        }
        cupObjs[index].GetComponent<RectTransform>().DOAnchorPosY(130, 0.5f);
        ShowResult(_ballIndex == index);
    }

    private async Task ShowResult(bool result)
    {
        await Task.Delay(1200);
        if (result)
        {
            Score++;
            uiAction.SetScoreText(Score.ToString());
        }

        // TopScore is saved on every result, whether the round was won or lost.
        TopScore = Mathf.Max(Score, TopScore);
        if (result)
        {
            string content = $"{(result ? "恭喜闯关成功，挑战更高难度吧！" : "很遗憾，闯关失败，再试一次吧！")}\n分数:{Score} 最高分:{TopScore}";
            // The continue callback raises _difficulty, hides resultPanel and starts a new round
            // with no extra opening delay.
            uiAction.OpenLevelCompletePanel(() => {
            
                if (result)
                {
                    _difficulty++;
                }
                else if (_difficulty > 0 && !result)
                {
                    uiAction.ReplayGame();
                }
                resultPanel.SetActive(false);
                GameStart();
            },result?"提高难度":"重玩",content);
        }
        else
        {
            uiAction.OpenGameoverPanel("游戏结束");
        }
    }

    private int GetChangeCountForDifficulty()
    {
        return 1 + _difficulty;
    }

    private float GetChangeSpeedForDifficulty()
    {
        // Swap time falls 0.1 s per level from 1 s and is clamped at 0.1 s from difficulty 9
        // onward.
        return  Mathf.Clamp(1.0f - _difficulty * 0.1f, 0.1f, 1.0f);
    }
}

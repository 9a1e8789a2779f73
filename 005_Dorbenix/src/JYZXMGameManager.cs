/*
 * Runs a memory game: animals pop up one after another, then the player must click their buttons
 * in the same order. StartGame picks the animals and starts StartShowMao, which plays each pop-up
 * through MoveToTargetCoroutine and then allows clicks by setting isStartFind. OnClickFindMao
 * checks each click against curFindIndexList and, after the last click, schedules GameOver, whose
 * panel calls StartGame again. curLevel and curScore carry over between rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JYZXMGameManager : MonoBehaviour
{
    public Canvas canvas;

    public List<Button> maoParentBtnList;
    public List<Transform> maoTransList;

    public Text timeText;
    private int curTime;

    public Text scoreText;

    private int curScore;
    private int curLevel;
    private int curLevelCount;


    private int HighScore
    {
        //PlayerPrefs方式
        get
        {
            return PlayerPrefs.GetInt("JiYiZhaoXiaoMaoHighScore", 0);
        }
        set
        {
            PlayerPrefs.SetInt("JiYiZhaoXiaoMaoHighScore", value);
        }
    }

    public GameObject hintObj;
    public Text hintText;

    public GameObject gameOverPanel;
    public GameObject[] gameOverTitle;
    public Text gameOverCountextText;
    public Text gameOverBtnText;

    public AudioSource bgmSource;
    public AudioSource onClickSource;
    public AudioSource cuoWuSource;

    public UIAction iAction;

    private List<int> curFindIndexList;

    private bool isStartFind;
    private int curFindIndex;

    private bool isWin = false;

    private void Awake()
    {
    }

    void Start()
    {
        isStartFind = false;

        bgmSource.volume = iAction.sound_music;
        onClickSource.volume = iAction.sound_sound;
        cuoWuSource.volume = iAction.sound_sound;

        curFindIndexList = new List<int>();
        for (int i = 0; i < maoParentBtnList.Count; i++)
        {
            // Copies i so each listener keeps its own index. Without the copy, every lambda would
            // share the one loop variable and see its final value.
            int index = i;
            maoParentBtnList[i].onClick.AddListener(() =>
            {
                OnClickFindMao(index);
            });
        }
        BVController.StartTime();

        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        StartGame();
    }

    public void StartGame()
    {
        bgmSource.Play();
        isWin = true;
        isStartFind = false;

        curFindIndex = 0;
        curFindIndexList.Clear();
        //设置隐藏
        List<int> normalVList = new List<int>();
        //先隐藏
        for (int i = 0; i < maoParentBtnList.Count; i++)
        {
            var oldTrans = maoTransList[i].GetComponent<RectTransform>().anchoredPosition3D;
            maoTransList[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(oldTrans.x, -160, oldTrans.z);
            normalVList.Add(i);
            maoTransList[i].gameObject.SetActive(false);
        }

        //随机生成key数组
        int maxCount = Mathf.Min(curLevel + 1, maoParentBtnList.Count);
        // Draws curLevel + 1 distinct indices without replacement, capped at the button count. At
        // curLevel 0 one animal is shown, and at curLevel 2 three are shown, in the order drawn.
        for (int i = 0; i < maxCount; i++)
        {
            int v = UnityEngine.Random.Range(0, normalVList.Count);
            curFindIndexList.Add(normalVList[v]);
            normalVList.RemoveAt(v);
        }

        StartCoroutine("StartShowMao");
    }

    IEnumerator StartShowMao()
    {
        // Each pop-up finishes before the next one starts, because the nested coroutine is
        // yielded.
        for (int i = 0; i < curFindIndexList.Count; i++)
        {
            //显示key对应的物体
            yield return StartCoroutine(MoveToTargetCoroutine(maoTransList[curFindIndexList[i]], true, true));
        }
        hintObj.SetActive(true);
        hintText.text = "可以开始找藏起来的小动物啦~";
        yield return new WaitForSeconds(1f);
        hintObj.SetActive(false);

        isStartFind = true;
    }

    /// <summary>
    /// 开始移动的协程
    /// </summary>
    private IEnumerator MoveToTargetCoroutine(Transform trans, bool isUp, bool isAutoDown)
    {
        trans.gameObject.SetActive(true);
        // 记录初始位置和目标位置
        Vector3 startPosition = trans.GetComponent<RectTransform>().anchoredPosition3D;
        // The animal moves 140 UI units up or down. elapsedTime grows three times as fast as real
        // time, so the slide takes about a third of a second, and the last step may stop just
        // short of the target.
        Vector3 targetPosition = startPosition + Vector3.up * (isUp ? 140 : -140);
        // 设置移动时间和速度
        float elapsedTime = 0f;
        // 使用垂直移动
        // 执行移动过程
        while (elapsedTime < 1f)
        {
            // 通过插值计算当前位置
            trans.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(startPosition, targetPosition, elapsedTime);
            // 更新已经过去的时间
            elapsedTime += Time.deltaTime * 3;
            yield return new WaitForFixedUpdate();
        }

        if (isAutoDown)
        {
            //等待一定时间自动移动回去
            float delayTime = 1.6f;
            // Above level 5 the pause shrinks by at least 1 second. For example, curTime 0 gives
            // Max(-0.5, 1) = 1, which leaves a 0.6 second pause.
            if (curLevel > 5)
            {
                //越来越快
                delayTime -= Mathf.Max((curTime - 5) / 10f, 1);
            }
            yield return new WaitForSeconds(delayTime);
            // Animals shown for memorising snap back down, clicked ones stay at the raised spot,
            // and both kinds are then hidden.
            trans.GetComponent<RectTransform>().anchoredPosition3D = startPosition;
        }
        else
        {
            //等待一定时间
            yield return new WaitForSeconds(0.5f);
            trans.GetComponent<RectTransform>().anchoredPosition3D = targetPosition;
        }
        trans.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击猫
    /// </summary>
    /// <param name="index"></param>
    void OnClickFindMao(int index)
    {
        if (!isStartFind)
        {
            //不能操作
            return;
        }
        if (curFindIndexList[curFindIndex] == index)
        {
            //当前猫是对的
            onClickSource.Play();

            SetScore(1);

            StartCoroutine(MoveToTargetCoroutine(maoTransList[index], true, false));
        }
        else
        {
            //当前猫是错的
            isWin = false;
            cuoWuSource.Play();
            SetScore(-1);

            hintObj.SetActive(true);
            hintText.text = "啊哦，记错了，继续找下一个吧~";
            Invoke("HindHintObj", 0.6f);
        }
        // Each click, right or wrong, uses up one slot. A round therefore ends after as many
        // clicks as animals shown, and a single wrong click makes it a loss.
        curFindIndex++;
        if (curFindIndex >= curFindIndexList.Count)
        {
            //结束了
            isStartFind = false;
            Invoke("GameOver", 1f);
        }
    }

    private void SetScore(int score)
    {
        curScore += score;
        // The score is floored at 0, so a miss at 0 costs nothing.
        if (curScore < 0)
        {
            curScore = 0;
        }
        scoreText.text = curScore.ToString();
        iAction.SetScoreText(curScore.ToString());
    }

    private void HindHintObj()
    {
        hintObj.SetActive(false);
    }

    public void GameOver()
    {
        bgmSource.Stop();
        if (curScore > HighScore)
        {
            HighScore = curScore;
        }

        if (isWin)
        {
            // Every third win raises curLevel by one, which adds one more animal to later rounds.
            // Losses don't reset this count.
            curLevelCount++;
            if (curLevelCount >= 3)
            {
                curLevelCount = 0;
                curLevel++;
            }
            gameOverTitle[0].SetActive(true);
            gameOverTitle[1].SetActive(false);
            gameOverCountextText.text = string.Format("闯关成功 \n 本次得分：{0} \n 最高得分：{1}", curScore, HighScore);
            gameOverBtnText.text = "下一关";
        }
        else
        {
            gameOverTitle[0].SetActive(false);
            gameOverTitle[1].SetActive(true);
            gameOverCountextText.text = string.Format("闯关失败 \n 本次得分：{0} \n 最高得分：{1}", curScore, HighScore);
            gameOverBtnText.text = "再来一次";
        }

        // StartGame is passed as the panel's callback, so the panel starts the next or repeated
        // round.
        iAction.OpenLevelCompletePanel(StartGame, isWin ? "下一关" : "再来一次", isWin ? string.Format("闯关成功 \n 本次得分：{0} \n 最高得分：{1}", curScore, HighScore) : string.Format("闯关失败 \n 本次得分：{0} \n 最高得分：{1}", curScore, HighScore), isWin);
    }
}

/*
 * Runs a timed clicking round: items appear at random spots, and clicking one plays the brush
 * animation on it and adds its score, which may be negative. StartGame resets time and target,
 * clears old items, and starts both the StartCreateXiJu spawner and the once-per-second DaoJiShi
 * countdown. GameOver, reached when time runs out or the target is met, stops both. The brush,
 * every item and each score popup get a SteroUI set up through BVController, using one offset
 * shared across the round.
 */
using System.Collections;
using System.Collections.Generic;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class YCBWZGameManager : MonoBehaviour
{
    public Canvas canvas;

    //刷子
    public Transform yaShuaTrans;
    //喂小猪
    private int curLevel;
    private float minX = -530;
    private float maxX = 530;
    private float minY = -400;
    private float maxY = 240;
    public Transform parentTrans;
    public GameObject[] xiJuPrefabs;
    public GameObject[] paoPaoPrefabs;
    public GameObject textScorePrefabs;

    public Text timeText;
    public Text scoreText;
    public Text targetText;

    private int curTime;
    private int curScore;
    private int targetScore;

    public AudioSource bgmAudioSource;
    public AudioSource clickAudioSource;
    public AudioSource shuaYaAudioSource;
    public AudioSource shuaPaoPaoAudioSource;

    //游戏结束
    public GameObject gameOverPanel;
    public GameObject[] gameOverTitle;
    public Text gameContextText;
    public Text gameOverBtnText;

    public UIAction iAction;

    private float offset = 0;

    void Start()
    {
        // curLevel starts at 1, so the first round already offers one prefab of each kind.
        curLevel = 1;

        bgmAudioSource.volume = iAction.sound_music;
        clickAudioSource.volume = iAction.sound_sound;
        shuaYaAudioSource.volume = iAction.sound_sound;
        shuaPaoPaoAudioSource.volume = iAction.sound_sound;

        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        StartGame();
}

public void StartGame()
    {
        bgmAudioSource.Play();
        gameOverPanel.SetActive(false);
        // Level 1 gives 90 seconds and a target of 30, and each further level adds 30 seconds and
        // 20 points.
        curTime = 60 + curLevel * 30;
        curScore = 0;
        targetScore = 10 + curLevel * 20;
        timeText.text = curTime.ToString();
        scoreText.text = curScore.ToString();

        targetText.text = targetScore.ToString();

        iAction.SetTimeText(curTime.ToString());
        iAction.SetScoreText(curScore.ToString());
        iAction.SetTitleAndValue3("目标：", targetScore.ToString(), 2);
        //清空
        for (int i = 0; i < parentTrans.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during this
            // loop and every old item is removed.
            Destroy(parentTrans.GetChild(i).gameObject);
        }
        // The coroutine is started by name so that GameOver can stop it with
        // StopCoroutine(string).
        StartCoroutine("StartCreateXiJu");
        InvokeRepeating("DaoJiShi", 1.0f, 1.0f);
    }

    IEnumerator StartCreateXiJu()
    {
        offset = BVController.GenerateSteroOffset() + 8;

        SteroUI yaShuaStero = yaShuaTrans.GetChild(0).GetComponent<SteroUI>();
        yaShuaStero.steroObjectType = SteroObjectType.Object;
        yaShuaStero.steroOffset = offset;
        yaShuaStero.steroSideSimul = SteroSide.Converge;

        BVController.SetTreatDataOne(yaShuaStero);

        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 2.0f));

            // This check after each wait stops spawning once time is out.
            if (curTime <= 0)
                break;

            int randomIndex;
            GameObject itemObj;
            // One spawn in three is a paoPao item and the rest are xiJu. Only the first curLevel
            // prefabs of either array are used; level 2, for example, picks from the first two.
            if (UnityEngine.Random.Range(0, 3) < 1)
            {
                randomIndex = UnityEngine.Random.Range(0, Mathf.Min(curLevel, paoPaoPrefabs.Length));
                itemObj = Instantiate(paoPaoPrefabs[randomIndex], parentTrans);
            }
            else
            {
                randomIndex = UnityEngine.Random.Range(0, Mathf.Min(curLevel, xiJuPrefabs.Length));
                itemObj = Instantiate(xiJuPrefabs[randomIndex], parentTrans);
            }
            // The random position falls inside x -530..530 and y -400..240 in parentTrans local
            // units.
            itemObj.transform.localPosition = new Vector3(
                UnityEngine.Random.Range(minX , maxX),
                UnityEngine.Random.Range(minY, maxY), 0);

            itemObj.SetActive(true);
            itemObj.GetComponent<YCBWZGameItem>().StartAni();
            itemObj.GetComponent<Button>().onClick.RemoveAllListeners();
            // Each loop pass declares its own itemObj, so each button's lambda reports the item it
            // belongs to.
            itemObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickXiJu(itemObj);
            });

            SteroUI itemStero = BVController.CreateUI(itemObj);
            itemStero.steroObjectType = SteroObjectType.Object;
            itemStero.steroOffset = offset;
            itemStero.steroSideSimul = BVController.GenerateSteroSide();

            BVController.SetTreatDataOne(itemStero);
        }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    private void DaoJiShi()
    {
        curTime--;
        iAction.SetTimeText(curTime.ToString());
        timeText.text = curTime.ToString();
        //游戏结束
        if (curTime <= 0)
        {
            // GameOver cancels this repeating call, so the countdown stops at 0.
            GameOver();
        }
    }

    /// <summary>
    /// 计分
    /// </summary>
    /// <param name="score"></param>
    private void ScoreText(int score)
    {
        curScore += score;
        iAction.SetScoreText(curScore.ToString());
        scoreText.text = curScore.ToString();
        if (curScore >= targetScore)
        {
            // Reaching the target ends the round early as a win.
            GameOver();
        }
    }

    /// <summary>
    /// 点击屎物
    /// </summary>
    /// <param name="obj"></param>
    void OnClickXiJu(GameObject obj)
    {
        // Clicks are ignored while the brush is active; YCBWZYaShuaMove deactivates it when its
        // animation ends.
        if (yaShuaTrans.gameObject.activeInHierarchy)
        {
            return;
        }
        if (obj.GetComponent<YCBWZGameItem>().score > 0)
        {
            shuaYaAudioSource.Play();
        }
        else
        {
            shuaPaoPaoAudioSource.Play();
        }

        yaShuaTrans.gameObject.SetActive(true);
        // The brush is placed 150 units below the item before StartAni records that spot as its
        // resting position.
        yaShuaTrans.transform.localPosition = obj.transform.localPosition + Vector3.down * 150;
        yaShuaTrans.GetComponent<YCBWZYaShuaMove>().StartAni();

        int score = obj.GetComponent<YCBWZGameItem>().score;

        ScoreText(score);
        // The popup is placed on the item's grandparent, outside parentTrans, so StartGame's
        // clearing loop doesn't reach it. It appears 50 units right and 100 units up and is
        // destroyed after half a second.
        GameObject textScore = Instantiate(textScorePrefabs, obj.transform.parent.parent);
        textScore.transform.localPosition = obj.transform.localPosition + new Vector3(50, 100);
        textScore.transform.localScale = Vector3.one;
        textScore.gameObject.SetActive(true);
        if (score > 0)
        {
            textScore.GetComponent<Text>().text = "+" + score + "分";
            textScore.GetComponent<Text>().color = Color.green;
        }
        else
        {
            textScore.GetComponent<Text>().text = score + "分";
            textScore.GetComponent<Text>().color = Color.red;
        }

        SteroUI textStero = BVController.CreateUI(textScore);
        textStero.steroObjectType = SteroObjectType.Object;
        textStero.steroLayer = SteroLayer.Left;
        textStero.steroOffset = offset;
        textStero.steroSideSimul = SteroSide.Left;

        BVController.SetTreatDataOne(textStero);

        Destroy(textScore, 0.5f);
        obj.GetComponent<YCBWZGameItem>().DestroyItem();
    }

    private void GameOver()
    {
        bgmAudioSource.Stop();
        StopCoroutine("StartCreateXiJu");
        CancelInvoke("DaoJiShi");
        if (curScore >= targetScore)
        {
            // Only a win raises curLevel and opens the level-complete panel, which calls StartGame
            // for a harder round. A loss opens BVController's game-over panel instead.
            curLevel += 1;
            gameOverTitle[0].SetActive(true);
            gameOverTitle[1].SetActive(false);
            gameOverBtnText.text = "下一关";
            gameContextText.text = "恭喜过关\n下一关难度会增加哦！继续游戏吧！";

            iAction.OpenLevelCompletePanel(StartGame, "下一关", "恭喜过关\n下一关难度会增加哦！继续游戏吧！", true);
        }
        else
        {
            gameOverTitle[0].SetActive(false);
            gameOverTitle[1].SetActive(true);
            gameOverBtnText.text = "再来一次";
            gameContextText.text = "你的得分：" + curScore .ToString() + "分\n目标分数：" + targetScore.ToString() + "分";
            BVController.UI.OpenGameoverPanel("游戏结束");
        }
    }
}

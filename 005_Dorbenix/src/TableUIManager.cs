/*
 * Counts goals for the player and the computer and shows whose turn it is; each goal goes to the
 * side named by the last ShowTip call. The match ends when the two tallies together reach 15. The
 * player wins only with strictly more goals, so a tie counts as a loss.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 速扬五
/// </summary>
public class TableUIManager : UIAction
{
    public static TableUIManager Ins;


    public GameObject hintObj;
    public Text hintText;

    public Text jinQiuText;
    public Text aiJinQiuText;

    public GameObject gameOverPanel;
    public GameObject[] gameOverTitle;
    public Text gameContextText;

    public AudioSource clickSound;
    public AudioSource zhuangJiSound;
    public AudioSource qiuJinDongSound;
    public AudioClip zhuangJiClip;

    private int score = 0;
    private int aiScore = 0;

    public bool isMeHuiHe = false;

    private void Awake()
    {
        Ins = this;
        // base.Init runs the UIAction setup; the unqualified Init in Start is this class's own
        // method, which resets the turn and the tallies.
        base.Init();
    }
    // Use this for initialization
    void Start()
    {
        clickSound.volume = sound_sound;
        zhuangJiSound.volume = sound_sound;
        qiuJinDongSound.volume = sound_sound;
        Init();
    }

    void Init()
    {
        ShowTip(true);
        SetJinQiuText(false, true);
    }

    /// <summary>
    /// 打开回合提示
    /// </summary>
    /// <param name="isMe"></param>
    public void ShowTip(bool isMe)
    {
        isMeHuiHe = isMe;
        hintText.text = isMe ? "你的回合" : "电脑回合";
    }

    /// <summary>
    /// 设置进球分
    /// </summary>
    /// <param name="isAudio"></param>
    /// <param name="isInit"></param>
    public void SetJinQiuText(bool isAudio =true,bool isInit = false)
    {
        if(isAudio)
        qiuJinDongSound.Play();
        if (isMeHuiHe)
        {
            score++;

        }
        else
        {
            aiScore++;
        }
        // The reset runs after the increment, so an init call leaves both tallies at 0 whatever
        // the turn.
        if (isInit)
        {
            score = 0;
            aiScore = 0;
        }
        jinQiuText.text = "自己：" + score.ToString();
        aiJinQiuText.text = "电脑：" + aiScore.ToString();

        if(aiScore + score >= 15)
        {
            GameOver(score > aiScore);
        }
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    public void OnClickReStart()
    {
        ReplayGame();
        Init();
        GameLayer.Ins.ReStartGame();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver(bool isWin)
    {
        gameOverTitle[0].SetActive(isWin);
        gameOverTitle[1].SetActive(!isWin);
        string str;
        if (isWin)
        {
            str = "恭喜你，你赢了！";
        }
        else
        {
            str = "很遗憾，你输了！";
        }
        // Appends to the text already there rather than replacing it.
        gameContextText.text += string.Format("{0}\n我方进球：{1}\n电脑进球：{2}", str, score, aiScore);
        OpenGameoverPanel("游戏结束");
    }
}

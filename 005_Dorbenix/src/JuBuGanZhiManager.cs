/*
 * Runs a 60-second naming quiz. Each round shows one random picture from tableTransform under one
 * random mask from maskBgList. The buttons are labelled with that picture's sprite name plus
 * distinct names of other pictures. A click is accepted once per round: a right answer adds a
 * point and reveals the picture, a wrong one takes a point away, and RandomCaiContext starts the
 * next round after a short delay. Meanwhile saoMioaRect follows the pointer inside a margin, and
 * UpdateTime counts down to GameOver, which saves the high score in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JuBuGanZhiManager : MonoBehaviour
{
    public Transform tableTransform;
    public GameObject[] maskBgList;
    private int curGameTime;

    public RectTransform saoMioaRect;
    public Button[] selectBtns;

    public Text gameTimeText;
    public Text gameScoreText;

    private int socre;

    private int scoreHigh
    {
        get { return PlayerPrefs.GetInt("JuBuGanZhiScoreHigh", 0); }
        set { PlayerPrefs.SetInt("JuBuGanZhiScoreHigh", value); }
    }
    public GameObject hintGamePanel;
    private string targetName;

    public AudioSource bgmAudioSource;
    public AudioSource clickAudioSource;
    public AudioSource clickCuoSource;

    //游戏结束弹窗
    public GameObject gameOverPanel;
    public UIAction iAction;
    public Text gameContextText;
    public Text gameOverBtnText;

    public Canvas canvas;

    private void Awake()
    {
    }

    bool isCanClick;
    void Start()
    {
        //初始化相关的声音设置
        bgmAudioSource.volume = iAction.sound_music;
        clickAudioSource.volume = iAction.sound_sound;
        clickCuoSource.volume = iAction.sound_sound;

        isCanClick = false;
        for (int i = 0; i < selectBtns.Length; i++)
        {
            // The index is copied on each pass so every listener passes its own button index
            // rather than the final loop value.
            int index = i;
            selectBtns[i].GetComponent<Button>().onClick.AddListener(() => { OnClickItem(index); });
        }

        // Half the screen size minus 60 on each axis; for example, 1920×1080 gives (900, 480).
        // Update keeps saoMioaRect's anchored position within plus or minus these values.
        wallV2 = new Vector2(Screen.width / 2f, Screen.height / 2f) - Vector2.one * 60;
        Debug.Log($"wallV2 : {wallV2}"); 
        StartGame();

        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }

    public void StartGame()
    {
        bgmAudioSource.Play();
        curGameTime = 60;
        socre = 0;
        gameScoreText.text = socre.ToString();
        iAction.SetScoreText(socre.ToString());
        CancelInvoke("UpdateTime");
        // Cancelling first stops repeated starts from stacking countdowns; the tick at delay 0
        // shows 60 at once.
        InvokeRepeating("UpdateTime", 0, 1);

        gameOverPanel.SetActive(false);
        isCanMove = true;
        for (int i = 0; i < selectBtns.Length; i++)
        {
            selectBtns[i].gameObject.SetActive(true);
        }

        RandomCaiContext();
    }


    void RandomCaiContext()
    {
        isCanClick = true;
        hintGamePanel.SetActive(false);
        int maskBgIndex = UnityEngine.Random.Range(0, maskBgList.Length);
        for (int i = 0; i < maskBgList.Length; i++)
        {
            maskBgList[i].SetActive(i == maskBgIndex);
        }

        List<string> cloneNameList = new List<string>();
        // Only one picture stays active, and its sprite name becomes the answer.
        int curCaiIndex = UnityEngine.Random.Range(0, tableTransform.childCount);

        for (int i = 0; i < tableTransform.childCount; i++)
        {
            var tran = tableTransform.GetChild(i);
            tran.gameObject.SetActive(curCaiIndex == i);
            var caiName = tran.GetComponent<UnityEngine.UI.Image>().sprite.name;
            if (curCaiIndex == i)
            {
                targetName = caiName;
            }
            else
            {
                cloneNameList.Add(caiName);
            }
        }

        // There must be at least as many pictures as buttons, because each decoy button takes one
        // name out of cloneNameList and no name is used twice.
        int index = UnityEngine.Random.Range(0, selectBtns.Length);

        for (int i = 0; i < selectBtns.Length; i++)
        {
            if (index == i)
            {
                selectBtns[i].GetComponentInChildren<UnityEngine.UI.Text>().text = targetName;
            }
            else
            {
                var tempIndex = UnityEngine.Random.Range(0, cloneNameList.Count);
                selectBtns[i].GetComponentInChildren<UnityEngine.UI.Text>().text = cloneNameList[tempIndex];
                cloneNameList.RemoveAt(tempIndex);
            }
        }

    }

    void OnClickItem(int index)
    {
        // isCanClick stays false until the next RandomCaiContext, so clicks during the delay are
        // ignored.
        if (!isCanClick) return;
        isCanClick = false;
        clickAudioSource.Play();

        Debug.Log(index.ToString() + " , " + selectBtns[index].GetComponentInChildren<Text>().text + " , " + targetName);

        // Answers are checked by label text, so a decoy whose sprite name equals the target's also
        // counts as correct.
        if (selectBtns[index].GetComponentInChildren<Text>().text == targetName)
        {
            socre++;
            //正确后全部显示图片
            for (int i = 0; i < maskBgList.Length; i++)
            {
                maskBgList[i].SetActive(false);
            }

            Invoke("RandomCaiContext", 1.0F);
        }
        else
        {
            // Keeps the score from going below zero.
            if (socre > 0)
            {
                socre--;
            }
            hintGamePanel.SetActive(true);
            Invoke("RandomCaiContext", 0.5F);
        }
        gameScoreText.text = socre.ToString();
        iAction.SetScoreText(socre.ToString());
    }


    void UpdateTime()
    {
        iAction.SetTimeText(curGameTime.ToString());
        gameTimeText.text = curGameTime.ToString();
        curGameTime--;

        // The counter shows 60 down to 0 and ends on the tick after 0, about 60 seconds after the
        // start.
        if (curGameTime < 0)
        {
            CancelInvoke("UpdateTime");

            GameOver();
        }
    }

    void GameOver()
    {
        for (int i = 0; i < selectBtns.Length; i++)
        {
            selectBtns[i].gameObject.SetActive(false);
        }
        isCanMove = false;

        iAction.OpenGameoverPanel("游戏结束");
        if (socre > scoreHigh)
        {
            scoreHigh = socre;
        }
        gameContextText.text = string.Format("本次得分:{0} \n 最高得分:{1} ", socre, scoreHigh);
        gameOverBtnText.text = "再来一局";

        bgmAudioSource.Stop();
        clickAudioSource.Stop();
    }

    bool isCanMove;

    Vector2 wallV2;
    private void Update()
    {
        if (!isCanMove) return;

        var pos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);

        pos.z = saoMioaRect.position.z;
        saoMioaRect.position = pos;
        // The position is set in world space first, then read back as an anchored position so it
        // can be compared with wallV2.
        Vector2 movePos = saoMioaRect.anchoredPosition;

        if (IsInsideScreen(movePos))
        {
            if (movePos.x < -wallV2.x) movePos.x = -wallV2.x;
            if (movePos.x > wallV2.x) movePos.x = wallV2.x;
            if (movePos.y < -wallV2.y) movePos.y = -wallV2.y;
            if (movePos.y > wallV2.y) movePos.y = wallV2.y;
            saoMioaRect.anchoredPosition = movePos;
        }
    }


    /// <summary>
    /// Returns true when the position lies beyond plus or minus wallV2 on either axis, which is
    /// when Update clamps it. For example, x = 1000 with wallV2.x of 900 returns true, and Update
    /// sets x to 900.
    /// </summary>
    bool IsInsideScreen(Vector2 position)
    {

        if (position.x < (-wallV2.x) || position.x > wallV2.x
            || position.y < (-wallV2.y) || position.y > wallV2.y)
            return true;
        else
            return false;
    }


}

/*
 * Runs a picture-swap puzzle over five levels of square grids, from 2x2 to 6x6. StartGame picks
 * one of three sprite sets for the current size, shows it in order through a ten-second countdown,
 * then shuffles the sprites across the grid cells. Clicks collect cells in selectObjList; two
 * orthogonally adjacent picks swap their sprites. After each click the grid is compared with the
 * names recorded before the shuffle. A solved grid leads to GameOver two seconds later, which
 * scores the level and offers the next one, wrapping from level 5 back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YouYouPingTu : MonoBehaviour
{
    /// <summary>
    /// Ranges from 1 to 5. The length property maps it to a cell count, and any other value falls
    /// back to 4 cells.
    /// </summary>
    private int level = 1;

    public Canvas canvas;

    public Transform moBanTrans;
    public Transform[] tableTrans;
    public Transform[] selectImgArr;
    public GameObject hintObj;
    public Text hinText;
    public GameObject gameOverObj;
    public AudioSource bgmAudio;
    public AudioSource clickAudio;
    public AudioSource daoJiShiAudio;
    public AudioSource winSound;

    public ItemImg[] itemImgObj;
    public Sprite[] UIShowImage;
    public string[] spriteNameArr;

    private List<ItemImg> selectObjList = new List<ItemImg>();

    public Text GameOverContext;
    public GameObject GameOverNextBtn;
    public GameObject GameOverReStartBtn;
    public GameObject BG;

    public UIAction iAction;

    /// <summary>
    /// Each grid size has three sprite sets, which Start gathers into the lists below; one is
    /// picked at random per game. Each set must hold at least as many sprites as that size has
    /// cells.
    /// </summary>
    public List<Sprite> RSLoadAllImages2x2_1;
    public List<Sprite> RSLoadAllImages2x2_2;
    public List<Sprite> RSLoadAllImages2x2_3;
    public List<Sprite> RSLoadAllImages3x3_1;
    public List<Sprite> RSLoadAllImages3x3_2;
    public List<Sprite> RSLoadAllImages3x3_3;
    public List<Sprite> RSLoadAllImages4x4_1;
    public List<Sprite> RSLoadAllImages4x4_2;
    public List<Sprite> RSLoadAllImages4x4_3;
    public List<Sprite> RSLoadAllImages5x5_1;
    public List<Sprite> RSLoadAllImages5x5_2;
    public List<Sprite> RSLoadAllImages5x5_3;
    public List<Sprite> RSLoadAllImages6x6_1;
    public List<Sprite> RSLoadAllImages6x6_2;
    public List<Sprite> RSLoadAllImages6x6_3;

    private List<List<Sprite>> RSLoadAllImages2x2;
    private List<List<Sprite>> RSLoadAllImages3x3;
    private List<List<Sprite>> RSLoadAllImages4x4;
    private List<List<Sprite>> RSLoadAllImages5x5;
    private List<List<Sprite>> RSLoadAllImages6x6;
    /// <summary>
    /// Gives the cell count for the current level: level 1 or any unlisted value gives 4, and
    /// levels 2 to 5 give 9, 16, 25 and 36.
    /// </summary>
    private int length
    {
        get
        {
            if (level == 2) return 9;
            if (level == 3) return 16;
            if (level == 4) return 25;
            if (level == 5) return 36;
            else
                return 4;
        }
    }

    //选中的图片对象
    private Transform selectImg;
    //方格数量的平方根
    private int sqrt;
    //当前关卡要读取的图片名
    private string spriteName;
    //游戏开始标记
    private bool isStart;
    //游戏计时
    private int curTime = 0;
    //游戏分数值
    private int curScore = 0;
    /// <summary>
    /// Holds the active grid. Child i of it is cell i, matching itemImgObj[i].
    /// </summary>
    private Transform table;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

        bgmAudio.volume = iAction.sound_music;
        clickAudio.volume = iAction.sound_sound;
        daoJiShiAudio.volume = iAction.sound_sound;
        winSound.volume = iAction.sound_sound;

        RSLoadAllImages2x2 = new List<List<Sprite>>();
        RSLoadAllImages2x2.Add(RSLoadAllImages2x2_1);
        RSLoadAllImages2x2.Add(RSLoadAllImages2x2_2);
        RSLoadAllImages2x2.Add(RSLoadAllImages2x2_3);
        RSLoadAllImages3x3 = new List<List<Sprite>>();
        RSLoadAllImages3x3.Add(RSLoadAllImages3x3_1);
        RSLoadAllImages3x3.Add(RSLoadAllImages3x3_2);
        RSLoadAllImages3x3.Add(RSLoadAllImages3x3_3);
        RSLoadAllImages4x4 = new List<List<Sprite>>();
        RSLoadAllImages4x4.Add(RSLoadAllImages4x4_1);
        RSLoadAllImages4x4.Add(RSLoadAllImages4x4_2);
        RSLoadAllImages4x4.Add(RSLoadAllImages4x4_3);
        RSLoadAllImages5x5 = new List<List<Sprite>>();
        RSLoadAllImages5x5.Add(RSLoadAllImages5x5_1);
        RSLoadAllImages5x5.Add(RSLoadAllImages5x5_2);
        RSLoadAllImages5x5.Add(RSLoadAllImages5x5_3);
        RSLoadAllImages6x6 = new List<List<Sprite>>();
        RSLoadAllImages6x6.Add(RSLoadAllImages6x6_1);
        RSLoadAllImages6x6.Add(RSLoadAllImages6x6_2);
        RSLoadAllImages6x6.Add(RSLoadAllImages6x6_3);

        level = 1;
        spriteName = "拼图1_";
        // sqrt must be set before StartGame, because InitItemImg runs there before InitShow
        // recomputes it.
        sqrt = (int)Mathf.Sqrt(length);


        JALLERO.Stero.SteroController.gameType = 0;

        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();

        // Stage 0 switches the stereo type and hides the background. Stage 1 gets black parameter
        // text; other stages get white.
        if (EyeYogaV2.Engine.TreatManager.currentStage == 0)
        {
            JALLERO.Stero.SteroController.steroType = 1;
            BG.SetActive(false);
            JALLERO.Stero.SteroController.ApplyChange();
        }
        BVController.UI.SetParameterStyle(EyeYogaV2.Engine.TreatManager.currentStage == 1 ? Color.black : Color.white, 24);

        StartGame();

        // Codes 0, 1 and 100 place the hint at y 60 and code 2 at y 130. Any other code leaves it
        // where it is.
        int orientation = BVController.ScreenEx();
        switch (orientation)
        {
            case 0:
            case 1:
            case 100:
                hintObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
                break;
            case 2:
                hintObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 130);
                break;
        }
    }

    /// <summary>
    /// 游戏开始入口
    /// </summary>
    public void StartGame()
    {
        clickAudio.Play();
        bgmAudio.Play();
        InitItemImg();
        InitShow();

        hintObj.SetActive(true);

        // isStart stays false through the ten-second preview, so clicks are ignored until
        // InvokeStart finishes.
        isStart = false;
        selectObjList.Clear();
        this.curTime = 0;//0秒
        // The timer's first tick comes after 10 seconds, when the preview countdown ends, so
        // curTime counts from the end of the preview.
        StartCoroutine("InvokeStart");
        InvokeRepeating("UpdateTime", 10f, 1f);//定时器
    }


    #region 开始和结束的操作
    /// <summary>
    /// 游戏开始入口
    /// </summary>
    public void StartNextLevelGame()
    {
        // Levels 1 to 4 advance by one. After level 5, play wraps back to level 1.
        if (level < 5)
        {
            level += 1;
        }
        else
        {
            level = 1;
        }
        StartGame();

    }
    //更新游戏时间
    void UpdateTime()
    {
        // Shows the count before incrementing it, so the first tick shows 0.
        iAction.SetTimeText(curTime.ToString());
        curTime++;
    }

    //设置游戏分数值
    void SetScore()
    {
        iAction.SetScoreText(curScore.ToString());
    }

    /// <summary>
    /// 开始游戏挑战的计时
    /// </summary>
    /// <returns></returns>
    IEnumerator InvokeStart()
    {
        // Counts down from 10 to 1, one second per step, with a tick sound each step.
        for (int i = 10; i > 0; i--)
        {
            hinText.text = string.Format("请仔细观察图片，顺序将在{0}秒后打乱", i);
            daoJiShiAudio.Play();
            yield return new WaitForSeconds(1f);
        }
        //隐藏提示UI
        hintObj.SetActive(false);
        // Clicks go live together with the shuffle below. spriteNameArr keeps the unshuffled order
        // that Success compares against.
        isStart = true;
        //给数组洗牌
        Shuffle<Sprite>(UIShowImage);
        //刷新UI界面
        ShuffleShow();
    }
    //再来一局
    public void ReStartGame()
    {
        iAction.ReplayGame();
        Debug.Log("再来一局");

        clickAudio.Play();
        StartGame();
    }

    //停止挑战，关卡失败
    public void StopGame()
    {
        isStart = false;
        bgmAudio.Stop();
    }

    /// <summary>
    /// 数组元素随机打乱
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ImgArr"></param>
    /// <returns></returns>
    T[] Shuffle<T>(T[] ImgArr)
    {
        // Swaps each position in place with a random index anywhere in the array, which may be i
        // itself. The returned array is the same one passed in.
        for (int i = 0; i < ImgArr.Length; i++)
        {
            T temp = ImgArr[i];
            int randomnum = Random.Range(0, ImgArr.Length);
            ImgArr[i] = ImgArr[randomnum];
            ImgArr[randomnum] = temp;
        }
        return ImgArr;
    }
    #endregion

    #region 初始化表格和图片
    /// <summary>
    /// 初始化表格集
    /// </summary>
    void InitItemImg()
    {
        // Cells get _col = i / sqrt and _row = i % sqrt; in a 3x3 grid, cell 5 is _col 1, _row 2.
        // Each call replaces the array and drops any _Obj links, so InitShow links them again
        // afterwards.
        itemImgObj = new ItemImg[length];
        for (int i = 0; i < itemImgObj.Length; i++)
        {
            itemImgObj[i] = new ItemImg();
            itemImgObj[i]._col = i / sqrt;
            itemImgObj[i]._row = i % sqrt;
        }
    }

    /// <summary>
    /// 初始化图片
    /// </summary>
    void InitShow()
    {
        sqrt = (int)Mathf.Sqrt(length);
        UIShowImage = new Sprite[length];
        spriteNameArr = new string[length];
        // tabSelect picks which child of moBanTrans is shown. There are three per size, in the
        // order 2x2, 3x3, 4x4, 5x5, 6x6, so a 4x4 game using rnd 1 shows child 7.
        int tabSelect = 0;
        if (length == 9)
        {
            table = tableTrans[1];
            selectImg = selectImgArr[1];
            int rnd = Random.Range(0, RSLoadAllImages3x3.Count);
            tabSelect = 3 + rnd;
            for (int i = 0; i < length; i++)
            {
                // Sprites are copied in set order, and their names are saved as the solved layout.
                UIShowImage[i] = RSLoadAllImages3x3[rnd][i];
                spriteNameArr[i] = RSLoadAllImages3x3[rnd][i].name;
            }
        }
        else if (length == 16)
        {
            table = tableTrans[2];
            selectImg = selectImgArr[2];

            int rnd = Random.Range(0, RSLoadAllImages4x4.Count);
            tabSelect = 6 + rnd;
            for (int i = 0; i < length; i++)
            {
                UIShowImage[i] = RSLoadAllImages4x4[rnd][i];
                spriteNameArr[i] = RSLoadAllImages4x4[rnd][i].name;
            }
        }
        else if (length == 25)
        {
            table = tableTrans[3];
            selectImg = selectImgArr[3];

            int rnd = Random.Range(0, RSLoadAllImages5x5.Count);
            tabSelect = 9 + rnd;
            for (int i = 0; i < length; i++)
            {
                UIShowImage[i] = RSLoadAllImages5x5[rnd][i];
                spriteNameArr[i] = RSLoadAllImages5x5[rnd][i].name;
            }
        }
        else if (length == 36)
        {
            table = tableTrans[4];
            selectImg = selectImgArr[4];

            int rnd = Random.Range(0, RSLoadAllImages6x6.Count);
            tabSelect = 12 + rnd;
            for (int i = 0; i < length; i++)
            {
                UIShowImage[i] = RSLoadAllImages6x6[rnd][i];
                spriteNameArr[i] = RSLoadAllImages6x6[rnd][i].name;
            }
        }
        else
        {
            table = tableTrans[0];
            selectImg = selectImgArr[0];

            int rnd = Random.Range(0, RSLoadAllImages2x2.Count);
            tabSelect = rnd;
            for (int i = 0; i < length; i++)
            {
                UIShowImage[i] = RSLoadAllImages2x2[rnd][i];
                spriteNameArr[i] = RSLoadAllImages2x2[rnd][i].name;
            }
        }
        for (int i = 0; i < moBanTrans.childCount; i++)
        {
            moBanTrans.GetChild(i).gameObject.SetActive(tabSelect == i);
        }
        // All grids are hidden first, then only the chosen one is shown.
        for (int i = 0; i < tableTrans.Length; i++)
        {
            tableTrans[i].gameObject.SetActive(false);
        }

        table.gameObject.SetActive(true);
        // Rebuilt here with the sqrt just computed, so cell coordinates match the chosen grid.
        InitItemImg();

        for (int i = 0; i < UIShowImage.Length; i++)
        {
            // num is a fresh copy on each pass, so each listener captures its own index and reads
            // itemImgObj when clicked. RemoveAllListeners keeps a cell reused in a later game from
            // also firing an earlier listener.
            int num = i;
            table.GetChild(num).GetComponent<Image>().sprite = UIShowImage[num];
            itemImgObj[i]._Obj = table.GetChild(num).gameObject;
            itemImgObj[i]._Obj.GetComponent<Button>().onClick.RemoveAllListeners();
            itemImgObj[i]._Obj.GetComponent<Button>().onClick.AddListener(() => { OnClickEvent(itemImgObj[num]); });
            GameObject grid = table.GetChild(num).gameObject;

            //设置脑康游戏组件中裸眼3D的参数
            if (grid.GetComponent<JALLERO.Stero.SteroUI>() == null)
            {
                // The stereo component is added once per cell, so these settings are applied only
                // the first time a grid is used. Cells alternate between left and right by index
                // parity.
                grid.AddComponent<JALLERO.Stero.SteroUI>();
                JALLERO.Stero.Stero2D SteroGrid = (JALLERO.Stero.Stero2D)grid.GetComponent<JALLERO.Stero.SteroUI>();
                SteroGrid.concentration = 0.5f;
                SteroGrid.steroObjectType = JALLERO.Stero.SteroObjectType.NGUIButton;
                SteroGrid.steroLayer = JALLERO.Stero.SteroLayer.Layer1;
                SteroGrid.steroSideSimul = (num % 2 == 0) ? JALLERO.Stero.SteroSide.Left : JALLERO.Stero.SteroSide.Right;
            }
        }
        BVController.SetTreatData();
    }

    /// <summary>
    /// 刷新游戏界面图片的显示
    /// </summary>
    void ShuffleShow()
    {
        // Writes the shuffled sprites into the cells and refreshes each cell's stereo image. The
        // grid's state lives only in these Image sprites.
        for (int i = 0; i < UIShowImage.Length; i++)
        {
            int num = i;
            table.GetChild(num).GetComponent<Image>().sprite = UIShowImage[num];
            ((JALLERO.Stero.Stero2D)table.GetChild(num).GetComponent<JALLERO.Stero.SteroUI>()).UpdateSprite();
        }

    }

    /// <summary>
    /// 图片被点击事件
    /// </summary>
    /// <param name="item"></param>
    void OnClickEvent(ItemImg item)
    {
        // Clicks before the preview ends, or after a win, are ignored.
        if (!isStart)
            return;
        // Clicking a selected cell again deselects it.
        if (selectObjList.Contains(item))
        {
            selectObjList.Remove(item);
        }
        else
        {
            selectObjList.Add(item);
        }
        clickAudio.Play();
        // With two picks, the sprites swap only if the cells are neighbours. Either way the
        // selection is cleared, so after a failed pair both cells must be picked again.
        if (selectObjList.Count == 2)
        {
            if (CanMovie(selectObjList[0], selectObjList[1]))
            {
                Sprite temp = selectObjList[0]._Obj.GetComponent<Image>().sprite;
                Sprite temp2 = selectObjList[1]._Obj.GetComponent<Image>().sprite;
                selectObjList[0]._Obj.GetComponent<Image>().sprite = temp2;
                selectObjList[1]._Obj.GetComponent<Image>().sprite = temp;
                ((JALLERO.Stero.Stero2D)selectObjList[0]._Obj.GetComponent<JALLERO.Stero.SteroUI>()).UpdateSprite();
                ((JALLERO.Stero.Stero2D)selectObjList[1]._Obj.GetComponent<JALLERO.Stero.SteroUI>()).UpdateSprite();
            }
            selectObjList.Clear();
        }

        // The marker follows the single selected cell by being reparented to it. With no cell
        // selected, it is hidden.
        if (selectObjList.Count == 1)
        {
            selectImg.SetParent(item._Obj.transform);
            selectImg.localPosition = Vector3.zero;
            selectImg.gameObject.SetActive(true);
        }
        else
        {
            selectImg.gameObject.SetActive(false);
        }



        // Checked on every click, including deselects.
        if (Success())
        {
            //游戏成功，挑战完成
            isStart = false;
            hintObj.SetActive(true);
            hinText.text = "图片顺序调整正确，恭喜过关！";
            winSound.Play();
            // GameOver is delayed two seconds while the win message shows. isStart is already
            // false, so no swaps can happen meanwhile.
            Invoke("GameOver", 2f);
        }
    }

    /// <summary>
    /// 判断图片是否可以交换位置
    /// </summary>
    /// <param name="item"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    bool CanMovie(ItemImg item, ItemImg item2)
    {
        // True only for cells one step apart on one axis and equal on the other: (1,1) and (1,2)
        // qualify, while (1,1) and (2,2) do not.
        if ((Mathf.Abs(item._col - item2._col) == 1 && item._row == item2._row) || (Mathf.Abs(item._row - item2._row) == 1 && item._col == item2._col))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断游戏是否已完成
    /// </summary>
    /// <returns></returns>
    bool Success()
    {
        // Compares each cell's current sprite name with the pre-shuffle name at the same index. A
        // cell with no sprite is skipped rather than failing the check.
        for (int i = 0; i < length; i++)
        {
            if (itemImgObj[i]._Obj.GetComponent<Image>().sprite)
            {
                if (itemImgObj[i]._Obj.GetComponent<Image>().sprite.name != spriteNameArr[i])
                {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion

    //游戏结束
    void GameOver()
    {
        isStart = false;
        // The seconds played are read before the clock is reset.
        int addScore = (level * 60 + 100 - curTime);
        this.curTime = 0;//0秒
        // Calling UpdateTime after the reset shows 0 and leaves curTime at 1. CancelInvoke then
        // stops further ticks.
        UpdateTime();
        Debug.Log("胜利");
        CancelInvoke("UpdateTime");//定时器
        hintObj.SetActive(false);
        // Each win adds at least 60. For example, level 2 solved in 20 seconds adds 200.
        curScore += Mathf.Max(addScore,60);
        SetScore();

        // Below level 5 the text announces a level clear; at level 5 it announces completing every
        // level.
        if (level < 5)
        {
            GameOverContext.text = string.Format("恭喜过关！\n 本次得分：{0}", curScore);
        }
        else
        {
            GameOverContext.text = string.Format("恭喜通关！\n 本次得分：{0}", curScore);
        }


        bgmAudio.Stop();
        //游戏结束, 显示结束面板
        iAction.OpenLevelCompletePanel(() =>
        {
            // The next-level button calls StartNextLevelGame, which wraps from level 5 to 1.
            // curScore is never reset here, so it accumulates across levels.
            StartNextLevelGame();
        }, "下一关", level < 5 ? string.Format("恭喜过关！\n 本次得分：{0}", curScore) : string.Format("恭喜通关！\n 本次得分：{0}", curScore), true);

        if(selectImg != null)
        {
            selectImg.gameObject.SetActive(false);
        }
    }
}
//表格数据结构
[System.Serializable]
public class ItemImg
{
    /// <summary>
    /// Grid coordinates are set from the cell index in InitItemImg and compared by CanMovie. _Obj
    /// is the cell's button object, linked in InitShow.
    /// </summary>
    public int _col;
    public int _row;
    public GameObject _Obj;
    public ItemImg()
    {
    }
}

/*
 * Runs the egg-catching game: a coroutine makes a random chicken lay an egg, and each egg's
 * collision handler calls AddScore or ReduceScore and then DelayCreatEgg, which lays the next egg.
 * Shared counters drive the flow. Five eggs in the basket stop laying until DelayClearBasket runs
 * ClearBasket. Every fifteenth catch shows the success panel until NextGame raises the level. Five
 * broken eggs open the game-over panel. Each frame the basket follows the mouse, and it follows
 * the eye tracer's x when tracing is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;

/****************************
 * 题目：收集金蛋
 * 功能：
 *     # 鸡子组件 产蛋、切换动作
 *     # 蛋子具体函数 降落、碰撞处理
 *     # 筐子组件 筐子跟随脸部运动  脸控图片移动  碰撞处理
 *     # 数值计算
 *蛋计算
 *分数计算
 *关卡计算
 *消除逻辑
 *游戏状态结果处理
*****************************/
public class Sjjx_010_MainAction : MonoBehaviour
{

    public RectTransform basket_obj;
    public GameObject egg_prefab;

    public GameObject[] chicken_objs;
    public Transform canvas;

    public GameObject GameSuccessPanel;
    public GameObject FullEggTipsPanel;

    public GameObject[] basket_egg_grounp;
    public GameObject basketAnimata;
    public GameObject brokenEggAnimatePrefab;
    public GameObject voiceDownEggPrefab;
    public GameObject helpTips;
    public GameObject bigBasket;

    public AudioSource[] sounds;

    /*************************/
    public int GameNumber;
    /// <summary>
    /// Total catches. Nothing here resets it, so the level-clear test in GameState fires at its
    /// running multiples of 15.
    /// </summary>
    int CatchNumber;
    /// <summary>
    /// Eggs broken on the ground. Nothing here resets it, and five or more ends the game.
    /// </summary>
    int BrokenNumber;
    int Score;
    /// <summary>
    /// Eggs shown in the basket. Reaching 5 halts laying, and ClearBasket or a level clear sets it
    /// back to 0.
    /// </summary>
    int BasketEggNumber;
    /// <summary>
    /// While true, DelayCreatEgg does nothing. A full basket, a level clear or a game over sets it.
    /// </summary>
    bool is_stop_creat_egg;

    void Start()
    {
        BVController.StartTime();
        /*********************/
        BVController.SwitchToOld();
        BVController.InitUI();

        /*********************/
        bigBasket.GetComponent<Animation>().enabled = false;
        helpTips.SetActive(false);
        Score = 0;
        GameNumber = 1;
        BVController.UI.SetScoreText(Score.ToString());
        BVController.UI.SetGuanKaText(GameNumber.ToString());
        foreach(AudioSource sound in sounds)
        {
            sound.volume = Edata.VolSound();
        }
        GameSuccessPanel.SetActive(false);
        FullEggTipsPanel.SetActive(false);
        HideBasketEgg();
        // Laying starts here. After that, each egg's collision handler keeps the chain going.
        DelayCreatEgg();
    }

    void Update()
    {
        FollowMouse();
        // Runs after FollowMouse, so when eye tracing is on, the tracer position overrides the
        // mouse position every frame.
        FollowEyeTracer();
    }


    /// <summary>
    /// 跟随鼠标运动
    /// </summary>
    public void FollowMouse()
    {
        Vector3 pos = Input.mousePosition;
        float y = basket_obj.anchoredPosition.y;
        // Scales the screen x to a 1920-wide reference. For example, mouse x 640 on a 1280-wide
        // screen gives 960, and any result below 450 is clamped to 450.
        pos.x = pos.x * 1920 / Screen.width;
        basket_obj.anchoredPosition = new Vector3(pos.x < 450 ? 450 : pos.x, y, 0);
    }

    public void FollowEyeTracer ()
    {
        if (!BVEyeTracer.IsUseEyeTracering) return;
        float x = BVEyeTracer.tracerX;
        float y = basket_obj.anchoredPosition.y;
        x = x * 1920 / Screen.width;
        basket_obj.anchoredPosition = new Vector3(x < 450 ? 450 : x, y, 0);
    }

    /// <summary>
    /// 延时产蛋
    /// </summary>
    public void DelayCreatEgg()
    {
        // Does nothing while laying is stopped. The eye tracer ring is hidden only when tracing is
        // on.
        if (!is_stop_creat_egg)
        {
            if (BVEyeTracer.IsUseEyeTracering)
                BVEyeTracer.IsShowRing = false;
            StartCoroutine(CreatEgg());
        }
    }

    /// <summary>
    /// 鸡下蛋
    /// </summary>
    /// <returns></returns>
    public IEnumerator CreatEgg()
    {
        yield return new WaitForSeconds(1);
        // With int arguments, Random.Range excludes the maximum, so the index always falls inside
        // chicken_objs.
        int chickenindex = Random.Range(0, chicken_objs.Length);
        // 鸡叫
        chicken_objs[chickenindex].GetComponent<Animator>().SetBool("isDownEgg", true);
        // 鸡叫声音
        GameObject vo = Instantiate(voiceDownEggPrefab);
        vo.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        Destroy(vo, 2);
        // 生蛋
        yield return new WaitForSeconds(1);
        GameObject egg = Instantiate(egg_prefab);
        egg.transform.SetParent(canvas);
        egg.transform.localScale = new Vector3(1, 1, 1);
        // 难度
        float gravityScale = GameNumber * 5.0f;
        egg.transform.GetComponent<Rigidbody2D>().gravityScale += gravityScale;
        // 产蛋位置
        egg.transform.position = chicken_objs[chickenindex].transform.position;

        // isDownEgg is cleared only after the egg appears, about two seconds after the coroutine
        // started.
        chicken_objs[chickenindex].GetComponent<Animator>().SetBool("isDownEgg", false);
    }

    /// <summary>
    ///  加分 
    /// </summary>
    public void AddScore(int num)
    {
        // CatchNumber grows by num, while Score always grows by exactly one.
        CatchNumber += num;
        ++Score;
        BVController.UI.SetScoreText(Score.ToString());
        // CheckBasketEgg runs before GameState. On a fifteenth catch that also fills the basket,
        // the level clear then zeroes BasketEggNumber and hides the full-basket panel.
        CheckBasketEgg();
        GameState();

        // 游戏加分
        TreatManager.LastGameScore = Score;
    }

    /// <summary>
    ///  减分
    /// </summary>
    /// <param name="num"></param>
    public void ReduceScore(int num , bool isxx)
    {
        // Score never drops below 0, so a drop at 0 leaves it at 0.
        Score--;
        if (Score < 0)
        {
            Score = 0;
        }
        BVController.UI.SetScoreText(Score.ToString());
        BrokenNumber += num;
        GameState(isxx);
    }


    /// <summary>
    /// 篮子数据
    /// </summary>
    public void CheckBasketEgg()
    {
        BasketEggNumber++;
        DisplayBasketEgg();
        // At five eggs, laying stops and the big basket animation is enabled. DelayClearBasket is
        // the path that restarts laying.
        if (BasketEggNumber >= 5)
        {
            is_stop_creat_egg = true;
            FullEggTipsPanel.SetActive(true);
            bigBasket.GetComponent<Animation>().enabled = true;
            if (BVEyeTracer.IsUseEyeTracering)
                BVEyeTracer.IsShowRing = true;
        }
    }

    /// <summary>
    /// 游戏状态
    /// </summary>
    public void GameState(bool isxx = true)
    {
        // 判断游戏是否过关
        if ((CatchNumber >= 15 &&  CatchNumber % 15 == 0) && isxx)
        {
            // Reached at catches 15, 30, 45 and so on, and only when isxx is true; AddScore uses
            // the default true.
            is_stop_creat_egg = true;
            GameSuccessPanel.SetActive(true);
            FullEggTipsPanel.SetActive(false);
            BasketEggNumber = 0;
            HideBasketEgg();
        }
        // 判断游戏是否结束
        if (BrokenNumber >= 5)
        {
            // BrokenNumber changes only in ReduceScore, but it is checked on catches too.
            is_stop_creat_egg = true;
            BVController.UI.OpenGameoverPanel("游戏结束");
            if (BVEyeTracer.IsUseEyeTracering)
                BVEyeTracer.IsShowRing = true;
        }
    }

    /// <summary>
    /// 展示篮子里的蛋
    /// </summary>
    public void DisplayBasketEgg()
    {
        // Activates the first BasketEggNumber slots. Counts beyond the array length are ignored.
        for (int i = 0; i < BasketEggNumber; i++)
        {
            if (i < basket_egg_grounp.Length)
            {
                Debug.Log("i = " + i.ToString());
                Debug.Log("BasketEggNumber = " + BasketEggNumber.ToString());
                basket_egg_grounp[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 隐藏篮子里的蛋
    /// </summary>
    public void HideBasketEgg()
    {
        for (int i = 0; i < basket_egg_grounp.Length; i++)
        {
            basket_egg_grounp[i].SetActive(false);
        }
    }

    /// <summary>
    /// 延时清空篮子
    /// </summary>
    public void DelayClearBasket()
    {
        // Does nothing until the basket holds at least five eggs.
        if (BasketEggNumber >= 5)
        {
            StartCoroutine(ClearBasket());
        }
    }

    /// <summary>
    /// 清空篮子里的蛋
    /// </summary>
    public IEnumerator ClearBasket()
    {
        // Hides the basket for the two-second animation, then resets the count and panels and
        // restarts laying.
        basket_obj.gameObject.SetActive(false);
        basketAnimata.SetActive(true);
        yield return new WaitForSeconds(2);
        basketAnimata.SetActive(false);
        basket_obj.gameObject.SetActive(true);
        FullEggTipsPanel.SetActive(false);
        BasketEggNumber = 0;
        HideBasketEgg();
        is_stop_creat_egg = false;
        DelayCreatEgg();

        bigBasket.GetComponent<Animation>().enabled = false;
        // Zeroing the rotation puts the big basket back in place after its animation is disabled.
        bigBasket.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

        if (BVEyeTracer.IsUseEyeTracering)
            BVEyeTracer.IsShowRing = false;
    }

    public void NextGame()
    {
        // A higher level makes CreatEgg add more gravity. CatchNumber, BrokenNumber and Score
        // carry over to the next level.
        GameNumber ++;
        BVController.UI.SetGuanKaText(GameNumber.ToString());
        GameSuccessPanel.SetActive(false);
        is_stop_creat_egg = false;
        DelayCreatEgg();
    }

    public void ReplayGame()
    {
        // Hides the success panel, opens the game-over panel and resumes laying.
        GameSuccessPanel.SetActive(false);
        BVController.UI.OpenGameoverPanel("游戏结束");
        is_stop_creat_egg = false;
        DelayCreatEgg();
    }


}

/*
 * Runs a 26-target stereopsis game played by click or joystick. Awake takes three AudioSources
 * from this object, wires each of the 26 dPad buttons to _onClick with a 1-based layer number and
 * a JoystickMapAction, and registers the joystick callbacks. _random activates one random layer as
 * the target at the current disparity, and RePlayShowItem shows its point among seven others from
 * list_gos, linking the shown points into a left/right ring for joystick moves. Correct and wrong
 * answers lower or raise BVController.changeDisPix. Update runs a 180-second countdown unless the
 * software type is 4, where the remaining time comes from the current treatment entry.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EyeYogaV2.Bahaviour;
using EyeYogaV2.Engine;
using Newtonsoft.Json.Linq;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;


public class LtsBianshishibiao : MonoBehaviour
{
    [HideInInspector]
    public List<GameObject> list_gos = new List<GameObject>();

    public Canvas gameCanvas;
    public Text BottomTips;
    public CanvasScaler canvasScaler;
    public RandomPoint randomPoint;
    public GameObject dPad;
    public GameObject resultObj;

    public AudioSource audioSource0;
    public AudioSource audioSource1;
    public AudioSource audioSource2;



    float time = 180;
    int score = 0;
    int correctIndex =0;
    int correctCount = 0;
    /// <summary>
    /// One entry per dPad button, where entry i belongs to layer i + 1.
    /// </summary>
    JoystickMapAction[] joystickMapActions = new JoystickMapAction[26];
    List<int> list_showIndex = new List<int>();

    /// <summary>
    /// The selection saved when the UI takes the joystick, and restored by BackGameJoyStick.
    /// </summary>
    JoystickMapAction currNode;

    private void Awake()
    {
        // The object needs at least three AudioSources; values set in the inspector are
        // overwritten here: 0 is the correct sound, 1 the wrong sound, 2 background music.
        AudioSource[] audios = GetComponents<AudioSource>();
        audioSource0 = audios[0];
        audioSource1 = audios[1];
        audioSource2 = audios[2];


        SteroController.gameType = 1;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();

        SteroController.steroType = 1;

        BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();

        BVController.UI.CloseLTSParamRect();
        BVController.UI.SetAllEnables(true);
        BVController.UI.EnableGuanKaText = false;

        BVController.UI.gameObject.SetActive(true);
        BVController.UI.SetScoreText("0");

        BVController.UI.EnterUIJoyStick = EnterUIJoyStick;
        BVController.UI.BackGameJoyStick = BackGameJoyStick;

        gameCanvas.worldCamera = BVController.CurrentCamera;
        gameCanvas.planeDistance = 100f;

        audioSource0.volume = Edata.VolSound();
        audioSource1.volume = Edata.VolSound();
        audioSource2.volume = Edata.VolBGM();

        for (int i = 0; i < 26; i++)
        {
            // A fresh j per iteration gives each lambda its own layer 1..26; capturing the shared
            // loop variable i would give every button the final value.
            int j = i + 1;
            // The button is the first child of each dPad child, in the same order as the layers.
            GameObject btn = dPad.transform.GetChild(i).GetChild(0).gameObject;
            UnityEngine.Events.UnityAction action = () => { _onClick(j); };
            btn.GetComponent<Button>().onClick.AddListener(action);
            joystickMapActions[i] = JoystickMapAction.Init(null, null, action, btn);
        }

        randomPoint.Init(1);
        randomPoint.SetOffset(0, StereopsisCheck.OFFSET_BG);
        _random();

        if (Loading.softWareType != 4)
        {
            BVController.StartTime();
        }

        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;     
    }

    private void Start()
    {
        FlushBottomTips();
    }

    private void Update()
    {
        //手动治疗操作
        if (Loading.softWareType == 4)
        {
            // Under software type 4 the displayed time comes from the current treatment entry, and
            // this class runs no countdown of its own.
            float left_time = BLL.treat.list[BLL.treat.curr].time_curr;
            BVController.UI.SetTimeText(Mathf.CeilToInt(left_time).ToString());
        }
        else
        {
            //计时
            if (time > 0)
            {
                time -= Time.deltaTime;
            }
            else
            {
                // Once time hits zero, this branch repeats on every frame, reopening the panel and
                // re-recording the score.
                time = 0;
                //停止游戏
                BVController.UI.OpenGameoverPanel("游戏结束");
                BVController.StopTime();
                //记录分数
                TreatManager.LastGameScore = score;
            }

            //时间显示
            BVController.UI.SetTimeText(Mathf.CeilToInt(time).ToString());
        }

    }

    /// <summary>
    /// Layer is 1-based. The coroutine changes changeDisPix before its first yield, so _random
    /// already sees the new disparity. The clicked button's action then loses selection after
    /// RePlayShowItem has chosen the new one.
    /// </summary>
    public void _onClick(int layer)
    {
        if (layer == correctIndex)
            StartCoroutine(_onCorrect());
        else
            StartCoroutine(_onWrong());

        _random();
        joystickMapActions[layer - 1].OnLost();
    }

    IEnumerator _onCorrect()
    {
        audioSource0.Play();

        correctCount++;
        if (correctCount == 3)
        {
            correctCount = 0;
            // Same rule as before: with changeDisPix 30, OFFSET_BG 10 and step 5, the gap 20 > 5
            // lowers it to 25.
            if (Mathf.Abs(BVController.changeDisPix) - Mathf.Abs(StereopsisCheck.OFFSET_BG) > GameParam.stereopsis)
            {
                BVController.changeDisPix -= GameParam.stereopsis;
            }           
        }

        FlushBottomTips();

        //+100分
        score += 100;
        // Wrong answers do not take points away here.
        BVController.UI.SetScoreText(score.ToString());

        //表扬
        resultObj.GetComponent<Text>().text = TipsController.Text("正确");
        resultObj.GetComponent<Text>().color = Color.green;
        resultObj.SetActive(true);
        resultObj.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(2);
        resultObj.SetActive(false);
    }

    IEnumerator _onWrong()
    {
        audioSource1.Play();

        correctCount = 0;
        BVController.changeDisPix += GameParam.stereopsis;

        FlushBottomTips();

        resultObj.GetComponent<Text>().text = TipsController.Text("错误");
        resultObj.GetComponent<Text>().color = Color.red;
        resultObj.SetActive(true);
        resultObj.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(2);
        resultObj.SetActive(false);
    }


    void _random()
    {
        // correctIndex is 0 only before the first target, so there is nothing to hide yet.
        if (correctIndex != 0)
            randomPoint.SetActive(correctIndex, false);

        // The upper bound is exclusive, so the target is one of layers 1..26.
        correctIndex = Random.Range(1, 27);
        RePlayShowItem(correctIndex);
        randomPoint.SetActive(correctIndex, true);
        randomPoint.SetOffset(correctIndex, -BVController.changeDisPix);
        // Layer 1 always shares the target's disparity; when the target is layer 1 it is set twice
        // to the same value.
        randomPoint.SetOffset(1, -BVController.changeDisPix);    
    }

    void FlushBottomTips()
    {
        BVController.SetOffsetString2();
    }

    /// <summary>
    /// 把点重组 
    /// </summary>
    /// <param name="index"></param>
    void RePlayShowItem(int index)
    {
        list_showIndex.Clear();
        // The target's point goes in first, so GetIndex can never pick it again.
        list_showIndex.Add(index - 1);

        foreach (var item in list_gos)
        {
            item.SetActive(false);
        }
        // Seven more distinct points, so eight are shown in all.
        for (int i = 0; i < 7; i++)
        {
            GetIndex();
        }

        foreach (var item in list_showIndex)
        {
            list_gos[item].SetActive(true);
        }
        // Sorting ascending makes the ring follow index order.
        var sort = list_showIndex.OrderBy(a => a);
        list_showIndex = sort.ToList();

        int min = list_showIndex[0];
        int max = list_showIndex[list_showIndex.Count - 1];

        // Links the shown indices in a ring. For shown {2, 5, …, 20}, 2 goes left to 20 and right
        // to 5, and 20 goes right back to 2. The first step reads i + 1, so at least two entries
        // are needed, and eight always exist here.
        for (int i = 0; i < list_showIndex.Count; i++)
        {
            if (i == 0)//开始
            {
                int next = list_showIndex[i + 1];

                joystickMapActions[min].left = joystickMapActions[max];
                joystickMapActions[min].right = joystickMapActions[next];
            }
            else if (i == list_showIndex.Count - 1)//结束
            {
                int pre = list_showIndex[i - 1];

                joystickMapActions[max].left = joystickMapActions[pre];
                joystickMapActions[max].right = joystickMapActions[min];
            }
            else//中间项
            {
                int pre = list_showIndex[i - 1];
                int next = list_showIndex[i + 1];
                int index_i = list_showIndex[i];

                joystickMapActions[index_i].left = joystickMapActions[pre];
                joystickMapActions[index_i].right = joystickMapActions[next];
            }
        }

        // Selection starts at the lowest shown index, which is not necessarily the target.
        currNode = joystickMapActions[min];
        JoystickMapAction.currNode = currNode;
        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode.OnSelect();
    }

    int newIndex;
    /// <summary>
    /// Draws until it finds an index not yet shown, retrying by recursion; with seven or fewer
    /// entries in list_gos no free index exists and the recursion never ends.
    /// </summary>
    void GetIndex()
    {
        // The upper bound is exclusive, so any entry of list_gos can be a filler point.
        newIndex = Random.Range(0, list_gos.Count);
        if (list_showIndex.Contains(newIndex))
        {
            GetIndex();
            return;
        }
        list_showIndex.Add(newIndex);
    }

    /// <summary>
    /// Called when the UI takes over the joystick: remembers the current selection and deselects
    /// it.
    /// </summary>
    void EnterUIJoyStick()
    {
        currNode = JoystickMapAction.currNode;
        currNode.OnLost();
    }

    /// <summary>
    /// Restores the game's joystick handlers and reselects the node saved by EnterUIJoyStick, with
    /// prevNode cleared.
    /// </summary>
    void BackGameJoyStick()
    {
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = currNode;
        currNode.OnSelect();
    }
}

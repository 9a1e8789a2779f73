/*
 * Runs a timed depth-choice game. Two images, Up and Down, get stereo offsets of max and half of
 * max, and the answer counts as correct when the image with the full offset is picked. Awake sets
 * up the UI and MoveManager and takes the first training model from a queue built from GameParam's
 * bl_SanKai and bl_JiHe counts. Init then fills the movement state queue for that model and
 * assigns new sprites and offsets. Each answer calls move.Right or move.Wrong, updates the score,
 * flashes a result image and calls Init again; a wrong answer also moves on to the next training
 * model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EyeYogaV2.Engine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.Video;

public class WeiXiaoGou : MonoBehaviour
{
    float time = 180;

    bool isOver;

    int score = 0;

    public Canvas canvas;

    public AudioClip overClip;

    public AudioClip wrongClip;

    public AudioClip correctClip;

    public GameObject correctImg;

    public GameObject wrongImg;

    /// <summary>
    /// Training models still to come: 1 repeated bl_SanKai times, then 2 repeated bl_JiHe times.
    /// </summary>
    Queue<int> trainModelQueue = new Queue<int>();

    public Sprite[] sprites;

    public GameObject Up;
    public GameObject Down;
    public GameObject Dog;

    /// <summary>
    /// Marks which image is correct: 0 for Down, 1 for Up. Init sets it to whichever image got the
    /// full max offset.
    /// </summary>
    int okLayer = 0;// 0 down 1 up

    public Text textTips;
    public Text bottomTips;

    public string str0;

    public string str1;

    public string str2;

    void Awake()
    {
        BVController.UI.SetAllEnables(true);
        BVController.UI.EnableGuanKaText = false;
        BVController.UI.EnableArrowPad = false;
        BVController.UI.EnableFusionPad = false;
        BVController.InitUI();
        // Rounding up shows 180 at the start and keeps 1 on screen until the time is fully used.
        BVController.UI.SetTimeText(Mathf.CeilToInt(time).ToString());
        BVController.UI.SetScoreText("0");
        
        // 自动查找当前立体相机，并切换Treat到立体图层
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        // 设置立体相机的声音大小
        BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();

        //隐藏右侧按钮
        BVController.UI.RHSButtons.SetActive(false);
        textTips.text = TipsController.Text("请先点击散开/集合训练按钮");

        // 设置为MoveManager接管
        MoveManager.IsEnable = true;
        BVController.Instance.move.Init();
        BVController.Instance.move.enableDynamicSpeed = true;
        BVController.Instance.move.enableKeyBoard = false;
        BVController.Instance.move.state = 0;
        BVController.Instance.move.offset = 0;
        BVController.Instance.move.offsetBG = 0;
        BVController.Instance.move.enableKeyBoard = false;
        BVController.Instance.move.isAuto = true;
        BVController.Instance.move.scale_init = 0.5f;
        BVController.Instance.move.InitMaxValue();

        // Must run here, before Init in Start, because Init reads move.model to choose its state
        // sequence.
        EnterTrainModel();

    }




    // Use this for initialization
    void Start()
    {
        TreatManager.LastGameScore = 0;
        Up.GetComponent<SteroUI>().UseMoveManager = false;
        Down.GetComponent<SteroUI>().UseMoveManager = false;

        // These tip strings are fetched once here and reused by Update every frame.
        str0 = TipsController.Text("请手动调整小狗，使之与食物在同一个平面");
        str1 = TipsController.Text("图像运动中,请等待...");
        str2 = TipsController.Text("请选择与小狗在同一平面的食物!");

        Init();

        BVController.StartTime();
        bottomTips.text = "";
    }

    // Update is called once per frame
    void Update()
    {
        if (isOver)
        {
            return;
        }

        time -= Time.deltaTime;
        BVController.UI.SetTimeText(Mathf.CeilToInt(time).ToString());

        // There is no return after game over, so the moving check below still runs this frame.
        // From the next frame, the early return stops everything, including the countdown.
        if (time <= 0)
        {
            isOver = true;
            // Stores the final score once more on game over, although OnClick already keeps it
            // current.
            TreatManager.LastGameScore = score;
            BVController.UI.OpenGameoverPanel("游戏结束");

            PlayAudio(overClip);
        }

        // While the movement runs, the waiting tip is shown; otherwise the choose tip is shown
        // unless the game is over.
        if (BVController.Instance.move.isMoving)
        {
            textTips.GetComponent<Text>().text = str1;
            return;
        }
        else if (!isOver && !BVController.Instance.move.isMoving)
        {
            textTips.GetComponent<Text>().text = str2;
        }
    }

    public void Init()
    {
        int random = UnityEngine.Random.Range(0, sprites.Length);
        // Down takes the sprite after Up's and wraps to 0 at the end. For example, with 4 sprites,
        // 3 gives 0 and 1 gives 2; a single sprite makes both the same.
        int nextInt = (random >= sprites.Length - 1) ? (0) : (random + 1);
        Sprite upSp = sprites[random];
        Up.GetComponent<Image>().sprite = sprites[random];
        Down.GetComponent<Image>().sprite = sprites[nextInt];

        Up.GetComponent<SteroUI>().UpdateSprite();
        Down.GetComponent<SteroUI>().UpdateSprite();

        float max = 0;
        // max stays 0 for any model other than 1 or 2, which leaves both images at offset 0.
        BVController.Instance.move.isAuto = true;
        // 聚合
        if (BVController.Instance.move.model == 1)
        {
            BVController.Instance.move.offset = 0;
            BVController.Instance.move.offsetBG = 0;
            BVController.Instance.move.isContinue = false;
            BVController.Instance.move.stopTime = 0;
            BVController.Instance.move.stateQueue = new Queue<int>();
            // 这里设置一个聚合流程
            BVController.Instance.move.stateQueue.Enqueue(2);
            BVController.Instance.move.stateQueue.Enqueue(4);
            BVController.Instance.move.stateQueue.Enqueue(6);
            BVController.Instance.move.stateQueue.Enqueue(4);
            BVController.Instance.move.stateQueue.Enqueue(1);
            BVController.Instance.move.stateQueue.Enqueue(7);
            BVController.Instance.move.stateQueue.Enqueue(0);
            BVController.Instance.move.state = BVController.Instance.move.stateQueue.Dequeue();

            max = BVController.Instance.move.max_polymerization;
        }
        // 分散
        if (BVController.Instance.move.model == 2)
        {
            BVController.Instance.move.offset = 0;
            BVController.Instance.move.offsetBG = 0;
            BVController.Instance.move.isContinue = false;
            BVController.Instance.move.stopTime = 0;
            BVController.Instance.move.stateQueue = new Queue<int>();
            // 这里设置一个分散流程
            BVController.Instance.move.stateQueue.Enqueue(1);
            BVController.Instance.move.stateQueue.Enqueue(3);
            BVController.Instance.move.stateQueue.Enqueue(5);
            BVController.Instance.move.stateQueue.Enqueue(3);
            BVController.Instance.move.stateQueue.Enqueue(2);
            BVController.Instance.move.stateQueue.Enqueue(7);
            BVController.Instance.move.stateQueue.Enqueue(0);
            BVController.Instance.move.state = BVController.Instance.move.stateQueue.Dequeue();

            // The sign is flipped for this model. For example, a max_dispersed of 10 gives offsets
            // of -10 and -5.
            max = -BVController.Instance.move.max_dispersed;
        }

        // A coin flip decides which image gets the full offset and which gets half; okLayer
        // records the full one.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            Up.GetComponent<SteroUI>().offset = max * 0.5f;
            Down.GetComponent<SteroUI>().offset = max;
            okLayer = 0;
        }
        else
        {
            Up.GetComponent<SteroUI>().offset = max;
            Down.GetComponent<SteroUI>().offset = max * 0.5f;
            okLayer = 1;
        }
    }

    public void EnterTrainModel()
    {

        // The queue is refilled only when empty, so every model is used up in order before the
        // pattern repeats. If both counts are zero, the queue stays empty and Dequeue throws
        // InvalidOperationException.
        if (trainModelQueue.Count == 0)
        {
            for (int i = 0; i < GameParam.bl_SanKai; i++)
            {
                trainModelQueue.Enqueue(1);
            }
            for (int i = 0; i < GameParam.bl_JiHe; i++)
            {
                trainModelQueue.Enqueue(2);
            }
        }

        // 设置训练方式
        BVController.Instance.move.model = trainModelQueue.Dequeue();

    }



    public void PlayAudio(AudioClip clip)
    {
        // PlayClipAtPoint plays at the camera position with the stored effects volume, so
        // overlapping clips do not cut each other off.
        AudioSource.PlayClipAtPoint(clip, BVController.CurrentCamera.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
    }

    public void OnUpClick()
    {
        OnClick(1);
    }

    public void OnDownClick()
    {
        OnClick(0);
    }

    public void OnBtnSimleClick()
    {
        BVController.Instance.move.ButtonReset();
    }

    /// <summary>
    /// layer is 1 for Up and 0 for Down, matching the values of okLayer.
    /// </summary>
    void OnClick(int layer)
    {
        if (layer == okLayer)
        {
            BVController.Instance.move.Right();

            score += 5;
            TreatManager.LastGameScore = score;
            BVController.UI.SetScoreText(score.ToString());

            correctImg.SetActive(true);
            PlayAudio(correctClip);

            // TimeFunc hides the result image again after two seconds.
            StartCoroutine(TimeFunc(true));
        }
        else
        {
            BVController.Instance.move.Wrong();

            wrongImg.SetActive(true);
            PlayAudio(wrongClip);

            StartCoroutine(TimeFunc(false));

            // Only a wrong answer moves on to the next training model; a correct one repeats the
            // current model.
            EnterTrainModel();
        }


        // Runs after EnterTrainModel, so a new model's state sequence takes effect at once.
        Init();
    }

    /// <summary>
    /// b picks which image to hide: true hides the correct image, false the wrong one.
    /// </summary>
    IEnumerator TimeFunc(bool b)
    {
        yield return new WaitForSeconds(2f);
        if (b)
        {
            correctImg.SetActive(false);
        }
        else
        {
            wrongImg.SetActive(false);
        }
    }
}

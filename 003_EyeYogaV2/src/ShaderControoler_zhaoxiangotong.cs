/*
 * Sets up the stereo movement driver for the matching game and provides its start, mode and
 * feedback hooks. Awake registers the singleton, hands the canvas to BVController and sets the
 * camera volume. Start configures MoveManager in model 3, fills its state queue and dequeues from
 * it, sets the left and right shader offsets, and refreshes the board before setting isStart. The
 * spread and gather buttons repeat the same queue setup with models 1 and 2. Correct and wrong
 * answers are forwarded to move.Right and move.Wrong.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShaderControoler_zhaoxiangotong : MonoBehaviour
{
    public Material m;
    public static ShaderControoler_zhaoxiangotong instance;

    public bool isChoose;

    public int addNum;
    public int subNum;

    public Text Text_Tip01;
    public Text Text_Tip02;

    /// <summary>
    /// False from Awake until Start or a mode button has run; buttons refuse answers while it is
    /// false.
    /// </summary>
    public bool isStart;
    private MoveManager move;

    public Canvas canvas;

    private void Awake()
    {
        instance = this;
        isStart = false;
        JALLERO.Stero.SteroController.gameType = 1;
        // 自动查找当前立体相机，并切换Treat到立体图层
        BVController.GameCanvas = canvas;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        // 设置立体相机的声音大小
        BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
    }

    // Use this for initialization
    void Start()
    {
        // 设置为MoveManager接管
        MoveManager.IsEnable = true;
        move = BVController.Instance.move;
        move.Init();
        move.enableKeyBoard = true;
        move.state = 0;
        move.isContinue = true;
        move.stopTime = 0;
        move.bl_SanKai = GameParam.bl_SanKai;
        move.bl_JiHe = GameParam.bl_JiHe;
        move.isAuto = true;

        move.offset = 0;
        move.offsetBG = 0;

        move.model = 3;
        move.InitQueue();


        // InitQueue must run before this Dequeue, which throws on an empty queue; the first value
        // dequeued becomes the starting state.
        move.state = move.stateQueue.Dequeue();
        move.OnState7 = OnState7;

        move.InitMaxValue();

        // Sets the x component to -15 for the left offset and +15 for the right.
        m.SetVector("_OffsetL",new Vector4(-15f, 0f, 0f, 0f));
        m.SetVector("_OffsetR", new Vector4(15f, 0f, 0f, 0f));
        BVController.StartTime();
        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
        Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");

        // Start and both mode buttons call this, so every restart shows a fresh board.
        GameController_zhaoxiangtong.instance.RefreshAnimal();

        isStart = true;

        Text_Tip02.text = "";
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CurrectEvent()
    {
        move.Right();
    }
    public void WrongEvent()
    {
        move.Wrong();
    }

    public void BtnSanKaiClick()
    {
        BVController.StartTime();
        move.isAuto = true;
        move.offset = 0;
        move.offsetBG = 0;
        move.model = 1;
        move.InitQueue();

        move.state = move.stateQueue.Dequeue();
        move.OnState7 = OnState7;

        move.InitMaxValue();

        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
        Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");

        GameController_zhaoxiangtong.instance.RefreshAnimal();

        isStart = true;
    }

    public void BtnJiHeClick()
    {
        // Only the gather path sets FilePath.IsPLAY; the spread path calls StartTime instead.
        FilePath.IsPLAY = true;
        move.isAuto = true;
        move.offset = 0;
        move.offsetBG = 0;
        move.model = 2;
        move.InitQueue();

        move.state = move.stateQueue.Dequeue();
        move.OnState7 = OnState7;

        move.InitMaxValue();

        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
        Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");

        GameController_zhaoxiangtong.instance.RefreshAnimal();

        isStart = true;
    }

    public void SmalieClick()
    {
        // Resets the movement, refills the queue and restarts from its first state without
        // changing model.
        move.ButtonReset();
        move.InitQueue();
        move.state = move.stateQueue.Dequeue();

        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
    }

    /// <summary>
    /// Hooked as move.OnState7 in every setup path; it has an empty body.
    /// </summary>
    public void OnState7()
    {
    }
}

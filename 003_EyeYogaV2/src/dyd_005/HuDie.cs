/*
 * Drives a stereo picture training round. The same random picture is placed on two SteroUI layers,
 * and a MoveManager shifts the lower layer's offset. The player presses Space, Down, joystick A or
 * the on-screen button when the picture reaches the target: max_polymerization in mode 1
 * ("farther") or -max_dispersed in mode 2 ("closer"). Each press is scored through Level_3dyd_005
 * and locks input. A coroutine restarts the current mode after two seconds, and that mode only
 * advances through the queue after a wrong press.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace dyd_005
{
    public class HuDie : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Refilled when empty with bl_SanKai ones followed by bl_JiHe twos. For example, 3 and 2
        /// give 1,1,1,2,2.
        /// </summary>
        private Queue<int> trainModelQueue=new Queue<int>();
        //训练模式顺序队列（较近，较远）用于顺序出现，如（1,2）（1,2）（1,2）（1,2）
        bool isStart = false;//开始标识（true开始，false未开始）
        public Material upM;
        public Material downM;
        public Material bgM;
        public SteroUI upSteroUI;
        public SteroUI downSteroUI;
        public SteroUI bgSteroUI;
        public float shaderNum = 0;

        public Sprite[] pics;
        public Text TipsBottom;
        public Text TipsTopCN0;
        //更近、更远文字
        public Text TipsTopCN1;
        public Text TipsTopCN2;
        public Text TipsTopEN0;
        public Text TipsTopEN1;
        public Text TipsTopEN2;
        public MoveManager move;
        public GameObject btnDown;
        public GameObject cn;
        public GameObject en;
        public AudioClip dudu = null;
        public AudioSource bgm;
        public InValidClick inValidClick;
        public Canvas canvas;
        float volume_bgm;//背景音量
        float volume_sound;//效果音量
        #region 初始化

        private void Awake()
        {
            // Takes the shared MoveManager from BVController, replacing any value set in the
            // inspector.
            move = BVController.Instance.move;
            btnDown.SetActive(false);
            switch (TipsController.curr_words_key)
            {
                case "cn":
                    cn.SetActive(true);
                    en.SetActive(false);
                    break;
                case "en":
                    cn.SetActive(false);
                    en.SetActive(true);
                    break;
            }
            // Joystick A acts like the confirm key and B like the reset button. These static hooks
            // are assigned, not added to.
            JoystickWatcher.OnADown = SpaceKey;
            JoystickWatcher.OnBDown = OnBtnSmileClick;
            BVController.GameCanvas = canvas;
        }
        /// <summary>
        /// 启用随机出现训练模式指数符合（较近较远）概率
        /// </summary>
        private void EnterTrainModel()
        {
                // The queue is refilled only when empty, so modes come out in queue order until
                // the ratios are used up.
                if(trainModelQueue.Count == 0)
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
                move.model = trainModelQueue.Dequeue();
        }
        void Start()
        {
            volume_bgm = float.Parse(Edata.GetData("Sound_BG", "0"));
            volume_sound = float.Parse(Edata.GetData("Sound_Sound", "0"));
            bgm.volume = volume_bgm;
            TreatManager.LastGameScore = 0;
            // The int Random.Range excludes pics.Length, so index is always a valid slot. Both
            // layers get the same sprite.
            int index = Random.Range(0, pics.Length);

            upSteroUI.GetComponent<Image>().sprite = pics[index];
            upSteroUI.UpdateSprite();

            downSteroUI.GetComponent<Image>().sprite = pics[index];
            downSteroUI.UpdateSprite();

            // The mover is reset, then its scale, ratios, state and background offset are set
            // before InitMaxValue and EnterTrainModel run.
            move.Init();
            MoveManager.IsEnable = true;
            move.scale = 1.4f;
            move.isContinue = true;
            move.bl_SanKai = GameParam.bl_SanKai;
            move.bl_JiHe = GameParam.bl_JiHe;
            move.state = 0;
            move.offsetBG = 0f;//背景偏移量

            move.InitMaxValue();
            EnterTrainModel();
            // Starts the first round directly in the mode just taken from the queue.
            if (move.model == 1)
                BtnSanKaiClick();
            else if (move.model == 2)
                BtnJiHeClick();
            if (isStart)
            {
                Debug.Log("isStart true");
            }
            TipsBottom.text = "";
        }

		#endregion
        void Update()
        {
            // Copies the mover's offsets into the lower layer and the background every frame. The
            // upper layer is pinned at the target offset by the Btn methods.
            downSteroUI.offset = move.offset;
            bgSteroUI.offset = move.offsetBG;

            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                SpaceKey();
            }
            // kdv swings between 0 and 1 with a period of about 3.14 seconds. Mode 1 blends the
            // tip text between red and blue, mode 2 between red and green.
            float kdv = Mathf.Sin(Time.time * 2) / 2 + 0.5f;
            Text TipsTop = null;
            switch (TipsController.curr_words_key)
            {
                case "cn":
                TipsTop = TipsTopCN1;
                    break;
                case "en":
                    TipsTop = TipsTopEN1;
                    break;
            }
            if (move.model == 1)
            {
                TipsTop.color = new Color((1 - kdv), 0, (kdv));
            }
            else
            if (move.model == 2)
            {
                TipsTop.color = new Color((1 - kdv), (kdv), 0);
            }
        }

        #region 按键事件
        //按键事件
        public void OnDownArrowClick()
        {
            SpaceKey();
        }
        public void SpaceKey()
        {
            // Presses between rounds only trigger the invalid-click feedback.
            if (isStart == false)
            {
                inValidClick.InValid();
                Debug.Log("isStart:" + isStart);
                return;
            }
            // The instruction panels stay hidden until MoveStart shows them again.
            cn.SetActive(false);
            en.SetActive(false);
            if (move.model == 1)
            {
                // Mode 1 is right once offset has reached max_polymerization. For example, with a
                // target of 0.4, an offset of 0.5 is right and 0.3 is wrong.
                if (move.offset >= move.max_polymerization)
                {
                    move.Right();
                    CorrectCallBack();
                }
                else
                {
                    move.Wrong();
                    // A wrong press takes the next mode from the queue, so the restart in
                    // MoveStart may switch between farther and closer.
                    EnterTrainModel();
                    WrongCallBack();
                }
            }
            else if (move.model == 2)
            {
                // Mode 2 mirrors this on the negative side and is right at or below
                // -max_dispersed.
                if (move.offset <= -move.max_dispersed)
                {
                    move.Right();
                    CorrectCallBack();
                }
                else
                {
                    move.Wrong();
                    EnterTrainModel();
                    WrongCallBack();
                }
            }
            // Cleared before the two second wait, so presses made during the feedback are
            // rejected.
            isStart = false;
            StartCoroutine(MoveStart());
        }
        #endregion

        #region 训练模式开启
        public void BtnSanKaiClick()
        {
            // Restarts the timer, sets offset to 0, rebuilds the mover's state queue and takes its
            // first state. It then pins the upper layer at the target offset, so the lower layer
            // has to move to meet it.
            BVController.StartTime();
            isStart = true;
            move.offset = 0;
            move.model = 1;
            move.isContinue = true;
            move.stopTime = 0;
            move.InitQueue();
            move.state = move.stateQueue.Dequeue();
            upSteroUI.UseMoveManager = false;
            upSteroUI.offset = move.max_polymerization;
            btnDown.SetActive(true);
            TipsTopCN1.text = "更远";
            TipsTopCN1.color = new Color(0.2f, 0.2f, 1);
            TipsTopEN1.text = "farther";
            TipsTopEN1.color = new Color(0.2f, 0.2f, 1);
        }
        public void BtnJiHeClick()
        {
            BVController.StartTime();
            isStart = true;
            move.offset = 0;
            move.model = 2;
            move.stopTime = 0;
            move.InitQueue();
            move.state = move.stateQueue.Dequeue();
            upSteroUI.UseMoveManager = false;
            upSteroUI.offset = -move.max_dispersed;
            btnDown.SetActive(true);
            TipsTopCN1.text = "更近";
            TipsTopCN1.color = new Color(0.2f, 1, 0.2f);
            TipsTopEN1.text = "closer";
            TipsTopEN1.color = new Color(0.2f, 0.2f, 1);
        }
        #endregion

        #region 已阅

        //已阅
        public void OnBtnSmileClick()
        {
            // Resets the mover's button state and restarts the current mode without scoring.
            move.ButtonReset();
            if (move.model == 1)
            {
                BtnSanKaiClick();
            }
            else if (move.model == 2)
            {
                BtnJiHeClick();
            }
        }
        #endregion

        #region 鼠标点击事件
        public void OnPointerClick(PointerEventData eventData)
        {
            // Before a round, clicks give the invalid-click feedback. During a round they do
            // nothing.
            if (isStart == false)
            {
                inValidClick.InValid();
                Debug.Log("isStart:" + isStart);
                return;
            }
        }
        #endregion


        #region 协程
        IEnumerator MoveStart()
        {
            // The two second wait matches the time Level_3dyd_005 keeps its correct or wrong image
            // on screen.
            yield return new WaitForSeconds(2f);
            if (move.model == 1)
                BtnSanKaiClick();
            else if (move.model == 2)
                BtnJiHeClick();
            switch (TipsController.curr_words_key)
            {
                case "cn":
                    cn.SetActive(true);
                    en.SetActive(false);
                    break;
                case "en":
                    cn.SetActive(false);
                    en.SetActive(true);
                    break;
            }
        }
        #endregion
        
        #region 正确与错误计时器反馈接口
        private void CorrectCallBack()
        {
            // Relies on the static instance that Level_3dyd_005.Awake sets.
            Level_3dyd_005.instance.CorrectFunc();
		}

        private void WrongCallBack()
        {
            Level_3dyd_005.instance.WrongFunc();
            
        }
		#endregion
    }
}

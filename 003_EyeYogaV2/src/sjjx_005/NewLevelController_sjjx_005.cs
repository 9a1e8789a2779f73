/*
 * Runs the round-level state of the number-stick game: a 300-second countdown, the score,
 * game-over handling and answer feedback. Sticks call CorrectEvent or WrongEvent through the
 * static instance. Both set isCorrect, which blocks further clicks until TimeFunc clears it two
 * seconds later. A correct answer also refreshes the puzzle and spawns the ring. FixedUpdate ends
 * the game when time runs out, and Update ends it when the score reaches 100.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_005
{
    public class NewLevelController_sjjx_005 : MonoBehaviour
    {
        //游戏管理类
        NewGameController_sjjx_005 controller;
        public static NewLevelController_sjjx_005 instance;




        /// <summary>
        /// Collects elapsed time until it reaches one second; it is reset to 0 rather than reduced
        /// by 1, so leftover fractions are dropped.
        /// </summary>
        float timer = 0;

        //关卡
        public int levelNum;




        /// <summary>
        /// While true, Sticks_sjjx_005 ignores clicks; it stays set for the two seconds TimeFunc
        /// waits, after either a right or a wrong answer.
        /// </summary>
        public bool isCorrect = false;

        public int score;
        //得分显示

        public Canvas uiCanvas;
        public Text userNameText;
        public Text userScoreText;
        public string userName;
        public int userScore;
        //声音
        public AudioClip correctClip;
        public AudioClip wrongClip;
        /// <summary>
        /// Remaining seconds in the round, shown through the shared UI.
        /// </summary>
        int time = 300;

        /// <summary>
        /// true means the rules text is currently hidden, so the next toggle shows it.
        /// </summary>
        bool isRegulation = true;


        public bool isOver = false;
        public bool isWin = false;
        public AudioClip winClip;
        public AudioClip upClip;
        public AudioClip overClip;
        public AudioClip buttonClip;


        public GameObject regulationText;

        public bool isGo;

        private int level = 1;
        /// <summary>
        /// Sets the static instance before any Start, so sticks can reach it as soon as input
        /// arrives.
        /// </summary>
        void Awake()
        {
            instance = this;
            isGo = false;
            isOver = false;
            isWin = false;
            levelNum = 0;
            BVController.ChangeTreatToCurrent();
            BVController.GameCanvas = uiCanvas;
            BVController.CurrentCamera.orthographicSize = 6;
            uiCanvas.worldCamera = BVController.CurrentCamera;
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;

            BVController.UI.EnableGuanKaText = false;

            BVController.UI.EnableScoreText = true;
            BVController.UI.EnableTimeText = true;

            BVController.InitUI();



        }

        // Start is called before the first frame update
        void Start()
        {
            controller = GameObject.Find("controller").GetComponent<NewGameController_sjjx_005>();

            //设置一个用来保存游戏过程中玩家的积分方便总结成绩
            userName = "userName";

            score = 0;
            userScore = 0;
            BVController.StartTime();
        }

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the countdown follows
        /// physics ticks. Once isOver is set, the timer stops.
        /// </summary>
        void FixedUpdate()
        {
            if (isOver)
            {
                return;
            }
            timer += UnityEngine.Time.deltaTime;
            if (timer >= 1)
            {
                timer = 0;
                time--;
                BVController.UI.SetTimeText(time.ToString());
                // Time-out also sets isWin to true and plays overClip instead of winClip.
                if (time == 0)
                {
                    isOver = true;
                    isWin = true;
                    userName = "UserName";
                    userScore = score;
                    userNameText.text = userName;
                    userScoreText.text = userScore.ToString();
                    BVController.UI.OpenGameoverPanel("游戏结束");
                    //播放声音
                    PlayAudio(overClip);
                }
            }

        }
        void Update()
        {
            if (isOver)
            {
                return;
            }
            //设置当前积分
            BVController.UI.SetScoreText(score.ToString());
            // Checked for exact equality; since each correct answer adds 10, the tenth correct
            // answer reaches 100.
            if (score == 100)
            {
                isWin = true;
                isOver = true;
                userName = "UserName";
                userScore = score;
                userNameText.text = userName;
                userScoreText.text = userScore.ToString();
                BVController.UI.OpenGameoverPanel("游戏结束");
                //播放声音
                PlayAudio(winClip);
                // Freezes scaled time, which also stops TimeFunc's WaitForSeconds from finishing.
                Time.timeScale = 0;
            }
            // isGo is cleared after one increment, so each set adds exactly one to level.
            if (isGo)
            {
                level++;
                isGo = false;
            }



        }


        #region
        public void RegulationTextCon()
        {
            //播放音乐
            PlayAudio(buttonClip);
            if (isRegulation)
            {
                regulationText.SetActive(true);
                isRegulation = false;
            }
            else
            {
                regulationText.SetActive(false);
                isRegulation = true;
            }
        }

        #endregion
        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="clip"></param>
        /// 
        public void PlayAudio(AudioClip clip)
        {
            // Plays at the world origin, with the volume read from the Sound_Sound setting each
            // time.
            AudioSource.PlayClipAtPoint(clip, Vector3.zero, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }

        /// <summary>
        /// 正确的事件
        /// </summary>
        public void CorrectEvent()
        {
            //是否是正确的
            isCorrect = true;
            // levelNum counts correct answers; every tenth one raises the controller's number
            // range by 10, e.g. from 20 to 30.
            levelNum++;
            if (levelNum == 10)
            {
                levelNum = 0;
                controller.level += 10;
            }
            //每局增加10分
            score += 10;
            // Kept up to date on every correct answer so the engine always holds the latest score.
            EyeYogaV2.Engine.TreatManager.LastGameScore = score;
            BVController.UI.SetScoreText(score.ToString());
            //播放声音
            PlayAudio(correctClip);
            //开启协程
            StartCoroutine(TimeFunc(true));
            //刷新游戏
            controller.InstanYuanhuan();
        }

        /// <summary>
        /// 错误的事件
        /// </summary>
        public void WrongEvent()
        {
            // A wrong answer locks input too, but TimeFunc(false) later unlocks it without a new
            // puzzle, so the same question stays.
            isCorrect = true;
            //播放音频
            PlayAudio(wrongClip);
            //开启协程
            StartCoroutine(TimeFunc(false));

        }

        /// <summary>
        /// 协程
        /// </summary>
        /// <returns></returns>
        IEnumerator TimeFunc(bool b)
        {
            // Scaled time: if timeScale is 0, this wait does not finish.
            yield return new WaitForSeconds(2);
            isCorrect = false;

            //刷新游戏
            if (b)
            {
                // Uses controller.level, which CorrectEvent may just have raised, so the new
                // puzzle can use the wider range.
                controller.RefreshGame(controller.level);
            }

        }
    }
}

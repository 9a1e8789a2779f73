/*
 * Runs one game session. Awake sets up the stereo display, timing and the UI panels through
 * SteroController and BVController. Start resets score and time and starts the music. Update
 * counts down whole seconds: it ends in a loss when time reaches zero and in a win when the Maps
 * container is empty. WinEvent and LoseEvent act only after isOver is set, and the win panel's
 * callback Xiayiguan rebuilds the map for the next level. RightCounting and WrongCounting raise or
 * lower BVController.changeDisPix one GameParam.stereopsis step at a time, based on streaks of
 * answers.
 */
namespace lts_001 {
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using JALLERO.Stero;
    using UnityEngine.UI;
    using EyeYogaV2.Engine;
    using Scripts.Base;
    public class NewController_lts_001 : MonoBehaviour
    {
        public static NewController_lts_001 Instance;
        //======背景音乐设置
        private bool isRegulation = true;    //是否开启背影音乐
        private GameObject maps;            //地图容器
        /// <summary>
        /// Seconds left, reset to 300 again in Start.
        /// </summary>
        private int timeNums = 300;         //倒计时时间
        private int scoreNums = 0;          //分数
        /// <summary>
        /// Adds up frame time until a full second has passed.
        /// </summary>
        private float timer;                //倒计时时间戳
        private int userScore;             //用户分数                 
        //======场景操作
        private string userName = "UserName";
        private bool isLevel = false;
        public AudioClip btnClip;           //按钮音乐
        public AudioClip correctClip;       //正确音乐
        public AudioClip clickClip;         //点击翻转音效
        public AudioClip loseClip;          //失败音效
        public AudioClip winClip;           //胜利音效
        public Text distance;           //测试瞳距文本框
        public bool isGoOn;            //游戏是否继续
        public bool isOver;           //game over
        public int rightCount;         //正确数量
        public int wrongCount;        //错误数量
        public int maxRightCount;   //闯关时最多验证个数

        void Awake()
        {
            Instance = this;
            isGoOn = true;
            // Time.deltaTime scales with timeScale, so the countdown would stall if timeScale were
            // left at 0.
            Time.timeScale = 1;
            isOver = false;
            SteroController.gameType = 1; //当前游戏为游戏
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            BVController.UI.CloseLTSParamRect();
            SteroController.steroType = 2; //0等比1近大远小2远大近小
            SteroController.ApplyChange();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
            SteroController.SetOrthographicSize(4.2f);

            BVController.UI.EnableTipsPanel = true;
            BVController.UI.EnableTimeText = true;
            BVController.UI.EnableRankPanel = true;
            BVController.UI.EnableScoreText = true;
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.EnableCloseBtn = true;
            BVController.UI.EnableStopTips = true;

            BVController.InitUI();
        }
        void Start()
        {
            // Start runs after every Awake, so MapManager.Instance is already set.
            maps = MapManager.Instance.Maps;        //获取地图
            isLevel = false;                        //闯关
            timeNums = 300;                          //倒计时时间
            scoreNums = 0;                          //得分

            BVController.UI.SetScoreText(scoreNums.ToString()); //得分
            BVController.UI.SetTimeText(timeNums.ToString());   //剩余时间
            // The stored value is a string with a default of "0". A non-numeric stored value makes
            // float.Parse throw.
            this.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            this.GetComponent<AudioSource>().Play();            //闯关音乐
            FilePath.IsPLAY = true;                      //游戏中
            TreatManager.LastGameScore = 0;
            StartCoroutine(wait());
            rightCount = 0;
            wrongCount = 0;
            maxRightCount = 3;
            BVController.SetOffsetString2();

        }

        // Update is called once per frame
        void Update()
        {
            // After the game ends, neither the countdown nor the win check runs until Xiayiguan
            // clears isOver.
            if (isOver)                                 //如果游戏停止
                return;
            timer += Time.deltaTime;
            if (timer >= 1)                             //倒计时
            {
                // The timer is reset to zero rather than reduced by one, so any time past a full
                // second is dropped. For example, a frame that reaches 1.02 loses the 0.02.
                timer = 0;
                timeNums--;                             //剩余时间--
                BVController.UI.SetTimeText(timeNums.ToString());
                if (timeNums <= 0)                      //如果为0，游戏结束
                {
                    isOver = true;
                    LoseEvent();
                }
            }
            if (maps.transform.childCount == 0)         //如果容器下没有方块时，游戏胜利
            {
                isOver = true;
                WinEvent();
            }
        }

        IEnumerator wait()
        {
            yield return new WaitForSeconds(0.5f);
            isLevel = false;
            isGoOn = true;
            BVController.StartTime();
        }
        public void ScoreAdd()
        {
            // Each call adds 5 points and copies the total to TreatManager.LastGameScore.
            scoreNums += 5;
            TreatManager.LastGameScore = scoreNums;
            BVController.UI.SetScoreText(scoreNums.ToString());
        }
        //背景音乐开关
        public void RegulationCon()
        {
            PlayAudio(btnClip);
            if (isRegulation)
            {
                isRegulation = false;
            }
            else
            {
                isRegulation = true;
            }
            // Music is muted whenever the toggle is off.
            this.GetComponent<AudioSource>().mute = !isRegulation;
        }
        //每个音效播放
        public void PlayAudio(AudioClip ac)
        {
            // The clip plays at the camera's position, at the volume stored under "Sound_Sound".
            AudioSource.PlayClipAtPoint(ac, BVController.CurrentCamera.transform.position,float.Parse(Edata.GetData("Sound_Sound","0"))); 
        }

        //游戏失败事件
        public void LoseEvent()
        {
            // Callers must set isOver first. Update, GameManager and Siju all do so.
            if (isOver)
            {
                userScore = scoreNums;
                BVController.UI.OpenGameoverPanel("游戏结束");
                PlayAudio(loseClip);                        //失败音效
            }
        }
        public void Xiayiguan()
        {
            // The board is rebuilt, but timeNums and scoreNums are not reset, so the remaining
            // time and score carry into the next level.
            MapManager.Instance.InitAllMap();
            isOver = false;
            maps = MapManager.Instance.Maps;        //获取地图
            isLevel = false;                        //闯关
            isGoOn = true;
        }
        //游戏胜利事件
        public void WinEvent()
        {
            if (isOver)
            {
                // The winning score adds the seconds left. For example, 40 points with 120 seconds
                // left gives 160.
                userScore = scoreNums + timeNums;
                // Xiayiguan is passed as the panel's callback for the next level.
                BVController.UI.OpenLevelCompletePanel(Xiayiguan, "下一关", "你真棒", true);
                PlayAudio(winClip);                         //胜利音效
            }
        }

        public void Siju()
        {
            userScore = scoreNums;
            isOver = true;
            LoseEvent();
        }

        public void RightCounting()
        {
            rightCount++;
            // Every maxRightCount (3) correct answers in a row lowers the disparity by one step,
            // but only while it stays more than one step above the background offset. Example with
            // changeDisPix 10, OFFSET_BG 2 and step 3: 10-2=8>3, so it drops to 7. At 5, 5-2=3 is
            // not greater than 3, so it stays at 5.
            if (rightCount == maxRightCount)
            {
                rightCount = 0;
                wrongCount = 0;
                float disPix = Mathf.Abs(BVController.changeDisPix);
                float bgDisPix = Mathf.Abs(StereopsisCheck.OFFSET_BG);
                if (disPix - bgDisPix > GameParam.stereopsis)
                {
                    BVController.changeDisPix -= GameParam.stereopsis;
                }
                BVController.SetOffsetString2();
            }
        }
        public void WrongCounting()
        {
            // Any wrong answer ends the streak and raises the disparity by one step.
            rightCount = 0;
            wrongCount = 0;
            BVController.changeDisPix += GameParam.stereopsis;
            BVController.SetOffsetString2();

        }
    }
}

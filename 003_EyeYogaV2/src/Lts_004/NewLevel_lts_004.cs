/*
 * Runs the Lts_004 round's clock, score and sounds. Awake sets which BVController UI elements show
 * before calling InitUI. Update counts the 180-second timer down and opens the game-over panel
 * once it reaches zero. ScoreAdd keeps the shown score and TreatManager.LastGameScore equal. Other
 * scripts reach this object through the static Instance set in Awake.
 */
using System;
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lts_004
{
    public class NewLevel_lts_004 : MonoBehaviour
    {
        /// <summary>
        /// 结束标志
        /// </summary>
        public bool isOver;

        public GameObject winImg;

        /// <summary>
        /// 游戏规则显示和隐藏切换
        /// </summary>
        private bool isRegulation = true;

        /// <summary>
        /// 玩家 分数 昵称
        /// </summary>
        public Text userNameText, userScoreText;
        private int userScore;
        private string userName;



        /// <summary>
        /// 游戏计时
        /// </summary>
        public float timer=180;

        public static NewLevel_lts_004 Instance;

        public AudioClip correctClip, wrongClip, winClip,loseClip,
            btnClip;

        /// <summary>
        /// 分数
        /// </summary>
        private int score;

        void Awake()
        {
            Instance = this;
            BVController.UI.EnableTipsPanel = true;
            BVController.UI.EnableTimeText = true;
            BVController.UI.EnableRankPanel = true;
            BVController.UI.EnableScoreText = true;
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.EnableCloseBtn = true;
            BVController.UI.EnableStopTips = true;
            BVController.InitUI();
        }

        // Start is called before the first frame update
        void Start()
        {
            BVController.UI.SetTimeText(Convert.ToInt32(timer) + "");
            BVController .StartTime();
            TreatManager.LastGameScore = 0;
        }

        // Update is called once per frame
        void Update()
        {
            // The early return makes the game-over branch below run only in the frame where timer
            // crosses zero. For example, 0.01 minus a 0.02 frame gives -0.01, and every later
            // frame stops here.
            if (timer <= 0) { return; }
            timer -= Time.deltaTime;
            BVController.UI.SetScoreText(score + "");
            BVController.UI.SetTimeText(Convert.ToInt32(timer) + "");
             if (timer <= 0) {
                userScore = score;
                userScoreText.text = userScore + "";
                // Fills the result texts with a fixed name and the final score.
                userName = "UserName";
                userNameText.text = userName;

                PlayAudio(loseClip);
                BVController.UI.OpenGameoverPanel("游戏结束");
    

                isOver = true;
            }
        }

        /// <summary>
        /// 音效
        /// </summary>
        public void PlayAudio(AudioClip ac)
        {
            // Effect volume is the "Sound_Sound" setting parsed as a float, with "0" passed as its
            // default.
            AudioSource.PlayClipAtPoint(ac,transform.position,
                float.Parse(Edata.GetData("Sound_Sound", "0")));
        }


        /// <summary>
        /// 正确音效
        /// </summary>
        public void LevelCorrect()
        {
            PlayAudio(correctClip);
        }
        /// <summary>
        /// 错误音效
        /// </summary>
        public void LevelWrong()
        {
            PlayAudio(wrongClip);
        }
        /// <summary>
        /// 赢音效
        /// </summary>
         public void LevelWin()
        { 
            PlayAudio(winClip);

            // Shows winImg; WinFalse hides it again 1.8 seconds later.
            winImg.SetActive(true);
            StartCoroutine(WinFalse());
        }
        IEnumerator WinFalse()
        {
            yield return new WaitForSeconds(1.8f);
            winImg.SetActive(false);
        }
        /// <summary>
        /// Adds i to the score and copies the total to TreatManager.LastGameScore; with the default
        /// 0 it only refreshes the score text.
        /// </summary>
        public void ScoreAdd(int i=0)
        {
            score += i;
            TreatManager.LastGameScore = score;
            BVController.UI.SetScoreText(score + "");
        }

        /// <summary>
        /// 游戏规则打开和关闭
        /// </summary>
        public void RegulationCon()
        {
            // Plays the button sound and flips isRegulation between true and false.
            PlayAudio(btnClip);
            if (isRegulation)
            {
                isRegulation = false;
            }
            else
            {
                isRegulation = true;
            }
        }
    }
}

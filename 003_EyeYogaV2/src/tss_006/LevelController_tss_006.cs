/*
 * Holds the level's score, countdown and sounds. Update takes one from time, which starts at 180,
 * for each full second that passes while isOver is false. At zero it ends the game, opens the
 * game-over panel and records the score and account name. AddScore plays the correct sound and
 * adds a point to the score, TreatManager.LastGameScore and the UI. WinCallBack shows winImg and
 * hides it again after two seconds.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Core.PathCore;
using EyeYogaV2.Engine;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace tss_006 {
    public class LevelController_tss_006 : MonoBehaviour
    {
        public static LevelController_tss_006 instance;
        public AudioClip correctClip;
        public AudioClip clickClip;
        public AudioClip winClip;
        public AudioClip overClip;
   
        public GameObject winImg;
        public Text userNameText;
        public Text userScoreText;
        public int userScore = 0;
        public string userName;
        int score = 0;
        public AudioClip btnClip;
        private bool isRegulation = true;
        /// <summary>
        /// Stops the countdown and makes FruitController ignore clicks.
        /// </summary>
        public bool isOver = false;
        public int time;
        /// <summary>
        /// Reset to zero rather than reduced by one, so the fraction past each full second is
        /// dropped.
        /// </summary>
        private float timer;
        private void Awake()
        {
            print("LevelController_Awake");

            isOver=false;

            instance = this;
            score = 0;
            time = 180;
        }

        // Start is called before the first frame update
        void Start()
        {
            BVController.UI.SetAllEnables(true);
            BVController.UI.SetScoreText(score.ToString());
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.EnableArrowPad = false;
            BVController.UI.EnableFusionPad = false;
            BVController.InitUI();
        }

        // Update is called once per frame
        void Update()
        {
            if (!isOver)
            {

                timer += Time.deltaTime;
                if (timer >= 1f)
                {
                    timer = 0f;
                    time--;
                    BVController.UI.SetTimeText(time.ToString());
                    // Checks for exactly zero. Once isOver is set, the countdown stops, so this
                    // branch runs once.
                    if (time == 0)
                    {
                        isOver = true;
                     
                        PlayAudio(overClip);
                        BVController.UI.OpenGameoverPanel("游戏结束");
                        this.userScore = score;
                        userName = EyeYogaV2.Data.AccountInfo.Account;
                    }
                }
            }
          
        }
        IEnumerator WinImgFalse()
        {
            yield return new WaitForSeconds(2);
            // Winning also sets isOver false when the win image closes, unless the time has run out.
            if (time > 0) isOver = false;
            winImg.SetActive(false);
        }

        //点击正确后游戏得分加1
        public void AddScore()
        {
            PlayAudio(correctClip);
            ScoreAdd();
        }
        //交互相关的回调接口
        public void WrongCallBack()
        {
            PlayAudio(clickClip);
        }

        /// <summary>
        /// Default step is one point.
        /// </summary>
        public void ScoreAdd(int a = 1)
        {
            score += a;
            TreatManager.LastGameScore = score;
            BVController.UI.SetScoreText(score.ToString());

        }

        public void WinCallBack()
        {
            Color_zpp.Instance.ColorChange();
            PlayAudio(winClip);
            winImg.SetActive(true);
            StartCoroutine(WinImgFalse());
        }

        /// <summary>
        /// Plays the button sound and flips isRegulation.
        /// </summary>
        public void RegulationCan()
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
        }

        public void PlayAudio(AudioClip ac) {
            // Volume comes from the "Sound_Sound" setting, with "0" as its default. A stored value
            // that is not a number makes Single.Parse throw.
            AudioSource.PlayClipAtPoint(ac, BVController.CurrentCamera.transform.position, System.Single.Parse(Edata.GetData("Sound_Sound", "0")));
        }


    }
}

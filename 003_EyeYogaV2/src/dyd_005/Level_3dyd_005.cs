/*
 * Runs the scene-level frame for the dyd_005 game. Awake points the canvas at BVController's
 * camera and sets up the shared UI, FixedUpdate counts a whole-second countdown, and Update shows
 * the score. CorrectFunc and WrongFunc, which HuDie calls through the static instance, play a
 * sound and flash a feedback image for two seconds, and CorrectFunc also adds to the score. When
 * the countdown reaches zero, the final score goes to TreatManager and, unless softWareType is 4,
 * the game-over panel opens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;
using JALLERO.Stero;



namespace dyd_005
{
    public class Level_3dyd_005 : MonoBehaviour
    {
        public Canvas canvas;

        public GameObject correctImg;
        public GameObject wrongImg;
        public GameObject overImg;

        public AudioClip correctClip;
        public AudioClip wrongClip;
        public AudioClip overClip;
        public AudioClip buttonClip;

        public static Level_3dyd_005 instance;

        public int score = 0;

        public Text userNameText;
        public Text userScoreText;
        public string userName;
        public int userScore;
        /// <summary>
        /// Defaults to 180 seconds. Start replaces it with the treatment's time_curr when
        /// softWareType is 4.
        /// </summary>
        private int time = 180;     //倒计时
        private float timer;
        private bool isOver = false;
        public GameObject TipsPanel;

        public bool isGo;
        
        private void Awake()
        {
            // Assigned in Awake so HuDie's callbacks can reach it.
            instance = this;
            isGo = false;
            SteroController.gameType = 0;
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();

            canvas.worldCamera = BVController.CurrentCamera;
            canvas.planeDistance = 100;
            BVController.UI.SetAllEnables(true);
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.gameObject.SetActive(true);
            BVController.UI.RHSButtons.SetActive(false);
        }
        void Start()
        {
            userName = "userName";
            score = 0;
            userScore = 0;
            TreatManager.LastGameScore = 0;
            if (Loading.softWareType == 4)
            {
                float ERTime = BLL.treat.list[BLL.treat.curr].time_curr;
                // Rounds up, so 59.2 seconds gives a 60 second countdown.
                time = Mathf.CeilToInt(ERTime);
                BVController.StartTime();
            }
            BVController.UI.SetTimeText(time.ToString());
        }
        private void FixedUpdate()
        {
            if (isOver == true)
            {
                return;
            }
            // Accumulates frame time and removes one second each time it reaches 1. Any fraction
            // over 1 is dropped when timer is reset to 0.
            timer += Time.deltaTime;
            if (timer >= 1f)
            {
                timer = 0;
                time--;
                BVController.UI.SetTimeText(time.ToString());
                
                // Compared with 0 exactly, so the ending runs once, on the tick that reaches zero.
                // isOver then stops both update loops.
                if (time == 0)
                {
                    isOver = true;
                    userName = "UserName";
                    userScore = score;
                    TreatManager.LastGameScore = userScore;
                    userNameText.text = userName;
                    userScoreText.text = userScore.ToString();
                    if (Loading.softWareType != 4)
                    {
                        BVController.UI.OpenGameoverPanel("游戏结束");
                    }
                    PlayAudio(overClip);
                }
            }
        }
        void Update()
        {
            if (isOver == true)
            {
                return;
            }
            BVController.UI.SetScoreText(score.ToString());
        }
        //音效
        public void PlayAudio(AudioClip clip)
        {
            // Plays at the world origin with the saved effect volume, which is parsed again on
            // every call.
            AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        //增加积分
        public void ScoreAdd(int a = 1)
        {
            // Each correct answer adds 5, and the running total is copied into
            // TreatManager.LastGameScore.
            score += 5;
            TreatManager.LastGameScore = score;
        }
        //正确文字反馈
        public void CorrectFunc()
        {
            ScoreAdd();
            PlayAudio(correctClip);
            correctImg.SetActive(true);
            
            StartCoroutine(ImgOff(correctImg));
        }
        //错误文字反馈
        public void WrongFunc()
        {
            
            PlayAudio(wrongClip);
            wrongImg.SetActive(true);
            
            StartCoroutine(ImgOff(wrongImg));
        }
        //协程屏幕消除文字显示
        IEnumerator ImgOff(GameObject img)
        {
            // Each call runs its own coroutine, so an image is hidden two seconds after its own
            // activation.
            yield return new WaitForSeconds(2f);
            img.SetActive(false);
        }
    }
}

/*
 * Owns the session around the sjjx_003 levels. It sets up the camera and canvas through
 * BVController, shows the first entry of levelList, and counts down a 180-second timer. Each frame
 * it mirrors the shared score into the UI, and it opens the game-over panel when time runs out or
 * the score reaches 231. GameController_sjjx_003 adds to score, calls LevelUp and sets isGo when a
 * level is cleared. Picture_sjjx_003 reads isWin to stop accepting drags once the session has
 * ended. PlayAudio is the shared effect-sound helper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_003
{
    public class NewLevelController_sjjx_003 : MonoBehaviour
    {
        public List<GameObject> levelList;
        public static NewLevelController_sjjx_003 instance;
        public int score;
        public Canvas uiCanvas;
        public AudioSource bgAudioSource;//背景音乐
        public Text userNameText;
        public Text userScoreText;
        public string userName;
        public int userScore;
        /// <summary>
        /// Seconds accumulated toward the next one-second countdown tick.
        /// </summary>
        private float timer;
        private bool isOver;
        public bool isWin;
        public AudioClip winClip;
        public GameObject regulationText;
        public AudioClip upClip;
        public AudioClip overClip;
        public AudioClip buttonClip;
        /// <summary>
        /// Remaining seconds; the UI shows the new value on each tick.
        /// </summary>
        private int time = 180;
        private bool isRegulation = true;
        /// <summary>
        /// 1-based: Start shows levelList[level - 1], and Update increments it when isGo is set.
        /// </summary>
        private int level = 1;
        public bool isGo;
        private void Awake()
        {
            instance = this;
            isGo = false;
            isWin = false;
            // 初始化目标摄像机画布信息
            BVController.ChangeTreatToCurrent();
            BVController.GameCanvas = uiCanvas;
            BVController.CurrentCamera.transform.position = new Vector3(0f, 1f, -5f);
            BVController.CurrentCamera.orthographicSize = 7;  //设置UI摄像机的相关参数，这里是设置UI摄像机的范围
            uiCanvas.worldCamera = BVController.CurrentCamera;
            //治疗仪路线图中游戏当前游戏分数存储
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
            //调UI
            BVController.InitUI();
        }

        // Start is called before the first frame update
        void Start()
        {
            levelList[level - 1].SetActive(true);
            userName = "userName";
            score = 0;
            userScore = 0;
            // The setting is stored as text and parsed as a float; a non-numeric value makes
            // float.Parse throw.
            bgAudioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        }

        void FixedUpdate()
        {
            if (isOver)
            {
                return;
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so timer counts game
            // seconds.
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                timer = 0;
                time--;
                BVController.UI.SetTimeText(time.ToString());
                if (time == 0)
                {
                    // A timeout also sets isWin, which freezes every piece in Picture_sjjx_003.
                    isOver = true;
                    isWin = true;
                    userName = "UserName";
                    userScore = score;
                    userNameText.text = userName;
                    userScoreText.text = userScore.ToString();
                    BVController.UI.OpenGameoverPanel("游戏结束");
                    PlayAudio(overClip);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (isOver)
            {
                return;
            }

            BVController.UI.SetScoreText(score.ToString());
            if (score == 231)
            {
                isWin = true;
                isOver = true;
                userName = "UserName";
                userScore = score;
                userNameText.text = userName;
                userScoreText.text = userScore.ToString();
                BVController.UI.OpenGameoverPanel("游戏结束");
                PlayAudio(winClip);
                // With timeScale at 0, FixedUpdate stops being called and Invoke timers pause, so
                // the countdown and any pending Win freeze.
                Time.timeScale = 0;
            }
            if (isGo == true)
            {
                level++;
                isGo = false;
            }
        }
        /// <summary>
        /// Activates levelList[num] and deactivates every other entry, leaving one level object
        /// active; num must be a valid index.
        /// </summary>
        public void LevelUp(int num)
        {
            PlayAudio(upClip);
            levelList[num].SetActive(true);
            for (int i = 0; i < levelList.Count; i++)
            {
                if (i != num)
                {
                    levelList[i].SetActive(false);
                }
            }
        }
        /// <summary>
        /// Toggles the rules text; isRegulation being true means the text is currently hidden.
        /// </summary>
        public void RegulationTextCon()
        {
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

        /// <summary>
        /// Plays a one-shot clip at this object's position, at the volume stored under Sound_Sound.
        /// </summary>
        public void PlayAudio(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}

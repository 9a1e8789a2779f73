/*
 * Holds the level screen state for the number game: a 240-second countdown and the score, shown on
 * its own text and through BVController.UI. It also triggers game over once when time runs out.
 * ImageEvent loads a level prefab by number; WinEvent removes it and hides that level's oclImg
 * entry, so ImageEvent must run first. Awake registers the canvases and camera with BVController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace sjcj_003
{
    public class UIController : MonoBehaviour
    {
        public static UIController instance;
        public Canvas bgCanvas;//背景画布
        public Canvas uiCanvas;//UI画布
        private GameObject g;
        public Text userScoreText;
        public int userScore; //记录用户分数
        public bool isIndex;
        public int index;

        public int level;

        public GameObject picImg;//全景图预制体
        public List<GameObject> oclImg;//遮挡预制体
        public GameObject regulationText;//规则文本
        private bool isRegulation = true;//开关规则文本
        private float timer;

        /// <summary>
        /// Seconds left; Update lowers it by one per elapsed second.
        /// </summary>
        private int timerNumText = 240;
        public int score;
        /// <summary>
        /// isLose stops the countdown, and isOver is a one-shot flag so the game-over panel and
        /// sound happen once.
        /// </summary>
        public bool isLose;
        public bool isOver;
        public AudioClip loseClip;
        public AudioClip btnClip;
        public AudioSource bgAudioSource;
        void Awake()
        {
            instance = this;
            isLose = false;
            isOver = false;
            isIndex = false;
            BVController.GameCanvas = uiCanvas;
            bgCanvas.worldCamera = BVController.CurrentCamera;
            uiCanvas.worldCamera = BVController.CurrentCamera;
            BVController.ChangeTreatToCurrent();

        }
        private void Start()
        {
            bgAudioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            BVController.InitUI();
        }

        void Update()
        {
            if (!isLose)
            {
                // timer is reset to 0 rather than reduced by 1, so leftover fractions are dropped.
                // For example, frames adding up to 1.2 s still count as one tick.
                timer += Time.deltaTime;
                if (timer >= 1)
                {
                    timerNumText -= 1;
                    if (timerNumText == 0)
                    {
                        isLose = true;
                        isOver = true;
                    }

                    timer = 0;
                }
            }
            // Score and time are pushed to the shared UI every frame, not only when they change.
            BVController.UI.SetScoreText(score.ToString());
            BVController.UI.SetTimeText(timerNumText.ToString());
            userScore = score;
            userScoreText.text = userScore.ToString();
            if (isLose && isOver)
            {
                PLayClip(loseClip);
                BVController.UI.OpenGameoverPanel("游戏结束");
                // Clearing isOver keeps the panel from reopening on later frames while isLose
                // stays true.
                isOver = false;
            }
        }
        public void PLayClip(AudioClip ac)
        {
            AudioSource.PlayClipAtPoint(ac, bgAudioSource.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        /// <summary>
        /// 开关全景图
        /// </summary>
        public void PicCon(bool b)
        {
            PLayClip(btnClip);
            if (b)
            {
                picImg.SetActive(true);
            }
            else
            {
                picImg.SetActive(false);
            }
        }
        public void RegulationCon()
        {
            PLayClip(btnClip);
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
        /// 显示图片及音效事件
        /// </summary>
        public void ImageEvent(int num)
        {
            // The prefab path is built from num; for example, num 2 loads main2.prefab.
            GameObject obj = BundleUnit.LoadBundle<GameObject>("Assets/Res/Prefabs/Other/sjjx_caibilainshuzi/main" + num + ".prefab");
            g = Instantiate(obj);
            g.transform.SetSiblingIndex(0);
            g.transform.SetParent(GameObject.Find("main").transform);
            g.transform.position = Vector3.zero;
            // Stored so WinEvent knows which oclImg entry to hide, so num must be a valid index
            // into oclImg.
            level = num;
            picImg.SetActive(false);
        }

        /// <summary>
        /// 赢事件
        /// </summary>
        public void WinEvent()
        {
            // Relies on g and level from the most recent ImageEvent.
            oclImg[level].SetActive(false);
            picImg.SetActive(true);
            Destroy(g.gameObject);
        }

        /// <summary>
        /// 游戏结束播分事件
        /// </summary>
        public void GameOverEvent()
        {
            userScore = score;
            userScoreText.text = userScore.ToString();
        }
        /// <summary>
        /// 点击事件：重新开始
        /// </summary>
        public void OnRetryClick()
        {
            BVController.UI.ReplayGame();
        }
    }
}

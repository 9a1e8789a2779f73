/*
 * Runs the timed coloring game. Start begins a 60-second countdown that ticks only while istime is
 * true, then opens the game-over panel at zero. ButtonFUN checks the player's submission by
 * scanning the active shapes under ShapesC. If the shape scanned last has no white parts, it
 * awards 10 points, shows currentNext and, after 3 seconds, advances the saved level. Otherwise it
 * shows a warning image for 2 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeldaVel.DrawingAndColoring.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace TianSeYouXi
{
    public class DeawingControl : MonoBehaviour
    {
        private int currentCount;
        private bool currentFinal;
        /// <summary>
        /// True from a successful submission until CountdownCoroutine ends, so ButtonFUN ignores
        /// clicks during that time.
        /// </summary>
        private bool levelCompleting;
        public int timeCount;
        public Text timeText;
        public GameObject uiEventObj;

        public AudioClip overClip;
        public AudioClip winClip;
        //获取标志父级
        public GameObject ShapesC;
        public GameObject currentNext;

        public GameObject scoreText;
        public int scoreCount;
        /// <summary>
        /// Start sets this false, so the timer stays at 60 until it is set to true.
        /// </summary>
        public bool istime;
        public AudioSource audioSource;
        public static DeawingControl instance;
        public GameObject noNextImg;
        public AudioClip woringClip;
        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            istime = false;
            timeCount = 60;
            StartCoroutine(Countdown());
        }

        void Update()
        {
            // Fetches the camera's AudioSource every frame, so the music volume keeps following
            // the current camera and setting.
            audioSource = BVController.CurrentCamera.GetComponent<AudioSource>();
            audioSource.volume = BVController.UI.sound_music;
        }

        public void ButtonFUN()
        {

            if (levelCompleting)
            {
                return;
            }
            // getGameObj leaves currentFinal holding the result of the last active shape scanned.
            // With no active shape, it keeps its earlier value.
            getGameObj();
            if (currentFinal)
            {
                currentNext.SetActive(true);

                scoreCount += 10;
                scoreText.GetComponent<Text>().text = scoreCount.ToString();
                BVController.UI.SetScoreText(scoreCount.ToString());

                currentCount = 0;
                levelCompleting = true;
                StartCoroutine(CountdownCoroutine());

            }
            else
            {
               
                StartCoroutine(NoFinishedRoutine());
            }
        }

        IEnumerator NoFinishedRoutine()
        {
            AudioSource.PlayClipAtPoint(woringClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
            noNextImg.SetActive(true);
            yield return new WaitForSeconds(2f);
            noNextImg.SetActive(false);
        }

        IEnumerator CountdownCoroutine()
        {
            int countdownTime = 3;
            AudioSource.PlayClipAtPoint(winClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);

            while (countdownTime > 0)
            {
                yield return new WaitForSeconds(1f);
                countdownTime--;
            }
            currentNext.SetActive(false);
            levelCompleting = false;
            FindObjectOfType<GameManager>();
            // Progress advances only when the finished level equals the saved one. For example,
            // with 4 saved, finishing level 4 stores 5, and finishing level 2 stores nothing.
            if (TeldaVel.DrawingAndColoring.Logic.GameManager.instance.currentLevel == PlayerPrefs.GetInt("tianseyouxilevel"))
            {
                TeldaVel.DrawingAndColoring.Logic.GameManager.instance.currentLevel++;
                PlayerPrefs.SetInt("tianseyouxilevel", TeldaVel.DrawingAndColoring.Logic.GameManager.instance.currentLevel);
            }
            // Finds LevelImg by a fixed scene path. If that path is missing, Find returns null and
            // this line throws.
            GameObject.Find("119TianSeYouXiPrefab/main/UICanvas").transform.Find("LevelImg").gameObject.SetActive(true);
        }

        public void ClickLockBtn()
        {
            AudioSource.PlayClipAtPoint(woringClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
        }

        IEnumerator Countdown()
        {
            // The loop checks once a second. While istime is false it keeps waiting without
            // counting, so the game-over panel opens only after 60 counted ticks.
            while (timeCount > 0)
            {
                yield return new WaitForSeconds(1f);
                if (istime)
                {
                    timeCount--;
                    timeText.text = timeCount.ToString();
                    BVController.UI.SetTimeText(timeText.text);
                }

            }
            //游戏时间，时间结束
            //游戏结束跳转页面
            AudioSource.PlayClipAtPoint(overClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
            BVController.UI.OpenGameoverPanel("游戏结束");
        }

        public void getGameObj()
        {
            // Only active children of ShapesC are checked. Each call to CheckChildColors
            // overwrites currentFinal.
            foreach (Transform child in ShapesC.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    CheckChildColors(child.gameObject);
                }
            }
        }




        private void CheckChildColors(GameObject parent)
        {
            // Every checked shape needs a child named Parts, or this line throws.
            GameObject child1 = parent.transform.Find("Parts").gameObject;

            // Starts true and becomes false on any pure white part. A shape with no SpriteRenderer
            // parts counts as finished.
            currentFinal = true;
            // 遍历当前父级的所有子对象
            foreach (Transform child in child1.transform)
            {
                // 获取子对象的SpriteRenderer组件（变量）
                SpriteRenderer currentChildRenderer = child.GetComponent<SpriteRenderer>();

                // 如果SpriteRenderer组件存在
                if (currentChildRenderer != null)
                {
                    // 获取子对象的颜色（变量）
                    if (currentChildRenderer.color != Color.white)
                    {
                        // 如果颜色不是碎白色，则目标父级内部的计数器加一
                        currentCount += UnityEngine.Random.Range(1, 2);
                    }

                    // Exact Color equality, so a part that is only close to white counts as
                    // colored.
                    if (currentChildRenderer.color == Color.white)
                    {
                        // 如果颜色是碎白色，则将currentFinal设置为false
                        currentFinal = false;

                    }
                }
            }

        }
    }
}

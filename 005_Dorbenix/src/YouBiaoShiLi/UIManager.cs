/*
 * Runs the line-alignment game. Two images start above and below the centre by posy, each press of
 * rigBtnMethod slides them 10 units toward each other, and lefBtnMethod checks whether they line
 * up. A line-up scores and calls nextLevel, which makes the images thinner, picks a new gap and
 * rotates the stage. A miss shows a tip, makes the images thicker and puts them back through
 * resetLevel. A 120-second countdown runs alongside and opens the shared game-over panel when it
 * reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EyeYogaV2.Engine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using JALLERO.Stero;


namespace YouBiaoShiLi
{
    public class UIManager : MonoBehaviour
    {
        public Canvas canvas;
        private int timeCount = 120;
        [Header("游戏舞台")]
        public GameObject uiPar;
        [Header("游戏材料图片")]
        public Image lefImg;
        public Image rigImg;
        private RectTransform lefRect;
        private RectTransform rigRect;
        [Header("游戏材料按钮")]
        public Button lefBtn;
        public Button rigBtn;

        [Header("游戏结束提示")]
        public GameObject succeed;
        public GameObject fail;
        public GameObject timeEnd;
        [Header("游戏提示文本")]
        public GameObject tipsText;
        [Header("游戏结束按钮")]
        public Button btnSucceed;
        public Button btnFail;
        [Header("游戏关卡数")]
        public Text levelText;
        private int levelCount = 0;
        public Text timeText;
        [Header("游戏音频")]
        public AudioSource audioSource;
        public AudioSource bgaudio;
        /// <summary>
        /// clip must hold at least three clips: 0 is played for a move, 1 for a success and 2 for a
        /// miss.
        /// </summary>
        public AudioClip[] clip;
        /// <summary>
        /// Half of the starting gap between the images, picked again from linePosy at each level.
        /// </summary>
        int posy = 50;
        public UIAction iAction;
        private float lefPos, rigPos;
        /// <summary>
        /// Each gap is a multiple of 10, so 3, 4 or 5 presses of rigBtnMethod bring the images
        /// level.
        /// </summary>
        private int[] linePosy = new int[] { 30, 40, 50 };
        /// <summary>
        /// Image height set at each new level; it drops by one every third level and stops at 5.
        /// </summary>
        private int siceDeltaY = 20;

        void Awake()
        {
            SteroController.gameType = 0;
            //时间计算开始
            BVController.StartTime();
            //UI的画板，以此所有特效时创建节点都为画板
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
        }

        // Use this for initialization
        void Start()
        {
            audioSource.volume = BVController.UI.sound_sound;
            bgaudio.volume = BVController.UI.sound_music;

            lefRect = lefImg.GetComponent<RectTransform>();
            rigRect = rigImg.GetComponent<RectTransform>();

            lefPos = lefImg.transform.localPosition.y;
            rigPos = rigImg.transform.localPosition.y;

            btnSucceed.onClick.AddListener(nextLevel);
            btnFail.onClick.AddListener(restart);
            StartCoroutine(countdownTimer());
            iAction.SetScoreText("0");
            iAction.SetTimeText(timeCount + "");
            if (TreatManager.currentStage == 1)
            {
                SteroController.steroType = 2;
                SteroController.ApplyChange();
            }
        }

        IEnumerator countdownTimer()
        {
            while (timeCount > 0)
            {
                yield return new WaitForSeconds(1);
                timeCount--;
                timeText.text = timeCount + "";
                iAction.SetTimeText(timeCount + "");
            }
            // When the count reaches zero, the game-over panel opens and every coroutine on this
            // component stops, including a tip hide that is still waiting.
            BVController.UI.OpenGameoverPanel("游戏结束");
            StopAllCoroutines();
        }

        public void lefBtnMethod()
        {
            // Both buttons stay disabled until each branch below turns them back on, which blocks
            // presses while the images are moving.
            forbiddenBtn();
            // Alignment is tested on the current positions with a tolerance of 0.1.
            if (Mathf.Abs(lefImg.transform.localPosition.y - rigImg.transform.localPosition.y) < 0.1f)
            {
                audioSource.clip = clip[1];
                audioSource.Play();
                nextLevel();
            }
            else
            {
                audioSource.clip = clip[2];
                audioSource.Play();
                resetLevel();
            }
        }
        public void rigBtnMethod()
        {
            forbiddenBtn();
            // Pressing this button once the images already line up counts as a miss.
            if (Mathf.Abs(lefImg.transform.localPosition.y - rigImg.transform.localPosition.y) < 0.1f)
            {
                resetLevel();
            }
            else
            {
                // lefPos and rigPos are the tween targets; with posy 30 the images go to 20/-20,
                // 10/-10 and then 0/0, and a fourth press resets.
                lefPos -= 10;
                rigPos += 10;
                audioSource.clip = clip[0];
                audioSource.Play();
                lefImg.transform.DOLocalMoveY(lefPos, 0.3f).OnComplete(() =>
                {
                    lefBtn.enabled = true;
                });
                rigImg.transform.DOLocalMoveY(rigPos, 0.3f).OnComplete(() =>
                {
                    rigBtn.enabled = true;
                });
            }
        }

        private void forbiddenBtn()
        {
            lefBtn.enabled = false;
            rigBtn.enabled = false;
        }

        public void restart()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }

        public void resetLevel()
        {

            tipsText.gameObject.SetActive(true);
            // Restarting the hide timer keeps the tip visible for 0.5 s after the latest miss.
            if (hideCoroutine != null)
            {
                StopCoroutine(hideCoroutine);
            }
            hideCoroutine = StartCoroutine(HideAfterDelay());

            // Each miss adds 2 to both heights while they are under 50, so from 20 they reach 50
            // after 15 misses, and from 49 they would reach 51.
            if (lefRect.sizeDelta.y < 50)
            {
                lefRect.sizeDelta = new Vector2(lefRect.sizeDelta.x, lefRect.sizeDelta.y + 2);
                rigRect.sizeDelta = new Vector2(rigRect.sizeDelta.x, rigRect.sizeDelta.y + 2);
            }
            else
            {
                lefRect.sizeDelta = new Vector2(lefRect.sizeDelta.x, lefRect.sizeDelta.y);
                rigRect.sizeDelta = new Vector2(rigRect.sizeDelta.x, rigRect.sizeDelta.y);
            }
            resetPos();
        }
        private Coroutine hideCoroutine;
        IEnumerator HideAfterDelay()
        {
            yield return new WaitForSeconds(0.5f);
            tipsText.gameObject.SetActive(false);
        }

        public void nextLevel()
        {
            levelCount++;
            // Heights go back to siceDeltaY, which undoes any growth from misses.
            lefRect.sizeDelta = new Vector2(lefRect.sizeDelta.x, siceDeltaY);
            rigRect.sizeDelta = new Vector2(rigRect.sizeDelta.x, siceDeltaY);
            // With siceDeltaY at 20, levels 3, 6 and 9 lower it to 19, 18 and 17, and it stops
            // falling at 5.
            if (levelCount % 3 == 0)
            {
                if (siceDeltaY > 5)
                {
                    siceDeltaY--;
                    lefRect.sizeDelta = new Vector2(lefRect.sizeDelta.x, siceDeltaY);
                    rigRect.sizeDelta = new Vector2(rigRect.sizeDelta.x, siceDeltaY);
                }


            }
            levelText.text = (levelCount * 10).ToString();
            iAction.SetScoreText((levelCount * 10).ToString());
            // Random.Range with ints excludes its upper bound, so the angle runs from 0 to 359
            // degrees and any entry of linePosy can be picked.
            uiPar.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 360)));
            succeed.SetActive(false);
            posy = linePosy[Random.Range(0, linePosy.Length)];
            resetPos();
        }

        private void resetPos()
        {
            lefBtn.enabled = true;
            rigBtn.enabled = true;
            lefImg.transform.localPosition = new Vector3(lefImg.transform.localPosition.x, posy, lefImg.transform.localPosition.z);
            rigImg.transform.localPosition = new Vector3(rigImg.transform.localPosition.x, -posy, rigImg.transform.localPosition.z);
            // The tween targets are reset to the new positions, so the next press starts from
            // ±posy.
            lefPos = lefImg.transform.localPosition.y;
            rigPos = rigImg.transform.localPosition.y;
        }

        public void Quit()
        {
            Application.Quit();
        }
    }
}

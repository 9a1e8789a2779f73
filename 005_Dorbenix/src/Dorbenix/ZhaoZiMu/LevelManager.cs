/*
 * Runs the word game. Start sets up BVController, reads the word list from textAsset and shows the
 * first word. FixedUpdate counts the time limit down to game over. A right result starts a
 * coroutine that says the word, shows the success panel with its translation, adds score and moves
 * to the next word. level indexes the word lines and is shown one-based.
 */
using System.Collections;
using System.Collections.Generic;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Dorbenix.ZhaoZiMu
{
    public class LevelManager : MonoBehaviour
    {
        public Canvas canvas;
        public static LevelManager Instance;

        public SoundManager soundManager;

        public Canvas MainCanvas;

        [SerializeField]
        public MainPanel mainPanel;

        [SerializeField]
        private OverPanel overPanel;  //用于展示结束和失败之后的游戏的UI

        [SerializeField]
        private RightPanel rightPanel;

        [SerializeField]
        private ErrorPanel errorPanel;

        [SerializeField]
        private float times = 120;   //起始时间

        private float originTimes;

        private int level = 0;

        private bool gameOver = false;

        private bool gamePause = false;

        private string[] m_AllLetterLines;

        private string word = string.Empty;
        private string fanyi = string.Empty;


        public TextAsset textAsset;

        float timer;




        void Awake()
        {
            // Set in Awake so other scripts' Start calls can reach it; the last LevelManager to
            // wake becomes Instance.
            Instance = this;
        }

        private void Start()
        {
            SteroController.gameType = 0;

            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
            // originTimes keeps the starting value so the countdown can be restored when time runs
            // out; LoadWords must run before GetWords reads the lines.
            originTimes = times;
            //单词库
            LoadWords();
            word = GetWords(level);

            mainPanel.RefreshLevel((level + 1).ToString());
            mainPanel.SetWordRefreshUI(word);
            //资源
            soundManager.PlayBgmAudio();
            BVController.UI.SetTimeText(originTimes.ToString());
            BVController.UI.SetScoreText("0");
        }


        private void FixedUpdate()
        {
            if (!gameOver && !gamePause)
            {
                times -= Time.fixedDeltaTime;

                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so both counters
                // advance alike. With a 0.02 step, the time text updates every 50 steps.
                timer += Time.deltaTime;
                if (timer >= 1)
                {
                    timer = 0;
                    BVController.UI.SetTimeText(((int)times).ToString());
                }


                if (times <= 0)
                {
                    // Time running out restores the start value but sets gameOver, which stops all
                    // counting from then on.
                    times = originTimes;
                    gameOver = true;
                    soundManager.PlayOverAudio();
                    BVController.UI.OpenGameoverPanel("游戏结束");
                }
                else
                {
                    mainPanel.RefreshTime(Mathf.FloorToInt(times).ToString());
                }
            }
        }


        //结果检测完成后 会执行下一关
        public void SetResultState(bool right)
        {
            // Only a right result starts PlayZiMuAudio, and it uses the full sequence.
            if (right)
            {
                StartCoroutine(PlayZiMuAudio());
            }
            else
            {
                Debug.Log("UnRight");
            }

        }

        /// <summary>
        /// 读这个字母的发音
        /// </summary>
        public IEnumerator PlayZiMuAudio(bool isStart = false)
        {
            // Plays the word's clip from Resources under zhaozimu/ after one second. The full
            // sequence then shows the success panel with the translation, plays the win sound and
            // adds score. Two seconds later it calls NextLevel, about 4.5 seconds in all.
            yield return new WaitForSeconds(1);
            if (isStart == true)
            {
                AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("zhaozimu/" + word), BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
            }
            else
            {
                AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("zhaozimu/" + word), BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                yield return new WaitForSeconds(1.5f);
                rightPanel.RefreshLevel((level + 1).ToString());
                rightPanel.gameObject.SetActive(true);
                rightPanel.FanYiText(GetWordsFanYi(level));
                soundManager.PlayWinAudio();
                mainPanel.AddScore();
                yield return new WaitForSeconds(2.0f);
                NextLevel();
            }
        }

        public void NextLevel()
        {
            rightPanel.gameObject.SetActive(false);
            errorPanel.gameObject.SetActive(false);
            level++;
            mainPanel.RefreshLevel((level + 1).ToString());
            // The shown level number keeps rising past the last line, but the word changes only
            // while level is inside the list.
            if (level < m_AllLetterLines.Length)
            {
                word = GetWords(level);
                mainPanel.SetWordRefreshUI(word);
            }
        }

        public void ReplayLevel()
        {
            rightPanel.gameObject.SetActive(false);
            errorPanel.gameObject.SetActive(false);
            // Reloads the same word without touching the level or the timer.
            word = GetWords(level);
            mainPanel.SetWordRefreshUI(word);
        }

        public void LoadWords()
        {
            // Splits on CRLF only, so a file with LF-only endings stays one entry.
            m_AllLetterLines = textAsset.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
        }

        /// <summary>
        /// 获取单词
        /// </summary>
        public string GetWords(int id)
        {
            // Each line holds a word and its translation separated by '-', with spaces removed.
            // 'cat - mao' gives 'cat' here and 'mao' from GetWordsFanYi, which needs a '-' in the
            // line.
            var txt = m_AllLetterLines[id].Split('-');
            txt[0] = txt[0].Replace(" ", "");
            return txt[0];
        }

        public string GetWordsFanYi(int id)
        {
            var txt = m_AllLetterLines[id].Split('-');
            txt[1] = txt[1].Replace(" ", "");
            return txt[1];
        }

        public void ResetGame()
        {
        }

        public void AppQuit()
        {
        }
    }
}

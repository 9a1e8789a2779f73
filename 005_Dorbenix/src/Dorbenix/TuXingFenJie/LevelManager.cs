/*
 * Drives the shape-matching game. It shows one IconTarget at a time and runs a 120-second
 * countdown in FixedUpdate, and when the player checks, it asks the current target whether the
 * picks match. A match adds a point, restarts the countdown and opens the level-complete panel
 * with GameNext as its callback; a mismatch opens that panel with GameReset. GameNext hides the
 * current target and shows the next one, going back to the first after the last. Time, score and
 * level are written both to this scene's texts and to BVController.UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dorbenix.TuXingFenJie
{
    public class LevelManager : MonoBehaviour
    {
        public Canvas canvas;

        /// <summary>
        /// 当前目标ICON
        /// </summary>
        public IconTarget CurrentIconTarget;
        /// <summary>
        /// 目标列表
        /// </summary>
        public List<IconTarget> m_IconTargets;
        /// <summary>
        /// 选中图片
        /// </summary>
        public List<Toggle> m_Icons;
        /// <summary>
        /// 等级
        /// </summary>
        private int m_Level = 0;
        /// <summary>
        /// 游戏时间
        /// </summary>
        public Text m_HudTimeText;
        /// <summary>
        /// 游戏等级
        /// </summary>
        public Text m_HudLevelText;
        /// <summary>
        /// 游戏结束等级
        /// </summary>
        public Text m_OverLevelText;
        /// <summary>
        /// 游戏总时间
        /// </summary>
        private float GameOverTime = 120;
        /// <summary>
        /// 音效
        /// </summary>
        public AudioSource SoundPlayer;
        /// <summary>
        /// 背景音乐
        /// </summary>
        public AudioSource BgmPlayer;
        /// <summary>
        /// 点击音乐
        /// </summary>
        public AudioClip clickClip;
        /// <summary>
        /// 游戏是否结束
        /// </summary>
        public bool IsGameOver = false;

        private int Score;  // 当前关的得分
        private float currentTime = 0;

        private void Start()
        {
            //默认为第一位
            CurrentIconTarget = m_IconTargets[0];
            CurrentIconTarget.gameObject.SetActive(true);

            BVController.UI.SetTimeText("0");
            BVController.UI.SetScoreText("0");

            JALLERO.Stero.SteroController.gameType = 0;
            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
        }

        private void Update()
        {
            // Volumes follow the shared settings every frame.
            SoundPlayer.volume = BVController.UI.sound_sound;
            BgmPlayer.volume = BVController.UI.sound_music;
        }

        private void FixedUpdate()
        {
            if (!IsGameOver)
            {
                // Time counts up in fixed steps, and the display is the floor of the time left, so
                // 0.5 s into the round it shows 119.
                currentTime += Time.fixedDeltaTime;
                // The game ends only once 120 s have passed; IsGameOver then stops the timer, so
                // the panel opens once.
                if (currentTime > GameOverTime)
                {
                    currentTime = 0;
                    IsGameOver = true;

                    BVController.UI.OpenGameoverPanel("游戏结束");
                    return;
                }
                m_HudTimeText.text = Mathf.FloorToInt(GameOverTime - currentTime).ToString();
                BVController.UI.SetTimeText(m_HudTimeText.text);
            }
        }

        /// <summary>
        /// 游戏检查规则
        /// </summary>
        public void OnCheck()
        {
            // ChechSelectTrue also clears every toggle under the target, so the player starts with
            // nothing picked after either result.
            if (CurrentIconTarget.ChechSelectTrue())
            {
                Score++;
                BVController.UI.SetScoreText(Score.ToString());
                ShowNext(true);
                // A correct answer gives the next target the full 120 seconds.
                currentTime = 0;
            }
            else
            {
                ShowNext(false);
            }
            // The level HUD text shows Score, which is the number of correct answers.
            m_HudLevelText.text = Score.ToString();
        }

        /// <summary>
        /// 是否下一关
        /// </summary>
        public void ShowNext(bool isNext)
        {
            if (isNext)
            {
                BVController.UI.OpenLevelCompletePanel(GameNext, "下一关", "你真棒！", true);
            }
            else
            {
                BVController.UI.OpenLevelCompletePanel(GameReset, "再试一下", "仔细观察，再试一下吧~", false);
            }
        }

        /// <summary>
        /// 重置按钮事件
        /// </summary>
        public void GameReset()
        {
            SoundPlayer.clip = clickClip;
            SoundPlayer.Play();

            // m_Level is unchanged, so the same target stays; the check has already cleared the
            // picks.
            CurrentIconTarget = m_IconTargets[m_Level];
        }

        /// <summary>
        /// 游戏下一关
        /// </summary>
        public void GameNext()
        {
            SoundPlayer.clip = clickClip;
            SoundPlayer.Play();

            m_Level++;
            // The level text shows m_Level before it wraps, so with three targets the third win
            // shows 3 while index 0 is shown again.
            BVController.UI.SetGuanKaText(m_Level.ToString());
            if (m_Level >= m_IconTargets.Count)
            {
                m_Level = 0;
            }

            if (CurrentIconTarget != null)
            {
                CurrentIconTarget.gameObject.SetActive(false);
            }

            CurrentIconTarget = m_IconTargets[m_Level];
            CurrentIconTarget.gameObject.SetActive(true);
        }

        /// <summary>
        /// 图片规则检查
        /// </summary>
        private bool Check()
        {
            // Unlike ChechSelectTrue, this reads the m_Icons toggles, clears only those that were
            // on and asks for no minimum count, so an empty pick returns true.
            List<Sprite> temp = new List<Sprite>();

            for (int i = 0; i < m_Icons.Count; i++)
            {
                if (m_Icons[i].isOn)
                {
                    temp.Add(m_Icons[i].GetComponent<Image>().sprite);
                    m_Icons[i].isOn = false;
                }
            }

            for (int i = 0; i < temp.Count; i++)
            {
                if (!CurrentIconTarget.m_Icons.Contains(temp[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public void PlaySound(AudioClip audio)
        {
            SoundPlayer.clip = audio;
            SoundPlayer.Play();
        }

        /// <summary>
        /// 游戏重置按钮
        /// </summary>
        public void AppReset()
        {
            SoundPlayer.clip = clickClip;
            SoundPlayer.Play();
        }

        /// <summary>
        /// 按钮退出按钮
        /// </summary>
        public void AppQuit()
        {
            SoundPlayer.clip = clickClip;
            SoundPlayer.Play();
        }
    }
}

/*
 * Keeps the score, the stored best score and the sound effects for the block game, on top of
 * members inherited from UIAction. The controller calls SetScore once per cleared cell, the two
 * audio helpers during drags, and GameOver when no piece fits. OnClickStart resets the score and
 * restarts the board. Ins is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Puzzle1010
{
    /// <summary>
    /// 消方块游戏 UI管理
    /// </summary>
    public class UIGameManager1010 : UIAction
    {
        public static UIGameManager1010 Ins;
        //分数
        public Text socreText;
        public GameObject gameOverPanel;
        public GameObject[] gameOverTitle;
        public Text gameContextText;

        int score;

        public AudioSource bgmAudio;
        public AudioSource clickAudio;
        public AudioSource hitAudio;
        public AudioSource fangZhiZhengQuAudio;
        public AudioSource fangZhiCuoAudio;

        /// <summary>
        /// The best score lives in PlayerPrefs under a fixed key and reads as 1 when nothing is
        /// stored.
        /// </summary>
        int HighLevel
        {
            get { return PlayerPrefs.GetInt("FangKuai1010_MaxScore", 1); }
            set { PlayerPrefs.SetInt("FangKuai1010_MaxScore", value); }
        }
        private void Awake()
        {
            Ins = this;
            Init();
        }
        private void Start()
        {
            bgmAudio.volume = sound_music;
            clickAudio.volume = sound_sound;
            hitAudio.volume = sound_sound;
            fangZhiZhengQuAudio.volume = sound_sound;
            fangZhiCuoAudio.volume = sound_sound;

            bgmAudio.Play();
        }
        public void OnClickStart()
        {
            bgmAudio.Play();
            gameOverPanel.SetActive(false);
            score = 0;
            socreText.text = score.ToString();
            SetScoreText(score.ToString());
            GameController1010.Ins.StartGame();
        }
        public void SetScore(int addScore)
        {
            // The hit sound restarts on every call, which means once per cleared cell.
            hitAudio.Play();
            score += addScore;
            socreText.text = score.ToString();
            SetScoreText(score.ToString());
        }
        public void PlayClickAudio()
        {
            // Skipping while the sound is playing keeps rapid cell changes from restarting it.
            if (!clickAudio.isPlaying)
            {
                clickAudio.Play();
            }
        }

        public void PlayFangZhiAudio(bool isTrue)
        {
            if (isTrue)
            {
                if (!fangZhiZhengQuAudio.isPlaying)
                {
                    fangZhiZhengQuAudio.Play();
                }
            }
            else
            {
                if (!fangZhiCuoAudio.isPlaying)
                {
                    fangZhiCuoAudio.Play();
                }
            }
        }

        public void GameOver()
        {
            bgmAudio.Stop();
            // gameOverTitle needs at least two entries.
            gameOverTitle[0].SetActive(true);
            gameOverTitle[1].SetActive(false);
            OpenGameoverPanel("游戏结束");
            // The best is saved before the text is built, so a new record shows the same value for
            // both scores.
            if (score > HighLevel)
            {
                HighLevel = score;
            }
            gameContextText.text = "游戏结束 \n\n你的得分：" + score.ToString() +
                "\n最高分：" + HighLevel.ToString();
        }
    }
}

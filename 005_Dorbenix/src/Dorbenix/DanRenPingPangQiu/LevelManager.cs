/*
 * Runs one round of the single-player paddle game. It keeps the score and level, copies them into
 * its own HUD and game-over texts and into BVController.UI, plays the hit and game-over sounds,
 * and shows the game-over panel. PingPong reaches it through the static Instance to add a point,
 * play the hit sound or end the game. PingPong and PingPongController both read IsGameOver and
 * stop acting once it is set. Instance is assigned in Awake, so those callers depend on this
 * object having awoken first.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

namespace Dorbenix.DanRenPingPangQiu
{
    public class LevelManager : MonoBehaviour
    {
        public Canvas canvas;
        /// <summary>
        /// 单例
        /// </summary>
        public static LevelManager Instance;

        /// <summary>
        /// 判断游戏是否结束
        /// </summary>
        public bool IsGameOver = false;
        /// <summary>
        /// 游戏结算界面
        /// </summary>
        public GameObject overPanel;
        /// <summary>
        /// 背景音乐
        /// </summary>
        public AudioSource BgmPlayer;
        public AudioSource SoundPlayer;
        /// <summary>
        /// 游戏结束音乐
        /// </summary>
        public AudioClip OverSound;
        /// <summary>
        /// 轰碰音乐
        /// </summary>
        public AudioClip pingpangClip;
        /// <summary>
        /// 每击中一次球的得分
        /// </summary>
        public int ScoreInit = 1;
        /// <summary>
        /// 计分板
        /// </summary>
        public Text hudScore;
        /// <summary>
        /// 等级板
        /// </summary>
        public Text hubLevel;
        public Text overScore;
        public Text overLevel;
        /// <summary>
        /// 游戏说明
        /// </summary>
        public Text shuoMingText;
        /// <summary>
        /// 计分
        /// </summary>
        public int Score;
        /// <summary>
        /// 关卡个数
        /// </summary>
        public int Level;
        /// <summary>
        /// 分数变化
        /// </summary>
        public GameObject addscoretext;

        void Awake()
        {
            Instance = this;
            BVController.UI.SetScoreText("0");
            BVController.UI.SetGuanKaText("1");
        }

        void Start()
        {
            Cursor.visible = false;
            JALLERO.Stero.SteroController.gameType = 0;
            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
            shuoMingText.text = "移动球拍接住球，不要让球掉下来哦。";
        }

        private void Update()
        {
            // Volumes are copied from the shared settings every frame, so a change made in the
            // settings UI takes effect while sounds are playing.
            SoundPlayer.volume = BVController.UI.sound_sound;
            BgmPlayer.volume = BVController.UI.sound_music;
        }

        /// <summary>
        /// 结束游戏
        /// </summary>
        public void GameOver()
        {
            Cursor.visible = true;
            overPanel.SetActive(true);
            SoundPlayer.clip = OverSound;
            SoundPlayer.Play();
            // Setting IsGameOver stops PingPongController from moving the paddle and stops
            // PingPong from calling GameOver again.
            IsGameOver = true;

            BVController.UI.OpenGameoverPanel("游戏结束");
        }

        /// <summary>
        /// 增加得分
        /// </summary>
        public void AddScore()
        {
            Score++;
            // The score popup appears at the mouse, which is where the paddle follows, and
            // AddAcoreCoutine hides it again.
            addscoretext.transform.position = Input.mousePosition;
            addscoretext.SetActive(true);
            hudScore.text = Score.ToString();
            BVController.UI.SetScoreText(Score.ToString());
            overScore.text = (Score).ToString();
            // Level goes up when Score passes ScoreInit × Level²; with ScoreInit 1 and Level
            // starting at 0, hits 1, 2, 5 and 10 raise Level to 1, 2, 3 and 4, and one hit can
            // raise it by at most one.
            if (Score > ScoreInit * Level * Level)
            {
                Level++;
                BVController.UI.SetGuanKaText(Level.ToString());
                hubLevel.text = Level.ToString();
                overLevel.text = Level.ToString();
            }
            // Every hit starts its own 1.5 second timer, and each timer hides the shared popup
            // when it ends.
            StartCoroutine(AddAcoreCoutine());

        }

        IEnumerator AddAcoreCoutine()
        {
            yield return new WaitForSeconds(1.5f);
            addscoretext.SetActive(false);
        }

        /// <summary>
        /// 点击球的声音
        /// </summary>
        public void PlayPingPangSound()
        {
            SoundPlayer.clip = pingpangClip;
            SoundPlayer.Play();
        }

        /// <summary>
        /// 游戏重新开始
        /// </summary>
        public void ResetGame()
        {
            // Reloads the scene at build index 0 instead of resetting fields one by one, so Score,
            // Level and IsGameOver go back to their scene values.
            SceneManager.LoadScene(0);
            Cursor.visible = false;
        }

        public void AppQuit()
        {

        }
    }

}

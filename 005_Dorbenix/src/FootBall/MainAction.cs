/*
 * Runs a timed football match. Start points the shared BVController camera and canvas at this game
 * and spawns the first ball. Update counts gameTime down once per second and ends the game at
 * zero. The ball calls Win or Lost on a goal. Each of these destroys the ball, changes the score
 * and difficulty (paddle width, rival speed and ball speed), then starts a coroutine that waits
 * and calls RefreshGame to spawn a new ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FootBall
{
    public class MainAction : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. FootBall, Player and Rival read their settings through it every frame.
        /// </summary>
        public static MainAction Instance;

        public FootBall ball; //足球
        public float rivalSpeed; //对手速度
        public float ballSpeed; //足球速度
        public float playerSpeed; //踢球者速度
        public int gameTime; //游戏时间
        public bool isOver; //游戏是否结束
        public float playerScale; //踢球者-大小

        //游戏时间--声音
        public AudioClip winClip;
        public AudioClip lostClip;
        public AudioClip overClip;
        public AudioClip colClip;
        public AudioClip jinqiuClip;

        //页面UI
        public Text timeText; //时间
        public Text scoreText; //得分
        public GameObject winImg; //胜利
        public GameObject lostImg; //失败
        public GameObject ballPre; //球预设

        //数据
        private int winNum;
        public int playerCount;
        public int score;
        /// <summary>
        /// Collects Time.deltaTime and resets to 0 each time a full second passes, so any fraction
        /// over 1 is dropped rather than carried.
        /// </summary>
        private float timer;
        public AudioSource bg;
        public Canvas canvas;

        void Awake()
        {
            Instance = this;
        }

        //初始化
        void Start()
        {
            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();//将主游戏替换为game
            BVController.ZERO.position = new Vector3(0, 28.56f, 0.5f);
            BVController.ZERO.localEulerAngles = new Vector3(90, 0, 0);
            BVController.CurrentCamera.orthographicSize = 14.6f;
            // Update sets this source's volume every frame, so it must be assigned here before the
            // first Update.
            bg = BVController.CurrentCamera.GetComponent<AudioSource>();
            Init();
        }

        private void Update()
        {
            bg.volume = BVController.UI.sound_music;
            if (gameTime > 0 && !isOver)
            {
                timer += Time.deltaTime;
                if(timer>=1)
                {
                    timer = 0;
                    gameTime--;
                    timeText.text = gameTime.ToString();
                    BVController.UI.SetTimeText(gameTime.ToString());
                    // When the clock reaches zero, gameTime is no longer above 0, so the countdown
                    // block stops running after this.
                    if (gameTime == 0)
                    {
                        PlayAudioClip(overClip);
                        // Between a goal and RefreshGame the ball is already destroyed, so Unity's
                        // null check skips it then.
                        if (ball != null)
                        {
                            Destroy(ball.gameObject);
                        }
                        BVController.UI.OpenGameoverPanel("游戏结束");
                    }
                }
            }
        }

        //初始化
        public void Init()
        {
            if (isOver) return;
            // Resets difficulty to its starting values: paddle width 3, ball speed 3 and rival
            // speed 2. Init does nothing once isOver is true.
            playerScale = 3;
            ballSpeed = 3;
            rivalSpeed = 2;
            score = 0;
            BVController.UI.SetScoreText(score.ToString());
            BVController.UI.SetTimeText(gameTime.ToString());
            // The ball is spawned as a child of this object. ball.Init reads ballSpeed, so
            // ballSpeed must be set before this call.
            ball = Instantiate(ballPre, transform).GetComponent<FootBall>();
            ball.Init();
        }

        //刷新
        public void RefreshGame()
        {
            winImg.SetActive(false);
            lostImg.SetActive(false);
            ball = Instantiate(ballPre, transform).GetComponent<FootBall>();
            ball.Init();
        }

        //胜利、防御成功、继续进球
        public void Win()
        {
            winNum++;
            score += 10;
            BVController.UI.SetScoreText(score.ToString());
            Destroy(ball.gameObject);

            // On every third win the game gets harder, the counter resets and the win banner shows
            // for 2 seconds. Other wins wait 1 second with no banner.
            if (winNum == 3)
            {
                // The check runs before subtracting, so width steps 3, 2.8 … and can end a little
                // below 1.
                if (playerScale >= 1)
                {
                    playerScale -= 0.2f;
                }
                
                rivalSpeed += 0.05f;
                ballSpeed += 0.2f;
                winNum = 0;
                PlayAudioClip(winClip);
                StartCoroutine(WinRoutine());
            }
            else
            {
                StartCoroutine(JinQiuRoutine());
                PlayAudioClip(jinqiuClip);
            }
        }

        //失败、挡球失败、球回到球门
        public void Lost()
        {
            PlayAudioClip(lostClip);
            Destroy(ball.gameObject);

            // Points only come off when at least 10 remain. Since all changes are in steps of 10,
            // the score never goes negative.
            if (score >= 10) { 
                score -=10;
            }

            // Each loss eases difficulty within rough limits: rival speed drops 0.1 while above
            // 1.8, ball speed drops 0.2 while above 3, and width grows 0.2 while below 3. For
            // example, a rival speed of 2.05 becomes 1.95.
            if (rivalSpeed > 1.8f)
            {
                rivalSpeed -= 0.1f;
            }
            if (ballSpeed > 3)
            {
                ballSpeed -= 0.2f;
            }
            if(playerScale < 3)
            {
                playerScale += 0.2f;
            }
            BVController.UI.SetScoreText(score.ToString());

            // winNum is not reset here, so a loss does not clear progress toward the third win.
            StartCoroutine(WinRoutine(false));
        }

        IEnumerator JinQiuRoutine()
        {
            scoreText.text = score.ToString();
            BVController.UI.SetScoreText(score.ToString());
            // RefreshGame hides both banners and spawns and starts a fresh ball.
            yield return new WaitForSeconds(1f);
            RefreshGame();
        }

        IEnumerator WinRoutine(bool isWin = true)
        {
            scoreText.text = score.ToString();
            winImg.SetActive(isWin);
            lostImg.SetActive(!isWin);

            yield return new WaitForSeconds(2f);
            RefreshGame();
        }

        public void PlayAudioClip(AudioClip clip)
        {
            // Plays a one-shot clip at the camera's position, with its volume taken from
            // BVController.UI.sound_sound.
            AudioSource.PlayClipAtPoint(clip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
        }

        public void QuitGame()
        {
            BVController.UI.BackMainGame();
        }

        public void Regelation()
        {

        }

        public void Ranking()
        {
            BVController.UI.EnableRankPanel = true;
        }
    }
}

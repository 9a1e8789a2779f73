/*
 * Runs the colour-matching ball game through a single instance. It spawns one ball at a time from
 * Balls, shows the matching preview in NextBalls two seconds ahead, and counts down a 180-second
 * clock. Each ball reports back through Score or Woring, which adjust score and fall speed and
 * queue the next spawn, so a new ball appears only after the previous one hits something. GameOver
 * clears tracked balls and opens the game-over panel; Restart resets the clock and flags, then
 * calls InitGame.
 */
namespace FengKuangXuanZhuan
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class GameController : MonoBehaviour
    {
        public Canvas canvas;
        public static GameController instance;

        public GameObject[] Balls;

        public GameObject[] NextBalls;
        public Vector3 SpawnPoint;

       

        public bool gameOver;
        public Level level;
        public AudioSource bg;

        private int score;
        private List<GameObject> ballsList = new List<GameObject>();
        public GameObject overImg;
        public Text overScoreText;
        private float timer;
        private bool isOver = false;
        private int gameTime = 180;

        public float speed = 0;

        private void Awake()
        {
            // A second GameController destroys its own object, so instance keeps the first.
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != null)
            {
                Destroy(gameObject);
            }

            ballsList = new List<GameObject>();
        }

        private void Start()
        {
            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();

            InitGame();
        }

        private void InitGame()
        {
            score = 0;
            ballsList.Clear();

            BVController.UI.SetScoreText("0");
            overImg.SetActive(false);

            // The string overload looks up SpawnBall by name.
            StartCoroutine("SpawnBall");
        }

        private void Update()
        {
            bg.volume = BVController.UI.sound_music;

            // The clock ticks once per second that builds up; when gameTime reaches 0 GameOver
            // runs once, since the gameTime > 0 guard then stops further ticks.
            if (gameTime > 0 && !isOver)
            {
                timer += Time.deltaTime;
                if (timer >= 1)
                {
                    timer = 0;
                    gameTime--;
                    BVController.UI.SetTimeText(gameTime.ToString());
                    if (gameTime <= 0)
                    {
                        GameOver();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the preview, waits 2 seconds and spawns one ball; it does not loop, so each
        /// further ball needs another call.
        /// </summary>
        private IEnumerator SpawnBall()
        {
            if (!gameOver)
            {
                int randomIndex = Random.Range(0, Balls.Length);
                UpdateNextBall(randomIndex);
                yield return new WaitForSeconds(2f);

                // The ball uses the prefab at the same random index as the preview, so what the
                // player saw is what falls.
                var go = Instantiate(Balls[randomIndex], SpawnPoint, Quaternion.identity, GameObject.Find("115FengKuangXuanZhuanPrefab").transform);
                ballsList.Add(go);
            }
        }

        public void InitBalls()
        {
            StartCoroutine(SpawnBall());
        }

        public void UpdateNextBall(int index)
        {
            // NextBalls is indexed with the same index as Balls, so the two arrays line up by
            // position and exactly one preview is active.
            for (int i = 0; i < NextBalls.Length; i++)
            {
                if (i != index)
                {
                    NextBalls[i].SetActive(false);
                }
                else
                {
                    NextBalls[i].SetActive(true);
                }
            }
        }

        public void Score()
        {
            SoundManager.GetInstance().PlayScoreSound();
            // A hit adds 2 and sets speed to score / 10 + 0.1, e.g. score 6 gives 0.7; the next
            // ball reads it in its Start.
            score += 2;
            this.speed = score / 10f + 0.1f;
            BVController.UI.SetScoreText(score.ToString());
            InitBalls();
        }

        public void Woring()
        {
            SoundManager.GetInstance().PlayWoringSound();
            // A miss costs 1; e.g. at score 0 it drops to -1, which is clamped to 0 and ends the
            // game instead of spawning.
            score--;
            if (score < 0)
            {
                score = 0;
                GameOver();
            }
            else
            {
                InitBalls();
            }
            // Speed is recomputed from the clamped score, so after a game over it is back to 0.1.
            this.speed = score / 10f + 0.1f;
            BVController.UI.SetScoreText(score.ToString());
        }

        public int GetScore()
        {
            return score;
        }

        public void GameOver()
        {
            isOver = true;
            SoundManager.GetInstance().PlayGameOverSound();
            foreach (var item in ballsList)
            {
                GameObject.Destroy(item);
            }
            ballsList.Clear();

            // gameOver stops SpawnBall, while isOver stops the clock.
            gameOver = true;

            BVController.UI.OpenGameoverPanel("游戏结束");
        }

        public void Restart()
        {
            SoundManager.GetInstance().PlayClickSound();
            gameOver = false;
            isOver = false;
            // The clock restarts at 180 with no partial second carried over.
            gameTime = 180;
            timer = 0;
            BVController.UI.SetTimeText(gameTime.ToString());
            InitGame();
        }
    }
}

/*
 * Runs the fish-eating game through the static Instance. It spawns a fish every second from a
 * random side and holds score, player size and the isOver flag. Each time the player scores, later
 * fish get faster. Awake sets Instance and runs Init, which attaches a Player component to the
 * child named "player". Player reads currentSize and isOver and calls AddScore after each eat.
 */
namespace DaYuChiXiaoYu
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Serialization;
    using UnityEngine.UI;

    public class MainAction : MonoBehaviour
    {
        public Canvas canvas;

        public static MainAction Instance = null;

        //bool
        [HideInInspector]
        public bool isOver = false;

        public Player player;
        public int score;

        public List<GameObject> fishList;

        //Object
        public GameObject overImg;

        private AudioSource audioSource;

        //private
        private float timer = 0;
        /// <summary>
        /// Base horizontal speed for new fish, raised by AddScore.
        /// </summary>
        private float enemySpeed = 2;

        //public
        public float currentSize = 1;

        private void Awake()
        {
            Instance = this;
            Init();
        }

        // Start is called before the first frame update
        private void Start()
        {
            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.GameCanvas.planeDistance = 100;
            BVController.ChangeTreatToCurrent();
            BVController.UI.SetScoreText("0");
        }

        public void Init()
        {
            isOver = false;
            score = 0;
            currentSize = 1;
            // The Player component is added at runtime to the child named "player" and stored in
            // player.
            this.player = this.transform.Find("player").gameObject.AddComponent<Player>();
            audioSource = GetComponent<AudioSource>();
            BVController.UI.SetScoreText("0");
        }

        // Update is called once per frame
        private void Update()
        {
            audioSource.volume = BVController.UI.sound_music;

            // The cursor is shown over UI or after game over, and hidden otherwise.
            Cursor.visible = EventSystem.current.IsPointerOverGameObject() || isOver;

            timer += Time.deltaTime;
            // A spawn happens when more than one second has built up; the timer keeps running
            // after game over, but InitantiateEnemy then does nothing.
            if (timer > 1)
            {
                this.timer = 0;
                InitantiateEnemy();
            }
        }

        public void InitantiateEnemy()
        {
            if (!isOver)
            {
                // Fish size is 0.5 to 1.5 times the player's size, e.g. 0.5 to 1.5 at the start
                // size 1, so roughly half the fish can be eaten.
                var size = Random.Range(this.currentSize * 0.5f, 1.5f * this.currentSize);

                Enemy enemy;
                var index = Random.Range(0, 2);
                // Indices 0 to 12 are drawn, so fishList must hold at least 13 prefabs.
                var fishIndex = Random.Range(0, 13);
                var fishPre = fishList[fishIndex];

                Vector3 pos;
                // Side 0 spawns at x = 13 rotated -90 degrees and swims left; side 1 spawns at x =
                // -13 rotated 90 degrees and swims right.
                if (index == 0)
                {
                    pos = new Vector3(13, Random.Range(5f, -4f), 0);
                    enemy = GameObject.Instantiate(fishPre, GameObject.Find("118DaYuChiXiaoYuPrefab").transform).AddComponent<Enemy>();
                    enemy.transform.rotation = Quaternion.Euler(0, -90, 0);
                    // With enemySpeed 2 this gives -2 to -1, so left-moving fish are up to one
                    // unit per second slower than the base.
                    enemy.speed = -enemySpeed + UnityEngine.Random.Range(0, 1f);
                }
                else
                {
                    pos = new Vector3(-13, Random.Range(5f, -4f), 0);
                    enemy = GameObject.Instantiate(fishPre, GameObject.Find("118DaYuChiXiaoYuPrefab").transform).AddComponent<Enemy>();
                    enemy.transform.rotation = Quaternion.Euler(0, 90, 0);
                    // With enemySpeed 2 this gives 2 to 3 units per second to the right.
                    enemy.speed = +enemySpeed + UnityEngine.Random.Range(0, 1f);
                }

                // Scale is set by Init, then the fish is moved to its spawn point on the chosen
                // side.
                enemy.Init(size);
                enemy.transform.position = pos;
            }
        }

        public void AddScore(int addNUm = 1)
        {
            score += addNUm;
            // Each point adds 0.08, so after 25 points the base is 4: right-moving fish get 4 to 5
            // and left-moving 3 to 4 units per second.
            enemySpeed += 0.08f;
            BVController.UI.SetScoreText(score.ToString());
        }

        public void QuitGame()
        {
            BVController.UI.BackMainGame();
        }

        public void Regulation()
        {
        }

        public void Rank()
        {
            BVController.UI.EnableRankPanel = true;
        }
    }
}

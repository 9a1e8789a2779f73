/*
 * Holds the shared state of the ball-eating game and is reached through the static Instance. That
 * state is speed, player size, score and the isOver flag, which Player, Enemy and EnemyController
 * all read. Awake sets Instance and calls Init, which resets values and initialises Player and
 * EnemyController. Each eat goes through AddSize, which raises score, speed and size together and
 * refreshes the player's scale.
 */
namespace DaQiuChiXiaoQIu
{
    using UnityEngine;
    using UnityEngine.Serialization;
    using UnityEngine.UI;

    public class MainAction : MonoBehaviour
    {
        public Canvas canvas;
        //public member

        /// <summary>
        /// 速度
        /// </summary>
        public float speed;

        public Player player;

        public EnemyController enemyController;

        public static MainAction Instance;
        public GameObject enmyPre;
        public GameObject overImg;
        //私有

        /// <summary>
        /// 音乐管理
        /// </summary>
        private AudioSource audioSource;

        /// <summary>
        /// 玩家的现在size
        /// </summary>
        public float playerCurrentSize;
        /// <summary>
        ///  结束
        /// </summary>
        public bool isOver;//结束

        public int score;//分数

        private void Awake()
        {
            Instance = this;
            // Instance is assigned before Init because player.Init reads it back through
            // MainAction.Instance.
            Init();
        }

        // Start is called before the first frame update
        private void Start()
        {
            BVController.UI.SetScoreText("0");
            BVController.StartTime();//重新计时
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.transform.position = new Vector3(6.936157f, -3.915109f, -9.769531f);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            this.speed = 0.4f;
            this.isOver = false;
            this.playerCurrentSize = 0.15f;
            this.player.Init();
            this.enemyController.Init();
            // score is not reset here, so the text shows whatever value score already holds.
            BVController.UI.SetScoreText(score.ToString());
            audioSource = GetComponent<AudioSource>();
        }

        //增加size
        public void AddSize()
        {
            // Each eat adds 0.02 to speed; enemies cover 6 * speed units per second, so 0.4 gives
            // 2.4 and ten eats later 0.6 gives 3.6.
            speed += 0.02f;
            score++;
            BVController.UI.SetScoreText(score.ToString());
            // Growth is 0.001 per eat, so after 50 eats the player is 0.2, and enemy sizes track
            // that value.
            this.playerCurrentSize += 0.001f;
            this.player.RefershSize();
        }

        private void Update()
        {
            // Music volume follows the shared setting every frame.
            audioSource.volume = BVController.UI.sound_music;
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

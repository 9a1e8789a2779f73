/*
 * Runs the level loop of the catching game as a singleton that survives scene loads. Start
 * registers the canvas with BVController, resets the HUD, builds the per-level time and catch
 * tables and starts level 0. Each StartLevelMove spawns or reuses HdTarget instances, FixedUpdate
 * counts down the level's seconds, and target clicks feed AddScore. Reaching NeedKillNum pauses
 * the game and opens a panel whose callback advances LevelNum. Running out of time opens the
 * game-over panel and sets isOver, which freezes the countdown until the next StartLevelMove.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Dorbenix.BuHuDie
{
    /// <summary>
    /// 这个是控制整个打地鼠的管理，抓拿地鼠的控制 
    /// 
    /// 生成地鼠的数量和时间
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// 游戏在什么画布显示
        /// </summary>
        public Canvas canvas;

        /// <summary>
        /// 实例化变量  LevelManager.Instance.PlaySound
        /// </summary>
        public static LevelManager Instance;

        /// <summary>
        /// 保存HdTarget的父对象 把地鼠生成的Prefab存放在Content
        /// </summary>
        public Transform Content;

        /// <summary>
        /// 当前HdTarget的template 保存所有地鼠Prefab
        /// </summary>
        public HdTarget HdTemplate;//当前HdTarget的template

        /// <summary>
        /// 通关得分目标   多个地鼠 给对应的种类
        /// </summary>
        public HdTarget[] HdTemplates;//多个地鼠 给对应的种类

        /// <summary>
        /// Zero-based index into m_LevelLimitTime and m_KillTargets; the HUD shows LevelNum + 1.
        /// </summary>
        public int LevelNum = 0;//级别数量 种类

        /// <summary>
        /// 当前关卡的限定时间
        /// </summary>
        public float Duration;
        /// <summary>
        /// 当前关卡需要抓到的数量
        /// </summary>
        public int NeedKillNum;


        /// <summary>
        /// 设置时间显示的ui
        /// </summary>
        public Text HudTime;
        /// <summary>
        /// 设置使用时间
        /// </summary>
        public float UseTime;//使用时间

        /// <summary>
        /// 设置得分的ui
        /// </summary>
        public Text HudScore;
        /// <summary>
        /// 设置得分数量
        /// </summary>
        public float Score;//得分



		/// <summary>
		/// 设置级关界面
		/// </summary>
        public GameObject OverPanel;
		/// <summary>
		/// 设置级关界面的标题
		/// </summary>
        public Text OverTitle;
		/// <summary>
		/// 设置级关界面中间得分
		/// </summary>
        public Text OverScore;
		/// <summary>
		/// 设置级关界面中间持续时间
		/// </summary>
        public Text OverTime;
		/// <summary>
		/// 设置级关界面失败的界面
		/// </summary>
        public Button ResetLevel;
		/// <summary>
		/// 设置级关界面胜利后的界面
		/// </summary>
        public Button NextLevel;
		
		
		
        /// <summary>
        /// 背景音乐
        /// </summary>
        public AudioSource BgmPlayer;
        /// <summary>
        /// 音效
        /// </summary>
        public AudioSource SoundPlayer;
        /// <summary>
        /// 游戏结束音效
        /// </summary>
        public AudioClip OverSound;
        /// <summary>
        /// Seconds allowed per level, indexed by LevelNum and filled in Start.
        /// </summary>
        private float[] m_LevelLimitTime;//每级别的时间
        /// <summary>
        /// Set on time-out; together with GameIsPause it makes FixedUpdate skip the countdown, and
        /// StartLevelMove clears it.
        /// </summary>
        private bool isOver;
        /// <summary>
        /// 保存杀戮目标 1-21
        /// </summary>
        private int[] m_KillTargets;//杀戮目标
        /// <summary>
        /// 当前杀戮数量
        /// </summary>
        private int m_NowKillNum;//当前杀戮数量
        /// <summary>
        /// 开始级关动作
        /// </summary>
        private bool m_IsStartLevelMove;//开始级关动作
        /// <summary>
        /// 是否暂停
        /// </summary>
        private bool GameIsPause;//是否暂停

        /// <summary>
        /// 空闲的模版
        /// </summary> 
        private List<HdTarget> m_IdleHdTarget;

        private void Awake()
        {
            // HdTarget reaches the manager through this static field; whichever instance awakes
            // last owns it.
            Instance = this;
            // Keeps the manager alive across scene loads.
            DontDestroyOnLoad(gameObject);

        }

        /// <summary>
        /// 初始化游戏
        /// </summary>
        private void Start()
        {
            //游戏类型选择为0
            JALLERO.Stero.SteroController.gameType = 0;
            //开始游戏时间
            BVController.StartTime();
            //更新当前UI
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();


            //初始化画布ui
            BVController.InitUI();

            //将游戏时间刷新调用
            BVController.UI.SetTimeText("0");
            //将属性刷新调用
            BVController.UI.SetScoreText("0");
            //将游戏关卡刷新调用
            BVController.UI.SetGuanKaText("1");

            //重玩和下一步的监听器
            ResetLevel.onClick.AddListener(OnResetLevelButtonClick);
            NextLevel.onClick.AddListener(OnNextLevelButtonClick);
            // The two tables are parallel and both have 21 entries: level 0 allows 50 s for 1
            // catch, level 10 allows 12 s for 12 catches, and level 20 allows 1 s for 50 catches.
            m_LevelLimitTime = new float[21] { 50, 45, 40, 35, 30, 25, 20,18,16,14,12,10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };
            m_KillTargets = new int[21] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 14, 16, 18, 20, 25, 30, 35, 40, 45, 50};
            // A pool of spawned targets that only grows and is reused by later levels.
            m_IdleHdTarget = new List<HdTarget>();
            // Must come after the tables and the pool are built, because it reads both.
            StartLevelMove();//开始游戏
        }
        /// <summary>
        /// 设置玩游戏卡顿
        ///game逻辑
        /// </summary>
        void FixedUpdate()
        {
            //通过UI控制背景音乐和音效
            SoundPlayer.volume = BVController.UI.sound_sound;
            // Volumes sync before the pause check, so slider changes apply even while paused or
            // after the game ends.
            BgmPlayer.volume = BVController.UI.sound_music;
            if (GameIsPause || isOver)
            {
                return;
            }
            if (this.m_IsStartLevelMove)
            {
                //计时器 从零开始
                UseTime += Time.fixedDeltaTime;
                //确定失败的时机
                float surplus = this.Duration - Mathf.FloorToInt(UseTime);
                // The remaining time is Duration minus the whole seconds elapsed. For example,
                // Duration 50 and UseTime 12.7 show 38s.
                HudTime.text = surplus.ToString() + "s";
                //对时间进行显示
                BVController.UI.SetTimeText(surplus.ToString());
                // Time-out counts as a loss; clearing m_IsStartLevelMove stops the count, and
                // ShowOverPanel sets isOver.
                if (surplus <= 0)
                {
                    ShowOverPanel(true, this.Score.ToString(), this.UseTime);//输了
                    this.m_IsStartLevelMove = false;
                }
            }
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="audio"></param>
        public void PlaySound(AudioClip audio)
        {
            // A null clip replays whatever clip SoundPlayer already holds.
            if (audio != null)
            {
                SoundPlayer.clip = audio;
            }
            SoundPlayer.loop = false;
            SoundPlayer.volume = BVController.UI.sound_sound;
            SoundPlayer.Play();
        }

        /// <summary>
        ///播放背景音乐 
        /// </summary>
        /// <param name="audio"></param>
        public void PlayBgm(AudioClip audio)
        {
            BgmPlayer.clip = audio;
            BgmPlayer.loop = true;
            BgmPlayer.volume = BVController.UI.sound_music;
            BgmPlayer.Play();
        }

        /// <summary>
        /// 开始级关动作
        /// </summary>
        public void StartLevelMove()
        {
            // Past the last table entry nothing is reset and no level starts.
            if (LevelNum < m_LevelLimitTime.Length)
            {
                this.GameIsPause = false;
                this.isOver = false;
                this.Score = 0;
                HudScore.text = this.Score.ToString();
                HudTime.text = "0s";
                this.UseTime = 0;
                this.m_NowKillNum = 0;
                this.Duration = m_LevelLimitTime[LevelNum];
                this.NeedKillNum = m_KillTargets[LevelNum];
                // Targets are built before the countdown flag is set.
                GetTarget(NeedKillNum);
                this.m_IsStartLevelMove = true;
            }

        }
        /// <summary>
        /// 1-21
        /// 只生成当前级关设定数量的地鼠
        /// </summary>
        /// <param name="createNum"></param>
        public void GetTarget(int createNum)
        {
            //对种类值进行判断
            var RandomValue = createNum - m_IdleHdTarget.Count;
            // Only the shortfall is instantiated. With 3 pooled targets and a need of 5, two are
            // made; if the pool already holds createNum or more, none are.
            if (RandomValue >= 0)
            {
                for (int i = 0; i < RandomValue; i++)
                {
                    //随机种类
                    int index = UnityEngine.Random.Range(0, 99);
                    if (index > 0 && index <= 33)
                    {
                        index = 0;
                    }
                    else if (index > 33 && index <= 66)
                    {
                        index = 1;
                    }
                    else if (index > 66 && index <= 99)
                    {
                        index = 2;
                    }
                    var temp = Instantiate(HdTemplates[index], Content);
                    m_IdleHdTarget.Add(temp);
                }
            }
            //应用关卡游戏对象 禁用空闲游戏 空闲游戏种类（关闭种类显示）
            foreach (var item in m_IdleHdTarget)
            {
                // Every pooled target is hidden first, so leftovers beyond createNum stay inactive
                // this level.
                item.gameObject.SetActive(false);
            }
            for (int i = 0; i < createNum; i++)
            {
                // The first createNum pooled targets are placed and shown; after the loop above,
                // the pool holds at least that many.
                m_IdleHdTarget[i].Init();
            }

        }
        /// <summary>
        /// 增加得分
        /// </summary>
        /// <param name="hdTarget"></param>
        public void AddScore(HdTarget hdTarget)
        {
            // Each catch adds exactly one to both Score and m_NowKillNum, and StartLevelMove
            // resets both.
            Score++;//累加得分
            HudScore.text = Score.ToString();
            BVController.UI.SetScoreText(Score.ToString());
            m_NowKillNum++;
            // The win check; on level 0 a single catch is enough.
            if (m_NowKillNum >= NeedKillNum)
            {
                ShowOverPanel(false, this.Score.ToString(), this.UseTime);//赢了 
            }
        }

        /// <summary>
        /// 调用通关界面
        /// </summary>
        /// <param name="IsGameOver">为游戏提供结束为true</param>
        /// <param name="score"></param>
        ///<param name="time"></param>
        private void ShowOverPanel(bool IsGameOver, string score, float time)
        {
            if (IsGameOver)
            {
                // The loss branch: isOver halts the timer in FixedUpdate until StartLevelMove runs
                // again.
                BVController.UI.OpenGameoverPanel("游戏结束");
                PlaySound(OverSound);//播放声音
                isOver = true;
            }
            else
            {
                // At LevelNum 19 a win still offers a next level (20 < 21); at LevelNum 20, the
                // last entry, the game-over panel is shown instead.
                if ((LevelNum + 1) < m_LevelLimitTime.Length)
                {
                    // Pausing freezes the countdown while the panel is open, and StartLevelMove
                    // clears the pause.
                    this.GameIsPause = true;
                    BVController.UI.OpenLevelCompletePanel(OnNextLevelButtonClick, "下一关", "你真棒！", true);
                }
                else
                {
                    BVController.UI.OpenGameoverPanel("游戏结束");
                }
            }
        }
        /// <summary>
        /// 下一关的监听
        /// </summary>
        private void OnNextLevelButtonClick()
        {
            // StartLevelMove does nothing once LevelNum reaches 21.
            LevelNum++;
            BVController.UI.SetGuanKaText((LevelNum + 1).ToString());
            StartLevelMove();

        }
        /// <summary>
        /// 重来关的监听
        /// </summary>
        private void OnResetLevelButtonClick()
        {
            // Replays the same LevelNum with a fresh score, timer and set of targets.
            StartLevelMove();
        }

        /// <summary>
        /// 返回主菜单
        /// </summary>
        public void AppQuit()
        {
            BVController.UI.BackMainGame();
        }



    }
}

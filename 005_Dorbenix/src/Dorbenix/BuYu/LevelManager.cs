/*
 * Runs a timed level-based round: it spawns copies of YuTarget templates, counts a 60-second timer
 * down, and passes dropped sprites to the nearest ShuiTong. Start sets up the shared UI through
 * BVController, spawns the first YuTargets and turns on the custom cursor; Update then ticks the
 * timer once per second, spawning more YuTargets on each tick, until it reaches zero and the
 * game-over panel opens. OnmouseUpFish checks a drop point against the chuanHeight, chuanLeft and
 * chuanRight bounds before choosing a ShuiTong. AddScore counts points and, after 5 × Level points
 * in a level, pauses play and opens the level-complete panel, whose callback RNext resumes with a
 * fresh timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using JALLERO.Stero;
using DG.Tweening;

namespace Dorbenix.BuYu
{
    public class LevelManager : MonoBehaviour
    {
        public Cursur Cursur;
        public Canvas canvas;
        public Canvas canvasCursor;

        /// <summary> 鱼的模板 </summary>
        public List<YuTarget> templates;

        /// <summary> 执行鱼列表 </summary>
        public List<YuTarget> parabolas;

        /// <summary>
        /// Assigned in Awake; if several LevelManagers exist, the last one to wake is the one
        /// stored.
        /// </summary>
        public static LevelManager Instance;
        /// <summary> 产鱼范围 </summary>
        public Rect rect;
        /// <summary> Grid </summary>
        public GameObject tem;
        /// <summary> 文本 分数 </summary>
        public Text txtScore;
        /// <summary> 文本 距离下一关分数 </summary>
        public Text txtScoreNextLevel;
        /// <summary> 文本 关卡 </summary>
        public Text txtLevel;
        /// <summary> UI面板 游戏结束的分数 </summary>
        public Text overTxtScore;
        /// <summary> UI面板 游戏结束的关卡 </summary>
        public Text overTxtLevel;
        /// <summary> tip炮弹倒计时 </summary>
        public Text SubTimeUIText;
        /// <summary> 游戏结束UI面板 </summary>
        public GameObject overPanel;
        /// <summary> 游戏结束 </summary>
        public bool IsGameOver;
        /// <summary> 游戏暂停面板 </summary>
        public GameObject pausePanel;
        /// <summary> 游戏暂停 </summary>
        public bool IsPause;
        /// <summary> 当前分数 </summary>
        private int curScore;
        /// <summary> 升级所加分数 </summary>
        private int addScore;
        /// <summary> Audio Source </summary>
        public AudioSource sound;
        /// <summary> 背景音乐Audio Source </summary>
        public AudioSource bgm;
        /// <summary> 游戏结束音效 </summary>
        public AudioClip overSound;
        /// <summary> 单击音效 </summary>
        public AudioClip clickSOund;

        /// <summary> 关卡 向前一关+1 </summary>
        public int Level;

        /// <summary> 水桶 </summary>
        public Transform[] shuitongs;

        public Text armNumText;

        /// <summary>
        /// Starts at 5 in Start and grows by addScore + 5 at each level-up; it is shown both in
        /// armNumText and as the 目标 value in BVController's UI.
        /// </summary>
        public int armNum;


        /// <summary>
        /// Seconds left in the level: Update lowers it by one per second, and RNext resets it to
        /// 60.
        /// </summary>
        [SerializeField] private int SubTime = 60;
        /// <summary>
        /// Time left in the current second; when it drops below zero, Update takes one second off
        /// SubTime and refills it to 1.
        /// </summary>
        private float CurTime = 1.0f;
        /// <summary>
        /// AllTime - SubTime is the number of elapsed seconds, and that count decides how many
        /// YuTargets each spawn wave creates.
        /// </summary>
        [SerializeField] private int AllTime = 60;

        /// <summary>
        /// A drop counts only when it is above chuanHeight and strictly between chuanLeft and
        /// chuanRight in x.
        /// </summary>
        public Transform chuanHeight;
        public Transform chuanLeft;
        public Transform chuanRight;

        /// <summary>
        /// A negative value means no ShuiTong has been measured yet; OnmouseUpFish seeds its
        /// nearest search from this and sets it back to -1 afterwards.
        /// </summary>
        private float YuTongDistance = -1f;
        private Transform SelectTong;

        private void Awake()
        {
            Instance = this;
        }
        public void Start()
        {
            armNum = 5;
            armNumText.text = armNum.ToString();

            BVController.InitUI();
            BVController.UI.SetTimeText("0");
            BVController.UI.SetScoreText("0");

            BVController.UI.SetTitleAndValue3("目标：", armNum.ToString(), 3);


            SteroController.gameType = (SteroController.Type.Fish);

            //计时开始
            BVController.StartTime();


            BVController.GameCanvas = this.canvas;

            BVController.ChangeTreatToCurrent();

            BVController.GameCanvas.planeDistance = 100;

            Level = 1;
            // The system pointer is hidden because Cursur draws its own sprite; Cursur.Update
            // shows it again near the top of the screen.
            Cursor.visible = false;
            
            Cursur.start = true;

            // Initial spawn count from elapsed time: with SubTime and AllTime both 60 it is (0 /
            // 10) + 1 = 1 YuTarget.
            int i = ((AllTime - SubTime) / 10) + 1;
            for (int j = 0; j < i; j++)
            {
                GetYuTarget();
            }
        }

        private IEnumerator subTimerEnumerator = null;


        private void Update()
        {
            // Volumes are copied from the UI settings every frame, even while paused or over, so
            // setting changes take effect at once.
            sound.volume = BVController.UI.sound_sound;
            bgm.volume = BVController.UI.sound_music;

            if (IsGameOver || IsPause)
            {
                return;
            }


            // The clock only runs while neither IsGameOver nor IsPause is set, so the
            // level-complete panel also freezes the timer.
            CurTime -= Time.deltaTime;
            if (CurTime<0)
            {
                CurTime = 1;
                SubTime--;
                // At zero the round ends, but the spawn wave below still runs once on this final
                // tick.
                if (SubTime<=0)
                {
                    SubTime = 0;
                    IsGameOver = true;

                    BVController.UI.OpenGameoverPanel("游戏结束");
                }

                SubTimeUIText.text = SubTime.ToString();
                BVController.UI.SetTimeText(SubTime.ToString());

                // Spawns per tick grow with elapsed time: 1 up to 19 s, 2 from 20 s, 3 from 40 s
                // and 4 at 60 s, because integer division truncates.
                int j = ((AllTime - SubTime) / 20) + 1;
                for (int i = 0; i < j; i++)
                {
                    GetYuTarget();
                }
            }
        }

        /// <summary>
        /// 创建一个新目标
        /// </summary>
        public void GetYuTarget()
        {
            YuTarget parabola = null;

            // The float overload of Random.Range is used, giving x in -4.5..4.5 and y in -5..-2
            // world units.
            Vector2 position = new Vector2(Random.Range(-4.5f, 4.5f), Random.Range(-5f,-2));

            // The int overload excludes its upper bound, so every template can be chosen; an empty
            // templates list makes the indexer below throw.
            int index = Random.Range(0, templates.Count);
            parabola = Instantiate(templates[index], transform);
            parabola.Active(position, 0f, 5, 6);

            parabolas.Add(parabola);
        }


        /// <summary>
        /// 鱼拖动结束
        /// </summary>
        /// <param name="target"></param>
        /// <param name="sprite"></param>
        public void OnmouseUpFish(Vector3 target,Sprite sprite)
        {
            // A drop outside these bounds adds nothing and only resets YuTongDistance below.
            if (target.y> chuanHeight.position.y && target .x> chuanLeft.position.x && target.x< chuanRight.position.x)
            {

                // Linear nearest search: the first ShuiTong seeds the distance, and each later one
                // replaces it only if strictly closer, so on a tie the lower index wins.
                for (int i = 0; i < shuitongs.Length; i++)
                {
                    float distance = Vector3.Distance(shuitongs[i].position, target);
                    if (YuTongDistance<0)
                    {
                        YuTongDistance = distance;
                        SelectTong = shuitongs[i];
                        continue;
                    }
                    else
                    {
                        if (distance< YuTongDistance)
                        {
                            YuTongDistance = distance;
                            SelectTong = shuitongs[i];
                        }
                    }
                }

                SelectTong.GetComponent<ShuiTong>().AddFish(sprite);
            }

            // The reset is outside the if, so every call leaves the next search starting fresh.
            YuTongDistance = -1f;
        }

        /// <summary>
        /// 添加分数
        /// </summary>
        public void AddScore()
        {

            // addScore counts this level's points only and is cleared in RNext, while curScore is
            // the running total shown in the score texts.
            addScore++;
            curScore++;


            txtScore.text = curScore.ToString();
            txtScoreNextLevel.text = "分数：" + curScore.ToString();
            overTxtScore.text = curScore.ToString();

            sound.clip = clickSOund;
            sound.Play();


            // Threshold is 5 points times Level: 5 points in level 1 and 10 in level 2, counted
            // from the start of that level.
            if (addScore>= 5 * Level)
            {
                // IsPause stops Update's timer, and Cursur.start = false stops the sprite cursor
                // so the system pointer can be used on the panel.
                IsPause = true;

                Cursur.start = false;
                Debug.Log("下一关");
                ShowNext();


                // Example: reaching level 1's 5 points adds 5 + 5 = 10, so armNum goes from 5 to
                // 15.
                armNum += (addScore+5);
                armNumText.text = armNum.ToString();

                BVController.UI.SetTitleAndValue3("目标：", armNum.ToString(), 3);

                Cursor.visible = true;
            }

            BVController.UI.SetScoreText(curScore.ToString());
        }

        /// <summary>
        /// 弹出层显示下一关
        /// </summary>
        public void ShowNext()
        {
            // RNext is handed to the panel as the action that resumes play; until it runs, the
            // game stays paused.
            BVController.UI.OpenLevelCompletePanel(RNext, "下一关", "你真棒！", true);
        }


        /// <summary>
        /// 进入下一关的操作
        /// </summary>
        public void RNext()
        {
            // Undoes the pause set in AddScore and restarts the clock at 60 s; curScore, armNum
            // and the YuTargets already spawned carry over.
            Level++;
            IsPause = false ;

            Cursur.start = true;

            IsGameOver = false;

            SubTime = 60;
            AllTime = 60;

            addScore = 0;

            Cursor.visible = false;
        }


        /// <summary>
        /// 重置游戏
        /// </summary>
        public void ResetGame()
        {


        }

        /// <summary>
        /// 程序退出
        /// </summary>
        public void AppQuit()
        {

        }
    }
}

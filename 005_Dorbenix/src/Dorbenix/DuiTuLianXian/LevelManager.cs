/*
 * Runs a copy-the-map game. Awake loads all map data from JSON, and InitLevelMgr, run after a
 * short delay, draws a random map on the left PointerGroup for the player to reproduce on the
 * right. FixedUpdate counts down 60 seconds and then ends the game. CheckResult compares the
 * sorted results of the two groups and opens either the next-level or the retry panel, adding 10
 * points and refilling the timer on success. NextLevel draws another random map, ReplayLevel and
 * Restart clear the player's side, and a stack of Line objects supports undo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

namespace Dorbenix.DuiTuLianXian
{
    /// <summary>
    /// 游戏管理器
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// 游戏在什么画布显示
        /// </summary>
        public Canvas canvas;

        public static LevelManager Instance;
        public SoundManager soundManager;
        /// <summary>
        /// 左边画布 菜单放左边 
        /// </summary>
        public Canvas MainCanvas;
        /// <summary>
        /// 主界面
        /// </summary>
        [SerializeField]
        private MainPanel mainPanel;
        /// <summary>
        /// 结束界面
        /// </summary>
        [SerializeField]
        private OverPanel overPanel;
        /// <summary>
        /// 正确面板
        /// </summary>
        [SerializeField]
        private RightPanel rightPanel;
        /// <summary>
        /// 错误
        /// </summary>
        [SerializeField]
        private ErrorPanel errorPanel;
        /// <summary>
        /// 游戏时间
        /// </summary>
        float times = 60;
        /// <summary>
        /// 游戏时间 关闭游戏就没有了
        /// </summary>
        float originTimes;
        /// <summary>
        /// Zero-based and shown as level + 1; it does not choose the map, which is picked at
        /// random.
        /// </summary>
        private int level;

        /// <summary>
        /// 玩家分数
        /// </summary>
        public int score;

        /// <summary>
        /// Set when time runs out and never cleared in this class, so the countdown stays stopped
        /// until the scene is reloaded.
        /// </summary>
        private bool gameOver;
        private bool gamePause;


        /// <summary>
        /// 当前游戏面板
        /// </summary>
        [SerializeField]
        PointerGroup left;
        /// <summary>
        /// 被玩家操作的面板
        /// </summary>
        [SerializeField]
        PointerGroup right;

        /// <summary>
        /// -1 means no map has been shown yet, so the first pick is unrestricted.
        /// </summary>
        private int lastMapIndex = -1;

        /// <summary>
        /// 所有地图数据
        /// </summary>
        private MapsData mapsData;
        /// <summary>
        /// 内置的地图json
        /// </summary>
        public TextAsset textAsset;
        /// <summary>
        /// 是否从StreamingAssets读取地图
        /// </summary>
        public bool LoadInStream;

        private void Awake()
        {
            Instance = this;
            // Maps load in Awake, so mapsData exists before InitLevelMgr runs.
            OnLoadMap();
        }

        private void Start()
        {
            // Invoke runs InitLevelMgr 0.1 s later, after the UI setup below.
            Invoke("InitLevelMgr", 0.1f);
            //初始化画布ui
            BVController.InitUI();
            //将游戏时间同意传给画布
            BVController.UI.SetTimeText(times.ToString());
            //分数给画布
            BVController.UI.SetScoreText(score.ToString());
            //级关显示
            BVController.UI.SetGuanKaText((level + 1).ToString());

            //给游戏类型为0
            JALLERO.Stero.SteroController.gameType = 0;
            //开始游戏时间
            BVController.StartTime();
            //获取主菜单画布
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();


        }

        /// <summary>
        /// 初始化函数
        /// </summary>
        public void InitLevelMgr()
        {
            int mapIndex = GetMapIndex();
            DrawMap(GetMapData(mapIndex));
            // Saves the starting countdown of 60 so a time-out or a correct answer can refill the
            // timer.
            originTimes = times;
            mainPanel.RefreshLevel((level + 1).ToString());
        }


        private int GetMapIndex()
        {
            //随机数
            int ran = Random.Range(0, mapsData.mapDatas.Count);
            // Rerolls until the pick differs from the last map; with only one map, the same index
            // is allowed to repeat.
            while (ran == lastMapIndex && mapsData.mapDatas.Count > 1)
            {
                ran = Random.Range(0, mapsData.mapDatas.Count);
            }
            lastMapIndex = ran;
            return ran;
        }
        /// <summary>
        /// 游戏逻辑
        /// </summary>
        private void FixedUpdate()
        {
            if (!gameOver && !gamePause)
            {
                // The HUD shows whole seconds rounded down, so 59.98 shows 59.
                times -= Time.fixedDeltaTime;//倒计时
                if (times <= 0)
                {
                    // The timer is refilled, but gameOver stays set, so the countdown does not
                    // resume.
                    times = originTimes;
                    gameOver = true;
                    overPanel.RefreshLevel((level + 1).ToString());
                    //游戏没时间了
                    BVController.UI.OpenGameoverPanel("游戏结束");
                    soundManager.PlayOverAudio();
                }
                else
                {
                    //设置时间头
                    BVController.UI.SetTimeText(Mathf.FloorToInt(times).ToString());
                    mainPanel.RefreshTime(Mathf.FloorToInt(times).ToString());
                }
            }
        }

        /// <summary>
        /// 验证当前玩家是否完成游戏
        /// </summary>
        public void CheckResult()
        {
            // Sorting both lists makes the check order-independent: [3,1] and [1,3] match.
            List<int> plist = left.GetResult();
            plist.Sort();
            List<int> plistTarget = right.GetResult();
            plistTarget.Sort();
            Debug.Log(plist.Count + " ---" + plistTarget.Count);
            // Different counts fail at once; otherwise the sorted lists must match element by
            // element, duplicates included.
            if (plist.Count != plistTarget.Count)
            {
                ShowNext(false);
                soundManager.PlayOverAudio();
                return;
            }

            for (int i = 0; i < plist.Count; i++)
            {
                Debug.Log(plist[i] + " --- " + plistTarget[i]);
                if (plist[i] != plistTarget[i])
                {
                    ShowNext(false);
                    soundManager.PlayOverAudio();
                    return;
                }
            }
            ShowNext(true);
            soundManager.PlayWinAudio();
            // Only the player's side is cleared here; the left map stays until NextLevel redraws
            // it.
            right.ClearMap();
            //分数变化
            score += 10;
            // A correct answer adds 10 points and, below, refills the timer to its starting value.
            mainPanel.RefreshSorce(score.ToString());
            BVController.UI.SetScoreText(score.ToString());
            //画布分数给出
            times = originTimes;
        }

        public void ShowNext(bool isNext)
        {
            if (isNext)
            {
                // The panel's callback is NextLevel on success and ReplayLevel on failure.
                BVController.UI.OpenLevelCompletePanel(NextLevel, "下一关", "你真棒！", true);
            }
            else
            {
                BVController.UI.OpenLevelCompletePanel(ReplayLevel, "再试一下", "仔细观察，再试一下吧~", false);
            }
        }

        /// <summary>
        /// 进入下一关
        /// </summary>
        public void NextLevel()
        {
            //关闭错误或者成功面板
            rightPanel.gameObject.SetActive(false);
            errorPanel.gameObject.SetActive(false);
            // level only changes the displayed number; the next map is another random pick
            // different from the last.
            level++;
            BVController.UI.SetGuanKaText((level + 1).ToString());
            //加载下一关地图数据
            DrawMap(GetMapData(GetMapIndex()));
            mainPanel.RefreshLevel((level + 1).ToString());

            BVController.UI.SetGuanKaText((level + 1).ToString());
        }
        /// <summary>
        /// 重玩
        /// </summary>
        public void ReplayLevel()
        {
            //关闭错误或者成功面板
            rightPanel.gameObject.SetActive(false);
            errorPanel.gameObject.SetActive(false);
            // A retry keeps the same left map and level and wipes only the player's drawing.
            right.ClearMap();
        }
        /// <summary>
        /// 重置
        /// </summary>
        public void AppReset()
        {
            // Reloads the scene at build index 0.
            SceneManager.LoadScene(0);
        }

        public void AppQuit()
        {
            Application.Quit();
        }

        /// <summary>
        /// 读取本地json文件
        /// </summary> 
        private void OnLoadMap()
        {
            // When LoadInStream is set, it reads the JsonTest.json that WriteMap produces;
            // otherwise it parses the built-in textAsset.
            if (LoadInStream)
            {
                //拼接路径
                string path = Application.streamingAssetsPath + "/JsonTest.json";
                //获取json字符
                string json = File.ReadAllText(path);
                //转换地图数据类
                mapsData = JsonUtility.FromJson<MapsData>(json);
            }
            else
            {
                var json = textAsset.text;
                mapsData = JsonUtility.FromJson<MapsData>(json);
            }

        }
        /// <summary>
        /// 保存地图数据
        /// </summary>
        public void SaveMap(MapData mapData)
        {
            // Changes only the list in memory; WriteMap saves it to disk.
            mapsData.mapDatas.Add(mapData);
        }
        /// <summary>
        /// 把数据写进文件
        /// </summary>
        public void WriteMap()
        {
            string path = Application.streamingAssetsPath + "/JsonTest.json";
            if (!File.Exists(path))
            {
                // File.Create returns an open stream, which is disposed here so the file is
                // released before WriteAllText.
                File.Create(path).Dispose();
            }
            // Pretty-printed JSON of every map overwrites the whole file.
            string json = JsonUtility.ToJson(mapsData, true);
            File.WriteAllText(path, json);
            Debug.Log("保存成功");
        }
        /// <summary>
        /// 通过关卡 获取地图数据
        /// </summary>
        public MapData GetMapData(int level)
        {
            MapData mapData = null;
            for (int i = 0; i < mapsData.mapDatas.Count; i++)
            {
                // There is no break, so if several maps share a Level the last one wins; with no
                // match the method returns null, which goes on to left.DrawMap.
                if (mapsData.mapDatas[i].Level == level)
                {
                    mapData = mapsData.mapDatas[i];
                }
            }
            return mapData;
        }

        /// <summary>
        /// 绘制地图
        /// </summary> 
        public void DrawMap(MapData mapData)
        {
            // Only the reference side is drawn; the right side belongs to the player.
            left.DrawMap(mapData);
        }
        /// <summary>
        /// 清除地图
        /// </summary>
        public void ClearMap()
        {
            left.ClearMap();
            right.ClearMap();
        }


        //以下附加功能
        /// <summary>
        /// 保存画过的线 撤销功能
        /// </summary>
        private Stack<Line> lines = new Stack<Line>();
        /// <summary>
        /// 画线ADD到集合中做保存
        /// </summary>
        public void CommonDo(Line line)
        {
            // Lines are undone newest first.
            lines.Push(line);
        }
        /// <summary>
        /// 撤销功能
        /// </summary>
        public void Undo()
        {
            if (lines.Count > 0)
            {
                // Undo on an empty stack does nothing.
                lines.Pop().UndoLine();
            }
        }

        public void Restart()
        {
            // Restart drops the undo history along with the player's drawing.
            lines.Clear();
            right.ClearMap();
        }

    }
}

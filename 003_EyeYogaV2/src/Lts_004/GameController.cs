/*
 * Holds the shared click-order state for the Lts_004 round. NumId objects compare their id with
 * mouseIndex and report back through CorreteCallBack or WrongCallBack, which pass sounds and
 * points on to NewLevel_lts_004. InitGame raises isRefresh, which NumId reads every frame to
 * rebuild its children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lts_004
{
    public class GameController : MonoBehaviour
    {
        public static GameController Instance;

        /// <summary>
        /// 图片列表
        /// </summary>
        public List<GameObject> gameList;

        public List<int> randomList;

        /// <summary>
        /// 图片编号
        /// </summary>
        public int mouseIndex;
        /// <summary>
        /// 图片列表最大值
        /// </summary>
        public int listNums;
        /// <summary>
        /// 错误的次数值
        /// </summary>
        private int wrongNums;
        /// <summary>
        /// 正确的次数
        /// </summary>
        private int correctTimes;
        /// <summary>
        /// 生成图片的索引
        /// </summary>
        public int index;
        /// <summary>
        /// 加分的数量
        /// </summary>
        private int scoreAddNums;
        /// <summary>
        /// 减分的数量
        /// </summary>
        private int scoreSubNums;

        
        public bool isRefresh;
        public int freshNum;

        private void Awake()
        {
            Instance = this;
            isRefresh = false;
            freshNum = 0;
        }
        
        void Start()
        {
            InitGame();
            GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        }

        /// <summary>
        /// 初始化游戏
        /// </summary>
        public void InitGame()
        {
            NewLevel_lts_004.Instance.isOver = false;
            freshNum = 0;
            isRefresh = true;
        }

        /// <summary>
        /// 初始化随机列表
        /// </summary>
        public List<int> CreateList(int num)
        {
            // Draws num distinct values from 0 to 5, since Random.Range with int bounds excludes
            // the upper one. Repeats are drawn again, so num must be 6 or less. For num 3 a result
            // could be [4, 0, 2].
            List<int> list = new List<int>();
            int i = 0;
            while (i < num)
            {
                int tarNum = Random.Range(0, 6);
                if (!list.Contains(tarNum))
                {
                    list.Add(tarNum);
                    i++;
                }
            }
            return list;
        }

        public void CorreteCallBack()
        {
            NewLevel_lts_004.Instance.LevelCorrect();
            // Every correct click adds one point. After the sixth correct click the run resets and
            // mouseIndex returns to 0, so the order starts again, while scoreAddNums cycles 1, 2,
            // 0. ScoreAdd() with its default 0 adds nothing and only refreshes the shown score.
            correctTimes++;
            NewLevel_lts_004.Instance.ScoreAdd(1);
            if (correctTimes == 6)
            {
                correctTimes = 0;
                scoreAddNums++;
                mouseIndex = 0;
                if (scoreAddNums == 3)
                {
                    scoreAddNums = 0;
                }
                NewLevel_lts_004.Instance.ScoreAdd();
            }
        }
        public void WrongCallBack()
        {
            Debug.Log("dacuole");
                NewLevel_lts_004.Instance.LevelWrong();
        }
    }
}

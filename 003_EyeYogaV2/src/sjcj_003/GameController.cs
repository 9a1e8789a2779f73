/*
 * Runs one round of the number-ordering game. Each child of numsParent gets a shuffled number from
 * 0 upward, and clicks reported by NumInfo must hit them in ascending order. Correct clicks raise
 * UIController's score and advance mouseIndex. Once every number is hit, the numbers hide after
 * 2.5 seconds and UIController.WinEvent runs after 5 seconds. Sounds play at the volume parsed
 * from the Sound_Sound setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjcj_003
{
    public class GameController : MonoBehaviour
    {
        public static GameController instance;
        public int num;//每组物品中图片的个数
        public List<GameObject> sceneList;//每组物品预制体
        public GameObject pic;//预览图预制体
        public AudioClip winClip;
        public AudioClip buttonClip;
        public AudioClip bgClip;
        public GameObject regulationText;//规则文本物体
        private bool isRegulation = true;//开关规则文本
        public GameObject bgImg;
        public GameObject correctImg;
        public GameObject wrongImg;
        public AudioClip correctClip;
        public AudioClip wrongClip;

        /// <summary>
        /// The next number the player must click. It starts at 0, equals the count of correct
        /// clicks so far, and NumInfo compares it with its id.
        /// </summary>
        public int mouseIndex;//记录点击顺序的变量
        public GameObject numsParent;//数字父物体
        public List<GameObject> gameList;
        public List<int> numList;
        public List<GameObject> numsParentList;
        public List<GameObject> clickGameList;
        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            foreach (Transform son in numsParent.transform)
            {
                gameList.Add(son.gameObject);
            }
            // Yields numbers 0 to Count-1, one per child; for example, 6 children get 0-5 in
            // shuffled order.
            numList = ListRandom(CreateList(gameList.Count - 1));
            InitializtionNum();
        }
        /// <summary>
        /// 创建数字顺序的序列
        /// </summary>
        /// <param name="num">个数</param>
        /// <returns>list序列</returns>
        private List<int> CreateList(int num)
        {
            List<int> list = new List<int>();
            // The bound is inclusive, so the list holds num+1 values.
            for (int i = 0; i <= num; i++)
            {
                list.Add(i);
            }
            return list;
        }

        /// <summary>
        /// 序列随机排序
        /// </summary>
        /// <param name="myList"></param>
        /// <returns></returns>
        private List<int> ListRandom(List<int> myList)
        {
            List<int> list = new List<int>();
            int num = 0;
            int numControl = 0;
            // Shuffles in place and returns the same list by swapping each position i with a
            // random index. Integer Range excludes its top, so num runs from 0 to Count-2; with 5
            // items, num is 0-3.
            for (int i = 0; i < myList.Count; i++)
            {
                num = Random.Range(0, myList.Count - 1);
                if (num != i)
                {
                    numControl = myList[i];
                    myList[i] = myList[num];
                    myList[num] = numControl;
                }
            }
            return myList;
        }

        /// <summary>
        /// 将数字有序赋值给随机排序的小物体
        /// </summary>
        public void InitializtionNum()
        {
            // The child at i both shows and stores numList[i], so the visible label always matches
            // the id checked on click.
            for (int i = 0; i < gameList.Count; i++)
            {
                gameList[i].transform.GetChild(0).GetComponent<Text>().text = numList[i].ToString();
                gameList[i].GetComponent<NumInfo>().id = numList[i];
            }
        }

        /// <summary>
        /// 判断鼠标点击的物体是否正确
        /// </summary>
        /// <param name="b">判断正误的bool值</param>
        public void ClickCorrect(bool b)
        {
            if (b)
            {
                UIController.instance.score += 1;
                EyeYogaV2.Engine.TreatManager.LastGameScore = UIController.instance.score;
                // Advanced only on a correct hit; when it equals the child count, every number has
                // been clicked.
                mouseIndex += 1;
                PLayClip(correctClip);
                if (mouseIndex == gameList.Count)
                {
                    PLayClip(bgClip);
                    bgImg.SetActive(true);
                    // Both coroutines start together, so the numbers hide (2.5 s) before the win
                    // popup appears (5 s).
                    StartCoroutine(DestroyNum());//销毁物体
                    StartCoroutine(WinTime());//等待时间赢
                    UIController.instance.index += 1;
                    UIController.instance.isIndex = true;
                }
            }
            else { PLayClip(wrongClip); }
        }

        /// <summary>
        /// 物体消失
        /// </summary>
        /// <returns></returns>
        IEnumerator DestroyNum()
        {
            yield return new WaitForSeconds(2.5f);
            for (int i = 0; i < gameList.Count; i++)
            {
                gameList[i].SetActive(false);
            }
        }

        /// <summary>
        /// 赢弹窗
        /// </summary>
        /// <returns></returns>
        IEnumerator WinTime()
        {
            yield return new WaitForSeconds(5.0f);
            PLayClip(winClip);
            UIController.instance.WinEvent();
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="ac">音效片段</param>
        public void PLayClip(AudioClip ac)
        {
            // Volume is the float parsed from Edata.GetData("Sound_Sound", "0"); float.Parse
            // throws if that text is not a number.
            AudioSource.PlayClipAtPoint(ac, transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }

        /// <summary>
        /// 规则文本开关方法
        /// </summary>
        public void RegulationCon()
        {
            PLayClip(buttonClip);
            // isRegulation true means the text is currently hidden, so the first call shows it.
            if (isRegulation)
            {
                regulationText.SetActive(true);
                isRegulation = false;
            }
            else
            {
                regulationText.SetActive(false);
                isRegulation = true;
            }
        }
    }
}

/*
 * Runs a card-matching round: the children of the "point" object become slots, a shuffled list
 * holds each id twice, and one card prefab is placed per slot with its id. TurnAnim adds each
 * flipped card to golist and raises NumManager's flip count; once NumManager sets isPanduan,
 * Update compares the last two entries of golist. A match counts toward num and the score, and a
 * mismatch turns both cards back after 0.7 seconds. Init repeats the Awake setup and also resets
 * the counters, so it can restart a round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_002
{
    public class GameController : MonoBehaviour
    {

        private bool isOver = true;
        public int num;//判断消除的图形的数量
        public AudioClip correctClip;
        public AudioClip wrongClip;
        public AudioClip winClip;
        public GameObject go;//实例化的对象
        private Transform point;//坐标包体
        public List<Transform> insPosList;
        public List<GameObject> cardList;
        public List<GameObject> g;
        public List<GameObject> golist;
        public List<int> numList;
        public List<int> num2List;
        public GameObject img_win;
        public GameObject img_loser;
        private bool isUseTime=true;
        public UnityEngine.UI.Text useTimeText;
        /// <summary>
        /// useTime counts whole seconds, and timer collects frame time toward the next second.
        /// </summary>
        private int useTime;
        private float timer;




        void Awake()
        {
            Debug.Log("GameController Awake");
            golist = new List<GameObject>();
            point = GameObject.Find("point").GetComponent<Transform>();
            numList = new List<int>();
            insPosList = new List<Transform>();
            HuoQu();
            // Example: six slots give 6 / 2 = 3 pairs, so SetList yields 0,0,1,1,2,2 before
            // shuffling, and numList[i] becomes the id for slot i.
            numList = ReSetList(SetList(ref numList, insPosList.Count / 2));
            InsCard();




        }

        // Start is called before the first frame update
        void Start()
        {
            Debug.Log("GameController Start");
           
        }

        /// <summary>
        /// 生成卡牌后调用
        /// </summary>
        private void OnEnable()
        {
            Debug.Log("GameController OnEnable");

        }

        /// <summary>
        /// 生成卡牌后调用
        /// </summary>
        public void Init()
        {

            isOver = true;

            isUseTime = true;
            // 游戏开始 重置时间
            useTime = 0;
            num = 0;
            timer = 0f;

            golist = new List<GameObject>();
            point = GameObject.Find("point").GetComponent<Transform>();
            numList = new List<int>();
            insPosList = new List<Transform>();
            HuoQu();
            numList = ReSetList(SetList(ref numList, insPosList.Count / 2));
            InsCard();


        }

        // Update is called once per frame
        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= 1f)
            {
                useTime = useTime + 1;//使用的时间
                timer = 0f;
            }
            isPanDuans();

        }
        public void PlayAudio(AudioClip ac)
        {
            // The clip plays once at this object's position, and its volume is the Edata
            // "Sound_Sound" string parsed as a float, so a non-numeric value makes float.Parse
            // throw.
            AudioSource.PlayClipAtPoint(ac, transform.position,float.Parse(Edata.GetData("Sound_Sound","0")));
        }
        IEnumerator PlayerAudios(AudioClip ac)
        {
            yield return new WaitForSeconds(0.7f);
            PlayAudio(ac);

        }
        //创造数值集合
        private List<int> SetList(ref List<int> myList, int num)
        {
            int i = 0;
            for (int z = 0; z < num; z++)
            {
                myList.Add(i);
                myList.Add(i);
                i++;
            }
            return myList;
        }
        //将元素打散
        private List<int> ReSetList(List<int> myList)
        {
            System.Random rd = new System.Random();
            int rdNum;
            int num = 0;
            for (int i = 0; i < myList.Count; i++)
            {
                rdNum = rd.Next(0, myList.Count - 1);
                // Swaps position i with a randomly drawn index, and a draw equal to i leaves the
                // element where it is.
                if (rdNum == i)
                {
                    continue;
                }
                num = myList[i];
                myList[i] = myList[rdNum];
                myList[rdNum] = num;
            }
            return myList;


        }
        //获取坐标位置
        private void HuoQu()
        {
            foreach (Transform t in point)
            {

                insPosList.Add(t);

            }
        }
        //实例化卡片
        private void InsCard()
        {
            // Removes cards left in the current level's container, named "card" plus lv, before
            // the new ones are placed.
            foreach (Transform go in GameObject.Find("card"+UIController.instance.lv.ToString()).transform)
            {
                Destroy(go.gameObject);
            }
            for (int i = 0; i < insPosList.Count; i++)
            {

                GameObject c = Instantiate(go, insPosList[i].position, Quaternion.identity);
                // The id is set before the Card's Start runs, and Start is where Card uses it to
                // choose its visible child.
                c.GetComponent<Card>().id = numList[i];
                c.transform.SetParent( GameObject.Find("card"+ UIController.instance.lv.ToString()).transform);


            }
        }

        #region 判断消除时的卡片
        private void isPanDuans()
        {
            // NumManager sets isPanduan after two flips, and clearing it here means each pair is
            // judged only once.
            if (NumManager.Instance.isPanduan == true)
            {
                NumManager.Instance.isPanduan = false;

                // Compares the two most recently turned cards by their Card id.
                if (golist[golist.Count - 2].GetComponent<Card>().id == golist[golist.Count - 1].GetComponent<Card>().id)
                {
                    UIController.instance.ScoreAdd();//记分

                    num++;
                    StartCoroutine(PlayerAudios(correctClip));
                    //匹配正确
                    if (num == insPosList.Count / 2)
                    {
                        isUseTime = false;
                        StartCoroutine(PlayerAudios(winClip));
                        //通关了

                    }
                }
                else
                {
                    // The 0.7-second delay lets the second card be seen face up before Fanzhuan
                    // turns both back.
                    Invoke("Fanzhuan", 0.7f);
                    //匹配错误
                    StartCoroutine(PlayerAudios(wrongClip));
                    //错误
                }
            }
        }
        #endregion
        //翻转错误时卡片
        void Fanzhuan()
        {
            // Setting isBack makes each card's TurnAnim play its back clip on its next Update and
            // accept clicks again. golist keeps these entries, because only the last two are ever
            // compared.
            golist[golist.Count - 2].GetComponent<TurnAnim>().isBack = true;
            golist[golist.Count - 1].GetComponent<TurnAnim>().isBack = true;
            //翻转对错误翻转的卡片进行处理
        }
    }
}

/*
 * Runs the sjjx_004 mental-arithmetic game. Each question shows one digit image from Num1Img and
 * one from Num2Img, with a random + or - sign from Jiajian, and computes result through
 * NumManager. The result and three distinct distractors are written in shuffled order onto the
 * anList texts, which the Decides buttons read. A correct answer adds 10 points and shows the
 * right marker; a wrong one shows the wrong marker; both markers hide after 1.5 seconds. A
 * 180-second countdown in FixedUpdate opens the game-over panel at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_004
{
    public class GameController : MonoBehaviour
    {
        #region 声明
        public Canvas uiCanvas;
        public Text userNameText;
        public Text userScoreText;
        public string userName;
        public int userScore;
        public AudioClip correcteClip;
        public AudioClip wrongClip;
        public AudioClip btnClip;
        public AudioClip overClip;
        public AudioClip reStartClip;
        public AudioSource bgAudioSource;//背景音乐
        public static GameController instance;
        /// <summary>
        /// Click lock shared with Decides; it stays true for 1.5 seconds after an answer.
        /// </summary>
        public bool isTime;
        /// <summary>
        /// While true, answers and wrong feedback are ignored; ResetBtn clears it.
        /// </summary>
        public bool isStart;
        public GameObject regulationText;
        private bool isRegulation = true;
        private float timer;
        /// <summary>
        /// Added to timer on each FixedUpdate, so 50 calls make one countdown second. It is set to
        /// 0 when time is up, which stops the countdown.
        /// </summary>
        private float delt = 0.02f;
        public GameObject right;
        public GameObject wrong;
        private int score;
        public List<GameObject> anList;
        Jiajian jiajian;
        public List<GameObject> num1GameList;
        public List<GameObject> num2GameList;
        /// <summary>
        /// Indices of the digit images currently shown, which ChongZhi uses to hide them before the
        /// next question; both start at 0.
        /// </summary>
        private int numRandom1, numRandom2;
        int num1, num2;
        public List<int> resultList;//需要传值的数据
        public GameObject num1GameObject;
        public GameObject num2GameObject;
        /// <summary>
        /// Correct answer to the current question.
        /// </summary>
        public int result;
        public int timeNums = 180;
        #endregion

        #region 生命周期方法
        void Awake()
        {
            instance = this;
            isTime = false;
            jiajian = GameObject.Find("sumOrSub").GetComponent<Jiajian>();
            num1GameList = new List<GameObject>();
            num2GameList = new List<GameObject>();
            resultList = new List<int>();
            anList = new List<GameObject>();
            // Each child of anList is an answer label; ChuanZhi needs at least four of them, one
            // per choice.
            foreach (Transform child in GameObject.Find("anList").transform)
            {
                anList.Add(child.gameObject);
            }
            // 初始化目标摄像机画布信息
            BVController.GameCanvas = uiCanvas;
            uiCanvas.worldCamera = BVController.CurrentCamera;
            //调UI
            BVController.ChangeTreatToCurrent();
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.EnableScoreText = true;
            BVController.UI.EnableTimeText = true;
            BVController.InitUI();
        }

        void Start()
        {
            bgAudioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            BVController.UI.SetTimeText(timeNums.ToString());
            foreach (Transform child in GameObject.Find("Num1Img").transform)
            {
                num1GameList.Add(child.gameObject);
            }
            foreach (Transform child in GameObject.Find("Num2Img").transform)
            {
                num2GameList.Add(child.gameObject);
            }
            // Builds the first question; this needs both digit lists filled just above.
            ChongZhi();
            BVController.StartTime();
            //治疗仪路线图中游戏当前游戏分数存储
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
        }
        void FixedUpdate()
        {
            timer += delt;
            if (timer >= 1)
            {
                timeNums--;
                BVController.UI.SetTimeText(timeNums.ToString());
                timer = 0;
            }
            // The delt > 0 check makes this block run only once, because zeroing delt ends it.
            if (timeNums <= 0 && delt > 0)
            {
                BVController.UI.OpenGameoverPanel("游戏结束");
                timeNums = 0;
                AudiManager.Instance.PlayAudio(overClip);
                delt = 0;
            }
        }
        private void Update()
        {
            // Rewrites the name and score labels every frame from score.
            userName = "昵称";
            userNameText.text = userName;
            userScore = score;
            userScoreText.text = userScore.ToString();
        }
        #endregion

        #region 普通方法
        /// <summary>
        /// Shows a random digit from each list and records their NumID values, like the + branch of
        /// SumOrSub.
        /// </summary>
        private void InstanSum(List<GameObject> g1, List<GameObject> g2)
        {
            numRandom1 = UnityEngine.Random.Range(0, 10);
            g1[numRandom1].gameObject.SetActive(true);
            numRandom2 = UnityEngine.Random.Range(0, 10);
            g2[numRandom2].gameObject.SetActive(true);
            num1 = g1[numRandom1].GetComponent<NumID>().numID;
            num2 = g2[numRandom2].GetComponent<NumID>().numID;
        }

        private void InstanSub(List<GameObject> g1, List<GameObject> g2)
        {
            int index = UnityEngine.Random.Range(5, 19);
            numRandom1 = UnityEngine.Random.Range(index, 10);
            g1[numRandom1].gameObject.SetActive(true);
            numRandom2 = UnityEngine.Random.Range(0, index);
            g2[numRandom2].gameObject.SetActive(true);
        }
        /// <summary>
        /// Shows one random child from each list and reads their NumID values; each list needs at
        /// least ten children. For "-", a cut from 3 to 7 is drawn: the first index comes from
        /// cut..9 and the second from 0..cut-1, so the first index is always the larger one. For
        /// example, a cut of 5 gives indices 5–9 and 0–4.
        /// </summary>
        private void SumOrSub(List<GameObject> g1, List<GameObject> g2, string s)
        {
            if (s == "+")
            {
                numRandom1 = UnityEngine.Random.Range(0, 10);
                g1[numRandom1].gameObject.SetActive(true);
                numRandom2 = UnityEngine.Random.Range(0, 10);
                g2[numRandom2].gameObject.SetActive(true);
                num1 = g1[numRandom1].GetComponent<NumID>().numID;
                num2 = g2[numRandom2].GetComponent<NumID>().numID;
            }
            else
            {
                int index = UnityEngine.Random.Range(3, 8);
                numRandom1 = UnityEngine.Random.Range(index, 10);
                g1[numRandom1].gameObject.SetActive(true);
                numRandom2 = UnityEngine.Random.Range(0, index);
                g2[numRandom2].gameObject.SetActive(true);
                num1 = g1[numRandom1].GetComponent<NumID>().numID;
                num2 = g2[numRandom2].GetComponent<NumID>().numID;
            }
            // Uses the sign Jiajian just picked in ChongZhi, so the displayed sign and the result
            // agree.
            result = NumManager.Instance.Operation(num1, num2, GameObject.Find("sumOrSub").GetComponent<Jiajian>().s);
        }
        /// <summary>
        /// Builds the next question: a new sign, then hiding the old digit images, then showing new
        /// ones and computing result, then filling the answer labels. The old images must be hidden
        /// first because SumOrSub overwrites numRandom1 and numRandom2.
        /// </summary>
        public void ChongZhi()
        {
            jiajian.ChongZhiJiaJian();
            num1GameList[numRandom1].SetActive(false);
            num2GameList[numRandom2].SetActive(false);
            SumOrSub(num1GameList, num2GameList, GameObject.Find("sumOrSub").GetComponent<Jiajian>().s);
            resultList = ReSetList(RandomNumber(result));
            ChuanZhi(resultList);
        }

        /// <summary>
        /// Returns a followed by three other distinct values drawn from 1 to a + 4, retrying on
        /// duplicates; for a = 7 this could give [7, 3, 10, 1].
        /// </summary>
        private List<int> RandomNumber(int a)
        {
            List<int> list = new List<int>();
            list.Add(a);
            for (int i = 0; i < 3; i++)
            {
                int index = UnityEngine.Random.Range(1, a + 5);
                if (!list.Contains(index))
                {
                    list.Add(index);
                }
                else
                {
                    i--;
                }
            }
            return list;
        }
        /// <summary>
        /// Shuffles the list in place by swapping each position with System.Random.Next(0, Count -
        /// 1), which returns 0 to Count - 2, then returns the same list.
        /// </summary>
        private List<int> ReSetList(List<int> myList)
        {
            System.Random random = new System.Random();

            List<int> values = new List<int>();

            int randomIndex = 0;
            int temp = 0;
            for (int i = 0; i < myList.Count; i++)
            {
                randomIndex = (random.Next(0, myList.Count - 1));
                if (randomIndex != i)
                {
                    temp = myList[i];
                    myList[i] = myList[(int)randomIndex];
                    myList[(int)randomIndex] = temp;
                }
            }
            return myList;
        }
        /// <summary>
        /// Writes choice i onto the Text of anList[i].
        /// </summary>
        private void ChuanZhi(List<int> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                anList[i].GetComponent<Text>().text = l[i].ToString();
            }
        }

        /// <summary>
        /// The score lives here and is also copied to TreatManager.LastGameScore.
        /// </summary>
        public void Reply()
        {
            AudiManager.Instance.PlayAudio(correcteClip);
            right.SetActive(true);
            score += 10;
            BVController.UI.SetScoreText(score.ToString());
            //治疗仪路线图中游戏当前游戏分数存储
            EyeYogaV2.Engine.TreatManager.LastGameScore = score;
            StartCoroutine(TurnOffUI(right));
        }
        public void UnReply()
        {
            if (isStart)
            {
                return;
            }
            AudiManager.Instance.PlayAudio(wrongClip);
            wrong.SetActive(true);
            StartCoroutine(TurnOffUI(wrong));
        }

        public void ReguLationTextCon()
        {
            if (isRegulation)
            {
                AudioSource.PlayClipAtPoint(btnClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                regulationText.SetActive(true);
                isRegulation = false;
            }
            else
            {
                AudioSource.PlayClipAtPoint(btnClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                regulationText.SetActive(false);
                isRegulation = true;
            }
        }
        /// <summary>
        /// Clears isStart so answers are accepted again.
        /// </summary>
        public void ResetBtn()
        {
            AudiManager.Instance.PlayAudio(btnClip);
            isStart = false;
        }
        /// <summary>
        /// Hides the given marker after 1.5 seconds of scaled time.
        /// </summary>
        IEnumerator TurnOffUI(GameObject gameObject)
        {
            yield return new WaitForSeconds(1.5f);
            gameObject.SetActive(false);
        }
        #endregion
    }
}

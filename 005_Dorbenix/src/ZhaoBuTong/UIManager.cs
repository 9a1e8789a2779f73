/*
 * Runs a find-the-match game: buttons are built for the current pair from corrects and errors, and
 * the player must click the one whose label equals correct before the countdown ends. count
 * selects the pair. A correct click opens the level-complete panel, whose callback moves to the
 * next pair and restarts the timer; a wrong click shows a popup whose confirm resumes it. After
 * the last pair, count wraps to 1 and level rises, which shortens the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZhaoBuTong
{
    public class UIManager : MonoBehaviour
    {
        public Canvas canvas;
        #region 消除面板   
        /// <summary>
        /// levelNum is the shown level number and the basis of the score.
        /// </summary>
        private int levelNum = 1;
        [Header("左上角")]
        public Text upleftTitle;
        public Text levelDesign;
        [Header("btn父物体")]
        public GameObject btnParent;
        public Text scoreText;
        public Text countDownText;
        /// <summary>
        /// Starts at 60 for the first run; startIECountDown recomputes it for each level.
        /// </summary>
        private int countDown = 60;
        #endregion
        #region 分割线
        [Header("当前答案")]
        public string correct;
        public GameObject btnPrefab;      
        public List<Button> btns = new List<Button>();
        private GridLayoutGroup layoutGroup;
        /// <summary>
        /// Counts full passes through all pairs and shortens the timer.
        /// </summary>
        private int level = 0;
        #endregion
        #region 弹出框分割线
        //弹出框
        public GameObject popup;
        public Text hint;
        public Button confirm;
        #endregion
        private bool run;

        public AudioClip clickClicp;
        public AudioSource GetAudioSource;
        public AudioSource BgAduio;
        private Randoms randoms;
        private void Awake()
        {
            JALLERO.Stero.SteroController.gameType = 0;
            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
        }
        void Start()
        {
            GetAudioSource.volume = BVController.UI.sound_sound;
            BgAduio.volume = BVController.UI.sound_music;
            randoms = GetComponent<Randoms>();
            layoutGroup = btnParent.GetComponent<GridLayoutGroup>();
            GetAudioSource.clip = clickClicp;
            init();
            // Confirm first applies the outcome, then starts a new countdown from the seconds
            // left.
            confirm.onClick.AddListener(() =>
            {
                successAndFailure();
                StartCoroutine(IECountDown());
            });
            StartCoroutine(IECountDown());
            BVController.UI.SetTimeText("0");
            BVController.UI.SetScoreText("0");
            BVController.UI.SetGuanKaText("1");
        }
        /// <summary>
        /// Shows the remaining seconds and decrements once per second; at zero it opens the
        /// game-over panel. onClickBtn stops it; startIECountDown restarts it with a fresh time,
        /// and the popup's confirm resumes it with the time left.
        /// </summary>
        IEnumerator IECountDown()
        {
             while (countDown >= 1)
            {
                countDownText.text = string.Format( "倒计时:{0}",countDown);
                yield return new WaitForSeconds(1);
                countDown--;
                BVController.UI.SetTimeText(countDown.ToString());
            }
            BVController.UI.OpenGameoverPanel("游戏结束");
            // Stops this coroutine and any other running on this component.
            StopAllCoroutines();
        }
        public void startIECountDown()
        {
            // Example: level 0 gives 60 s, level 2 gives 40 s, and from level 5 onwards the 10 s
            // floor applies.
            countDown = 60 - level * 10;
            if (countDown < 10)
            {
                countDown = 10;
            }
            StartCoroutine(IECountDown());
        }
        private void init()
        {
            if (btnParent.transform.childCount > 0)
            {
                // Inactive buttons are included too. Destroy is deferred, so btns is emptied at
                // once to track only the new set.
                foreach (Button btn in btnParent.transform.GetComponentsInChildren<Button>(true))
                {
                    Destroy(btn.gameObject);
                }
            }
            if (btns.Count > 0)
            {
                btns.RemoveRange(0, btns.Count);
            }

            initLevelTow();
        }
        private int count = 1;
        private void  initLevelTow()
        {
            // count sets the number passed to Randoms: 10 for the first pair, rising to 25 from
            // the sixth pair on.
            switch (count)
            {
                case 1:                   
                    initBtnTow(10);
                    break;
                case 2:
                    initBtnTow( 15);                 
                    break;
                case 3:
                    initBtnTow(20);
                    break;
                case 4:
                    initBtnTow(22);
                    break;
                case 5:
                    initBtnTow(23);
                    break;
                case 6:
                    initBtnTow(25);
                    break;
                default:
                    initBtnTow(25);
                    break;
            }
        }
        private void initLevel()
        {
            // initBtn takes cell size, spacing and button count; for example, count 3 gives
            // 90-unit cells, spacing of 20 and 98 buttons.
            switch (count)
            {
                case 1:
                    initBtn(140,20,50);
                    break;
                case 2:
                    initBtn(110,20,72);                 
                    break;
                case 3:
                    initBtn(90,20,98);
                    break;
                case 4:
                    initBtn(80,20,128);
                    break;
                case 5:
                    initBtn(70,20,162);
                    break;
                case 6:
                    initBtn(60,20,200);
                    break;
                default:
                    initBtn(60,20,200);
                    break;
            }
        }
        /// <summary>
        /// corrects and errors are paired by index, and count - 1 selects the pair, so both arrays
        /// must keep the same length.
        /// </summary>
        string[] corrects=
            {"体", "孑", "丨", "甪", "己", "荼", "汩",  "O", "C", "姫", "夭", "转", "未", "來", "名"
                ,"工", "壸", "妺", "帀", "亳", "大", "乒", "羸"
            };
        string[] errors=
            {"休", "子", "1", "用","已", "茶", "汨",  "Q", "G", "姬", "天", "专", "末", "来","各"
                ,"巧", "壶", "妹", "币", "毫", "太", "兵", "嬴" 
            };
        public GameObject[] enemyTow;
        private void initBtnTow( int int0)
        {
            randoms.RandomInstantiateEnemy0(enemyTow, int0, btns, corrects, errors, count);
        }
        private void initBtn(int int0,int int1,int int2)
        {
            layoutGroup.cellSize = new Vector2(int0, int0);
            layoutGroup.spacing = new Vector2(int1, int1);
            for (int i = 0; i < int2; i++)
            {
                GameObject go = Instantiate(btnPrefab, btnParent.transform);
                go.name = i.ToString();
                btns.Add(go.GetComponent<Button>());
                // Each listener captures its own go and reports that button's label at click time;
                // btns[i] is the button just added only because init empties btns first.
                btns[i].onClick.AddListener(() =>
                {
                    onClickBtn(go.transform.GetChild(0).GetComponent<Text>().text);
                    GetAudioSource.Play();
                });
            }
            randomText(corrects[count - 1], errors[count - 1]);
        }
        //点击处理
        public void onClickBtn(string str)
        {
            // Stops the countdown while the result is shown; on success the panel callback
            // restarts it, on a miss the popup's confirm resumes it.
            StopAllCoroutines();
            GetAudioSource.Play();
            if (str == correct)
            {
                run = true;
                hint.text = "闯关成功";
                // The score shown is levelNum × 10, not a running total: level 3 gives 30.
                scoreText.text = string.Format( "得分：{0}",levelNum * 10);
                BVController.UI.SetScoreText((levelNum * 10).ToString());
                BVController.UI.OpenLevelCompletePanel(new System.Action(() =>
                {
                    successAndFailure();
                    startIECountDown();
                }), "下一关", "你真棒！",true);
            }
            else
            {
                popup.SetActive(true);
                // With run false, confirm hides the popup and keeps the current layout.
                run = false;
                hint.text = "闯关失败";
            }
        }

        private void successAndFailure()
        {
            popup.SetActive(false);
            if (run)
            {
                count++;
                levelNum++;
                // With 23 pairs, count returns to 1 after the 23rd success, keeping count - 1 a
                // valid index.
                if (count == corrects.Length  + 1)
                {
                    count = 1;
                    level++;
                }
                init();
                levelDesign.text = string.Format("关卡:{0}",levelNum);
                BVController.UI.SetGuanKaText(levelNum.ToString());
            }
        }
        //随机文字
        public void randomText(string answer, string error)
        {
            Debug.Log("answer : " + answer);
            Debug.Log("error  : " + error);
            correct = answer;
            upleftTitle.text = "任务:找到 “" + answer + "”";
            for (int i = 0; i < btns.Count; i++)
            {
                   // Every button gets error first, then one random button is relabelled with
                   // answer; btns must not be empty.
                   btns[i].transform.GetChild(0).GetComponent<Text>().text = error;
            }
            btns[Random.Range(0, btns.Count)].transform.GetChild(0).GetComponent<Text>().text = answer;
        }

        public void GameOver()
        {
        }
    }
}

/*
 * Runs a three-level game against a 180 second countdown, each level being a copy of its prefab
 * placed under the scene object of the same name (game1, game2, game3). ScoreAdd adds 10 points
 * per call; 60 points on level 1 and 140 on level 2 reveal the next-level button, whose GoLevel
 * swaps the level copy and resets the clock. Reaching 260 points on any level wins with a time
 * bonus, and running out of time loses; either outcome shows the game over panel and sets
 * Time.timeScale to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_002
{
    public class UIController : MonoBehaviour
    {
        public Canvas uiCanvas;
		//关卡
		public GameObject game1;
        public GameObject game2;
        public GameObject game3;
		//卡片
        public GameObject card1;
        public GameObject card2;
        public GameObject card3;
        public AudioClip uiClip;
        public AudioClip loseClip;
        public AudioSource bgAudioSource;
        public static UIController instance;
        public int score;
        public GameObject regulationText;
        private bool isRegulation = true;
        /// <summary>
        /// Seconds left in the current level, shown on the UI and reset to TIME_SECONDS on every
        /// level change or replay.
        /// </summary>
        public int times;
        public const int TIME_SECONDS = 180;
        /// <summary>
        /// Accumulates frame time until one second has passed.
        /// </summary>
        private float timer;
        public Text userScoreText;
        public Text userNameText;
        public string userName;
        public int userScore;
        public Text userWinNameText;
        public Text userWinScoreText;
        /// <summary>
        /// Current level, 1 to 3.
        /// </summary>
        public int lv;
        private GameObject game;
        /// <summary>
        /// Set when GoLevel has just advanced lv, so only the matching swap block runs; cleared
        /// once it has.
        /// </summary>
        public bool isLv;
        /// <summary>
        /// Stops the countdown and win check once the game has ended.
        /// </summary>
        private bool isOver;
     
        public GameObject img1;
        public GameObject img2;
        public GameObject img3;
        public Button btnReplay;
        public Button btnNextLv;
        void Awake()
        {
            instance = this;
            lv = 1;
            isLv = false;
            isOver = false;
            Time.timeScale = 1;
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.transform.position = new Vector3(0, 1, -5);
            BVController.GameCanvas = uiCanvas;
            uiCanvas.worldCamera = BVController.CurrentCamera;
            BVController.UI.EnableGuanKaText = true;
            BVController.UI.EnableScoreText = true;
            BVController.UI.EnableTimeText = true; ;
            BVController.InitUI();
            BVController.UI.SetGuanKaText(lv.ToString());
        }
        // Start is called before the first frame update
        public void Start()
        {
            times = TIME_SECONDS;
            bgAudioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
			//实例化关卡
            Golevels();
            FilePath.IsPLAY = true;
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
            BVController.UI.SetGuanKaText(lv.ToString());
        }
public void ScoreAdd()
        {
            // Each call adds 10 and copies the total to TreatManager.LastGameScore and the score
            // text.
            score += 10;
            EyeYogaV2.Engine.TreatManager.LastGameScore = score;
            BVController.UI.SetScoreText(score.ToString());
            print("UIController:Score:" + score.ToString());
        }
        // Update is called once per frame
        void Update()
        {
            if (isOver)
                return;
            timer += Time.deltaTime;
            // The timer accumulates scaled time, so it stops while Time.timeScale is 0.
            if (timer >= 1)
            {
                times--;
                BVController.UI.SetTimeText(times.ToString());
                timer = 0;
                // Countdown hit zero: show the lost panel with the score, freeze time and stop
                // further updates.
                if (times == 0)
                {
                    userScore = score;
                    userScoreText.text = userScore.ToString();
                    userName = score.ToString() + " 分";
                    userNameText.text = userName;
                    PlayAudio(loseClip);
                    BVController.UI.OpenGameoverPanel("游戏结束");
                    Time.timeScale = 0;
                    isOver = true;
                }
            }

            // The button only appears here; advancing happens when GoLevel is called.
            if (score >= 60 && lv == 1)
                btnNextLv.gameObject.SetActive(true);
            if (score >= 140 && lv == 2)
                btnNextLv.gameObject.SetActive(true);

            // Win score 260: the bonus is a third of the seconds left with integer division, e.g.
            // 100 seconds add 33 for a score of 293. Until WinCallBack sets isOver 1.5 seconds
            // later this block repeats each frame, recomputing userScore and starting another
            // WinCallBack.
            if (score >= 260)
            {

                userScore = score + times/3;
                EyeYogaV2.Engine.TreatManager.LastGameScore = userScore;
                userWinScoreText.text = userScore.ToString();
                userName = "userName";
                userWinNameText.text = userName;
                StartCoroutine(WinCallBack());          
            }
        }
        public void PlayAudio(AudioClip ac)
        {
            // Volume comes from the Sound_Sound setting, parsed as a float.
            AudioSource.PlayClipAtPoint(ac, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        /// <summary>
        /// 下一关
        /// </summary>
        public void GoLv()
        {
            StartCoroutine(GoLevel());
        }
        /// <summary>
		/// 实例化下一关
		/// </summary>
        public IEnumerator GoLevel()
        {
            // Shows the current level before the checks; it is updated again after a swap.
            BVController.UI.SetGuanKaText(lv.ToString());
            // Below the threshold for the current level nothing changes.
            if (lv == 1)
            {
                if (score < 60)
                    yield break;
            }
            if (lv == 2)
            {
                if (score < 140)
                    yield break;
            }

            // The level 1 check runs first and sets lv to 2; the level 2 check is an else branch,
            // so only one level change happens per call.
            if (score >= 60 && lv == 1)
            {
                lv = 2;
                isLv = true;
            }
            else if (score >= 140 && lv == 2)
            {
                lv = 3;
                isLv = true;
            }
            // Level 2 swap: hide the first card, switch to the second image, destroy the level 1
            // copy, wait 0.2 seconds of scaled time, then spawn the level 2 copy with a fresh 180
            // second clock and hide the button.
            if (lv == 2 && isLv)
            {
                card1.SetActive(false);
                img1.SetActive(false);
                img2.SetActive(true);
                Destroy(GameObject.Find("game1").transform.GetChild(0).gameObject);
                game1.SetActive(false);
				yield return new WaitForSeconds(0.2F);
				GameObject g = Instantiate(game2);
                g.transform.SetParent(GameObject.Find("game2").transform);
                g.SetActive(true);
                isLv = false;
                times = TIME_SECONDS;
                btnNextLv.gameObject.SetActive(false);
        
                BVController.UI.SetGuanKaText(lv.ToString());
            }
            // Level 3 swap, same steps using the second card and the game3 container.
            if (lv == 3 && isLv)
            {
                card2.SetActive(false);
                img2.SetActive(false);
                img3.SetActive(true);
                Destroy(GameObject.Find("game2").transform.GetChild(0).gameObject);
                game2.SetActive(false);
                yield return new WaitForSeconds(0.2F);
                GameObject g = Instantiate(game3);
                g.transform.SetParent(GameObject.Find("game3").transform);
                g.SetActive(true);
                isLv = false;
                times = TIME_SECONDS;
                btnNextLv.gameObject.SetActive(false);
    
                BVController.UI.SetGuanKaText(lv.ToString());

            }

        }
        /// <summary>
		/// 重新开始当前关卡
		/// </summary>
        public void OnReplayLevelClick()
        {
            StartCoroutine(ReplayLevel());
        }
        /// <summary>
		/// 重新实例化当前关卡
		/// </summary>
        public IEnumerator ReplayLevel()
        {
            // Destroys the current level's copy, waits 0.2 seconds and spawns a fresh one with a
            // full clock; score and lv are left as they are.
            if (lv == 1)
            {
                if (GameObject.Find("game1").transform.GetChild(0) != null)
                {
                    Destroy(GameObject.Find("game1").transform.GetChild(0).gameObject);
                }
                yield return new WaitForSeconds(0.2F);
                GameObject g = Instantiate(game1);
                g.transform.SetParent(GameObject.Find("game1").transform);
                g.SetActive(true);
                isLv = false;
                times = TIME_SECONDS;
            }
            if (lv == 2)
            {
                if (GameObject.Find("game2").transform.GetChild(0) != null)
                {
                    Destroy(GameObject.Find("game2").transform.GetChild(0).gameObject);
                }
                yield return new WaitForSeconds(0.2F);
                GameObject g = Instantiate(game2);
                g.transform.SetParent(GameObject.Find("game2").transform);
                g.SetActive(true);
                isLv = false;
                times = TIME_SECONDS;
            }
            if (lv == 3)
			{
				if (GameObject.Find("game3").transform.GetChild(0) != null)
				{
					Destroy(GameObject.Find("game3").transform.GetChild(0).gameObject);
				}
				yield return new WaitForSeconds(0.2F);
				GameObject g = Instantiate(game3);
				g.transform.SetParent(GameObject.Find("game3").transform);
				g.SetActive(true);
				isLv = false;
                times = TIME_SECONDS;
            }




        }
		/// <summary>
		/// 实例化关卡
		/// </summary>
       public void Golevels()
        {
            // Called from Start: spawns the level 1 copy, shows only the first image, resets the
            // clock and empties the game2 and game3 containers if they hold a copy.
            GameObject g = Instantiate(game1);
            g.transform.SetParent(GameObject.Find("game1").transform);
            g.SetActive(true);
            times = TIME_SECONDS;
            img1.SetActive(true);
            img2.SetActive(false);
            img3.SetActive(false);
            if (GameObject.Find("game2").transform.childCount != 0)
                Destroy(GameObject.Find("game2").transform.GetChild(0).gameObject);
            if (GameObject.Find("game3").transform.childCount != 0)
                Destroy(GameObject.Find("game3").transform.GetChild(0).gameObject);

        }
        /// <summary>
        /// Toggles the rules text with a click sound; unlike the paddle's Regulation it does not
        /// pause time.
        /// </summary>
        public void RegulationCom()
        {
            PlayAudio(uiClip);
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
        /// <summary>
        /// Same as PlayAudio.
        /// </summary>
        public void PlayClip(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        /// <summary>
        /// Runs on scaled time, so the 1.5 second delay passes before Time.timeScale is set to 0;
        /// then it shows the game over panel, sets isOver and freezes time.
        /// </summary>
        IEnumerator WinCallBack()
        {          
                yield return new WaitForSeconds(1.5f);
                isLv = true;
                BVController.UI.OpenGameoverPanel("游戏结束");
                isOver = true;
                Time.timeScale = 0;
                
            
        }
    }
}

/*
 * Runs the sjjx_017 arrow game. Start finds the child E3_017 named E, initializes it, starts play,
 * sets volumes from saved settings and starts the BVController timer. Each Update shows the score
 * and counts gameTimer down while play is on, ending the game once it drops below zero. It then
 * checks one direction per frame from on-screen button flags, arrow or WASD keys, or the joystick.
 * A matching direction adds 5 and advances the E; a miss subtracts 1 and flashes the error text
 * for half a second.
 */
using EyeYogaV2.Engine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_017
{
    public class GameRoot_017 : MonoBehaviour
    {
        public AudioClip[] audio;
        public E_017 e;
        private E3_017 e3;
        
        public bool isGameStart;//游戏是否开始
        public bool isGamePause;//游戏是否暂停
        public Text scoreText;
        public AudioSource audionizhenbang;
        public GameObject Notext;//错误提示
        private float x;
        private float y;
        public int Score
        {
            get{return score;} 
            // Negative assignments become 0, so a miss at a score of 0 keeps 0.
            set { if (value >= 0) score = value; else score = 0; }
        }
        private int score = 0;
        /// <summary>
        /// Starts at 180. GameOver resets it to 120.
        /// </summary>
        private float gameTimer = 180f;//游戏倒计时
        public Canvas canvas;
        //按钮点击
        public bool IsButtonUpClick = false;
        /// <summary>
        /// Set by the OnBtn methods and cleared when GetArrowE3 handles them, so a tap counts once,
        /// on the next frame.
        /// </summary>
        public bool IsButtonDownClick = false;
        public bool IsButtonLeftClick = false;
        public bool IsButtonRightClick = false;

       

        private void Awake()
        {
        }
        private void Start()
        {
            BVController.ChangeTreatToCurrent();
            canvas.worldCamera = BVController.CurrentCamera;

            // Looks up a direct child named E. transform.Find returns null if there is no such
            // child.
            e3 = transform.Find("E").GetComponent<E3_017>();
            e3.Init();

            OnClickBtnStart();
            GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            audionizhenbang.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            BVController.StartTime();

            TreatManager.LastGameScore = 0;
        }
        private void Update()
        {
            scoreText.text = Score.ToString();
            BVController.UI.SetScoreText(Score.ToString());
            if (isGameStart)//游戏开始
            {
                // Counts down by frame time, and the display rounds to whole seconds with f0. Once
                // below zero, the timer is set to 0 and GameOver clears isGameStart.
                if(gameTimer >= 0f)
                {
                    gameTimer -= Time.deltaTime;
                    BVController.UI.SetTimeText(gameTimer.ToString("f0"));
                }
                else
                {
                    gameTimer = 0f;
                    GameOver();
                }
            }
            // Checked again because GameOver above may have cleared the flag this frame.
            if (isGameStart)
                GetArrowE3();

        }
        void GetArrowE3()
        {
            #region 屏幕按钮点击
            // The else-if chain handles at most one direction per frame, Up first. A flag set
            // together with a higher one stays set and is handled on a later frame.
            if (IsButtonUpClick || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || JoystickWatcher.isUp)
            {
                IsButtonUpClick = false;
                if (e3.arrow == Arrow.Up)
                {
                    ESucce();
                }
                else
                {
                    // A miss re-rolls the E's color and direction in place without changing its
                    // movement target.
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (IsButtonDownClick || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || JoystickWatcher.isDown)
            {
                IsButtonDownClick = false;
                if (e3.arrow == Arrow.Down)
                {
                    ESucce();
                }
                else
                {
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (IsButtonLeftClick || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || JoystickWatcher.isLeft)
            {
                IsButtonLeftClick = false;
                if (e3.arrow == Arrow.Left)
                {
                    ESucce();
                }
                else
                {
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (IsButtonRightClick || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || JoystickWatcher.isRight)
            {
                IsButtonRightClick = false;
                if (e3.arrow == Arrow.Right)
                {
                    ESucce();
                }
                else
                {
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            #endregion
        }
        public void ESucce()
        {
            // Goes through the Score property, so the lower clamp applies.
            Score += 5;
            TreatManager.LastGameScore = Score;
            // Clip 0 is the hit sound and clip 1 the miss sound. Stop then Play restarts the clip
            // even if the previous one is still sounding.
            audionizhenbang.clip = audio[0];
            audionizhenbang.Stop();
            audionizhenbang.Play();
            // Lowers surenum, re-rolls the E and steps Three, which shrinks the E on every third
            // consecutive hit.
            e3.surenum--;
            e3.RDColor();
            e3.Three++;
            // Opens the game-over panel on a hit whenever Level is 15 or more.
            if (e3.Level >= 15)
            {
                BVController.UI.OpenGameoverPanel("游戏结束");
            }
        }
        public void JianScore()
        {
            Score -= 1;
            TreatManager.LastGameScore = Score;
            // Resetting to 1 enlarges the E by 1.2, and also shrinks it by 0.8 if the previous
            // count was a multiple of 3.
            e3.Three = 1;
            audionizhenbang.clip = audio[1];
            audionizhenbang.Stop();
            audionizhenbang.Play();
        }
        private void OnClickBtnNext()
        {
            isGameStart = true;
            gameTimer = 120f;
            e3.gameObject.SetActive(true);
            e3.Level++;
            GameObject.Find("Ebg").SetActive(true);
        }
        private void OnClickBtnStart()
        {
            isGameStart = true;
            e3.gameObject.SetActive(true);
            GameObject.Find("Ebg").SetActive(true);
        }
        public void GameOver()
        {
            // Resets the countdown, stops input handling, hides the E and its background, opens
            // the game-over panel and stops the timer.
            gameTimer = 120f;
            isGameStart = false;
            e3.gameObject.SetActive(false);
            GameObject.Find("Ebg").SetActive(false);
            BVController.UI.OpenGameoverPanel("游戏结束");
            BVController.StopTime();
        }
        IEnumerator CloseText()
        {
            // Each miss runs its own coroutine, so an earlier one can hide the text shortly after
            // a later miss shows it.
            Notext.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            Notext.SetActive(false);
        }
        public void OnBtnUpClick()
        {
            IsButtonUpClick = true;
        }
        public void OnBtnDownClick()
        {
            IsButtonDownClick = true;
        }
        public void OnBtnLeftClick()
        {
            IsButtonLeftClick = true;
        }
        public void OnBtnRightClick()
        {
            IsButtonRightClick = true;
        }
    }
}

/*
 * Runs one timed round of a stereo game. Awake sets up the stereo mode, audio and UI and publishes
 * Instance, and Start spawns an animal with its matching coop. Each confirm press checks
 * isTrigger, which TriggerDecide sets during an overlap, and shows a win or lose image; Win or
 * Loser then runs 1.5 s later to score and reset the pair. FixedUpdate counts 180 seconds down,
 * ends the round at zero and raises the shared speed as the score passes thresholds.
 */
using DG.Tweening;
using EyeYogaV2;
using EyeYogaV2.Data;
using EyeYogaV2.Engine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace prinotra
{ 
    public class ktdw : MonoBehaviour
    {
        public Text userNameText;
        public Text userScoreText;

        public string userName;
        public int userScore;

        private bool isImg;//是否出现图片
        private bool isOver;//游戏是否结束

        private bool isRegulation = true;//规则是否打开
        private int timeNum = 180;//时间
        /// <summary>
        /// This is a score threshold: once score exceeds it, it grows by 10 and speed grows by 0.5.
        /// For example, a score of 11 moves it from 10 to 20.
        /// </summary>
        private int level = 10;
        private float timer;//计时器用于给时间计时

        /// <summary>
        /// DifficultyUp(true) lowers it by 7% and a loss raises it by 7% with no upper cap; the
        /// &gt;= 1 clamp in Update runs only after a lowering. For example, 1 becomes 0.93, and a
        /// loss then gives 0.9951.
        /// </summary>
        public float colorA = 1;
        public float speed;
        /// <summary>
        /// Grows by 5 per win and resets at 10, so difficulty rises on every second win; losses
        /// leave it unchanged.
        /// </summary>
        public int addScore;

        public AudioClip endClip;//游戏结束的声音
        public AudioClip buttonClip;//按钮的声音
        private int score;//游戏分数
        public AudioClip clip;//输赢声音包括关灯的声音和胜利声音
        public AudioClip winClip;
        public AudioClip loseClip;
        public GameObject winImg;
        public GameObject loseImg;
        public static ktdw Instance;

        public List<GameObject> animalList;
        public List<GameObject> coopList;

        private int index;//下标
        public bool isTrigger;

        private void Awake()
        {
            JALLERO.Stero.SteroController.gameType = 1;
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
            bgAudioSource.volume = Edata.VolBGM();
            Instance = this;
            addScore = 0;
            colorA = 1f;

            BVController.UI.CloseTTSParamRect();
            BVController.UI.SetAllEnables(true);
            BVController.UI.SetScoreText(score.ToString());
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.EnableArrowPad = false;
            BVController.UI.EnableFusionPad = false;
            BVController.InitUI();
            BVController.CurrentCamera.orthographicSize = 5.7f;



            JALLERO.Stero.SteroColor.Change(2, JALLERO.Stero.SteroController.modelType);

            AlphaManager.Init();
            
        }

        private void Start()
        {
            Time.timeScale = 1;
            // Animal and pen share one index, so animalList and coopList must line up.
            InstantiateAnimalAndCoop(Random.Range(0, animalList.Count));
            TreatManager.LastGameScore = 0;

            AlphaManager.StartDownTime();
        }

        // Update is called once per frame
        void Update()
        {
            BVController.SetOffsetString0();
            // && binds tighter than ||, so the joystick-panel check applies only to the joystick
            // button, not to the UI click, Space or Down.
            if (IsButtonDownClick || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Joystick1Button0) && !BVController.UI.IsActiveJoyStick)
            {
                // The flag is cleared before the isImg check, so a click made while an image is
                // showing is dropped, not queued.
                IsButtonDownClick = false;

                // isImg stays set until Win or Loser runs, so repeated presses cannot score twice
                // for one placement.
                if (isImg) return;

                if (isTrigger == true)
                {
                    isImg = true;
                    winImg.SetActive(true);
                    AudioManager.Instance.PlayAudioClip(winClip);
                    addScore += 5;

                    if (addScore == 10)
                    {
                        addScore = 0;
                        DifficultyUp(true);
                        if (colorA >= 1)
                            colorA = 1;
                    }
                    // Score, coop and animal reset 1.5 s later, and the win image stays up until
                    // then.
                    Invoke("Win", 1.5f);

                    AlphaManager.Up();

                }
                else
                {
                    DifficultyUp(false);//难度下降
                    isImg = true;
                    loseImg.SetActive(true);
                    isTrigger = false;
                    Invoke("Loser", 1.5f);
                    AudioManager.Instance.PlayAudioClip(loseClip);

                    AlphaManager.Down();
                }
            }
        }

        private void FixedUpdate()
        {
            if (isOver == true) return;
            // In FixedUpdate, Time.deltaTime is the fixed step; resetting timer to 0 drops any
            // overshoot past one second.
            timer += Time.deltaTime;

            if (timer >= 1)
            {
                timer = 0f;
                timeNum--;
            }
            //游戏结束
            if (timeNum == 0)
            {
                BVController.UI.OpenGameoverPanel("游戏结束");
                AudioSource.PlayClipAtPoint(endClip, BVController.CurrentCamera.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                isOver = true;
                userName = AccountInfo.Account;
                userScore = score;
            }

            BVController.UI.SetTimeText(timeNum.ToString());
            BVController.UI.SetScoreText(score.ToString());
            if (score > level)
            {
                level += 10;
                speed += 0.5f;
            }
        }

        /// <summary>
        /// 实例化动物和鸡窝
        /// </summary>
        /// <param name="index"></param>
        private void InstantiateAnimalAndCoop(int index)
        {
            animalGameObject = Instantiate(animalList[index], transform.position, Quaternion.identity);
            animalGameObject.transform.SetParent(GameObject.Find("main").transform);

            // The coop goes 5 × aspect ratio units left of this object; for example, 1920×1080
            // gives 5 × 1.778 ≈ 8.89.
            float num2 = (float)Screen.width / (float)Screen.height;
            float num3 = 5f * num2;

            coopGameObject = Instantiate(coopList[index], new Vector3(transform.position.x - num3, transform.position.y), Quaternion.identity);
            coopGameObject.transform.SetParent(GameObject.Find("main").transform);
            // The coop is drawn for the right stereo side, and the animal's children for the left.
            coopGameObject.GetComponent<JALLERO.Stero.Stero2D>().steroSide = JALLERO.Stero.SteroSide.R;
        }

        public bool IsButtonUpClick;
        public bool IsButtonDownClick;
        public bool IsButtonLeftClick;
        public bool IsButtonRightClick;

        public bool isBtnLeftPress;
        public bool isBtnRightPress;

        private GameObject animalGameObject;
        private GameObject coopGameObject;

        public TreatManager.AdjuectData checkData;

        //当输掉之后所执行的方法
        private void Loser()
        {
            // For example, score 0 becomes -1, LastGameScore records 0, and the check below sets
            // score back to 0.
            score--;
            TreatManager.LastGameScore = Mathf.Max(score, 0);
            AudioManager.Instance.PlayAudioClip(clip);
            loseImg.SetActive(false);
            animalGameObject.transform.position = transform.position;
            // The coop returns to a fixed 9 units left, not to the aspect-based distance used at
            // spawn.
            coopGameObject.transform.position = new Vector3(transform.position.x - 9f, transform.position.y);
            isImg = false;
            if (score <= 0)
            {
                score = 0;
            }
        }

        //当赢了之后所执行的方法
        private void Win()
        {
            // Destroys the pair and spawns a fresh random one. The index range comes from
            // coopList, so both lists need the same length.
            score += 2;
            TreatManager.LastGameScore = score;
            AudioManager.Instance.PlayAudioClip(clip);
            Destroy(animalGameObject);
            Destroy(coopGameObject);
            isTrigger = false;
            winImg.SetActive(false);
            InstantiateAnimalAndCoop(Random.Range(0, coopList.Count));
            isImg = false;
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="clip"></param>
        public void PlayClip(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }

        public void DifficultyUp(bool b)
        {
            if (b)
            {
                // Each call scales by 0.93 or 1.07, so a rise followed by a fall does not return
                // exactly to the starting value.
                colorA -= colorA * 0.07f;
            }
            else
            {
                colorA += colorA * 0.07f;
            }
        }


        public void OnBtnUpClick()
        {
            IsButtonUpClick = true;
        }
        public void OnBtnDownClick()
        {
            // Update reads and clears this flag, so one click counts as one confirm press.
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

        public void OnBtnLeftDown()
        {
            isBtnLeftPress = true;
        }
        public void OnBtnLeftUp()
        {
            isBtnLeftPress = false;
        }
        public void OnBtnRightDown()
        {
            isBtnRightPress = true;
        }
        public void OnBtnRightUp()
        {
            isBtnRightPress = false;
        }

        public AudioSource bgAudioSource;
    }
}

/*
 * Controls the lts_006 round: it keeps 10 lives, a 180-second clock and the score, spawns the ball
 * at point under the "main" object, and holds the button flags that PLayerController reads. Losing
 * a ball, either in this object's trigger while not riding a leaf or at a WallCon, calls TimesSub,
 * which raises BVController.changeDisPix. Three goals in a row through ScoreSum lower it again,
 * and SetOffsetString2 shows the new offset after each change. Game over comes from the clock or
 * the last life and stops input through isOver.
 */
using UnityEngine;
using JALLERO.Stero;
using EyeYogaV2.Engine;

namespace lts_006
{
    public class WaterCon : MonoBehaviour
    {
        public bool isRegulation = true;

        //生命次数
        private int times;
        private int time = 180;
        /// <summary>
        /// Set by the on-screen buttons and cleared by PLayerController.Update after it reads them.
        /// </summary>
        public bool IsButtonUpClick=false;
        public bool IsButtonDownClick=false;
        public bool IsButtonLeftClick=false;
        public bool IsButtonRightClick=false;

        public static WaterCon instance;
        /// <summary>
        /// 移动速度
        /// </summary>
        public float speed;
        /// <summary>
        /// 背景shader
        /// </summary>
        public Material m1;
        /// <summary>
        /// 背景移动值
        /// </summary>
        public Stero2D bgStero2D;
        /// <summary>
        /// 音效
        /// </summary>
        public AudioClip correctClip, winClip, dieClip, loseClip, buttonClip;

        public GameObject player;
        public Transform point;

        /// <summary>
        /// 游戏计时
        /// </summary>
        float timer = 0;
        //分数
        private int score;
        /// <summary>
        /// Goals since the last lost life or the last offset decrease; it counts up to 3.
        /// </summary>
        public int scoreValue = 0;


        public string userName;
        public int userScore;

        public bool isOver;

        private GameObject playerObj;

        void Awake()
        {
            instance = this;
            // Awake sets BVController and its UI flags before calling InitUI, so the UI is built
            // with these settings.
            times = 10;
            speed = 2.2f;
            SteroController.gameType = 1;
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
            BVController.UI.CloseLTSParamRect();
            BVController.UI.SetAllEnables(true);
            BVController.UI.EnableArrowPad = false;
            BVController.UI.EnableFusionPad = false;
            BVController.InitUI();
        }

        void Start()
        {
            speed = 2.2f;
            isOver = false;
            GameObject p = Instantiate(player, point.position, Quaternion.identity);
            p.transform.SetParent(GameObject.Find("main").transform);
            TreatManager.LastGameScore = 0;
            BVController.UI.SetTitleAndValue3("生命：", times + "", 2);
            //设置移动值
            bgStero2D.offset = StereopsisCheck.OFFSET_BG;
            BVController.SetOffsetString2();
        }

        private void FixedUpdate()
        {
            if (isOver) { return; }
            // Time.deltaTime inside FixedUpdate gives the fixed step, so the clock loses one
            // second per accumulated second; with 0.02-second steps that is every 50 calls.
            // Resetting to 0 rather than subtracting 1 discards the leftover fraction.
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                timer = 0;
                time--;
                BVController.UI.SetTimeText(time + "");
            }
            BVController.UI.SetScoreText(score + "");
            if (time <= 0)
            {
                userName = "userName";
                userScore = score;
                BVController.UI.OpenGameoverPanel("游戏结束");
 
                isOver = true;
            }
        }

        private void OnTriggerStay(Collider col)
        {
            // Only balls parented directly to "main" are lost here; a ball riding a leaf is
            // parented to the leaf, so it is not removed.
            if (col.gameObject.tag == "Player" && col.transform.parent == (GameObject.Find("main").transform))
            {
                Destroy(col.gameObject);
                // At zero lives TimesSub ends the game, but a new ball is still created below.
                TimesSub();
                PlayAudio(dieClip);
                GameObject p = Instantiate(player, point.position, Quaternion.identity);
                p.transform.SetParent(GameObject.Find("main").transform);

            }
        }

        /// <summary>
        /// 播放游戏音效
        /// </summary>
        /// <param name="audioClip">音效文件</param>
        public void PlayAudio(AudioClip audioClip)
        {
            AudioSource.PlayClipAtPoint(audioClip, transform.position,
                float.Parse(Edata.GetData( "Sound_Sound", "0")));
        }

        /// <summary>
        /// Losing a life increases the offset by one stereopsis step and resets the run of goals;
        /// the lives left are shown, and the last life ends the game.
        /// </summary>
        public void TimesSub()
        {
            scoreValue = 0;
            // With stereopsis 1, changeDisPix 10 becomes 11 and 10 lives become 9.
            BVController.changeDisPix += GameParam.stereopsis;
            times--;
            BVController.SetOffsetString2();
            BVController.UI.SetTitleAndValue3("生命：", times + "", 2);
            if (times <= 0)
            {
                userName = "userName";
                userScore = score;
                BVController.UI.OpenGameoverPanel("游戏结束");
                PlayAudio(loseClip);
                isOver = true;
                
            }
        }
        public void ScoreSum()
        {
            PlayAudio(correctClip);
            scoreValue++;
            score += 10;
            TreatManager.LastGameScore = score;
            // Each goal adds 10 points. On the third goal in a row, changeDisPix drops by one step
            // only when the result stays above 8.5: with stereopsis 1, 10 becomes 9, but 9 stays 9
            // because 8 is not above 8.5.
            if (scoreValue >= 3)
            {
                if ((BVController.changeDisPix - GameParam.stereopsis) > 8.5)
                {
                    BVController.changeDisPix -= GameParam.stereopsis;
                }
                scoreValue = 0;
            }
            BVController.SetOffsetString2();
        }

        /// <summary>
        /// 播放游戏音效
        /// </summary>
        public void PlayClip(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, transform.position,
                     float.Parse(Edata.GetData("Sound_Sound", "0")));
        }

        /// <summary>
        /// These handlers only set flags; moving and clearing happen in PLayerController.Update.
        /// </summary>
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

/*
 * Drives a 180-second orientation game. Each image in gameObjects shows one of four child poses
 * picked by its Game_Manager, and one Input_manager at a time marks the image the player must
 * answer. Image_Int starts a level by shrinking all images to 0.8 of their size, re-randomizing
 * them and putting the marker on the first; Image_FalseInt undoes one level. Input_manager reads
 * the arrow keys and the button flags set here, writes into score, and calls Image_Int after the
 * last image. Update counts the clock and refreshes the time, score and level text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;
namespace sjjx_016
{
    public class GameController : MonoBehaviour
    {
        public AudioClip[] audio;

        /// <summary>
        /// Static handle used by every Input_manager; set in Start.
        /// </summary>
        public static GameController instans;
        public Canvas gameCanvas;

        public List<GameObject> gameObjects;
        /// <summary>
        /// Seconds left, counted down by frame time in Update.
        /// </summary>
        private float timer = 180;
        public Sprite image1;
        public Sprite image2;
        [HideInInspector]
        public int score = 0;
        public int steps = 0;
        public Text Text_time;
        public Text Score_text;
        public Text Score_text1;
        [HideInInspector]
        public bool is_ins = false;
        public Text Jieduan_Text;
        /// <summary>
        /// Current level; Start calls Image_Int, so play begins at level 1.
        /// </summary>
        private int Jieduan_Score=0;
        [HideInInspector]
        public bool is_kai = true;
        public GameObject FanYe;
        public AudioSource AudioPlayer;
        public AudioSource bgAudioSource;
        public GameObject btnNextPage;
        public GameObject btnPrevPage;

        /// <summary>
        /// Set by the on-screen direction buttons and cleared by Input_manager when it consumes
        /// them, so a click acts like one arrow key press.
        /// </summary>
        public bool IsButtonUpClick = false;
        public bool IsButtonDownClick = false;
        public bool IsButtonLeftClick = false;
        public bool IsButtonRightClick = false;

        /// <summary>
        /// Set true before a page change so that the Input_manager destroyed by that change neither
        /// passes the marker on nor starts another level from its OnDisable; Input_manager sets it
        /// back to false on each of its updates.
        /// </summary>
        public bool YesAdd = false;

        void Start()
        {
            AudioPlayer.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            instans = this;
            is_ins = true;
            Image_Int();
            bgAudioSource.volume= float.Parse(Edata.GetData("Sound_BG", "0"));
            AudioPlayer.volume= float.Parse(Edata.GetData("Sound_Sound", "0"));
            TreatManager.LastGameScore = 0;
            BVController.StartTime();
            BVController.GameCanvas = gameCanvas;
            BVController.UI.SetAllEnables(true);
            BVController.InitUI();
            BVController.ChangeTreatToCurrent();
            steps = 0;
        }

        // Update is called once per frame 
        void Update()
        {
            timer -= Time.deltaTime;
            // Once the clock hits zero it is pinned there, and the game-over panel call and is_kai
            // = false repeat every frame.
            if (timer <= 0)
            {
                timer = 0;
                BVController.UI.OpenGameoverPanel("游戏结束");
                is_kai = false;
            }
            // Wrong answers subtract points in Input_manager; the total is clamped to zero here
            // before it is displayed.
            if (score < 0)
            {
                score = 0;
            }
            BVController.UI.SetTimeText(((int)timer).ToString());
            BVController.UI.SetScoreText(score.ToString());
            BVController.UI.SetTitleAndValue3("关卡", Jieduan_Score.ToString(), 2);
        }

        //创建图片
        public void Image_Int()
        {
            Jieduan_Score++;
            // Beyond level 15 the next-page button is disabled; Image_FalseInt re-enables it.
            if (Jieduan_Score>15)
            {
                btnNextPage.GetComponent<Button>().enabled = false;
            }
            for (int i = 0; i < gameObjects.Count; i++)
            {
                // Scales compound: each level multiplies by 0.8, so level 1 is 0.8 and level 3 is
                // 0.512 of the authored size.
                gameObjects[i].transform.localScale = gameObjects[i].transform.localScale*0.8f;
            }
            foreach (GameObject item in gameObjects)
            {
                // A fresh Game_Manager picks a new random pose in its Start; any old one is
                // destroyed and replaced.
                if (item.GetComponent<Game_Manager>() == null)
                {
                    item.AddComponent<Game_Manager>();
                }
                else
                {
                    Destroy(item.GetComponent<Game_Manager>());
                    item.AddComponent<Game_Manager>();
                }

                if (item.GetComponent<Input_manager>()!=null)
                {
                    Destroy(item.GetComponent<Input_manager>());
                }
            }
            // Only the first image receives the marker; later ones get it as each answered image
            // passes it on.
            gameObjects[0].AddComponent<Input_manager>();
            is_ins = false;
        }
        //创建图片
        public void Image_FalseInt()
        {
            // Level 1 is the floor. Dividing by 0.8 reverses exactly one shrink, e.g. 0.64 back to
            // 0.8.
            if (Jieduan_Score<=1) return;
            Jieduan_Score--;
            if (Jieduan_Score <= 15)
            {
                btnNextPage.GetComponent<Button>().enabled = true;
            }
            for (int i = 0; i < gameObjects.Count; i++)
            {
                gameObjects[i].transform.localScale = gameObjects[i].transform.localScale / 0.8f;
            }
            foreach (GameObject item in gameObjects)
            {
                if (item.GetComponent<Game_Manager>() == null)
                {
                    item.AddComponent<Game_Manager>();
                }
                else
                {
                    Destroy(item.GetComponent<Game_Manager>());
                    item.AddComponent<Game_Manager>();
                }

                if (item.GetComponent<Input_manager>() != null)
                {
                    Destroy(item.GetComponent<Input_manager>());
                }
            }
            gameObjects[0].AddComponent<Input_manager>();
            is_ins = false;
        }
        public void NextAddClick()
        {
            // YesAdd must be set before Image_Int destroys the current Input_manager.
            YesAdd = true;
            is_ins = true;
            Image_Int();
        }
        public void LastAddClick()
        {
            YesAdd = true;
            is_ins = true;
            Image_FalseInt();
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

/*
 * Runs a breakout round over five levels: it counts the current level's bricks, tracks lives
 * (bollNum), score and the main ball, and refreshes the lives, brick and score UI every frame.
 * When the brick count reaches zero it adds five lives and 20 points, resets the paddle and, after
 * two seconds, loads the next level's bricks and a new ball; the fifth clear ends the game with a
 * bonus for spare lives. The floor calls ReCoverBoll when the main ball is lost, which respawns it
 * or ends the game when no lives remain.
 */
using JALLERO.Stero;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_001
{
    public class NewController_sjjx_001 : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; bricks and the paddle reach the controller through it.
        /// </summary>
        public static NewController_sjjx_001 instance;
        private BoradController_sjjx_001 bc;
        /// <summary>
        /// Index into NewLevelController_sjjx_001.levelList of the level being played.
        /// </summary>
        int levelNum = 0;
        public AudioClip winClip;
        public AudioClip loseClip;
        public Canvas uiCanvas;
        public Text bloodText;
        public GameObject instanBrick;
        public Transform insPoint;
        public List<GameObject> brickList;
        public int brickNum;
        public Text brickText;
        public GameObject winObject;
        int bollNum = 10;
        public int score;
        public AudioClip winOverClip;
        public Text userScoreWinText;
        public Text userNameWinText;
        public Text userScoreLoseText;
        public Text userNameLoseText;
        public int userScore;
        public string userName;
        void Awake()
        {
            BVController.InitUI();
            instance = this;
            Time.timeScale = 1;

            v = GameObject.Find("boll").transform;
            b = false;
            userScore = score;
            userName = "userName";
            isOver = false;
            score = 0;
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
            str0 = TipsController.Text("剩余砖块");

        }
        /// <summary>
        /// Main ball transform; the paddle spawns extra balls just above it.
        /// </summary>
        public Transform v;
        public GameObject g;
        /// <summary>
        /// While true, Update re-points v at the latest spawned ball g.
        /// </summary>
        bool b;
        public bool isOver;
        void Start()
        {
            SteroController.SetOrthographicSize(30f);
            BVController.GameCanvas = uiCanvas;
            uiCanvas.worldCamera = BVController.CurrentCamera;
            BVController.ChangeTreatToCurrent();
            // Screens narrower than 1.6:1 move the camera to (0, -3, -5).
            if ((float)Screen.width / (float)Screen.height < 1.6f)
            {
                BVController.CurrentCamera.transform.position = new Vector3(0f, -3f, -5f);
            }

            ballList = new List<GameObject>();

            GetBrickList();
            g = GameObject.Find("boll");
            bc = GameObject.Find("borad").GetComponent<BoradController_sjjx_001>();
        }
        string str0;
        void Update()
        {
            bloodText.text = "X " + bollNum.ToString();
            brickText.text = str0 + ":" + brickNum.ToString();
            BVController.UI.SetScoreText(score.ToString());
            if (b)
            {
                if (g != null)
                {
                    v = g.transform;
                }
            }
            // isPlayClip lets this block run once per clear; brickNum stays 0 until InsBoll
            // reloads bricks two seconds later.
            if (brickNum == 0)
            {
                if (isPlayClip)
                {
                    bollNum += 5;
                    bc.RefreshBorad();
                    AudioSource.PlayClipAtPoint(winClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                    levelNum++;
                    score += 20;
                    EyeYogaV2.Engine.TreatManager.LastGameScore = score;
                    StartCoroutine(LevelUp());
                    if (levelNum == 5)
                    {
                        isPlayClip = false;
                        Time.timeScale = 0;
                        // Final bonus: 20 points per spare life, e.g. 12 lives left add 240.
                        score += (bollNum*20);
                        EyeYogaV2.Engine.TreatManager.LastGameScore = score;
                        userScore = score;
                        userScoreWinText.text = userScore.ToString();
                        userNameWinText.text = userName;
                        BVController.UI.OpenGameoverPanel("游戏结束");
                        levelNum = 5;
                    }
                    else
                    {
                        Destroy(g.gameObject);
                        StartCoroutine(InsBoll());
                        winObject.SetActive(true);
                        StartCoroutine(DesObj(winObject));
                        // Must come after the coroutines start, since InsBoll and LevelUp both set
                        // isPlayClip to true before their first wait.
                        isPlayClip = false;
                    }
                }
            }
        }
        /// <summary>
        /// Called when the main ball hits the floor: with a life left it takes one, adds a point
        /// and spawns a new ball at insPoint under main; with none it ends the game once.
        /// </summary>
        public void ReCoverBoll()
        {
            
            // Example: with 1 life the ball respawns and bollNum becomes 0; the next loss ends the
            // game.
            if (bollNum >= 1)
            {
                bollNum--;
                score += 1;
                EyeYogaV2.Engine.TreatManager.LastGameScore = score;
                print("1");
                insPoint = GameObject.Find("insPoint").transform;
                if (insPoint != null)
                {
                    print("2");
                    g = Instantiate(instanBrick, insPoint.position, Quaternion.identity);
                    g.transform.SetParent(GameObject.Find("main").transform);
                    v = g.transform;
                    g.name = instanBrick.name;
                    b = true;
                    ballList.Add(g);
                }

            }
            else
            {
                // isOver keeps the game-over steps from repeating if another main ball reaches the
                // floor.
                if (isOver)
                    return;
				b = false;

                AudioSource.PlayClipAtPoint(loseClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                BVController.UI.OpenGameoverPanel("游戏结束");
                userScore = score;
                userScoreLoseText.text = userScore.ToString();
                userNameLoseText.text = userName;
                isOver = true;
                ClearBall();
                if (BVEyeTracer.IsUseEyeTracering)
                {
                    BVEyeTracer.IsShowRing = true;
                }
            }
        }

        bool isPlayClip = true;
        /// <summary>
        /// Counts the children of the current level object as its bricks and re-arms the
        /// level-clear check; levelList must contain index levelNum.
        /// </summary>
        void GetBrickList()
        {

            brickList.Clear();
            foreach (Transform t in NewLevelController_sjjx_001.instance.levelList[levelNum].transform)
            {
                brickList.Add(t.gameObject);
            }
            brickNum = brickList.Count;
            isPlayClip = true;
        }

        IEnumerator DesObj(GameObject g)
        {
            yield return new WaitForSeconds(2f);
            g.SetActive(false);
        }
        /// <summary>
        /// Waits two seconds of scaled time, then loads the new level's bricks and spawns the next
        /// main ball at insPoint.
        /// </summary>
        IEnumerator InsBoll()
        {
            isPlayClip = true;
            yield return new WaitForSeconds(2f);
            GetBrickList();
            g = Instantiate(instanBrick, insPoint.position, Quaternion.identity);
            g.name = instanBrick.name;
            v = g.transform;
            ballList.Add(g);


        }
        /// <summary>
        /// Advances the level controller two seconds after a clear.
        /// </summary>
        IEnumerator LevelUp()
        {
            isPlayClip = true;
            yield return new WaitForSeconds(2f);
            NewLevelController_sjjx_001.instance.LevelUp();
        }
        /// <summary>
        /// Reloads the current level's bricks, restores 10 lives, resumes play and removes
        /// respawned balls; score and levelNum stay.
        /// </summary>
        public void ReplayGame()
        {
            GetBrickList();
            bollNum = 10;
            b = true;
            isPlayClip = true;

            isOver = false;
            ClearBall();
        }

        List<GameObject> ballList = new List<GameObject>();
        /// <summary>
        /// Destroys balls spawned here, skipping ones the floor already removed.
        /// </summary>
        void ClearBall()
        {
            for (int i = 0; i < ballList.Count; i++)
            {
                if (ballList[i] != null)
                {
                    Destroy(ballList[i]);
                }
            }
            ballList.Clear();
        }
    }
}

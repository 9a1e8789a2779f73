/*
 * Runs the level clock, keeps the score and rebuilds the puzzle board, as a singleton reached
 * through Instance. Update ticks the static time down once per accumulated second, pushes time and
 * score to the UI, and calls GameLevelUp.Instance.Over when time hits zero. ShowNext opens the
 * level-complete panel, whose callback runs LevelUp and then loads the next level. LevelUp and
 * ReStart both destroy the tracked dots, put a fresh board from gamePre under
 * "113YiBiHuaXian/main" and destroy the previous board. LevelUp also adds 10 to the score.
 */
using System.Collections.Generic;
using UnityEngine;

namespace YiBiLianXian
{
    public class GameAction : MonoBehaviour
    {
        public static GameAction Instance;
        /// <summary>
        /// Static, so Awake does not reset it and the value carries over to any new instance.
        /// </summary>
        public static int time = 240;
        static float timer = 240;
        public GameObject game;
        public GameObject lastGame;

        public GameObject gamePre;
        public GameObject proto;
        public static int Score;

        AudioSource audioSource;
        void Awake()
        {

            Instance = this;
            game = GameObject.Find("YiBiHuaXian_Game");
            lastGame = game;
            audioSource = GetComponent<AudioSource>();
            BVController.UI.SetScoreText(Score.ToString());
        }

        // Update is called once per frame
        void Update()
        {
            audioSource.volume = BVController.UI.sound_music;
            if (time > 0)
            {
                timers += Time.deltaTime;
                // When timers reaches 1 it is set to 0 rather than reduced by 1, so the overshoot
                // is dropped: 1.02 becomes 0 and 0.02 s is lost on that tick.
                if (timers >= 1)
                {
                    timers = 0;
                    time--;
                    BVController.UI.SetTimeText(time.ToString());
                    // Over fires only on the tick that takes time from 1 to 0; after that the time
                    // > 0 check fails and the clock stays stopped.
                    if (time == 0)
                    {
                        GameLevelUp.Instance.Over();
                    }
                }
            }
            BVController.UI.SetScoreText(Score.ToString());
        }

        public void ShowNext()
        {
            BVController.UI.OpenLevelCompletePanel(() =>
            {
                LevelUp();
                FindObjectOfType<UIControllerForGame>().LoadNextLevel();
            }, "下一关", "你真棒！", true);
        }

        float timers = 0;


        public void LevelUp()
        {
            Score += 10;
            BVController.UI.SetScoreText(Score.ToString());
            int dotCount = dotList.Count;
            for (int i = 0; i < dotCount; i++)
            {
                Destroy(dotList[i]);
            }
            dotList.Clear();
            // The new board is made before the old one is destroyed, and lastGame still points at
            // the old one until the next lines.
            game = Instantiate(gamePre, GameObject.Find("113YiBiHuaXian/main").transform);
            game.name = "YiBiHuaXian_Game";
            Destroy(lastGame);
            lastGame = game;
        }

        internal void ReStart()
        {
            BVController.UI.SetScoreText(Score.ToString());
            int dotCount = dotList.Count;
            for (int i = 0; i < dotCount; i++)
            {
                Destroy(dotList[i]);
            }
            dotList.Clear();
            game = Instantiate(gamePre, GameObject.Find("113YiBiHuaXian/main").transform);
            game.name = "YiBiHuaXian_Game";
            Destroy(lastGame);
            lastGame = game;
        }

        /// <summary>
        /// LevelUp and ReStart destroy every dot in this list and then clear it.
        /// </summary>
        public List<GameObject> dotList = new List<GameObject>();
    }

}

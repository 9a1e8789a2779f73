/*
 * Singleton round controller for the fishing game. Awake switches BVController to its old mode and
 * builds the UI; Start records the player's rest position and starts the first round through Btn.
 * StartGame resets the player, hook, timer and target and shows or hides the round objects. While
 * isGameStart is true, Update counts the 180-second round down and calls GameOver at zero. Fish,
 * Btn, FishgordTrigger and Player reach it through ins.
 */
using EyeYogaV2.Engine;
using System;
using UnityEngine;


namespace sjjx_009
{
    public class Main : MonoBehaviour
    {
        public static Main ins;
        public AudioSvc audioSvc;
        public GameObject goStart;
        public GameObject goPlayer;
        public GameObject goTimer;
        public GameObject goScore;
        public GameObject goanswerParent;
		public GameObject goBtnNext;
        public BornPrefab bornPrefab;

        public bool isGameStart = false;
        /// <summary>
        /// Seconds left in the round.
        /// </summary>
        float gameTimer = Constans.GameTimerStart;
        public Answer answer;
        private Vector3 defultPos;

        public void Awake()
        {
            ins = this;
            BVController.SwitchToOld();
            BVController.InitUI();
        }

        // Start is called before the first frame update
        void Start()
        {
            BVController.UI.EnableGuanKaText = false;
            defultPos = goPlayer.transform.localPosition;
            // The first round starts at once, without a button press.
            this.transform.GetComponent<Btn>().OnClickBtnStart();


            // Background volume comes from the "Sound_BG" setting; a value that is not a number
            // makes float.Parse throw.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG",  "0"));
           
            BVController.StartTime();
        }

        // Update is called once per frame
        void Update()
        {
            if (isGameStart)
                UpdateTimers();
        }


        private void UpdateTimers()
        {
            // Checked before the decrement, so GameOver runs on the frame after the timer reaches
            // zero or below.
            if (gameTimer <= 0) {
                GameOver();
                return;
            }
                
            gameTimer -= Time.deltaTime;
            // Truncated for display, so 179.6 shows as "179".
            BVController.UI.SetTimeText(((int)gameTimer).ToString());
        }

        public void StartGame(bool isActive = true)
        {
            // Find searches only goStart's direct children by name, so the object hidden is
            // goStart itself.
            this.goStart.transform.Find("btnStart").parent.gameObject.SetActive(false);
            this.goPlayer.GetComponent<Player>().Init();
            this.goPlayer.transform.localPosition = defultPos;
            // Clears any fish still hanging on the hook from the last cast.
            foreach (var item in this.goPlayer.GetComponent<Player>().fishgord.GetComponentsInChildren<Fish>())
            {
                // Destroy(item.gameObject) removes the whole fish object from the hook.
                Destroy(item.gameObject);
            }

            this.goPlayer.SetActive(isActive);

            BVController.StartTime();
            this.goanswerParent.SetActive(isActive);
            // False also makes every live Fish destroy itself on its next Update.
            this.isGameStart = isActive;
            gameTimer = Constans.GameTimerStart;

            // A target is drawn even when the round is being stopped.
            answer.Fishanswer = UnityEngine.Random.Range(0, 5);
			
			// The Next button shows only while no round is running.
			this.goBtnNext.SetActive(!isActive);
        }

        public void GameOver() {
            this.StartGame(false);
            // CancelInvoke affects only invokes scheduled on this Main component.
            CancelInvoke();
        }
    }
}

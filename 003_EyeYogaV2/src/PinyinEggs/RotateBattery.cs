/*
 * Controls the pinyin turret round. Each frame the turret pivot, the parent transform, turns to
 * face the mouse. While isStart is set, the timer runs, and a click outside the r1 to r3 screen
 * areas fires a bullet loaded from an asset bundle. Each shot spends one of 20 bullets and starts
 * a 0.7-second cooldown. A queue of pinyin names supplies the current answer and a preview of the
 * next. When bullets or time run out, GameOver clears the queue, stops the round and opens the
 * game-over panel.
 */
using DG.Tweening;
using PinyinEggs;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PinyinEggs
{
    public class RotateBattery : MonoBehaviour
    {
        public static bool UI_PRESSING;
        
        public Button btnStart;
        public Button btnNextLevel;
        public GameObject batteryParent;
        public GameObject battery;
        public GameObject canvas;
        public GameObject levelSpeek;
        public GameObject imgTipsPinyin;
		public GameObject goTimeBG;
        Text txtTipsLeft;
        Text txtTipsRight;

        public Text bt;
        GameObject start;
        GameObject bg2;
        Vector3 pos1, pos;
        public Camera cam;
        public bool isStart;
        GameObject bullet;
        public float timer;
        int bulletNum = 20;
        public int BulletNum
        {
            get { return bulletNum; }
            set { bulletNum = value; }
        }
        public int level;
        public Queue quePinyin=new Queue();
        public string answer = "";

        public RectTransform r1;
        public RectTransform r2;
        public RectTransform r3;
        public bool isBulletFire = true;
        /// <summary>
        /// Seconds per round, loaded into timer at each start and each next level.
        /// </summary>
        public float TOTAL_TIME = 300f;
        void Start()
        {
            btnStart = GameObject.Find("startBtn").GetComponent<Button>();
            // Objects are found by name and path under this object's grandparent and under
            // GameRoot.ins. GameRoot must therefore have run its Awake first.
            btnNextLevel = transform.parent.parent.Find("levelSpeek/btnNext").GetComponent<Button>();
            btnStart.onClick.RemoveAllListeners();
            btnStart.onClick.AddListener(OnClickBtnStart);
            btnNextLevel.onClick.RemoveAllListeners();
            btnNextLevel.onClick.AddListener(OnClickBtnNextLevel);

            txtTipsLeft = transform.parent.parent.Find("imgTipsPinyin").transform.Find("txtLeft").GetComponent<Text>();
            txtTipsRight = transform.parent.parent.Find("imgTipsPinyin").transform.Find("txtRight").GetComponent<Text>();
            start = GameRoot.ins.transform.Find("start").gameObject;
            levelSpeek = GameRoot.ins.transform.Find("levelSpeek").gameObject;
            imgTipsPinyin= GameRoot.ins.transform.Find("imgTipsPinyin").gameObject;
			goTimeBG = GameRoot.ins.transform.Find("imgTimeBG").gameObject;
            goTimeBG.SetActive(false);
            bg2 = GameRoot.ins.transform.Find("bg2").gameObject;
            // Starts the first round directly instead of waiting for the start button.
            OnClickBtnStart();
        }

        void Update()
        {
            bt.text = bulletNum.ToString();
            RotateBatteryF();

            if (isStart)
            {
                UpdateTimers();
                if (Input.GetMouseButtonDown(0) && isBulletFire && !UI_PRESSING)
                {
                    // The two-argument overload uses no camera, which matches a screen-space
                    // overlay canvas. Clicks inside any of the three rectangles do not fire.
                    bool isIn1 = (RectTransformUtility.RectangleContainsScreenPoint(r1, Input.mousePosition));
                    bool isIn2 = (RectTransformUtility.RectangleContainsScreenPoint(r2, Input.mousePosition));
                    bool isIn3 = (RectTransformUtility.RectangleContainsScreenPoint(r3, Input.mousePosition));
                    if (!isIn1 && !isIn2 && !isIn3)
                    {
                        // isBulletFire stays false until BulletTimer ends 0.7 seconds later, so at
                        // most one shot is fired in that window.
                        BulletNum--;
                        isBulletFire = false;
                        StartCoroutine(BulletTimer());
                        UpdateBullet();



                        GameRoot.ins.UIClickAudio(GameRoot.bn_AudioHit);
                        GameObject temp = BundleUnit.LoadBundle<GameObject>(GameRoot.bn_bullet);
                        bullet = Instantiate(temp);
                        bullet.transform.SetParent(GameRoot.ins.bornParent);
                        GameRoot.ins.PlayShoot();
                        // The bullet copies the battery's local rotation and position, which are
                        // relative to the battery's own parent, and applies them relative to
                        // bornParent.
                        bullet.transform.localRotation = battery.transform.localRotation;
                        bullet.transform.localPosition = battery.transform.localPosition;
                    }
                }
				// Checked every frame while started. GameOver clears isStart, so this triggers
				// once.
				if (BulletNum == 0)
				{
                    GameOver();
                }
            }
        }
        void RotateBatteryF()
        {
            Vector3 worldPosition;
            // Projects the mouse onto the plane of batteryParent's rectangle with no camera. The
            // unsigned angle from up to the pivot-to-mouse vector is then measured.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(batteryParent.GetComponent<RectTransform>(), new Vector2(Input.mousePosition.x, Input.mousePosition.y), null, out worldPosition);
            float m_zAngle;
            // Vector3.Angle returns 0 to 180, so the side of the mouse sets the sign. A point
            // directly right of the pivot gives -90, turning clockwise, and directly left gives
            // +90.
            if (worldPosition.x > transform.parent.position.x)
            {
                m_zAngle = -Vector3.Angle(Vector3.up, worldPosition - transform.parent.position);
            }
            else
            {
                m_zAngle = Vector3.Angle(Vector3.up, worldPosition - transform.parent.position);
            }
            transform.parent.localRotation = Quaternion.Euler(0, 0, m_zAngle);
        }
        public void OnClickBtnStart()
        {
            BVController.UI.CloseGameoverPanel();
            bg2.SetActive(false);
            // -428 is the turret's y during play, and GameOver moves it to -600.
            transform.parent.localPosition = new Vector3(0, -428, 1.4f);
            start.SetActive(false);
            // level starts at 0, so the first start makes it 1.
            level++;
            timer = TOTAL_TIME;
            BulletNum = 20;
            // AddQue appends, and only GameOver empties the queue. Starting again without a game
            // over therefore adds another full set.
            AddQue();
            UpdateTipsPinyin();
            UpdateBullet();
            UpdateTimers();
            levelSpeek.SetActive(false);
            // isStart turns on one second later, so shooting, the timer and label survival wait
            // that long.
            StartCoroutine(IsStart());
            imgTipsPinyin.SetActive(true);
			goTimeBG.SetActive(true);
            GameRoot.ins.bornPrefabs.isProps = true;
            BVController.UI.CloseGameoverPanel();
        }
        void OnClickBtnNextLevel()
        {
            // After level 3, the start screen is shown and level returns to 0 without resuming
            // play here. Otherwise the next level starts at once with a fresh timer and 20
            // bullets.
            if (level==3)
            {
                start.SetActive(true);
                BulletNum = 20;
                level = 0;
            }
            else
            {
                start.SetActive(false);
                level++;
                UpdateTipsPinyin();
                BulletNum = 20;
                timer = TOTAL_TIME;
                isStart = true;
                imgTipsPinyin.SetActive(true);
				goTimeBG.SetActive(true);
                GameRoot.ins.bornPrefabs.isProps = true;
            }
            UpdateBullet();
            transform.parent.localPosition = new Vector3(0, -428, 1.4f);
            GameRoot.ins.StopAudio();
            levelSpeek.SetActive(false);
        }

        void AddQue()
        {
            // Casts three integer ranges to pinyinType: 1 to 23, 100 to 122 and 200 to 215, which
            // is 62 names in all.
            for (int i = 1; i <24; i++)
            {

                pinyinType pt = (pinyinType)(i);
                quePinyin.Enqueue(pt.ToString());
            }
            for (int i = 100; i < 123; i++)
            {

                pinyinType pt = (pinyinType)(i);
                quePinyin.Enqueue(pt.ToString());
            }
            for (int i = 200; i < 216; i++)
            {
                pinyinType pt = (pinyinType)(i);
                quePinyin.Enqueue(pt.ToString());
            }
        }
        void ClearQue()
        {
            this.quePinyin.Clear();
        }
        /// <summary>
        /// The next item is shown as a preview; after the last item the preview is empty.
        /// </summary>
        public void UpdateTipsPinyin()
        {
            if (quePinyin.Count==0)
            {
                return;
            }
            answer = quePinyin.Dequeue().ToString();
            txtTipsLeft.text = answer;
            txtTipsRight.text = quePinyin.Count > 0 ? quePinyin.Peek().ToString() : "";

        }
        public void UpdateTimers()
        {
            // timer counts down by frame time. The f0 format rounds to a whole number, so 12.6
            // shows as 13.
            this.timer -= Time.deltaTime;
            if (timer>0)
            {
                BVController.UI.SetTimeText(this.timer.ToString("f0"));
            }
            else
            {
               
                // Update calls this only while isStart is set, and GameOver clears isStart, so
                // running out of time ends the round once.
                GameOver();
            }
        }

        public void UpdateBullet()
        {
            this.bt.text = TipsController.Text("子弹数量")+" : "+this.BulletNum.ToString();
        }
        IEnumerator BulletTimer()
        {
            yield return new WaitForSeconds(0.7f);
            isBulletFire = true;
        }
        IEnumerator IsStart()
        {
            yield return new WaitForSeconds(1);
            isStart = true;
        }
        void GameOver()
        {
            ClearQue();
            level = 0;
            isStart = false;
            levelSpeek.SetActive(false);
            Debug.LogError(this.timer);
            transform.parent.localPosition = new Vector3(0, -600, 1.4f);
            BVController.UI.OpenGameoverPanel("游戏结束");
        }
    }

}

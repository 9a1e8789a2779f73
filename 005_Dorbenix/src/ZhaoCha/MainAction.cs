/*
 * Runs the spot-the-difference game. It loads saved progress in Awake and counts down a shared
 * clock once per second while isTime is set. Each click is raycast against tagged images and
 * scored as a hit or a miss. Hitting a "mask_image" reveals it with its same-named siblings and
 * adds a point. After five hits in one level, progress is saved, and two seconds later the level
 * is removed and nextUI is shown. Clicking a "bt_image" costs four seconds. When the clock reaches
 * zero the answers are shown, and two seconds later the game-over panel opens.
 */
namespace ZhaoCha
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class MainAction : MonoBehaviour
    {
        public Canvas canvasUI;
        public Canvas canvasGame;
        public GameObject imagePrefab;

        /// <summary>
        /// 父类
        /// </summary>
        public GameObject parentObject;

        public GameObject nextUI;

        public Text countText;
        public Text fractionText;
        public Text timeText;
        /// <summary>
        /// Total differences found this session; it is what the score shows.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Differences found in the current level, out of 5.
        /// </summary>
        private int fractionCount;

        /// <summary>
        /// 时间
        /// </summary>
        public int timeCount;

        /// <summary>
        /// Completed levels, wrapping to 0 after twenty; drives the level label.
        /// </summary>
        private int btcount;
        public bool isTime;//控制时间
        public AudioClip nextClip;
        public AudioClip overClip;
        public AudioClip woringClip;
        public AudioClip okClip;
        private bool isOver = false;
        /// <summary>
        /// Highest unlocked level, saved under playerStr; LevelPenelItem compares its index against
        /// it.
        /// </summary>
        public int currentLevel;

        public static MainAction instance;

        /// <summary>
        /// 当前最大的level
        /// </summary>
        public int currentTempLevel;

        /// <summary>
        /// Blocks clicks between finishing a level and nextUI appearing.
        /// </summary>
        private bool boolControl = true;
        public string playerStr;//记录的字符串

        private void Awake()
        {
            instance = this;
            this.currentLevel = 1;
            playerStr = "116zhaochastr";//记录进度

            // PlayerPrefs returns 0 for a missing key, so a first run is clamped to level 1.
            this.currentLevel = PlayerPrefs.GetInt(playerStr);
            if (currentLevel < 1) this.currentLevel = 1;
            // Until a level is picked, the level being played is taken to be the highest unlocked
            // one.
            this.currentTempLevel = currentLevel;
        }

        // Start is called before the first frame update
        private void Start()
        {
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            BVController.UI.SetScoreText("0");
            //观卡弹窗失效
            BVController.UI.EnableGuanKaText = false;

            BVController.CurrentCamera.transform.position = new Vector3(-0.08438201f,1.179223f, 0);
            canvasUI.worldCamera = BVController.CurrentCamera;
            canvasGame.worldCamera = BVController.CurrentCamera;

            isOver = false;
            // The starting time is read from the text already in timeText, so that Text must hold
            // an integer or int.Parse throws.
            this.timeCount = int.Parse(this.timeText.text);
            StartCoroutine(Countdown());//协程
        }

        /// <summary>
        /// 有响声提示
        /// </summary>
        public void BtnClockLevel()
        {
            AudioSource.PlayClipAtPoint(woringClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
        }

        private IEnumerator Countdown()
        {
            // Time and the object's active state are checked once per second; while isTime is
            // false seconds pass without counting down, e.g. during the pause after a finished
            // level.
            while (timeCount > 0 && this.gameObject.activeInHierarchy)
            {
                yield return new WaitForSeconds(1); // 每秒递减
                if (isTime)
                {
                    timeCount--;
                    // Clicks can also lower timeCount, so the value is clamped at 0 before
                    // display.
                    if (timeCount < 0)
                    {
                        timeCount = 0;
                    }
                    timeText.text = timeCount.ToString();
                    BVController.UI.SetTimeText(timeText.text);
                }
            }
            // isOver makes Update ignore all further clicks.
            isOver = true;

            //时间用完就显示正确图片
            GameObject game = GameObject.Find("zbtgamepar");
            // The level is expected as child 0 of zbtgamepar, with its answer Images under its
            // third child; turning them white reveals them.
            Transform component1 = game.transform.GetChild(0);
            Transform component2 = component1.GetChild(2);
            foreach (var item in component2.GetComponentsInChildren<Image>())
            {
                item.color = Color.white;
            }

            // InvokeGameOver is called by name after 2 seconds, leaving the answers visible for
            // that time.
            Invoke("InvokeGameOver", 2);
        }

        private void InvokeGameOver()
        {
            AudioSource.PlayClipAtPoint(overClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);

            // The final score is count, the total found across levels.
            BVController.UI.SetScoreText(count.ToString());
            BVController.UI.OpenGameoverPanel("游戏结束");
        }

        // Update is called once per frame
        private void Update()
        {
            // The camera's AudioSource volume follows sound_sound every frame.
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = BVController.UI.sound_sound;
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks after the round ends are ignored here, and boolControl ignores them
                // during a level change.
                if (isOver) return;
                // 转换鼠标点击位置为世界坐标系中的点
                if (Physics.Raycast(BVController.CurrentCamera.ScreenPointToRay(Input.mousePosition), out RaycastHit hitInfo))
                {
                    //再判断条件
                    if (hitInfo.transform.tag == "bt_image" && boolControl)
                    {
                        //有声音提示
                        timeCount -= 4;
                        // A wrong click costs 4 seconds, e.g. 10 becomes 6 and 3 becomes 0.
                        if (timeCount < 0)
                        {
                            timeCount = 0;
                        }
                        timeText.text = timeCount.ToString();
                        // 在被点击物体的父物体下实例化预制体
                        GameObject instantiatedPrefab = Instantiate(imagePrefab, hitInfo.point, Quaternion.identity, parentObject.transform);
                        instantiatedPrefab.transform.localPosition = new Vector3(instantiatedPrefab.transform.localPosition.x, instantiatedPrefab.transform.localPosition.y, -7);
                        // The miss marker is removed after 2 seconds.
                        AudioSource.PlayClipAtPoint(woringClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                        // 销毁预制体
                        Destroy(instantiatedPrefab, 2);
                    }
                    else if (hitInfo.transform.tag == "mask_image" && boolControl)
                    {
                        AudioSource.PlayClipAtPoint(okClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);

                        // Every sibling sharing the hit object's name and still tagged mask_image
                        // is retagged bt_image and made opaque, so a found difference can't score
                        // again and later clicks on it count as misses.
                        foreach (Transform item in hitInfo.transform.parent)
                        {
                            if (item.tag == "mask_image" && item.name == hitInfo.transform.name)
                            {
                                item.gameObject.tag = "bt_image";
                                Image image = item.GetComponent<Image>();
                                if (image != null)
                                {
                                    // 设置新的颜色，可以通过下面的方式调整透明度
                                    Color newColor = image.color;
                                    newColor.a = 1f; // 设置透明度为完全不透明
                                    image.color = newColor;
                                }
                            }
                        }
                        count++;
                        hitInfo.transform.tag = "bt_image";
                        BVController.UI.SetScoreText(count.ToString());
                        countText.text = count.ToString();

                        fractionCount++;
                        // The per-level progress reads as "n / 5".
                        fractionText.text = fractionCount.ToString() + " / 5";

                        //观卡弹窗
                        BVController.UI.SetGuanKaText((btcount + 1).ToString());
                        // Five finds complete a level; btcount wraps from 19 back to 0, so the
                        // label runs 1 to 20.
                        if (fractionCount == 5)
                        {
                            btcount++;
                            if (btcount > 19)
                            {
                                btcount = 0;
                            }
                            // Progress advances only when the level just finished is the highest
                            // unlocked; e.g. with currentLevel 3, finishing 3 saves 4, but
                            // finishing 2 saves 3.
                            if (this.currentLevel == currentTempLevel) currentLevel++;
                            PlayerPrefs.SetInt(playerStr, currentLevel);

                            // Clicks stay blocked until nextGameObject finishes its wait.
                            boolControl = false;
                            StartCoroutine(nextGameObject());
                            AudioSource.PlayClipAtPoint(nextClip, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                        }
                    }
                }
            }
        }

        public IEnumerator nextGameObject()
        {
            // The clock is paused first, so it doesn't run during the wait; it stays paused until
            // LevelPenelItem starts the next level.
            isTime = false;
            yield return new WaitForSeconds(2);
            GameObject game = GameObject.Find("zbtgamepar");  // 通过名字获取父物体
            Transform child = game.transform.GetChild(0);    // 获取父物体的唯一子物体
            // Destroy takes effect at the end of the frame, which frees child 0 of zbtgamepar for
            // the next level.
            Destroy(child.gameObject);
            nextUI.SetActive(true);
            boolControl = true;
            // Only the per-level count is reset; count and btcount carry over.
            fractionCount = 0;
            fractionText.text = fractionCount.ToString() + " / 5";
        }
    }
}

/*
 * Runs a timed sudoku game. Each level parses a JSON asset into a ShuDuData, picks one of its
 * grids at random, instantiates that level's prefab and fills its Ceil children in row-major
 * order, hiding a random set of them. The hidden cells are kept in ceilList, which click
 * highlighting and the success check work over. Update counts the time down once per second and
 * opens the game-over panel at zero. WinLevel raises score and level before the level-complete
 * panel's callback reloads through NextLevel, while RePlayLevel undoes those increments first.
 */
using BV;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ShuDu
{
    public class MainAction : MonoBehaviour
    {

        public Canvas canvas;
        public TextAsset[] levelAssets;
        public List<GameObject> levelObjList;
        public AudioSource ac;
        public GameObject currentLevelObj;
        public GameObject lastLevelObj;
        public int currentHideNum;

        public static MainAction instance;
        public int currentClickCeilNum;
        public Ceil currentCeil;

        public GameObject nextImg;
        public int score;
        public int gametime;

        public int level = 1;

        public Text scoreText;
        public Text gametimeText;


        public AudioClip nextClip;
        public AudioClip clickClip;
        public AudioClip overClip;
        public AudioClip chooseClip;


        /// <summary>
        /// One puzzle grid as rows of cell values, chosen from the level's data and read in
        /// row-major order when filling cells.
        /// </summary>
        public List<List<int>> currentData = new List<List<int>>();
        /// <summary>
        /// Child indices of the cells hidden this level, all distinct and below the level's
        /// ceilNums.
        /// </summary>
        public List<int> randomCeillist = new List<int>();
        public GameObject chooseImg;
        private UIAction actions;
        public GameObject winOverImg;
        public Text overText;
        public Button nextBtn;

        private void Awake()
        {
            instance = this;
            actions = GetComponent<UIAction>();
        }

        void Start()
        {
            JALLERO.Stero.SteroController.gameType = 0;

            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
            Init();
        }

        private void Init()
        {
            score = 0;
            gametime = 60;
            level=1;
            scoreText.text = score.ToString();
            gametimeText.text = gametime.ToString();

            StartCoroutine(LoadShuDuData(0));

            actions.SetScoreText(score.ToString());
            actions.SetTimeText(gametime.ToString());
            actions.SetGuanKaText(level.ToString());

            // Registered once here, since Init runs only from Start; the button reloads whatever
            // level is current without changing it.
            nextBtn.onClick.AddListener(()=>NextLevel());
        }





        /// <summary>
        /// 加载数独数据
        /// </summary>
        IEnumerator LoadShuDuData(float timer = 0)
        {
            nextImg.SetActive(false);
            yield return new WaitForEndOfFrame();
            // Level numbers are 1-based, so level 1 reads levelAssets[0] and later uses
            // levelObjList[0].
            var data = Information.GetEntityFromJson<ShuDuData>(levelAssets[level - 1].text);
            currentHideNum = data.nums;
            gametime = data.time;
            BVController.UI.SetTimeText(gametime.ToString());

            // Random.Range with int bounds excludes the upper bound, so any grid in data.list can
            // be picked.
            currentData = data.list[UnityEngine.Random.Range(0, data.list.Count)];

            // Removes the prefab instance from the previous load before the new one is created.
            if (lastLevelObj != null) Destroy(lastLevelObj);
            GameObject originalObject = levelObjList[level - 1];
            currentLevelObj = Instantiate(originalObject, GameObject.Find("Game").transform);

            randomCeillist = GenerateUniqueRandomNumbers(currentHideNum, data.ceilNums);
            lastLevelObj = currentLevelObj;
            ceilList.Clear();
            // index counts cells across all rows, so in a 9x9 grid row 1, column 0 maps to child
            // 9; the prefab's child order must match the grid's order.
            int index = 0;
            for (int i = 0; i < currentData.Count; i++)
            {
                for (int j = 0; j < currentData[i].Count; j++)
                {
                    var ceil = currentLevelObj.transform.GetChild(index).GetComponent<Ceil>();
                    ceil.num = currentData[i][j];
                    ceil.Init();
                    ceil.isCorrect = true;
                    // The indices are unique, so each cell is hidden and added to ceilList at most
                    // once, in grid order.
                    for (int k = 0; k < randomCeillist.Count; k++)
                    {
                        if (index == randomCeillist[k])
                        {
                            ceil.Hide();
                            ceil.isCorrect = false;
                            ceilList.Add(ceil);
                        }
                    }
                    index++;
                }
            }
        }

        private float timer;
        void Update()
        {
            ac.volume = BVController.UI.sound_music;
            if (gametime > 0)
            {
                // The leftover fraction is dropped when timer resets, so each tick needs a full
                // second of frame time.
                timer += Time.deltaTime;
                if (timer >= 1)
                {
                    timer = 0;
                    gametime--;
                    actions.SetTimeText(gametime.ToString());
                    gametimeText.text = gametime.ToString();
                    // Reached once per countdown, because the outer check stops ticking at zero.
                    if (gametime == 0)
                    {
                        PlayAudioClip(overClip);
                        actions.SetScoreText(score.ToString());
                        actions.OpenGameoverPanel("游戏结束");
                    }
                }
            }

        }

        public void ClickCeil(Ceil ceil)
        {
            // Clears the highlight on every hidden cell before the new selection is made.
            ClickUpCeil();
            chooseImg.SetActive(true);
            instance.PlayAudioClip(instance.clickClip);
            instance.currentCeil = ceil;
        }

        public void ClickUpCeil()
        {
            for (int i = 0; i < ceilList.Count; i++)
            {
                ceilList[i].clickedImg.SetActive(false);
            }

        }

        public void WinLevel()
        {
            score += 10;
            scoreText.text = score.ToString();
            BVController.UI.SetScoreText(score.ToString());
            level++;
            // Reaching level 9 shows the final win image with the score, but the level-complete
            // panel below still opens.
            if (level == 9)
            {
                winOverImg.SetActive(true);
                overText.text = score.ToString();
            }
            actions.SetGuanKaText(level.ToString());
            PlayAudioClip(nextClip);
            ShowNext();
        }

        public void ShowNext()
        {
            BVController.UI.OpenLevelCompletePanel(() => NextLevel(),"下一关", "你真棒！", true);
        }

        public void NextLevel()
        {
            StartCoroutine(LoadShuDuData(0));
            nextImg.SetActive(false);
        }

        public void RePlayLevel()
        {
            // Undoes WinLevel's increments, so the reload uses the level just won and the score
            // loses the 10 it gained.
            level--;
            score -= 10;
            scoreText.text = score.ToString();
            BVController.UI.SetScoreText(score.ToString());
            StartCoroutine(LoadShuDuData(0));
            nextImg.SetActive(false);
        }


        /// <summary>
        /// random.Next excludes maxValue, so results lie in 0..maxValue-1; count 3 with maxValue 81
        /// yields three distinct indices from 0 to 80 in set order, and count 0 returns an empty
        /// list.
        /// </summary>
        public List<int> GenerateUniqueRandomNumbers(int count, int maxValue)
        {
            if (count > maxValue)
            {
                throw new ArgumentOutOfRangeException("count", "Count cannot be greater than maxValue + 1.");
            }

            HashSet<int> randomNumbers = new HashSet<int>();
            System.Random random = new System.Random();

            // The set ignores duplicates, so drawing continues until count distinct values exist.
            while (randomNumbers.Count < count)
            {
                int randomNumber = random.Next(0, maxValue);
                randomNumbers.Add(randomNumber);
            }

            return new List<int>(randomNumbers);
        }
        List<Ceil> ceilList = new List<Ceil>();
        public bool IsScuuess()
        {
            // True only when every hidden cell is marked correct; with no hidden cells it returns
            // true.
            for (int i = 0; i < randomCeillist.Count; ++i)
            {
                if (!ceilList[i].isCorrect)
                    return false;
            }
            return true;
        }

        public void PlayAudioClip(AudioClip clip)
        {
            // Uses the shared sound-effect volume, unlike the music volume that Update applies to
            // ac.
            AudioSource.PlayClipAtPoint(clip, BVController.ZERO.position, BVController.UI.sound_sound);
        }
    }

    /// <summary>
    /// Shape of each level's JSON: nums is how many cells to hide, time is the countdown in
    /// seconds, ceilNums is the exclusive upper bound for hidden indices, and list holds the
    /// candidate grids, each a list of rows.
    /// </summary>
    [Serializable]
    public class ShuDuData
    {
        public int nums;
        public int time;
        public int ceilNums;

        public List<List<List<int>>> list;
    }


}

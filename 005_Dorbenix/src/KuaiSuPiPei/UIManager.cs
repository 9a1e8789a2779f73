/*
 * Runs the memory-matching rounds. countDown picks difficulty distinct prefabs from m_enemy and
 * shows their sprites for a few seconds. It then hides them, has Randoms build a board holding
 * those targets plus distractors, and starts the 30-second DaoJiSHi timer. matching checks each
 * reported item's name against m_correct. Finding every target scores, raises level and board size
 * and restarts countDown, while a wrong pick clears the board and opens the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace KuaiSuPiPei
{
    public class UIManager : Singleton<UIManager>
    {

        /// <summary>
        /// UICanvas
        /// </summary>
        public Canvas canvas;
        private Randoms randoms;
        //所有正确选项
        public List<GameObject> m_correct;
        //所有选项
        public GameObject[] m_enemy;
        public int level = 1;//当前关卡
        int count = 5;//刷图时间
        int difficulty = 1;
        int instantiateCount = 8;
        /// <summary>
        /// 关卡数
        /// </summary>
        public Text levelText;
        int scoreCount = 0;
        /// <summary>
        /// 当局得分
        /// </summary>
        public Text score;


        [Header("提示")]
        public Text hint;
        public AudioClip zhengque;
        public AudioClip cuowu;
        public AudioClip click;

        [Header("当前要显示的图片")]
        public Image[] currentImgs;
        int randomIndex = 0;
        List<int> myArray;

        public AudioSource audioSource;
        public AudioSource bgaudio;
        // Start is called before the first frame update
        void Start()
        {
            level = 1;
            // Randoms must sit on this same GameObject; countDown and matching use it to build and
            // clear the board.
            randoms = GetComponent<Randoms>();
            StartCoroutine(countDown());
            BVController.UI.SetGuanKaText(1 + "");
            JALLERO.Stero.SteroController.gameType = 0;

            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();

        }

        void Update()
        {
            // Volumes are copied every frame, so settings changes in BVController.UI take effect
            // at once.
            audioSource.volume = BVController.UI.sound_sound;
            bgaudio.volume = BVController.UI.sound_music;
        }
        IEnumerator countDown()
        {
            levelText.text = level.ToString();//关卡号
            // scoreCount rises by 2 per cleared level, so levels 1–5 show one image, 6–10 two,
            // 11–15 three and later levels four.
            if (scoreCount < 10)
            {
                difficulty = 1;
            }
            else if (scoreCount < 20)
            {
                difficulty = 2;
            }
            else if (scoreCount < 30)
            {
                difficulty = 3;
            }
            else
            {
                difficulty = 4;
            }

            HashSet<int> uniqueIndices = new HashSet<int>();
            // m_enemy needs at least difficulty entries for this loop to end, and currentImgs
            // needs at least as many slots.
            while (uniqueIndices.Count < difficulty)
            {
                randomIndex = UnityEngine.Random.Range(0, m_enemy.Length);
                uniqueIndices.Add(randomIndex);
            }
            myArray = new List<int>(uniqueIndices);

            // 按随机数显示要记住的图片
            for (int i = 0; i < myArray.Count; i++)
            {
                Sprite sprite = m_enemy[myArray[i]].GetComponent<Image>().sprite;
                currentImgs[i].sprite = sprite;
                float width = sprite.rect.width;
                float height = sprite.rect.height;

                // 计算缩放比例
                float scale;
                // Fits the longest side to 400: a 200×100 sprite gets scale 2 and shows at
                // 400×200.
                if (width >= height)
                {
                    scale = 400f / width; // 根据宽度计算缩放比例
                }
                else
                {
                    scale = 400f / height; // 根据高度计算缩放比例
                }
                float targetWidth = width * scale;
                float targetHeight = height * scale;

                currentImgs[i].rectTransform.sizeDelta = new Vector2(targetWidth, targetHeight);
                currentImgs[i].gameObject.SetActive(true);
                // m_correct is emptied by matching or CurrentLevelReset before the next round, so
                // it holds only this round's targets.
                m_correct.Add(m_enemy[myArray[i]]);
            }


            // Viewing time drops a second every 5 levels: level 1 gives 5, level 7 gives 4, and
            // from level 25 the count is 0 or less, so the wait loop is skipped.
            count = 5 - level / 5;
            if (level < 1)
            {
                level = 1;
            }
            while (count > 0)
            {

                hint.text = string.Format("请记住下面的图形，然后从候选图片找出该图形并点击,图片 <color=#FF0000><size=40>{0}</size></color> 秒后出现", count);

                yield return new WaitForSeconds(1);
                count--;
            }
            for (int i = 0; i < currentImgs.Length; i++)
            {
                currentImgs[i].gameObject.SetActive(false);
            }
            // instantiateCount includes the targets, so 8 with one target leaves 7 distractors.
            randoms.RandomInstantiateEnemy0(m_enemy, m_correct.ToArray(), instantiateCount);
            hint.text = "找到并点击与上一张相同的图片";
            // The 30-second search clock starts only once the board is shown.
            DaoJiSHi.instance.StartDaoJiShi(30);

            StopAllCoroutines();


        }

        /// <summary>
        /// Ends the run after a wrong pick: targets are cleared, the game-over panel opens and the
        /// DaoJiSHi timer stops.
        /// </summary>
        IEnumerator CurrentLevelReset()
        {
            m_correct.Clear();
            hint.text = "很遗憾，没找到，请重新寻找！";



            BVController.UI.OpenGameoverPanel("游戏结束");
            DaoJiSHi.instance.EndDaoJiShi();


            yield break;
        }

        /// <summary>
        /// 图片是否匹配成功
        /// </summary>
        /// <param name="go">被点击的图片</param>
        public void matching(GameObject go)
        {
            // Matches by name, which works because Randoms names each clone after its prefab;
            // RemoveAll drops every target with that name.
            if (m_correct.Exists(obj => obj.name == go.name))
            {
                //匹配上，先从待匹配里删除
                m_correct.RemoveAll(obj => obj.name == go.name);
                // With targets still left, the picked item is hidden so it cannot count twice.
                if (m_correct.Count > 0)
                {
                    //正确音效
                    AudioSource.PlayClipAtPoint(click, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                    go.SetActive(false);
                }
                else
                {
                    AudioSource.PlayClipAtPoint(zhengque, BVController.CurrentCamera.transform.position, BVController.UI.sound_sound);
                    hint.text = "恭喜你，找到啦！";
                    count = 5;
                    scoreCount += 2;
                    score.text = scoreCount.ToString();
                    BVController.UI.SetScoreText(scoreCount.ToString());

                    level++;
                    BVController.UI.SetGuanKaText(level + "");
                    // Destroy takes effect at frame end, so indexing the children while looping
                    // still works; they are then detached, so that a next board laid out in this
                    // frame (no viewing time) does not see them as taking room.
                    for (int i = 0; i < randoms.uiParent.transform.childCount; i++)
                    {
                        Destroy(randoms.uiParent.transform.GetChild(i).gameObject);
                    }
                    randoms.uiParent.transform.DetachChildren();
                    // The board grows by 4 per level, 8, 12, 16 and so on, and stays at 100 once
                    // reached.
                    if (instantiateCount >= 100)
                    {
                        instantiateCount = 100;
                    }
                    else
                    {
                        instantiateCount += 4;
                    }
                    // The old timer stops here; countDown restarts it at 30 only after the new
                    // viewing time.
                    DaoJiSHi.instance.EndDaoJiShi();
                    StartCoroutine(countDown());
                    //找完了
                }

            }
            else
            {
                // Played with no volume argument, so this clip ignores sound_sound.
                AudioSource.PlayClipAtPoint(cuowu, BVController.CurrentCamera.transform.position);
                //生成物摆放父级
                for (int i = 0; i < randoms.uiParent.transform.childCount; i++)
                {
                    Destroy(randoms.uiParent.transform.GetChild(i).gameObject);
                }
                count = 5;
                StartCoroutine(CurrentLevelReset());

            }

        }
        public void Quit()
        {

        }
    }
}

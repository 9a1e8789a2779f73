/*
 * Runs a 180-second counting quiz. NextGame spawns between 2 and 11 copies of one randomly chosen
 * animal sprite and fills the answer labels with five shuffled consecutive numbers centred on that
 * count. CheckAnswer receives the clicked label. A correct pick turns on physics for the label's
 * parent and adds 10 points; through GotoNextGame it then clears the animals, puts the buttons
 * back and deals a new round after four seconds. A wrong pick costs one point without going below
 * zero, and Daojishi ticks the clock once per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;

namespace Games_sjjx_011
{
    public class MainAction : MonoBehaviour
    {
        public GameObject animal_prefab;
        public GameObject animal_group;
        public GameObject helpTips;
        public GameObject blackPanel;

        public GameObject timeSlider;

        public AudioSource GoodSound;

        public Text[] answer_number;
        //得分
        public Text score_text;
        //时间
        public Text time_text;

        public int total_score = 0;
        public int total_time = 0;

        public Sprite[] animal_sprites;
        void Awake()
        {
            GoodSound.volume = Edata.VolSound();

            BVController.SwitchToOld();
            BVController.InitUI();
        }
        void Start()
        {
            //题型游戏中只有答题正确才会有正常的声音
            total_score = 0;
            BVController.UI.SetScoreText(total_score.ToString());
            total_time = 180;
            BVController.UI.SetTimeText(total_time.ToString());
            StartCoroutine(Daojishi());

            // Saved before the first round so RecoverPos can later return every answer button to
            // this height after physics has moved it.
            pos_y = answer_number[0].transform.parent.GetComponent<RectTransform>().anchoredPosition.y;

            NextGame();
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));

            FilePath.IsPLAY = true;

            TreatManager.LastGameScore = 0;
        }
        // Update is called once per frame
        void Update()
        {

        }
        //时间更新
        public IEnumerator Daojishi()
        {

            yield return new WaitForSeconds(1);
            if (total_time <= 0)
            {

                BVController.UI.OpenGameoverPanel("游戏结束");
                UnityEngine.Cursor.visible = true;
                yield break;
            }
            else
            {

                total_time--;
                BVController.UI.SetTimeText(total_time.ToString());
                StartCoroutine(Daojishi());
            }

        }
        //退出游戏
        public void QuitGame()
        {
            Application.Quit();
        }


        private int right_answer_number;
        //设置随机
        public void NextGame()
        {
            // Integer Random.Range excludes its maximum, so the count is 2 to 11; the smallest
            // case, 2, gives the choices 0 to 4.
            Getlist(right_answer_number = Random.Range(2, 12));
            int spr_index = Random.Range(0, animal_sprites.Length);
            // Assumes answer_number has no more than five labels, the size of newlist.
            for (int i = 0; i < answer_number.Length; i++)
            {
                answer_number[i].text = newlist[i].ToString();
            }
            // All animals in one round share the same sprite.
            for (int i = 0; i < right_answer_number; i++)
            {
                GameObject animal = Instantiate(animal_prefab) as GameObject;
                animal.transform.SetParent(animal_group.transform,false);
                animal.GetComponent<Image>().sprite = animal_sprites[spr_index];
                animal.SetActive(true);
            }



        }
        /// <summary>
        /// Holds the five answer choices of the current round; Getlist replaces it with a shuffled
        /// copy.
        /// </summary>
        private ArrayList newlist = new ArrayList();
        //设置随机数方法
        public void Getlist(int k)
        {
            newlist.Clear();
            newlist.Add(k - 2);
            newlist.Add(k - 1);
            newlist.Add(k);
            newlist.Add(k + 1);
            newlist.Add(k + 2);
            newlist = Shuffle(newlist);

        }

        //方法实现
        public ArrayList Shuffle(ArrayList arr)
        {

            ArrayList newList = new ArrayList(arr);

            // Two passes of Count random swaps each; a swap with a == b leaves the list unchanged.
            // The input list is copied first, so the caller's list keeps its order.
            for (int j = 0; j < 2; j++)
            {

                for (int i = 0; i < newList.Count; i++)
                {

                    int a = Random.Range(0, newList.Count);

                    int b = Random.Range(0, newList.Count);

                    int t = (int)newList[a];

                    newList[a] = newList[b];

                    newList[b] = t;

                }

            }

            ArrayList end = new ArrayList(newList);

            return end;

        }
        //检测答案
        public void CheckAnswer(Text text_number)
        {
            // The label text is compared as a string with the correct count, so the label must
            // show the plain number.
            if (text_number.text.Equals(right_answer_number.ToString()))
            {
                // Enabling the Rigidbody2D lets the correct answer button move under physics until
                // RecoverPos turns it off again.
                text_number.transform.parent.GetComponent<Rigidbody2D>().simulated = true;
                total_score += 10;
                PlayGoodSound();
                TreatManager.LastGameScore = total_score;
                BVController.UI.SetScoreText(total_score.ToString());
                StartCoroutine(GotoNextGame());
            }
            else
            {
                // Wrong answers subtract one point but never go below zero; LastGameScore is only
                // updated on correct answers.
                if (total_score > 0)
                {
                    total_score--;
                    BVController.UI.SetScoreText(total_score.ToString());
                }
            }

        }
        //播放声音
        private void PlayGoodSound()
        {
            GoodSound.Play();
        }
        //下一关
        public IEnumerator GotoNextGame()
        {
            //答对了，就重置下一关
            blackPanel.SetActive(true);
            // blackPanel stays up for the four-second pause; after it the old animals are
            // destroyed, the buttons reset and a new round dealt.
            yield return new WaitForSeconds(4);
            foreach (Transform child in animal_group.transform)
            {
                Destroy(child.gameObject);
            }
            RecoverPos();
            blackPanel.SetActive(false);
            NextGame();

        }
        //复原位置
        public void RecoverPos()
        {
            for (int i = 0; i < answer_number.Length; i++)
            {
                // Physics is turned off before the position is reset so the button stays where it
                // is put; only y is restored and x is kept.
                answer_number[i].transform.parent.GetComponent<Rigidbody2D>().simulated = false;
                float x = answer_number[i].transform.parent.GetComponent<RectTransform>().anchoredPosition.x;
                answer_number[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, pos_y);

            }
        }
        
        //确定答案位置
        float pos_y;
    }
}

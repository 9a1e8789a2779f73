/*
 * Runs the gold-miner round. The two ropes swing while in Rock, and a click or S switches to
 * Stretch. They extend until CheckObjects reports a catch through GetState or the length reaches
 * 17. Shorten then pulls them back and scores the caught object by its name. Update counts the
 * timer down. Once a level's grade reaches levelScore, it banks the grade into Gross_Score,
 * freezes the rope with IsMove and offers BtnNext, which raises the target by 20.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EyeYogaV2.Engine;
namespace GoldMiner
{
    public class GameManage : MonoBehaviour
    {

        /// <summary>
        /// Cleared when a level's target is reached. Rock stops swinging and Stretch stops
        /// extending until BtnNext sets it again.
        /// </summary>
        public bool IsMove = true;
        State state;
        [HideInInspector]
        public int Gross_Score;
        Vector3 dir;
        Transform rope;
        Transform rope1;
        Transform ropeCord;
        Transform ropeCord1;
        public Transform icons;
        float length;
        int grade;
        int level = 1;
        int levelScore = 120;
        float times;
        public Text timeText;
        public Text txtNextLevel;
        public Text gradeText;
        public Text gradeText2;
        public Text txtBoomNum;
        int boomNum = 1;
        public GameObject nextbg;
        public GameObject btnNext;
        public GameObject btnReset;
        public AudioClip clickObj;
        AudioSource asObj;
        public void PlayAudioClip()
        {
            asObj.Stop();
            asObj.Play();
        }
        public State GetState {
            
            get { return state; }
            set { state = value; }
        }

        void Start()
        {

            BVController.SwitchToOld();
            BVController.InitUI();
            BVController.UI.SetScoreText("0");
            asObj = gameObject.AddComponent<AudioSource>();
            asObj.clip = clickObj;
            asObj.volume = float.Parse(Edata.GetData("Sound_Sound","0"));
            nextbg.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            IsMove = true;
            state = State.Rock;
            dir = Vector3.back;
            // The ropes are found by child index, so this object needs at least three children.
            // Each rope's first child is used as its hook.
            rope = transform.GetChild(1);
            rope1 = transform.GetChild(2);


            if (rope == null)
            {
                Debug.LogError("");
            }
            ropeCord = rope.GetChild(0);
            ropeCord1 = rope1.GetChild(0);
            // length is the ropes' y scale, and 1 means fully retracted.
            length = 1f;
            times = 180;
            grade = 0;
            BVController.StartTime();
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
			
            txtNextLevel.text=levelScore.ToString();
            BVController.UI.SetTitleAndValue3("目标：", levelScore.ToString(),2);
        }

        void Update()
        {
            // Once time is out, the game-over panel is requested again each frame and nothing else
            // runs.
            if (times <= 0)
            {
                times = 0;
                BVController.UI.OpenGameoverPanel("游戏结束");
                return;
            }
            if (state == State.Rock)
            {
                Rock();
                // This return also skips the timer and score check below, so while frozen in Rock
                // the clock does not move.
                if (!IsMove)
                {
                    return;
                }
                if (Input.GetKeyDown(KeyCode.S) || Input.GetMouseButtonDown(0))
                {
                    state = State.Stretch;
                }
            }
            else if (state == State.Stretch)
            {
                Stretch();
            }
            else if (state == State.Shorten)
            {
                Shorten();
            }

            times -= Time.deltaTime;
            BVController.UI.SetTimeText(((int)times).ToString());
            // grade is reset at once, so this runs once per target reached. With 120 plus 20 per
            // level, level 10's target is 300.
            if (grade >= levelScore)
            {
                IsMove = false;
                Gross_Score += grade;
                grade = 0;
                BVController.UI.SetScoreText(grade.ToString());
                EyeYogaV2.Engine.TreatManager.LastGameScore = Gross_Score;
                if (level == 10)
                {
                    BVController.UI.OpenGameoverPanel("游戏结束");
                }
                else
                {
                    BVController.UI.OpenLevelCompletePanel(BtnNext, "下一关", "恭喜闯关成功！",true); 
                }
            }
        }

        void Rock()
        {
            if (!IsMove)
            {
                return;
            }
            // localRotation.z is the quaternion component sin(angle/2), so ±0.5 means the rope has
            // swung about ±60 degrees, which is where dir reverses.
            if (rope.localRotation.z <= -0.5f)
            {
                dir = Vector3.forward;
            }
            else if (rope.localRotation.z >= 0.5f)
            {
                dir = Vector3.back;
            }
            
            // Both ropes turn 60 degrees per second about z, and Vector3.back turns them
            // clockwise.
            rope.Rotate(dir * 60 * Time.deltaTime);
            rope1.Rotate(dir * 60 * Time.deltaTime);
        }

        //伸
        void Stretch()
        {
            // Extending at 2 units per second from 1, the rope reaches 17 in 8 seconds and is then
            // retracted with nothing caught.
            if (length >= 17)
            {
                state = State.Shorten;
            }
            else
            {
                if (!IsMove)
                {
                    return;
                }
                length += Time.deltaTime * 2;
                rope.localScale = new Vector3(rope.localScale.x, length, rope.localScale.z);
                rope1.localScale = new Vector3(rope1.localScale.x, length, rope1.localScale.z);
                // The hook's y scale is the inverse of the rope's, so its size stays constant
                // while its parent stretches. At length 4 it is scaled 0.25.
                ropeCord.localScale = new Vector3(ropeCord.localScale.x, 1 / length, ropeCord.localScale.z);
                ropeCord1.localScale = new Vector3(ropeCord1.localScale.x, 1 / length, ropeCord1.localScale.z);
            }
        }

        //缩
        void Shorten()
        {
            // At full retraction the caught object, if any, is scored by name and destroyed. The
            // hook collider that CheckObjects disabled is re-enabled so the next throw can catch
            // again.
            if (length <= 1f)
            {
                length = 1f;
                state = State.Rock;
                if (ropeCord.childCount != 0)
                {
                    grade += GetGrade(ropeCord.GetChild(0).name);
                    BVController.UI.SetScoreText(grade.ToString());
                    Destroy(ropeCord.GetChild(0).gameObject);
                }
                ropeCord.GetComponent<Collider2D>().enabled = true;
            }
            else
            {
                
                // Retracts at 3 units per second, so a full pull back from 17 takes about 5.3
                // seconds.
                length -= Time.deltaTime * 3;
                if (Input.GetKeyDown(KeyCode.W)|| Input.GetKeyDown(KeyCode.UpArrow))
                {
                    // Pressing W or Up while carrying an object spends one boom to destroy it, so
                    // nothing is scored when the rope arrives.
                    if( boomNum > 0 && ropeCord.childCount != 0)
                    {
                        --boomNum;
                        txtBoomNum.text = boomNum.ToString();
                        Destroy(ropeCord.GetChild(0).gameObject);
                    }

                }
            }

            rope.localScale = new Vector3(rope.localScale.x, length, rope.localScale.z);
            rope1.localScale = new Vector3(rope1.localScale.x, length, rope1.localScale.z);
            ropeCord.localScale = new Vector3(ropeCord.localScale.x, 1 / length, ropeCord.localScale.z);
            ropeCord1.localScale = new Vector3(ropeCord1.localScale.x, 1 / length, ropeCord1.localScale.z);
        }
        //分数
        int GetGrade(string tag)
        {

            int grade = 0;
            // The checks run in order with case-sensitive substring matches, so SmallGold and
            // BigGold are tested before Gold. For example, BigGold(Clone) scores 80, not 40. Names
            // matching nothing score 0.
            if (tag.Contains("Rock"))
            {
                grade = 5;
            }
            else if (tag.Contains("SmallGold"))
            {
                grade = 20;
            }
            else if (tag.Contains("BigGold"))
            {
                grade = 80;
            }
            else if (tag.Contains("Gold"))
            {
                grade = 40;
            }
            else if (tag.Contains("Mouse"))
            {
                grade = -1000;
            }
            else if (tag.Contains("Diamond"))
            {
                grade = 200;
            } else if (tag.Contains("boom"))
            {
                // A boom scores nothing but adds one to boomNum and refreshes its label.
                grade = 0;
                ++boomNum;
                txtBoomNum.text = boomNum.ToString();
            }

            return grade;
        }

        public void BtnNext()
        {
            // Swaps the level icon by child index, so icons needs one child per level up to 10.
            icons.GetChild(level - 1).gameObject.SetActive(false);
            level++;
            icons.GetChild(level - 1).gameObject.SetActive(true);
            nextbg.SetActive(false);
            // Later levels get 60 seconds, instead of the first level's 180.
            times = 60;
            levelScore += 20;
            BVController.UI.SetTitleAndValue3("目标：", levelScore.ToString(),2);
			IsMove = true;
        }

        /// <summary>
        /// Reloads the scene at build index 0.
        /// </summary>
        public void BtnReset()
        {
            Gross_Score = 0;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
    }
}

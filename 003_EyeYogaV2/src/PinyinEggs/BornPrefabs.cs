/*
 * Spawns falling pinyin eggs, plus shell and clock props, while the shared RotateBattery reports a
 * started round. Update runs two countdowns against one shared interval, temp_int: one spawns an
 * egg carrying the current answer, the other an egg drawn at random from the current level's
 * range. Every 10 seconds the interval shrinks by 0.3 while it is at least 1, and each level spawn
 * resets it to 5. Setting isProps schedules repeating shell and clock spawns once, and only on
 * levels above 1. Init must run first so the spawn points are found.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace PinyinEggs
{
    public class BornPrefabs : MonoBehaviour
    {
        /// <summary>
        /// Current spawn interval in seconds, shared by both countdowns.
        /// </summary>
        float temp_int = 5;
        /// <summary>
        /// 拼音出生点 最大为3个
        /// </summary>
        public GameObject[] pyBornLeftArr = new GameObject[3];
        public GameObject[] pyBornRightArr = new GameObject[3];


        /// <summary>
        /// 普通情况下的 拼音 出生间隔时间
        /// </summary>
        float timer = 1.5f;
        //正确情况下的拼音出生时间
        private float answerBornTime = 0.8f;

        /// <summary>
        /// Seconds since the interval last shrank; it keeps counting even while no round is
        /// started.
        /// </summary>
        float temp_time;
        //拼音对象
        private GameObject az;
        private GameObject boom;
        private GameObject clock;
        public bool isProps;
        #region init

        public void Init()
        {
            RegGo();
        }


        void RegGo()
        {
            // Fills indices 0 to 2 from scene objects named pyBornLeft1 to pyBornLeft3 and
            // pyBornRight1 to pyBornRight3; GameObject.Find leaves null for any name it cannot
            // find.
            for (var i = 1; i < 4; i++)
            {
                pyBornLeftArr[i - 1] = GameObject.Find("pyBornLeft" + i);
                pyBornRightArr[i - 1] = GameObject.Find("pyBornRight" + i);
            }
        }
        #endregion
        private void Update()
        {
            temp_time += Time.deltaTime;
            if (temp_time >= 10 && temp_int >= 1)
            {
                temp_int -= 0.3f;
                temp_time = 0;
            }
            if (GameRoot.ins.rotateBattery != null)
            {
                if (GameRoot.ins.rotateBattery.isStart)
                {
                    timer += Time.deltaTime;
                    answerBornTime += Time.deltaTime;
                    // The answer countdown is checked first, so when both are due in the same
                    // frame only the answer egg spawns. With the starting values 1.5 and 0.8 and
                    // an interval of 5, the level countdown fires after about 3.5 seconds of
                    // started play and the answer countdown after about 4.2.
                    if (answerBornTime >= temp_int)
                    {
                        PinyinBorns(0);
                        answerBornTime = 0;
                    }
                    else
                    {
                        if (timer >= temp_int)
                        {
                            PinyinBorns(GameRoot.ins.rotateBattery.level);
                            timer = 0;
                            temp_int = 5;
                        }
                    }
                }

                if (isProps)
                {
                    if (GameRoot.ins.rotateBattery.level > 1)
                    {
                        // Shells start after 8 seconds and repeat every 8, clocks after 4 and
                        // repeat every 4; the flag is then cleared, so they are scheduled only
                        // once each time it is set.
                        InvokeRepeating("BornShell", 8, 8);
                        InvokeRepeating("BornClock", 4, 4);
                    }
                    isProps = false;
                }


            }
        }
        /// <summary>
        /// 拼音出生
        /// </summary>
        /// <param name="level"></param>
        void PinyinBorns(int level)
        {
            //生成拼音的位置（0代表左边，1代表右边）
            int moveType;
            // Random.Range with integer arguments excludes the upper bound, so moveType is 0 or 1.
            moveType = Random.Range(0, 2);
            GameObject goPinyin = BundleUnit.LoadBundle<GameObject>(GameRoot.bn_egg);
            if (goPinyin == null)
            {
                Debug.LogError("拼音读取预制体为空");
                return;
            }
            else
            {
                az = Instantiate(goPinyin);
                az.GetComponent<PinYin>().moveType = moveType;
                switch (level)
                {
                    case 0:
                        // Level 0 means an answer egg: the answer string is parsed as an enum
                        // name, and Enum.Parse throws if it names no member.
                        az.GetComponent<PinYin>().PinyinType = (pinyinType)System.Enum.Parse(typeof(pinyinType), GameRoot.ins.rotateBattery.answer);
                        break;
                    case 1:
                        // Draws from the half-open range in Constans, for example 1 to 22 for
                        // level 1.
                        az.GetComponent<PinYin>().PinyinType = (pinyinType)Random.Range(Constans.LevePinyinType1, Constans.LevePinyinTypeEnd1);
                        break;
                    case 2:
                        az.GetComponent<PinYin>().PinyinType = (pinyinType)Random.Range(Constans.LevePinyinType2, Constans.LevePinyinTypeEnd2);
                        break;
                    case 3:
                        az.GetComponent<PinYin>().PinyinType = (pinyinType)Random.Range(Constans.LevePinyinType3, Constans.LevePinyinTypeEnd3);
                        break;
                    default:
                        Debug.Log("没有0123关卡");
                        break;
                }
            }
        }


        void BornShell()
        {
            int moveType;
            moveType = Random.Range(0, 2);
            GameObject goBoom = BundleUnit.LoadBundle<GameObject>(GameRoot.bn_boom);
            if (goBoom == null)
            {
                Debug.Log("拼音读取预制体为空");
                return;
            }
            else
            {
                boom = Instantiate(goBoom);
                boom.GetComponent<PinYin>().moveType = moveType;
                boom.GetComponent<PinYin>().Init();
            }
        }

        void BornClock()
        {
            int moveType;
            moveType = Random.Range(0, 2);
            GameObject goClock = BundleUnit.LoadBundle<GameObject>(GameRoot.bn_clock);
            if (goClock == null)
            {
                Debug.LogError("拼音读取预制体为空");
                return;
            }
            else
            {
                clock = Instantiate(goClock);
                clock.GetComponent<PinYin>().moveType = moveType;
                clock.GetComponent<PinYin>().Init();
            }
        }
    }
}

/*
 * Sets up each round of a number-stick puzzle. RefreshGame takes a list of distinct random numbers
 * from NumManager_sjjx_005, writes them on the stick labels, and then InitializeGame builds either
 * an addition or a subtraction whose answer, result, is drawn from that list. Sticks_sjjx_005
 * compares a clicked stick's label with result. InstanYuanhuan spawns the ring that
 * RingMove_sjjx_005 carries to the chosen stick.
 */
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_005
{
    // 刷数字的控制类
    public class NewGameController_sjjx_005 : MonoBehaviour
    {
        public TextMesh[] numTextArray;
        public GameObject stick;

        //棍子的数字列表
        public int[] sticksNumArray;
        public int level;
        public int result;
        int num1;
        int num2;

        public TextMesh num1Text;
        public TextMesh num2Text;
        //操作符
        public GameObject operateSum;
        public GameObject operateSub;

        GameObject moveRing;
        public GameObject ring;


        public Transform armPoint;

        public AudioSource bgAudioSource;
        //初始化
        void Start()
        {

            // The ring spawn point is looked up by name once, so a GameObject named "moveRing"
            // must exist when Start runs.
            moveRing = GameObject.Find("moveRing");

            RefreshGame(level);


            bgAudioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));

        }


        /// <summary>
        /// level is the upper bound of the numbers; CreateList returns 11 distinct values from 0 to
        /// level.
        /// </summary>
        public void RefreshGame(int level)
        {
            //从列表管理类 获得 能生成一些列不重复的随机数的列表
            sticksNumArray = NumManager_sjjx_005.Instance.CreateList(level).ToArray();

            //把刚开始10个数字列表的数据赋值给棍子上的数字
            for (int i = 0; i < numTextArray.Length; i++)
            {
                // numTextArray must not hold more labels than the 11 numbers in the list, or this
                // loop indexes past its end.
                numTextArray[i].text = sticksNumArray[i].ToString();
            }

            // Runs after the labels are set so that result is drawn from the same array the sticks
            // display.
            InitializeGame(level);
        }


        //随机加加减减的初始化方法
        public void InitializeGame(int num)
        {
            //随机加减
            int sum_or_sub = Random.Range(0, 2);

            //随机加
            if (sum_or_sub == 0)
            {
                // Addition: result is drawn from indices 0..Length-2, then split in two. With
                // result = 7 and num1 = 3, num2 = 4. If result is 0, num1 and num2 are both 0.
                operateSum.SetActive(true);
                operateSub.SetActive(false);

                // 从数字列表中先随机抽取出一个数字作为  和
                result = sticksNumArray[Random.Range(0, sticksNumArray.Length - 1)];
                //和  - 小数  = 大数
                num1 = Random.Range(0, result);//随机抽取一个小数
                num2 = result - num1;//大数和小数的差就是  和


                num1Text.text = num1.ToString();
                num2Text.text = num2.ToString();
            }
            else
            {
                // Subtraction: num1 is drawn from [num/2, level), e.g. 10..19 for level 20, and
                // result must be a list value no greater than num1.
                operateSum.SetActive(false);
                operateSub.SetActive(true);

                //先抽取大数
                num1 = Random.Range(num / 2, level);

                // 从数字列表中抽取 比大数 小的数
                for (int n = 0, i = 1; n < i; n++, i++)
                {
                    // n and i both rise by one each pass, so n < i stays true and only the break
                    // below ends the loop.
                    result = sticksNumArray[Random.Range(0, sticksNumArray.Length - 1)];
                    if (result <= num1)
                    {
                        break;
                    }
                }


                // The displayed num1 − num2 equals result: num1 = 15 and result = 6 give num2 = 9.
                num2 = num1 - result;

                num1Text.text = num1.ToString();
                num2Text.text = num2.ToString();

            }
        }



        #region
        /// <summary>
        /// 实例化圆环的头部
        /// </summary>
        public void InstanYuanhuan()
        {
            // The ring is created at moveRing's position and then re-parented under the object
            // named "main".
            GameObject go = Object.Instantiate(ring, moveRing.transform.position, Quaternion.identity);
            go.transform.SetParent(GameObject.Find("main").transform);
        }

        #endregion
    }
}

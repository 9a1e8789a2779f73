/*
 * Produces the lists of distinct random numbers used for the stick labels. The Instance property
 * creates the single object the first time it is read. CreateList draws values from 0 to num and
 * keeps only those not already in the list, with FindNumInList doing that check.
 */
using System.Collections.Generic;
using UnityEngine;
namespace sjjx_005
{
    public class NumManager_sjjx_005
    {
        private static NumManager_sjjx_005 instance;
        public static NumManager_sjjx_005 Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NumManager_sjjx_005();
                }

                return instance;
            }

        }

        /// <summary>
        /// 寻找一个随机数是否在列表内
        /// </summary>
        /// <param name="numList"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public bool FindNumInList(List<int> numList, int num)
        {
            // Returns true when num is absent and false when it is already present.
            for (int i = 0; i < numList.Count; i++)
            {
                //如果找到了相同的
                if (num == numList[i])
                {
                    return false;
                }

            }
            return true;

        }

        /// <summary>
        /// 生成一系列不重复的随机数的列表的方法,想对应随机数不能超过这个数
        /// </summary>
        public List<int> CreateList(int num)
        {
            List<int> list = new List<int>();
            //如果这个列表已经正确
            if (list.Count >= 10)
            {
                return list;
            }
            // Runs until 11 values are added, for i from 0 to 10; that needs at least 11 possible
            // values, so num must be 10 or more.
            for (int i = 0; i <= 10; i++)
            {
                System.Random random = new System.Random();
                // Next's upper bound is exclusive, so num + 1 lets num itself be drawn.
                int randomNum = random.Next(0, num + 1);
                //如果当前随机的数字不存在
                if (FindNumInList(list, randomNum))
                {
                    list.Add(randomNum);
                }
                else
                {
                    // A duplicate does not count, so the same slot is drawn again.
                    i -= 1;
                }
            }

            return list;
        }
    }
}

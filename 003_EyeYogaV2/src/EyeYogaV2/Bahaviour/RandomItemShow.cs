using System.Collections.Generic;
using UnityEngine;

namespace EyeYogaV2.Bahaviour
{

    public class RandomItemShow : MonoBehaviour
    {
        /// <summary>
        /// 根据提供的 list_gos 随机选择一个显示
        /// </summary>
        public List<GameObject> list_gos = new List<GameObject>();

        /// <summary>
        /// 控制物体显示的index
        /// </summary>
        private List<int> list_showIndex = new List<int>();

        private int old_index;

        /// <summary>
        /// index is 1-based; index-1 always shows and counts toward the 8 visible items.
        /// </summary>
        public void RePlayShowItem(int index)
        {
            list_showIndex.Clear();

            list_showIndex.Add(index - 1);

            foreach (var item in list_gos)
            {
                item.SetActive(false);
            }

            //全部不显示，再随机选取7个不重复的index
            for (int i = 0; i < 7; i++)
            {
                GetIndex();
            }

            foreach (var item in list_showIndex)
            {
                list_gos[item].SetActive(true);
            }
        }

        private int newIndex;
        /// <summary>
        /// 获取一个随机不重复的index
        /// </summary>
        private void GetIndex()
        {
            // The int overload excludes the max, so passing Count lets every item in list_gos be
            // picked at random.
            newIndex = Random.Range(0, list_gos.Count);

            if (list_showIndex.Contains(newIndex))
            {
                // Retries by recursion until an unused index turns up; the number of tries is
                // random.
                GetIndex();
            }
            else
            {
                list_showIndex.Add(newIndex);
            }
        }

    }

}

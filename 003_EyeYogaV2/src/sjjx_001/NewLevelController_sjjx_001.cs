/*
 * Shows one level object from levelList at a time, starting with the first and switching to the
 * next on LevelUp.
 */
using System.Collections.Generic;
using UnityEngine;
namespace sjjx_001
{
    public class NewLevelController_sjjx_001 : MonoBehaviour
    {
        public List<Texture2D> list_Texts = new List<Texture2D>();//存放关卡的图片
        public List<GameObject> levelList;//存放关卡的物体
        public static NewLevelController_sjjx_001 instance;
        int level=0;

        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            levelList[level].SetActive(true);
        }

        /// <summary>
        /// 进入下一关口
        /// </summary>
        public void LevelUp()
        {
            // Needs a next entry: calling LevelUp on the last level indexes past the end of the
            // list.
            level++;
            Debug.Log(level);
            levelList[level].SetActive(true);
            levelList[level - 1].SetActive(false);
        }
    }
}

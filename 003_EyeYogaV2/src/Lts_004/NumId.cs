/*
 * Makes one clickable picture that must be hit in its turn. Its id is compared with
 * GameController.mouseIndex: a match hides it and advances the order, and any other click counts
 * as wrong. On start, and every frame while GameController.isRefresh is true, it appends all
 * children to childList, hides them and shows the child at position id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lts_004
{
    public class NumId : MonoBehaviour
    {
        /// <summary>
        /// 子物体
        /// </summary>
        public List<GameObject> childList;
        /// <summary>
        /// 充当索引
        /// </summary>
        public int id;
        /// <summary>
        /// 生成图片的最大值
        /// </summary>
        public int maxId;

        // Start is called before the first frame update
        void Start()
        {
            InitGame();
        }

        // Update is called once per frame
        void Update()
        {
            if (GameController.Instance.isRefresh)
            {
                InitGame();
            }
        }

        private void InitGame()
        {
            foreach (Transform childT in transform)
            {
                childList.Add(childT.gameObject);
                childList[childList.Count - 1].gameObject.SetActive(false);
            }
            childList[id].SetActive(true);
            NewLevel_lts_004.Instance.isOver = false;
        }


        /// <summary>
        /// 点击监听
        /// </summary>
        private void OnMouseDown()
        {
            if (NewLevel_lts_004.Instance.isOver)
            {
                return;
            }
            // With mouseIndex 2, only the object whose id is 2 counts; it is hidden, and
            // mouseIndex becomes 3 before CorreteCallBack runs.
            if (id == GameController.Instance.mouseIndex)
            {
                gameObject.SetActive(false);
                GameController.Instance.mouseIndex++;
                GameController.Instance.CorreteCallBack();
            }
            else
            {
                GameController.Instance.WrongCallBack();
            }
        }
    }
}

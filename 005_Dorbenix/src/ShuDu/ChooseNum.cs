/*
 * Handles a click on one number button: the number goes into the selected cell, the selection is
 * cleared and the picker is hidden, and the level is won if the board then passes the IsScuuess
 * check.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShuDu
{
    /// <summary>
    /// 选数字面板上的数字按钮：填入选中的格子，全部正确则过关
    /// </summary>
    public class ChooseNum : MonoBehaviour
    {
        /// <summary>
        /// The digit this button writes into the selected cell.
        /// </summary>
        public int num;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                MainAction main = MainAction.instance;
                main.PlayAudioClip(main.chooseClip);
                main.currentCeil.SetNum(num);
                main.currentCeil = null;
                main.ClickUpCeil();
                main.chooseImg.SetActive(false);
                if (main.IsScuuess())
                {
                    main.WinLevel();
                }
            });
        }
    }
}

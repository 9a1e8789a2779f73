/*
 * Binds a shared UI button to one of four actions chosen by the serialized bt field. Rank turns on
 * the rank panel through BVController.UI, Quit and RePlay call its BackMainGame and ReplayGame
 * methods, and Regulation does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Dorbenix.BuHuDie
{
    /// <summary>
    /// 退出、重来、排行榜、规则 通用按钮
    /// </summary>
    public class GameGlobalBtn : MonoBehaviour
    {
        public enum Btn_Type
        {
            Quit, //退出
            RePlay, //重来

            Rank, //排行榜

            Regulation //规则
        }

        public Btn_Type bt;

        void Start()
        {
            // The listener reads bt when the button is clicked, not when it is added, so the
            // choice can still change after Start; a Button must sit on the same GameObject.
            this.GetComponent<Button>().onClick.AddListener(() =>
            {
                switch (bt)
                {
                    case Btn_Type.Rank:
                        BVController.UI.EnableRankPanel = true;
                        break;

                    case Btn_Type.Quit:
                        BVController.UI.BackMainGame();
                        break;

                    case Btn_Type.RePlay:
                        BVController.UI.ReplayGame();
                        break;

                    case Btn_Type.Regulation:
                        break;
                }
            });
        }
    }
}

/*
 * Hooks a UI Button so each click acts on the Btn_Type picked for it: Quit goes back to the main
 * game, RePlay replays, and Rank turns on the rank panel.
 */
using UnityEngine;

namespace YiBiLianXian
{
    public class GameGlobalBtn : MonoBehaviour
    {
        public enum Btn_Type
        {
            Quit,
            RePlay,
            //排行
            Rank,
            //规则介绍
            Regulation
        }
        /// <summary>
        /// Read inside the click handler, not in Start, so a later change still alters what the
        /// next click does.
        /// </summary>
        public Btn_Type bt;
        void Start()
        {
            GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                switch (bt)
                {
                    case Btn_Type.Quit:

                        BVController.UI.BackMainGame();
                        break;

                    case Btn_Type.RePlay:
                        BVController.UI.ReplayGame();

                        break;

                    case Btn_Type.Rank:
                        BVController.UI.EnableRankPanel = true;
                        break;
                    case Btn_Type.Regulation:

                        break;

                    default:
                        break;
                }
            });
        }

    }
}

/*
 * Lets one script serve several shared game buttons. The inspector choice in bt decides at click
 * time whether the click returns to the main game, replays, or opens the rank panel through
 * BVController.UI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.ZhaoZiMu
{
    public class GameGlobalBtn : MonoBehaviour
    {
        public enum Btn_Type { Quit, RePlay, Rank, Regulation }
        public Btn_Type bt;


        void Start()
        {
            // Needs a Button on the same object; the Regulation choice does nothing.
            this.GetComponent<Button>().onClick.AddListener(() =>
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
                }
            });

        }
    }
}

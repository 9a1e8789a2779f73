/*
 * Turns a UI Button on the same object into a game-wide command picked by the bt field: opening
 * the rank panel, going back with BackMainGame, or replaying through BVController.UI. The
 * Regulation case does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.BuYu
{
    public class GameGlobalBtn : MonoBehaviour
    {
        public enum Btn_Type
        {
            Quit, RePlay, Rank, Regulation
        }


        public Btn_Type bt;

        // Start is called before the first frame update
        void Start()
        {
            // GetComponent<Button>() requires a Button on this object; without one this line
            // throws in Start.
            GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // bt is read at click time, not when the listener is added, so changing bt later
                // changes what the button does.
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

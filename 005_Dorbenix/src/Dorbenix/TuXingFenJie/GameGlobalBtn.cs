/*
 * Wires a UI Button on the same GameObject to one of the shared BVController.UI actions, chosen in
 * the inspector through bt: Rank turns on the rank panel, Quit goes back to the main game and
 * RePlay replays the game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.TuXingFenJie
{
    public class GameGlobalBtn : MonoBehaviour
    {
        public enum Btn_Type
        {
            Quit,
            RePlay,
            Rank,
            Regulation,
        }

        public Btn_Type bt;

        private void Start()
        {
            // The listener is added once in Start, but bt is read at click time, so the action
            // always follows bt's current value.
            GetComponent<Button>().onClick.AddListener(() =>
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

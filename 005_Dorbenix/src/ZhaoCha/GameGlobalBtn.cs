/*
 * Wires the Button on this object to the action chosen by bt in the Inspector: Quit and Replay
 * call BackMainGame and ReplayGame, Rank sets EnableRankPanel, and Regulation does nothing.
 */
namespace ZhaoCha
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GameGlobalBtn : MonoBehaviour
    {
        public Btn_Type bt;

        public enum Btn_Type
        {
            Quit,
            Replay,
            Rank,
            Regulation,
        }

        private void Start()
        {
            // The listener reads bt at click time, so changing bt later changes what the button
            // does.
            this.GetComponent<Button>().onClick.AddListener(() =>
            {
                switch (this.bt)
                {
                    case Btn_Type.Quit:
                        BVController.UI.BackMainGame();
                        break;

                    case Btn_Type.Replay:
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

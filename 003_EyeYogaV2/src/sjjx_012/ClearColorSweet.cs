/*
 * A cleared sweet that runs the base clear and then asks the game manager to clear the color held
 * in clearColor, which is set through ClearColor.
 */
using UnityEngine;

namespace sjjx_012
{
    public class ClearColorSweet : ClearedSweet
    {
        private ColorSweet.ColorType clearColor;
        public ColorSweet.ColorType ClearColor { get => clearColor; set => clearColor = value; }
        public override void Clear()
        {
            base.Clear();
            sweet.gameManager.ClearColor(clearColor);
        }
    }
}

/*
 * Special sweet whose clear runs the base clear first. It then asks the game manager to clear its
 * own row (by Y) when isRow is set, or its own column (by X) otherwise.
 */
using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// 清除一行或一列
    /// </summary>
    public class ClearLineSweet : ClearedSweet
    {
        public bool isRow;
        public override void Clear()
        {
            base.Clear();
            if (isRow)
            {
                sweet.gameManager.ClearRow(sweet.Y);
            }
            else
            {
                sweet.gameManager.ClearColumn(sweet.X);
            }
        }
    }
}

/*
 * Move directions and a move record that stores direction, player tile and box tile, kept in the
 * record stack of DataConfig.
 */
using UnityEngine;

namespace PushBox
{
    public enum EDir
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        /// <summary>
        /// NONE is last, so its value is 4, not 0.
        /// </summary>
        NONE
    }

    public class RecordVO
    {
        public EDir dir;
        public Vector2 roleTile;
        public Vector2 boxTile;
        public int boxIdx;//档方向为左或右时，有两个箱子，需要记录是哪个箱子被移动
        public RecordVO(Vector2 roleTile, Vector2 boxTile, EDir dir, int boxIdx)
        {
            this.dir = dir;
            this.roleTile = roleTile;
            this.boxTile = boxTile;
            this.boxIdx = boxIdx;
        }
    }

}

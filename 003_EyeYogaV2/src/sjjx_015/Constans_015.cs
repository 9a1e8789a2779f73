/*
 * Shared values for the sjjx_015 game: the z angles in degrees that E3_015 uses to turn its image,
 * and the half-extents of its random move area.
 */
using UnityEngine;

namespace sjjx_015
{
    /// <summary>
    /// 常量
    /// </summary>
    public class Constans_015
    {
        //闪现时间间隔
        public const float FlashTimer = 1f;
        //游戏时间时间
        public const float GamerTimer = 180;
        //上
        public const float ArrowUp = 90f;
        //下
        public const float ArrowDown = 270f;
        //左
        public const float ArrowLeft = 180f;
        //右
        public const float ArrowRight = 0f;

        /// <summary>
        /// E3_015 picks targets within ±800 on x and ±400 on y in local position.
        /// </summary>
        public const float WidePos = 800f;
        public const float HightPos = 400f;

    }
}

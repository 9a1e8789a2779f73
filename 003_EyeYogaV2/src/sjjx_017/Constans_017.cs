/*
 * Shared constants for the sjjx_017 game: the Z rotation in degrees for each arrow direction and
 * the half-width and half-height of the random placement area.
 */
namespace sjjx_017
{
    public class Constans_017
    {
        public const float FlashTimer = 1f;//闪烁时间
        public const float GamerTimer = 120f;//游戏时间限制
        public const float ArrowUp = 90;
        public const float ArrowDown = 270;
        public const float ArrowLeft = 180;
        public const float ArrowRight = 0;
        public const float WidePos = 800;
        public const float HightPos = 450;
    }
}

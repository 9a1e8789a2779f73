/*
 * Shared constants for the fishing game: score per fish type, audio clip indexes, rod speed, and
 * round length in seconds.
 */
namespace sjjx_009
{
    public class Constans
    {
        // 钓的鱼分值
        public const int FishScore0 = 5;
        public const int FishScore1 = 10;
        public const int FishScore2 = 20;
        public const int FishScore3 = 50;
        public const int FishScore4 = 100;

        // 音效
        public const int ClipFishing = 0;
        public const int ClipBg = 1;

      // 鱼竿的速度
        public const float FishGordMoveSpeed = 300;

      // 开始时间
      public const float GameTimerStart = 180f;
    }
}

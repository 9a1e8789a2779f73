namespace PushBox
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// 一个格子的世界大小
        /// </summary>
        public const float TILE_SIZE = 1f;
    }
}

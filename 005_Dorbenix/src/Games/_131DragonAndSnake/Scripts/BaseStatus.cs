namespace Games._131DragonAndSnake.Scripts
{
    /// <summary>
    /// 玩家基础状态
    /// </summary>
    public class BaseStatus
    {
        /// <summary>
        /// 是否无敌
        /// </summary>
        public bool isInvinclbe;

        /// <summary>
        /// 能否转弯   false:不能转弯
        /// </summary>
        public bool canRotate = true;

        /// <summary>
        /// 能否移动   false：不能移动
        /// </summary>
        public bool canMove = true;

        /// <summary>
        /// 能否放技能   false：不能放技能
        /// </summary>
        public bool canUseSkill = true;

        /// <summary>
        /// 基础移动速度
        /// </summary>
        public float moveSpeed = 30;

        /// <summary>
        /// 基础转弯速度
        /// </summary>
        public float rotateSpeed = 3;

        /// <summary>
        /// 基础吃东西范围
        /// </summary>
        public float eatRa = 5;
    }
}

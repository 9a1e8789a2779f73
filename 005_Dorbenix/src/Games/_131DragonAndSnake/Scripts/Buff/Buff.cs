namespace Games._131DragonAndSnake.Scripts.Buff
{
    /// <summary>
    /// Base for buffs. A buff lasts time seconds (timeRemain counts down in RoleMotor) and changes
    /// the current status in Do.
    /// </summary>
    public abstract class Buff
    {
        /// <summary>
        /// buff名字
        /// </summary>
        public abstract string Name
        {
            get;
        }
        /// <summary>
        /// 持续时间
        /// </summary>
        public float time;
        /// <summary>
        /// 剩余时间
        /// </summary>
        public float timeRemain;
        /// <summary>
        /// 是否为减益
        /// </summary>
        public bool debuff;

        protected Buff(float time, bool debuff)
        {
            this.time = time;
            this.timeRemain = time;
            this.debuff = debuff;
        }

        /// <summary>
        /// 作用于当前状态
        /// </summary>
        public abstract void Do(BaseStatus current, BaseStatus baseStatus);
    }
}

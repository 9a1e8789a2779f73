using UnityEngine;
namespace Games._131DragonAndSnake.Scripts
{
    /// <summary>
    /// Base for skills. Release fires only when CdRemain is negative, then resets it to Cd. The
    /// owning RoleMotor counts CdRemain down.
    /// </summary>
    public abstract class Skill
    {
        /// <summary>
        /// 技能名字
        /// </summary>
        public abstract string Name
        {
            get;
        }
        /// <summary>
        /// 冷却时间
        /// </summary>
        public abstract float Cd
        {
            get;
        }
        /// <summary>
        /// 技能剩余冷却时间
        /// </summary>
        public float CdRemain;
        /// <summary>
        /// 施法者
        /// </summary>
        public RoleMotor sender;

        /// <summary>
        /// 释放技能
        /// </summary>
        public abstract void Release();
    }
}

using System;
using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 训练计划
    /// </summary>
    [Serializable,Hotfix(HotfixFlag.Stateless)]
    public class TreatPlanInfo
    {
        /// <summary>
        /// uuid
        /// </summary>
        public int id;
        /// <summary>
        /// 次数 -1自由训练
        /// </summary>
        public float durationTime;
        /// <summary>
        /// 训练眼睛属性
        /// </summary>
        public string trainEyeType;
        /// <summary>
        /// 训练项目属性
        /// </summary>
        public int projectId;
    }
}

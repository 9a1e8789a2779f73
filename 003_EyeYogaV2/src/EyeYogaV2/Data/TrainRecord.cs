using System;
using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 病历数据
    /// </summary>
    [Serializable, Hotfix(HotfixFlag.Stateless)]
    public class TrainRecord
    {
        /// <summary>
        /// 类型 video 视觉类训练
        /// </summary>
        public string type;
        /// <summary>
        /// 训练游戏名称
        /// </summary>
        public string gameName;
        /// <summary>
        /// 模式 frequencyControl 频控
        /// </summary>
        public string gameMode;

        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime loginTime;
        /// <summary>
        /// 录出时间
        /// </summary>
        public DateTime logoutTime;
    }
}

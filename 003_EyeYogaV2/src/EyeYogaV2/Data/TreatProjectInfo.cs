using System;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 训练项目
    /// </summary>
    [Serializable]
    public class TreatProjectInfo
    {
        /// <summary>
        /// 训练项目UUID
        /// </summary>
        public int id;
        /// <summary>
        /// 项目名称
        /// </summary>
        public string projectName;
        /// <summary>
        /// 顺序
        /// </summary>
        public int sequence;
        /// <summary>
        /// 眼别
        /// </summary>
        public string[] eyes;
    }


}

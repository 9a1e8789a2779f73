using System;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 病历数据
    /// </summary>
    public class CheckRecord
    {
        /// <summary>
        /// 类型 video
        /// </summary>
        public string type;
        /// <summary>
        /// 模式 frequencyControl 频控
        /// </summary>
        public string checkMode;
        /// <summary>
        /// 检查项目名称 "barring","distance","stereo","convergence","divergence","stereogram","titmus","fly"
        /// 遮盖、远投法、立体视觉、聚散检查、立体图、Titmus图、飞机
        /// </summary>
        public string checkName;
        /// <summary>
        /// 结果
        /// </summary>
        public string result;
        /// <summary>
        /// 细节
        /// </summary>
        public string details;

        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime loginTime = DateTime.Now;
        /// <summary>
        /// 录出时间
        /// </summary>
        public DateTime logoutTime = DateTime.Now;
        /// <summary>
        /// 消息
        /// </summary>
        public string msg="";
        /// <summary>
        /// 返回码
        /// </summary>
        public string code="";
      
    }

}

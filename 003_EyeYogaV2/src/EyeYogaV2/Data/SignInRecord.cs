namespace EyeYogaV2.Data
{
    /// <summary>
    /// 病历数据
    /// </summary>
    public class SignInRecord
    {
        /// <summary>
        /// 登录时间
        /// </summary>
        public string loginTime;
        /// <summary>
        /// 平台
        /// </summary>
        public string platform;
        /// <summary>
        /// 系统
        /// </summary>
        public string os;
        /// <summary>
        /// IP
        /// </summary>
        public string ip;

    }

}

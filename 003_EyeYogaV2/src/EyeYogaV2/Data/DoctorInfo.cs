using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 用户信息
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class DoctorInfo
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string name;

        /// <summary>
        /// 医院名称
        /// </summary>
        public string hospitalName;
        /// <summary>
        /// 职称
        /// </summary>
        public string position;
        /// <summary>
        /// 科室
        /// </summary>
        public string expertise;
        /// <summary>
        /// 个性签名
        /// </summary>
        public string introduce;

        /// <summary>
        /// 城市
        /// </summary>
        public string city;

        /// <summary>
        /// 省份
        /// </summary>
        public string province;

        /// <summary>
        /// 性别
        /// </summary>
        public int sex;
        /// <summary>
        /// 手机号
        /// </summary>
        public string telephone;
    }
}

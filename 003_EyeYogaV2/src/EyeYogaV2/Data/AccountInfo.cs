namespace EyeYogaV2.Data
{
    /// <summary>
    /// 账号
    /// </summary>
    public class AccountInfo
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public static int id;
        /// <summary>
        /// 账号
        /// </summary>
        public static string Account;
        /// <summary>
        /// 姓名
        /// </summary>
        public static string Name;
        /// <summary>
        /// 地址
        /// </summary>
        public static string address;
        /// <summary>
        /// 年龄
        /// </summary>
        public static int age;
        /// <summary>
        /// 性别
        /// </summary>
        public static int sex;
        /// <summary>
        /// 身份证号
        /// </summary>
        public static string id_number;
        /// <summary>
        /// 账号状态
        /// </summary>
        public static int status;
        /// <summary>
        /// 登录ticket
        /// </summary>
        public static string LoginToken;
        /// <summary>
        /// 余额
        /// </summary>
        public static int BalanceStatus;
        /// <summary>
        /// 头像
        /// </summary>
        public static string ImageUrl;
        /// <summary>
        /// 用户类型内容
        /// </summary>
        public static string userTypeContent;
    }
}

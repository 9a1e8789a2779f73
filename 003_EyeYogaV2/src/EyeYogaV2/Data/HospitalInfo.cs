using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// Like the other data classes, marked Hotfix so XLua can patch its members. The fields are
    /// plain values filled by whoever builds the record.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class HospitalInfo
    {
        /// <summary>
        /// 唯一id
        /// </summary>
        public int id;
        /// <summary>
        /// 医院名称
        /// </summary>
        public string name;
        /// <summary>
        /// 座机电话
        /// </summary>
        public string telephone;
        /// <summary>
        /// 省份
        /// </summary>
        public string province;
        /// <summary>
        /// 城市
        /// </summary>
        public string city;
        /// <summary>
        /// 地址
        /// </summary>
        public string location;
        /// <summary>
        /// 联系人
        /// </summary>
        public string contacts;
    }
}

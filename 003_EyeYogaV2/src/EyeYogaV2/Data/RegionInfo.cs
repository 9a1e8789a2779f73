using System;
using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 地区信息
    /// </summary>
    [Serializable, Hotfix(HotfixFlag.Stateless)]
    public class RegionInfo
    {
        /// <summary>
        /// 地区代码
        /// </summary>
        public string regionCode;
        /// <summary>
        /// 地区ID
        /// </summary>
        public int regionId;
        /// <summary>
        /// 地区层次 1,2,3
        /// 1、省份、2城市、3、区县
        /// </summary>
        public int regionLevel;
        /// <summary>
        /// 地区名称
        /// </summary>
        public string regionName;
        /// <summary>
        /// 父ID
        /// </summary>
        public int regionParentId;
    }
}

/*
 * Pairs a root URL with a file list, which the constructor creates empty so a new instance never
 * holds null.
 */
using System.Collections.Generic;
using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 修复信息
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class RepairInfo
    {
        public RepairInfo()
        {
            fileList = new List<string>();
        }
        public string rootUrl;
        public List<string> fileList;
    }
}

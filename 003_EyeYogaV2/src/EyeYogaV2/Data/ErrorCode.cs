using System.Security.Cryptography;

using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 错误码
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class ErrorCode
    {
        /// <summary>
        /// 10000：成功
        ///20000：失败，原因参考msg字段
        ///20002：传入参数错误
        ///20003：加载参数错误
        ///30000：加载图片错误
        ///30001：图片不存在
        ///30002：没有权限
        ///30003：Token不能为空
        ///30004：这个test类型图片在doctor:实现时，调用disabledFrozen(Boolean参数)判断,doctor:test参数为true时，按照策略画图;false时候，调用draw()画图
        ///30005：这个test类型图片在doctor:实现时，调用disabledFrozen(Boolean参数)判断,doctor:test参数为true时，按照策略画图，;false时候，调用draw()画图
        ///40000：图片地址添加失败；传入参数错误
        ///40001：这个uiid：图片已经订单，不能再次添加
        ///40002：系统错误
        ///50004：Ticket不合法（空值、长度非32）
        ///50005：Uri中服务名称或者方法名不合法（空值）
        ///50006：Ticket无效（登陆的时候，后台也会返回一个Ticket，这个Ticket是为了用户和服务器交互的，所以会检查）
        ///50007：不合法的服务名称
        ///50008：不合法的方法名称
        ///50009：该类型下被遮挡的模块个数大于7个
        ///50010：RectangleList为空
        ///50011：颜色数字不合法(出了1和2)
        ///51002：页面未订单或已经解除订单
        /// </summary>
        public int code;          //消息码

        /// <summary>
        /// 消息
        /// </summary>
        public string msg;

        /// <summary>
        /// 子码
        /// </summary>
        public string sub_code;
        /// <summary>
        /// 子码详细信息
        /// </summary>
        public string sub_msg;
        /// <summary>
        /// 解决方法
        /// </summary>
        public string solution;                         //详细解决方案
        /// <summary>
        /// 外部数据
        /// </summary>
        public object externData;

        /// <summary>
        /// Fresh instance with code 10000, the success code listed above; the other fields stay
        /// null.
        /// </summary>
        public static ErrorCode GetSuccess()
        {
            return new ErrorCode { code = 10000, msg = "成功" };
        }
    }
}

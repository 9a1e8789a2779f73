using System;
using XLua;

namespace EyeYogaV2.Data
{
    /// <summary>
    /// 病历数据
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class RechargeRecord
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime;
        /// <summary>
        /// 充值类型 
        /// VIP
        /// </summary>
        public string rechargetype;
        /// <summary>
        /// 订单总金额
        /// </summary>
        public float totalmoney;
        /// <summary>
        /// 优惠
        /// </summary>
        public float reducemoney;
        /// <summary>
        ///实付金额
        /// </summary>
        public float actualmoney;
        /// <summary>
        /// 充值总天数 365
        /// </summary>
        public int payday;
        /// <summary>
        /// 优惠期
        /// </summary>
        public int discountday;
        /// <summary>
        /// 共计
        /// </summary>
        public int totalday;

        /// <summary>
        /// 沙盒ID
        /// </summary>
        public int priceId;
        /// <summary>
        /// 充值状态 
        /// wait_pay待支付
        /// wait_buyer_pay等待买家付款
        /// trade_success支付成功
        /// </summary>
        public int status;
        /// <summary>
        /// 备注，描述
        /// </summary>
        public string remake;
        
        /// <summary>
        /// vip到期时间
        /// </summary>
        public DateTime expirationtime;
    }

}

using System;

namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// Plain data holder with no checks. Unset strings stay null, unset IDs stay 0, and an unset
    /// CreateTime stays DateTime.MinValue.
    /// </summary>
    public class QQunInfo
    {
        /// <summary>
        /// 商家群业务编号
        /// </summary>
        public int QunID { get; set; }
        /// <summary>
        /// 商家群名称
        /// </summary>
        public string QunName { get; set; }
        /// <summary>
        /// QQ群名称
        /// </summary>
        public string QQGroupName { get; set; }
        /// <summary>
        /// 商家群所属游戏编码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 商家群创建者编号
        /// </summary>
        public int CreateUserID { get; set; }
        /// <summary>
        /// 商家群创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}

using Norlanex.Suit.Utilities;
using Newtonsoft.Json;

namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 返点设置好友请求及回应状态
    /// </summary>
    public class FriendStatus
    {
        /// <summary>
        /// 等待同意
        /// </summary>
        public const string WaitRespond = "等待同意";
        /// <summary>
        /// 通过
        /// </summary>
        public const string Pass = "已同意";
        /// <summary>
        /// 队长添加
        /// </summary>
        public const string ProxyAdd = "队长添加";
    }

    /// <summary>
    /// 代理申请状态
    /// </summary>
    public class ApplyState
    {
        /// <summary>
        /// 等待处理
        /// </summary>
        public const string WaitAudit = "等待处理";
        /// <summary>
        /// 审核通过
        /// </summary>
        public const string AuditPass = "已同意";
        /// <summary>
        /// 审核被拒绝
        /// </summary>
        public const string AuditReject = "已拒绝";
    }
}

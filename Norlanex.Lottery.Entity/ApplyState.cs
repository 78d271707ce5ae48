namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 审核状态
    /// 代理申请状态
    /// </summary>
	public class ApplyState
    {
        /// <summary>
        /// 等待处理
        /// </summary>
        public const string WaitAudit = "等待处理";
        /// <summary>
        /// 已同意
        /// 审核通过
        /// </summary>
        public const string AuditPass = "已同意";
        /// <summary>
        /// 已拒绝
        /// 审核被拒绝
        /// </summary>
        public const string AuditReject = "已拒绝";
    }
}

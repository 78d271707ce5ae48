namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 计划结果项：one prediction window of a plan (from its begin stage to its end stage) and how it ended.
    /// </summary>
    public class PlanResultItem
    {
        /// <summary>
        /// 开始期号（显示用的短期号）
        /// </summary>
        public string BeginStageNumber { get; set; }

        /// <summary>
        /// 结束期号（显示用的短期号）
        /// </summary>
        public string EndStageNumber { get; set; }

        /// <summary>
        /// 开始期的完整期号
        /// </summary>
        public int BeginFullStageNumber { get; set; }

        /// <summary>
        /// 是否已开奖：true once the window has been decided by the draws (hit, or every stage drawn).
        /// </summary>
        public bool IsOpened { get; set; }

        /// <summary>
        /// 匹配期号：the stage that decided the window (短期号)
        /// </summary>
        public string MatchStageNumber { get; set; }

        /// <summary>
        /// 匹配期的开奖号码
        /// </summary>
        public string MatchStageData { get; set; }

        /// <summary>
        /// 投注号：the predicted values, e.g. "01,05,07"
        /// </summary>
        public string MatchSerialNumber { get; set; }

        /// <summary>
        /// 结果：true 正确, false 失败, null 未知 (no stage of the window could be judged)
        /// </summary>
        public bool? Result { get; set; }

        /// <summary>
        /// 显示值：the prediction as the plan type shows it
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// 附加数据（投注号码串）
        /// </summary>
        public string AttachData { get; set; }
    }
}

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 双盘跟单表格中的一行：一期的投注与结果（最后一行是待开奖的下一期）
    /// </summary>
    public class DoublePlanRowData
    {
        /// <summary>期号</summary>
        public int FullStageNumber { get; set; }
        /// <summary>开奖号码，待开奖时为空</summary>
        public string StageOpenFullValue { get; set; }
        /// <summary>投注的位置与号码，如 "第一位 大"</summary>
        public string BetContent { get; set; }
        /// <summary>状态："投注"、"等待"、"待开奖"</summary>
        public string State { get; set; }
        /// <summary>滚投周期中的第几期，如 "2/3"；未投注时为空</summary>
        public string CycleStep { get; set; }
        /// <summary>本期投注金额</summary>
        public double BetMoney { get; set; }
        /// <summary>中奖结果："中"、"挂"；待开奖时为空</summary>
        public string Result { get; set; }
        /// <summary>本期中奖金额</summary>
        public double WinMoney { get; set; }
        /// <summary>本期盈亏</summary>
        public double Profit { get; set; }
        /// <summary>累计盈亏</summary>
        public double TotalProfit { get; set; }
    }
}

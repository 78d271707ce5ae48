using Norlanex.Lottery.Entity;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 这个是用于UControlPlan中表格中展示的部分信息类
    /// </summary>
    public class RowLotteryHistoryData
    {
        /// <summary>
        /// 这一期在本阶段中的局数
        /// </summary>
        public int FullStageNumber { get; set; }
        /// <summary>
        /// 这一期这一阶段的开奖情况
        /// </summary>
        public string StageOpenFullValue { get; set; }
        /// <summary>
        /// 开奖时间
        /// </summary>
        public string OpenTime { get; set; }
        /// <summary>
        /// 前二形态
        /// </summary>
        public string QianErXingTai { get; set; }
        /// <summary>
        /// 前三形态
        /// </summary>
        public string QianSanXingTai { get; set; }
        /// <summary>
        /// 后二形态
        /// </summary>
        public string HouErXingTai { get; set; }
        /// <summary>
        /// 后三形态
        /// </summary>
        public string HouSanXingTai { get; set; }
        /// <summary>
        /// 冠亚和值
        /// </summary>
        public string GuanYaSum { get; set; }

        /// <summary>
        /// LongHu1 to LongHu5 are five parallel display strings, one per numbered slot. Like the
        /// other fields they are stored already formatted as text, so nothing here parses or checks
        /// them.
        /// </summary>
        public string LongHu1 { get; set; }

        public string LongHu2 { get; set; }

        public string LongHu3 { get; set; }

        public string LongHu4 { get; set; }

        public string LongHu5 { get; set; }
    }
}

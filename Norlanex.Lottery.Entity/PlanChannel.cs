namespace Norlanex.Lottery.Entity
{
    /// <summary>
    /// 计划信道：服务端提供的一种计划（位置、计算类型、玩法），计划厅中的方案（PlanChannelHallRef）由它添加
    /// </summary>
    public class PlanChannel
    {
        public int PlanChannelID { get; set; }
        public string PlanChannelName { get; set; }
        public string LotteryTypeID { get; set; }
        public string PlanComputePosition { get; set; }
        public string PlanComputeType { get; set; }
        public string PlanPlayType { get; set; }
        /// <summary>默认注数</summary>
        public int NoteCount { get; set; }
        /// <summary>默认结果号码个数</summary>
        public int ResultNumberCount { get; set; }
        /// <summary>默认期数范围</summary>
        public int StageRangeCount { get; set; }
        /// <summary>信道的公式；"null" 表示还未生成（添加后由计算时生成）</summary>
        public string Expression { get; set; }
    }
}
